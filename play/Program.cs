using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityStandardAssets.Vehicles.Aeroplane;

/// <summary>
/// The start: does the host's part. Loads the level scene, passes time and delivers trigger and button
/// events read from standard input, printing a status line after each.
/// </summary>
public static class Play
{
	/// <summary>
	/// Holds every object made through Make, keyed by name, and Load replaces the map. Objects
	/// built any other way, such as the root Scene or the colliders from enter lines, are never in
	/// it.
	/// </summary>
	public static Dictionary<string, GameObject> Objects;

	/// <summary>
	/// Builds the scene inactive, wires it, sets the level and mode as the menu would, activates it and
	/// runs its first frame.
	/// </summary>
	public static void Load(int level, bool free)
	{
		// Clears the engine's objects, timers and clock, so a repeated Load starts at time 0 with
		// none of the old behaviours updating. The UserPrefs statics are left as they are.
		EngineLoop.Reset();
		Objects = new Dictionary<string, GameObject>();
		var scene = new GameObject("Scene");
		// While Scene is inactive, AddComponent wakes nothing, so every reference below is wired
		// before any Awake runs at the activation further down.
		scene.SetActive(false);
		Add<GameManager>("GameManager", scene);
		var menus = Add<SubMenusManager>("SubMenusManager", scene);
		menus.hud = Add<HUDMenuEventListner>("HUD", scene);
		var global = Add<GlobalControl>("GlobalControl", scene);
		global.levels = Enumerable.Range(1, 24).Select(i => Make("Level" + i, global.gameObject)).ToArray();
		global.triggers = Make("Triggers", scene);
		global.speedpolls = Make("SpeedPolls", scene);
		var manager = Add<LevelsManager>("Level", scene);
		manager.levelData = manager.gameObject.AddComponent<LevelData>();
		// The tests expect 99 points to leave the level running and 100 to complete it.
		manager.levelData.RequirePoints = 100;
		var game = Add<Gameplayscript>("Gameplay", scene);
		game.levelManager = manager;
		game.HUD = menus.hud;
		game.EdyCameraScript = Add<VehicleCameraController>("Camera", scene);
		game.planes = Enumerable.Range(1, 3).Select(i => Make("Plane" + i, scene)).ToArray();
		game.curPlaneAnim = game.planes[0].AddComponent<Animator>();
		game.curPlaneAnim.applyRootMotion = true;
		game.planes[0].AddComponent<AeroplaneAudio>();
		game.CheckpointEffect = Make("CheckpointEffect", scene);
		game.rainWeather = Make("Rain", scene);
		game.snowWeather = Make("Snow", scene);
		foreach (var hidden in new[] { game.CheckpointEffect, game.rainWeather, game.snowWeather }) {
			hidden.SetActive(false);
		}
		var car = Add<Rigidbody>("Car", scene).gameObject;
		car.AddComponent<WheelControllerGenericNew>().Audioz = Make("Audioz", car);
		Add<MeshRenderer>("Body", car);
		Add<ParkStatusLoading>("ParkingStatusLoading", scene).gameObject.AddComponent<UISprite>();
		UserPrefs.currentLevel = level;
		Constants.GameMode = free ? Constants.GAME_MODE.FREE : Constants.GAME_MODE.LEVELS;
		scene.SetActive(true);
		// 0.02 / 0.02 rounds to one frame, so Start and Update each run once.
		EngineLoop.Run(0.02f);
	}

	static GameObject Make(string name, GameObject parent)
	{
		var o = new GameObject(name);
		o.transform.parent = parent.transform;
		// Assigning through the indexer means a repeated name takes over the map entry, while the
		// older object stays in the engine.
		return Objects[name] = o;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static string Status()
	{
		var manager = GameManager.Instance;
		var game = manager.gameplayScript;
		var levels = Objects["GlobalControl"].GetComponent<GlobalControl>().levels;
		var shown = levels.Where(o => o.activeSelf).Select(o => o.name).ToList();
		// level shows "all" when more than one LevelN is active, the name when exactly one is, and
		// "none" otherwise. unlocked and stars index by episode and level minus one, so a
		// currentLevel outside 1 to 24 throws here.
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} state={1} sound={2} score={3} unlocked={4} stars={5} camera={6} rootMotion={7} physics={8} level={9} inactive: {10}",
			Time.time, manager.GetCurrentGameState(), manager.currentSound?.ToString() ?? "none", game.currentScore,
			UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1], UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1],
			game.EdyCameraScript.mode, game.curPlaneAnim.applyRootMotion ? "on" : "off",
			Objects["Car"].GetComponent<Rigidbody>().isKinematic ? "off" : "on",
			shown.Count > 1 ? "all" : shown.FirstOrDefault() ?? "none",
			string.Join(" ", Objects.Values.Where(o => !o.activeSelf && !levels.Contains(o)).Select(o => o.name)));
	}

	static void Main(string[] args)
	{
		Load(args.Length > 0 ? int.Parse(args[0]) : 1, args.Contains("free"));
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length == 0) {
					// continue skips the status print, so a blank line prints nothing.
					continue;
				} else if (words[0] == "wait") {
					EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				} else if (words[0] == "enter") {
					Objects["Car"].SendMessage("OnTriggerEnter", new GameObject(words[1]).AddComponent<Collider>());
				} else if (Objects.TryGetValue(words[0], out var target)) {
					// The argument stays a string; the stub's SendMessage converts it to the
					// receiving method's first parameter type.
					target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
				} else {
					Console.WriteLine("No object named " + words[0]);
				}
			} catch (Exception e) {
				// Reflection wraps a failing method's exception in a TargetInvocationException, so
				// the inner message is the one worth showing.
				Console.WriteLine("Could not run the line: " + (e.InnerException ?? e).Message);
			}
			Console.WriteLine(Status());
		}
	}
}
