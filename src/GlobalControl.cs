/*
 * On Awake, free mode hides the triggers and speed poles. Otherwise it shows them and activates
 * only the level object for the current level. Either way it logs the chosen mode to analytics.
 */
using UnityEngine;

public class GlobalControl : MonoBehaviour {

	public GameObject[] levels;
	public Light directionalLight;
	public Material dayMaterial;
	public Material NightModeMaterial;
	public GameObject RainSlow;
	public GameObject RainMedium;
	public GameObject RainHeavy;
	public GameObject triggers;
	public GameObject speedpolls;
	void Start () {

	}
	
	void Awake()
	{
		if(Constants.GameMode == Constants.GAME_MODE.FREE)
		{
			triggers.SetActive(false);
			speedpolls.SetActive(false);
			GAManager.Instance.LogDesignEvent("GameMode::FreeMode");
		}
		else
		{
			triggers.SetActive(true);
			speedpolls.SetActive(true);
			levelsHandler();
			GAManager.Instance.LogDesignEvent("GameMode::LevelsMode");
		}
	}

	void Update()
	{
	}

	void levelsHandler()
	{
		for (int i = 0; i < levels.Length; i++) {
			// currentLevel is 1-based, so level 1 shows levels[0]; a value outside the range
			// leaves every level inactive.
			levels[i].SetActive(i == UserPrefs.currentLevel - 1);
		}
	}
}
