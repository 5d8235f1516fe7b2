/*
 * Caches its UISprite only when its GameObject is named "ParkingStatusLoading"; its per-frame
 * update does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class ParkStatusLoading : MonoBehaviour 
{
	/// <summary>
	/// Stays null unless the name check in Start matches.
	/// </summary>
	private UISprite parkingSlider;
	private bool isZero = false;
	private Rigidbody targetBody;

	public HUDMenuEventListner hud;
	private Transform target;
	private bool isParkingFinished = false;

	void Start() {
		if(this.gameObject.name == "ParkingStatusLoading") {
			parkingSlider = this.gameObject.GetComponent<UISprite>();
		}
	}
	
	void LateUpdate () {
	}
}
