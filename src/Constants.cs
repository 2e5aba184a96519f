/// <summary>
/// Game state shared by every scene; static, so it keeps its values between scene loads.
/// </summary>
public static class Constants {

	// PlayerPrefs key of the highest level unlocked.
	public const string PLAYER_PREF_LEVELS_UNLOCKED = "LevelsUnlocked";

	public static int LevelCount;
	public static float playerTotalHealth = 100;
	public static float PlayerHealth = 100;
	// Nothing sets it yet; the blood check needs it above 0.5.
	public static float TimeForWave = 1;
	public static bool isGameSlow;
	public static bool IsLevelCompleted;
	public static bool isGameOver;
	public static bool isGamePaused;
}
