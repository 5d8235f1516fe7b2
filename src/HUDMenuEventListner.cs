/*
 * Empty component; SubMenusManager shows or hides the HUD through its object.
 */
using UnityEngine;

public class HUDMenuEventListner : MonoBehaviour { }
