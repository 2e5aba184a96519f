/*
 * Checks each level controller on the scene Example.BuildScene builds, through the static state in
 * Constants, Time and PlayerPrefs. Start builds a scene and runs one frame, so the controller's
 * Start has run before any assertion. Kill raises enemy deaths through EventBroadcaster and then
 * runs a frame. Shown tests visibility with GameObject.Find, which finds only active objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Engine state is static, and each test's scene ends the one before.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of each level controller, on the scene the example builds.
public class LevelTests {

	/// <summary>
	/// Each scene comes with the kill target the tests expect after the slash in the kills text.
	/// </summary>
	public static IEnumerable<object[]> Levels = new[] {
		new object[] { "Level1", 8 }, new object[] { "Level4", 20 }, new object[] { "Level5", 25 } };

	public static IEnumerable<object[]> Scenes = new[] { new object[] { "Level1" }, new object[] { "Level4" }, new object[] { "Level5" } };

	static dynamic Start(string level)
	{
		// A test that sets isGameSlow and fails midway would leave it set for the next test.
		Constants.isGameSlow = false;
		dynamic controller = Example.BuildScene(level);
		Example.Wait(0);
		return controller;
	}

	static int Number(string level)
	{
		// "Level4" gives 4; the tests expect this number in LevelCount and in the unlocked level.
		return int.Parse(level.Substring("Level".Length));
	}

	static void Kill(int count)
	{
		for (int i = 0; i < count; i++)
			EventBroadcaster.EnemySoldierDestroyed();
		Example.Wait(0);
	}

	static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	[Theory, MemberData(nameof(Levels))]
	public void LevelStartResetsTheState(string level, int target)
	{
		// Every value the level start should reset is first set wrong, so each assertion shows a
		// reset rather than a default.
		Time.timeScale = 0;
		Constants.PlayerHealth = -5;
		Constants.isGamePaused = Constants.isGameOver = Constants.IsLevelCompleted = true;
		dynamic controller = Start(level);
		Assert.Equal(Number(level), Constants.LevelCount);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("onScreenBlood"));
		Assert.Equal(Constants.playerTotalHealth, Constants.PlayerHealth);
		Assert.False(Constants.isGamePaused || Constants.isGameOver || Constants.IsLevelCompleted);
		Assert.Equal("0/" + target, (string)controller.EnemiesKillsText.text);
	}

	[Theory, MemberData(nameof(Levels))]
	public void KillsCountUntilTheSceneEnds(string level, int target)
	{
		dynamic first = Start(level);
		Kill(3);
		Assert.Equal("3/" + target, (string)first.EnemiesKillsText.text);
		// Building the second scene disables the first controller's object; the assertions check
		// that later kills count only on the second.
		dynamic second = Start(level);
		Kill(1);
		Assert.Equal(3, (int)first.NoOfEnemiesDestroyed);
		Assert.Equal(1, (int)second.NoOfEnemiesDestroyed);
	}

	[Theory, MemberData(nameof(Scenes))]
	public void BloodFlashesBelowHalfHealthOncePerThreeSeconds(string level)
	{
		Start(level);
		// 50 is exactly half of playerTotalHealth 100, and 3.2 s shows no flash at that health, so
		// only values below half count.
		Constants.PlayerHealth = 50;
		Example.Wait(3.2f);
		Assert.False(Shown("onScreenBlood"));
		Constants.PlayerHealth = 49;
		Constants.isGameSlow = true;
		Example.Wait(0);
		Assert.False(Shown("onScreenBlood"));
		Constants.isGameSlow = false;
		// After one slowed frame and 2.5 s there is still no blood, and 0.9 s more shows it at
		// full alpha; 1.5 s later it has faded to 0.
		Example.Wait(2.5f);
		Assert.False(Shown("onScreenBlood"));
		Example.Wait(0.9f);
		Material blood = GameObject.Find("onScreenBlood").GetComponent<Renderer>().material;
		Assert.Equal(1f, blood.color.a);
		Example.Wait(1.5f);
		Assert.Equal(0f, blood.color.a);
	}

	[Theory, MemberData(nameof(Levels))]
	public void ReachingTheTargetCompletesTheLevel(string level, int target)
	{
		// Unlocked equals this level, so completing it should raise the value by one;
		// ReplayingALowerLevelUnlocksNothing covers a higher value.
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, Number(level));
		Start(level);
		Kill(target - 1);
		Assert.False(Constants.IsLevelCompleted);
		// Level1 example: 7 kills leave it incomplete, and 2 more make 9, one past the target of
		// 8.
		Kill(2);
		Assert.True(Constants.IsLevelCompleted);
		Assert.Equal(Number(level) + 1, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Transform layer = GameObject.Find("LevelCompleteLayer").transform;
		// After 1.2 s the layer is still at y 0 with time running; 1.5 s later it sits at -6,
		// timeScale is 0 and the game is paused.
		Example.Wait(1.2f);
		Assert.Equal(0f, layer.position.y);
		Assert.Equal(1f, Time.timeScale);
		Example.Wait(1.5f);
		Assert.Equal(-6f, layer.position.y);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Constants.isGamePaused);
	}

	[Fact]
	public void ReplayingALowerLevelUnlocksNothing()
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 5);
		Start("Level1");
		Kill(8);
		Assert.True(Constants.IsLevelCompleted);
		Assert.Equal(5, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
	}

	[Theory, MemberData(nameof(Scenes))]
	public void HealthAtOrBelowZeroEndsTheGame(string level)
	{
		// Health 0 is the boundary and -1 lies below it; both must end the game.
		foreach (float health in new[] { 0f, -1f }) {
			Start(level);
			Constants.PlayerHealth = health;
			Example.Wait(0);
			Assert.True(Constants.isGameOver);
			Assert.True(Shown("onScreenBlood"));
			Assert.True(Shown("GameOverLayer"));
			Assert.Equal(0f, Time.timeScale);
		}
	}

	[Theory, MemberData(nameof(Scenes))]
	public void PauseAndResume(string level)
	{
		GameObject controller = Start(level).gameObject;
		// SendMessage calls the method directly, with no frame run, so the assertions see its
		// effect at once.
		controller.SendMessage("GamePaused");
		Assert.True(Constants.isGamePaused);
		Assert.True(Shown("GamePausedLayer"));
		Assert.Equal(0f, Time.timeScale);
		controller.SendMessage("GameResume");
		Assert.False(Constants.isGamePaused);
		Assert.False(Shown("GamePausedLayer"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory, MemberData(nameof(Scenes))]
	public void ButtonsLoadTheirScenes(string level)
	{
		// Each pair holds a button message and the scene it must load.
		string[][] buttons = { new[] { "GameReload", level }, new[] { "GoToMainMenu", "MainMenuScene" }, new[] { "ContinueGamewithNewMission", "SelectLevel" } };
		foreach (string[] button in buttons) {
			GameObject controller = Start(level).gameObject;
			controller.SendMessage(button[0]);
			Assert.False(controller.activeSelf);
			Assert.Equal(button[1], Application.loadedLevelName);
		}
	}

	[Fact]
	public void TimerTogglesOncePerDurationOfGameTime()
	{
		// A scene name that Levels lacks only clears the objects, so the timer runs alone;
		// timeScale is set since earlier tests leave it at 0.
		Application.LoadLevel("Timer");
		Time.timeScale = 1;
		Timer timer = new GameObject("timer").AddComponent<Timer>();
		timer.SetTimeDuration(1);
		Example.Wait(1.5f);
		Assert.False(timer.Toggle());
		timer.StartTimer();
		// 0.9 s is 27 frames, below the 1 s duration; 0.2 s more passes it, and the true answer
		// resets the count, so the next call is false. With timeScale 0, deltaTime is 0 and 2 s
		// add nothing.
		Example.Wait(0.9f);
		Assert.False(timer.Toggle());
		Example.Wait(0.2f);
		Assert.True(timer.Toggle());
		Assert.False(timer.Toggle());
		Time.timeScale = 0;
		Example.Wait(2);
		Assert.False(timer.Toggle());
	}
}
