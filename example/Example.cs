// The start: does Unity's part for one level scene and no more. It builds the scene in code, runs
// frames of 1/30 s, and reads the player's actions and buttons from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Example {

	/// <summary>
	/// Levels holds the only scene names Main accepts and the controller type BuildScene attaches
	/// for each; a button that loads a scene outside it ends the run.
	/// </summary>
	static readonly Dictionary<string, Type> Levels = new Dictionary<string, Type> {
		{ "Level1", typeof(GameControllerlevel1) }, { "Level4", typeof(GameControllerLevel4) }, { "Level5", typeof(GameControllerLevel5) } };

	/// <summary>
	/// Buttons maps each input word to a message; SendMessage calls the method of that name on
	/// every MonoBehaviour of the controller object.
	/// </summary>
	static readonly Dictionary<string, string> Buttons = new Dictionary<string, string> {
		{ "pause", "GamePaused" }, { "resume", "GameResume" }, { "reload", "GameReload" },
		{ "menu", "GoToMainMenu" }, { "continue", "ContinueGamewithNewMission" } };

	const string Commands = "commands: kill [n], hit <damage>, wait <seconds>, pause, resume, reload, menu, continue";

	// Ends the scene before, then builds a level scene as its scene file would hold it.
	public static MonoBehaviour BuildScene(string level)
	{
		// This must come first: LoadLevel clears the scene list, so any object made before it
		// would be dropped with the old scene.
		Application.LoadLevel(level);
		GameObject prefab_timer = new GameObject("prefab_timer");
		prefab_timer.AddComponent<Timer>();
		GameObject onScreenBlood = new GameObject("onScreenBlood");
		onScreenBlood.AddComponent<Renderer>();
		new GameObject("LevelCompleteLayer");
		// AddComponent runs the controller's OnEnable at once, before the fields below are set;
		// its Start waits for the first frame, when they are all in place.
		dynamic controller = new GameObject("GameController").AddComponent(Levels[level]);
		controller.GameOverLayer = Layer("GameOverLayer");
		controller.GamePausedLayer = Layer("GamePausedLayer");
		controller.onScreenBlood = onScreenBlood;
		controller.prefab_timer = prefab_timer;
		controller.EnemiesKillsText = new GameObject("EnemiesKillsText").AddComponent<TextMesh>();
		return controller;
	}

	static GameObject Layer(string name)
	{
		// Layers start inactive, and GameObject.Find only returns active objects, so a layer
		// counts as shown only once something activates it.
		GameObject layer = new GameObject(name);
		layer.SetActive(false);
		return layer;
	}

	// Runs frames of 1/30 s for the given game time, one frame at least.
	public static void Wait(float seconds)
	{
		// The frame count is seconds times 30, rounded: 3.2 s gives 96 frames, and 0 gives one
		// frame, so Start and Update still run.
		for (int i = 0; i < Math.Max(1, Math.Round(seconds * 30)); i++)
			Engine.RunFrame(1f / 30);
	}

	static int Main(string[] args)
	{
		if (args.Length == 0 || !Levels.ContainsKey(args[0])) {
			Console.WriteLine("scenes: Level1, Level4, Level5");
			return 1;
		}
		// An optional second argument seeds the highest unlocked level; int.Parse throws if it is
		// not a whole number.
		if (args.Length > 1)
			PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, int.Parse(args[1]));
		dynamic controller = BuildScene(args[0]);
		Wait(0);
		Print(controller);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float number = 1;
			// Examples: "kill" gives "kill" with number 1, "wait 2.5" gives "wait n" with 2.5, and
			// "hit x" or three words give "", which ends in the usage text.
			string command = words.Length == 1 ? words[0] : words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? words[0] + " n" : "";
			// "kill 2.5" fails the whole-number test and, matching nothing below, prints the usage
			// text.
			if (command == "kill" || command == "kill n" && number == (int)number) {
				for (int i = 0; i < number; i++)
					EventBroadcaster.EnemySoldierDestroyed();
			}
			else if (command == "hit n")
				Constants.PlayerHealth -= number;
			else if (Buttons.ContainsKey(command)) {
				controller.gameObject.SendMessage(Buttons[command]);
				// LoadLevel disables every object, so an inactive controller means the button
				// loaded a scene; a level is rebuilt, and any other scene ends the program.
				if (!controller.gameObject.activeSelf) {
					if (!Levels.ContainsKey(Application.loadedLevelName)) {
						Console.WriteLine("loaded scene " + Application.loadedLevelName);
						return 0;
					}
					controller = BuildScene(Application.loadedLevelName);
				}
			}
			else if (command != "wait n") {
				Console.WriteLine(Commands);
				continue;
			}
			// wait runs its seconds; any other accepted command runs one frame so its effect shows
			// in the printout.
			Wait(command == "wait n" ? number : 0);
			Print(controller);
		}
		return 0;
	}

	static void Print(dynamic controller)
	{
		GameObject blood = controller.onScreenBlood;
		Console.WriteLine("{0} kills {1} health {2} timeScale {3} paused {4} gameOver {5} completed {6} blood {7} alpha {8:0.##} pauseLayer {9} gameOverLayer {10} completeLayerY {11:0.##} unlocked {12}",
			Application.loadedLevelName, controller.EnemiesKillsText.text, Constants.PlayerHealth, Time.timeScale,
			Constants.isGamePaused, Constants.isGameOver, Constants.IsLevelCompleted,
			Shown(blood), blood.GetComponent<Renderer>().material.color.a,
			Shown(controller.GamePausedLayer), Shown(controller.GameOverLayer),
			GameObject.Find("LevelCompleteLayer").transform.position.y, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
	}

	/// <summary>
	/// This reads the same activeSelf state that GameObject.Find checks in the tests.
	/// </summary>
	static string Shown(GameObject layer)
	{
		return layer.activeSelf ? "shown" : "hidden";
	}
}
