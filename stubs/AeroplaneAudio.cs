// Stand-in for the standard assets' plane audio: there is no sound here, MuteSound sets a flag.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Aeroplane
{
	public class AeroplaneAudio : MonoBehaviour
	{
		public bool muted;

		public void MuteSound()
		{
			muted = true;
		}
	}
}
