/*
 * Checks the level flow end to end. Before each test the constructor resets the UserPrefs arrays
 * and episode fields and calls Play.Load(1, false); each test then sends messages, enters triggers
 * and advances EngineLoop time before checking state, HUD, physics and progress. All tests share
 * static state (the engine's objects and clock, UserPrefs, GameManager.Instance and Play.Objects),
 * which is why the assembly turns off parallel runs.
 */
using EVP;
using UnityEngine;
using UnityStandardAssets.Vehicles.Aeroplane;
using Xunit;
using static GameManager.GameState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
	/// <summary>
	/// Makes new arrays each time, because tests write into them and Load does not reset them.
	/// </summary>
	public LevelTests()
	{
		UserPrefs.unlockLevelsArrays = new[] { 1, 1 };
		UserPrefs.starsAgainstLevel = new int[24];
		UserPrefs.episodeUnlockArray = new[] { true, false };
		UserPrefs.currentEpisode = UserPrefs.unlockedEpisodeNumber = 1;
		Play.Load(1, false);
	}

	static GameObject O(string name) => Play.Objects[name];
	static void Send(string name, string method, object arg = null) => O(name).SendMessage(method, arg);
	static GameManager.GameState State => GameManager.Instance.GetCurrentGameState();
	static bool Physics => !O("Car").GetComponent<Rigidbody>().isKinematic;

	/// <summary>
	/// The 100th point hides the HUD and turns the camera at once, but completion waits: 145 frames
	/// are too few and 10 more are enough. Level 1 then unlocks level 2 with 3 stars, and a second
	/// 100 points unlock nothing more.
	/// </summary>
	[Fact]
	public void PointsCompleteTheLevelThreeSecondsLater()
	{
		Send("Gameplay", "AddPoints", 99);
		Assert.True(O("HUD").activeSelf);
		Send("Gameplay", "AddPoints", 1);
		Assert.False(O("HUD").activeSelf);
		Assert.Equal(VehicleCameraController.Mode.LookAt, O("Camera").GetComponent<VehicleCameraController>().mode);
		EngineLoop.Run(2.9f);
		Assert.Equal(GAMEPLAY, State);
		EngineLoop.Run(0.2f);
		Assert.True(O("Plane1").GetComponent<AeroplaneAudio>().muted);
		Assert.Equal((LEVELCOMPLETE, GameManager.SoundState.LEVELSUCCESSSOUND), (State, GameManager.Instance.currentSound));
		Assert.Equal((2, 3), (UserPrefs.unlockLevelsArrays[0], UserPrefs.starsAgainstLevel[0]));
		Send("Gameplay", "AddPoints", 100);
		EngineLoop.Run(3.1f);
		Assert.Equal(2, UserPrefs.unlockLevelsArrays[0]);
	}

	/// <summary>
	/// Case 1: finishing level 1 with 5 unlocked leaves 5. Case 2: finishing level 24 keeps 24,
	/// makes episode 2 current and opens episodeUnlockArray[1].
	/// </summary>
	[Theory]
	[InlineData(1, 5, 5, 1)]
	[InlineData(24, 24, 24, 2)]
	public void UnlockMovesOnlyFromTheHighestLevelAndAt24OpensTheNextEpisode(int level, int unlocked, int expected, int episode)
	{
		Play.Load(level, false);
		UserPrefs.unlockLevelsArrays[0] = unlocked;
		Send("Gameplay", "AddPoints", 100);
		EngineLoop.Run(3.1f);
		Assert.Equal((expected, episode, episode, true), (UserPrefs.unlockLevelsArrays[0], UserPrefs.currentEpisode, UserPrefs.unlockedEpisodeNumber, UserPrefs.episodeUnlockArray[episode - 1]));
	}

	/// <summary>
	/// The HUD hides as soon as the fail starts, and points sent during the delay neither complete
	/// the level nor change unlocks.
	/// </summary>
	[Fact]
	public void FailCrashesThreeSecondsLaterAndBlocksCompletion()
	{
		Send("Gameplay", "LevelFailWithDelay");
		Assert.False(O("HUD").activeSelf);
		Send("Gameplay", "AddPoints", 100);
		EngineLoop.Run(3.1f);
		Assert.Equal((CRASHED, GameManager.SoundState.LEVELFAILSOUND), (State, GameManager.Instance.currentSound));
		Assert.Equal(1, UserPrefs.unlockLevelsArrays[0]);
	}

	/// <summary>
	/// A fail sent after the 100 points that started completion still ends in LEVELCOMPLETE.
	/// </summary>
	[Fact]
	public void FailAfterCompletionChangesNothing()
	{
		Send("Gameplay", "AddPoints", 100);
		Send("Gameplay", "LevelFailWithDelay");
		EngineLoop.Run(3.1f);
		Assert.Equal(LEVELCOMPLETE, State);
	}

	/// <summary>
	/// No time passes here, so out of time takes effect immediately.
	/// </summary>
	[Fact]
	public void OutOfTimeEndsTheLevel()
	{
		Send("Gameplay", "OutofTime");
		Assert.False(O("HUD").activeSelf);
		Assert.Equal((LEVELOUTOFTIME, GameManager.SoundState.LEVELFAILSOUND), (State, GameManager.Instance.currentSound));
	}

	/// <summary>
	/// Rain is off for level 1 and on for level 3; root motion still holds at 4.9 s and is off by
	/// 5.1 s.
	/// </summary>
	[Fact]
	public void LevelStartRegistersRainsEveryThirdLevelAndEndsRootMotion()
	{
		Assert.Same(O("Gameplay").GetComponent<Gameplayscript>(), GameManager.Instance.gameplayScript);
		Assert.False(O("Rain").activeSelf);
		Play.Load(3, false);
		Assert.True(O("Rain").activeSelf);
		var animator = O("Plane1").GetComponent<Animator>();
		EngineLoop.Run(4.9f);
		Assert.True(animator.applyRootMotion);
		EngineLoop.Run(0.2f);
		Assert.False(animator.applyRootMotion);
	}

	/// <summary>
	/// 15 frames are enough to hide the effect again; DisablePlanes with 1 leaves only Plane2
	/// active.
	/// </summary>
	[Fact]
	public void CheckpointEffectAndPlaneChoice()
	{
		Send("Gameplay", "EnableCheckpointEffect");
		Assert.True(O("CheckpointEffect").activeSelf);
		EngineLoop.Run(0.3f);
		Assert.False(O("CheckpointEffect").activeSelf);
		Send("Gameplay", "DisablePlanes", 1);
		Assert.Equal(new[] { false, true, false }, new[] { O("Plane1").activeSelf, O("Plane2").activeSelf, O("Plane3").activeSelf });
	}

	[Fact]
	public void GameModeShowsTriggersAndOnlyTheCurrentLevel()
	{
		Play.Load(5, true);
		Assert.False(O("Triggers").activeSelf || O("SpeedPolls").activeSelf);
		Play.Load(5, false);
		Assert.True(O("Triggers").activeSelf && O("SpeedPolls").activeSelf);
		Assert.True(O("Level5").activeSelf);
		Assert.False(O("Level4").activeSelf || O("Level6").activeSelf);
	}

	/// <summary>
	/// The trigger acts between 0.9 and 1.1 s, turning off HUD and physics along with the state
	/// named by the suffix.
	/// </summary>
	[Theory]
	[InlineData("Complete", LEVELCOMPLETE)]
	[InlineData("Fail", CRASHED)]
	[InlineData("OutOfTime", LEVELOUTOFTIME)]
	public void ParkingTriggerEndsTheLevelOneSecondLater(string kind, GameManager.GameState expected)
	{
		Enter("ParkingLot_" + kind);
		EngineLoop.Run(0.9f);
		Assert.True(O("HUD").activeSelf && Physics);
		EngineLoop.Run(0.2f);
		Assert.False(O("HUD").activeSelf || Physics);
		Assert.Equal(expected, State);
	}

	/// <summary>
	/// Works like the enter command in Main; the new object is in the engine but not in
	/// Play.Objects.
	/// </summary>
	static void Enter(string name) => Send("Car", "OnTriggerEnter", new GameObject(name).AddComponent<Collider>());

	/// <summary>
	/// Lot_Fail, which lacks the ParkingLot_ prefix, and the unknown suffix Other end nothing. Of
	/// two triggers in one frame the first decides, and a later fail trigger leaves out of time in
	/// place.
	/// </summary>
	[Fact]
	public void FirstParkingTriggerWinsAndOthersAreIgnored()
	{
		Enter("Lot_Fail");
		Enter("ParkingLot_Other");
		EngineLoop.Run(1.1f);
		Assert.True(Physics);
		Enter("ParkingLot_OutOfTime");
		Enter("ParkingLot_Fail");
		EngineLoop.Run(1.1f);
		Assert.Equal(LEVELOUTOFTIME, State);
		Play.Load(1, false);
		Send("Gameplay", "OutofTime");
		Enter("ParkingLot_Fail");
		EngineLoop.Run(1.1f);
		Assert.Equal(LEVELOUTOFTIME, State);
	}

	/// <summary>
	/// Revive turns 5 hits into 2, returns to GAMEPLAY with the HUD shown, restores physics within
	/// 0.3 s, and lets a later trigger end the level again.
	/// </summary>
	[Fact]
	public void ReviveResumesPlay()
	{
		WheelControllerGenericNew.NumberOfHits = 5;
		Enter("ParkingLot_Fail");
		EngineLoop.Run(1.1f);
		Send("Car", "Revive");
		Assert.Equal((GAMEPLAY, true, 2, false), (State, O("HUD").activeSelf, WheelControllerGenericNew.NumberOfHits, Physics));
		EngineLoop.Run(0.3f);
		Assert.True(Physics);
		Enter("ParkingLot_OutOfTime");
		EngineLoop.Run(1.1f);
		Assert.Equal(LEVELOUTOFTIME, State);
	}

	/// <summary>
	/// Physics is switched off first so the last check shows RespawnEffect turning it back on.
	/// </summary>
	[Fact]
	public void RespawnBlinksAndRestoresPhysics()
	{
		var body = O("Body").GetComponent<MeshRenderer>();
		O("Car").GetComponent<Rigidbody>().isKinematic = true;
		Send("Car", "RespawnEffect");
		Assert.False(body.enabled);
		EngineLoop.Run(0.5f);
		Assert.False(body.enabled);
		EngineLoop.Run(0.6f);
		Assert.True(body.enabled && Physics);
	}

	/// <summary>
	/// Deactivating the car sets the static dashboard to engine on and seatbelt off; the points
	/// check flips between 99 and 100, matching RequirePoints.
	/// </summary>
	[Fact]
	public void CarDashboardAudioAndPoints()
	{
		WheelControllerGenericNew.curStatus.engine = false;
		WheelControllerGenericNew.curStatus.seatbelt = true;
		O("Car").SetActive(false);
		Assert.True(WheelControllerGenericNew.curStatus.engine);
		Assert.False(WheelControllerGenericNew.curStatus.seatbelt);
		Send("Car", "muteAudio");
		Assert.False(O("Audioz").activeSelf);
		Send("Car", "unmuteAudio");
		Assert.True(O("Audioz").activeSelf);
		var car = O("Car").GetComponent<WheelControllerGenericNew>();
		car.AddPoints(99);
		Assert.False(car.PointBaseLevelComplete());
		car.AddPoints(1);
		Assert.True(car.PointBaseLevelComplete());
	}
}
