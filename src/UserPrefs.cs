/*
 * Holds progress as statics, copies them into PlayerPrefs under fixed keys, then writes them out
 * with PlayerPrefs.Save.
 */
using UnityEngine;

public class UserPrefs
{
	public static int currentLevel = 1;
	public static int currentEpisode = 1;
	public static int[] unlockLevelsArrays = { 1, 1 };
	public static bool[] episodeUnlockArray = { true, false };
	public static bool isNewEpisodeUnlocked;
	public static int unlockedEpisodeNumber = 1;
	public static int[] starsAgainstLevel = new int[24];

	public static void Save()
	{
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("currentEpisode", currentEpisode);
		// Both arrays are read with the same index, so episodeUnlockArray must be at least as long
		// as unlockLevelsArrays.
		for (int i = 0; i < unlockLevelsArrays.Length; i++) {
			PlayerPrefs.SetInt("unlockLevels" + i, unlockLevelsArrays[i]);
			PlayerPrefs.SetInt("episodeUnlock" + i, episodeUnlockArray[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("isNewEpisodeUnlocked", isNewEpisodeUnlocked ? 1 : 0);
		PlayerPrefs.SetInt("unlockedEpisodeNumber", unlockedEpisodeNumber);
		// Keys run from stars0 to stars23, so level N is stored at N - 1.
		for (int i = 0; i < starsAgainstLevel.Length; i++) {
			PlayerPrefs.SetInt("stars" + i, starsAgainstLevel[i]);
		}
		PlayerPrefs.Save();
	}
}
