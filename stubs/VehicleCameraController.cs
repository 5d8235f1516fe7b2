// Stand-in for the vehicle-physics asset's camera controller (EVP): only the mode that the scripts set.
using UnityEngine;

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public enum Mode { Follow, LookAt }
		public Mode mode;
	}
}
