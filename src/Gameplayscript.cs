/*
 * Tracks a plane level's score and ends it once, by success or failure, through the shared
 * GameManager. Awake registers this instance with GameManager, resets the score and flag, starts
 * rain on some levels, and clears root motion after five seconds. AddPoints adds to the score and
 * starts completion when the level's RequirePoints is reached. Completion and failure share
 * isLevelCompleted, so only the first to run takes effect, and each waits three seconds before
 * changing game state. Completion also advances unlock progress in UserPrefs and saves it.
 */
using UnityEngine;
using System.Collections;
using EVP;
using UnityStandardAssets.Vehicles.Aeroplane;


public class Gameplayscript : MonoBehaviour 
{

	public LevelsManager levelManager;
	public VehicleCameraController EdyCameraScript;
	public Animator curPlaneAnim;
	public HUDMenuEventListner HUD;
	/// <summary>
	/// Set by whichever end path runs first, which then blocks the other path and any repeat call.
	/// </summary>
	public bool isLevelCompleted; 
	public float currentScore;
	public GameObject[] planes;
	public Material checkpointSolidTex;
	public Material finalCheckpointSolidTex;
	public GameObject CheckpointEffect;
	public GameObject rainWeather;
	public GameObject snowWeather;


	void Awake()
	{
		GameManager.Instance.gameplayScript = this;
		isLevelCompleted = false;
		currentScore = 0;
		StartWeather ();
		StartCoroutine(DisableRootMotion());

	}

	public void EnableCheckpointEffect() {
		CheckpointEffect.SetActive(true);
		// The effect stays visible for 0.2 seconds; another call within that time schedules a
		// second disable.
		Invoke ("DisableCheckpointEffect", 0.2f);
	}

	public void DisableCheckpointEffect() {
		CheckpointEffect.SetActive(false);
	}


	/// <summary>
	/// Deactivates every plane except index cur; a cur outside the array's range deactivates them
	/// all.
	/// </summary>
	public void DisablePlanes(int cur)
	{
		for(int i = 0;i < planes.Length;i++)
		{
			if(i != cur)
				planes[i].SetActive(false);
		}
	}

	public void LevelFailWithDelay()
	{
		if (isLevelCompleted) {
			return;
		}
		SubMenusManager.Instance.DisableHud();
		if (!isLevelCompleted) {
			isLevelCompleted = true;
			StartCoroutine (levelFail ());
		}
	}

	public void LevelCompleteWithDelay()
	{
		if (!isLevelCompleted) {
			isLevelCompleted = true;
			SubMenusManager.Instance.DisableHud ();		
			// The camera switches to LookAt at once, three seconds before the state change.
			EdyCameraScript.mode = VehicleCameraController.Mode.LookAt;
			StartCoroutine(levelComplete());
		}

	}

	void OutofTime () {
		SubMenusManager.Instance.DisableHud();
		// Changes state right away, with no delay, and leaves isLevelCompleted unchanged.
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.LEVELOUTOFTIME);
	}

	IEnumerator levelFail()
	{
		yield return new WaitForSeconds(3.0f);
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
	}
	
	IEnumerator levelComplete()
	{
		yield return new WaitForSeconds(3.0f);
		SubMenusManager.Instance.DisableHud();
		FindObjectOfType<AeroplaneAudio>().MuteSound();
		// Progress moves only when the played level is the highest unlocked one in the current
		// episode (1-based). For example, in episode 2 with unlock value 5, beating level 5 makes
		// it 6. At 24 the next episode is unlocked and selected instead, if one exists.
		if (UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1]) {
			if (UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] + 1 <= 24) {
				UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] ++;
			}else if (UserPrefs.currentEpisode < UserPrefs.episodeUnlockArray.Length) {
				UserPrefs.currentEpisode++;
				UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode - 1] = true;
				UserPrefs.isNewEpisodeUnlocked = true;
				UserPrefs.unlockedEpisodeNumber = UserPrefs.currentEpisode;
			}
		}
		// Each completion records three stars, indexed by the 1-based current level.
		UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1] = 3;
		GameManager.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND ,GameManager.GameState.LEVELCOMPLETE);
		UserPrefs.Save();
	}
	
	public void AddPoints(int points)
	{
		currentScore = currentScore + points;
		
		// Example: RequirePoints 100 and score 90, plus 15, gives 105 and starts completion. Later
		// calls reach this check again, but the flag stops them.
		if(currentScore >= levelManager.levelData.RequirePoints)
		{
			LevelCompleteWithDelay();
		}
	}

	IEnumerator DisableRootMotion()
	{
		yield return new WaitForSeconds(5);
		// Reads the animator through GameManager's reference, which Awake set to this instance.
		if( GameManager.Instance.gameplayScript.curPlaneAnim.applyRootMotion) {
			GameManager.Instance.gameplayScript.curPlaneAnim.applyRootMotion = false;
		}
	}

	void StartWeather()
	{
		// Levels 3, 6, 9 and so on get rain; snowWeather is not touched here.
		if (UserPrefs.currentLevel % 3 == 0) {
			rainWeather.SetActive(true);
		}
	}
}
