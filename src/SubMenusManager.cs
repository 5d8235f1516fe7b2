/*
 * Exposes a static Instance from Awake and hides or shows the HUD by toggling hud's whole object.
 */
using UnityEngine;

public class SubMenusManager : MonoBehaviour
{
	public static SubMenusManager Instance;
	public HUDMenuEventListner hud;

	void Awake()
	{
		Instance = this;
	}

	public void DisableHud()
	{
		hud.gameObject.SetActive(false);
	}

	public void EnableHud()
	{
		hud.gameObject.SetActive(true);
	}
}
