/*
 * Drives level 5 in the same way as the other level controllers, with a target of 25 kills. Kill
 * events from EventBroadcaster raise a counter that Update shows and compares against the target
 * each frame. Update also shows a blood flash when health is low and chooses between completion
 * and game over. All cross-scene state lives in the static Constants class, which Start resets
 * first. Completion may raise the unlocked-level count in PlayerPrefs, animates a panel and then
 * freezes time; game over freezes time at once.
 */
using UnityEngine;
using System.Collections;

public class GameControllerLevel5 : MonoBehaviour {
	public float Score;
	public float BestScore;
	public int TargetNoOfLevelEnemies;
	public int NoOfEnemiesDestroyed;
	public GameObject GameOverLayer;   
	public GameObject GamePausedLayer;
	
	
	/// <summary>
	/// Gate for the blood flash, built from prefab_timer in Start with a duration of 3; Update
	/// calls its Toggle to decide whether a flash may play.
	/// </summary>
	Timer BloodScreenTimer;
	public GameObject onScreenBlood;	
	public Camera HudCamera;
	public GameObject Player;
	public GameObject prefab_timer;
	public TextMesh EnemiesKillsText;
	// Use this for initialization
	void Start () {

		AdMob.StartAdMob ();
		Constants.LevelCount=5;

		// Time.timeScale is global and is left at 0 by StopGame or GameOver in any earlier scene,
		// so it is set back to normal speed here.
		Time.timeScale= 1;


		onScreenBlood.SetActive(false);     
		BloodScreenTimer =CreateTimer(3);
		BloodScreenTimer.StartTimer();

		// Resets the static health and flags and sets the target to 25. Without this, values left
		// over from the previous scene would feed the first Update.
		InitializeGameValues();

	}
	
	// Update is called once per frame
	void Update () {
		
		EnemiesKillsText.text= NoOfEnemiesDestroyed.ToString()+"/"+TargetNoOfLevelEnemies.ToString();
		Debug.Log("Player Health"+Constants.PlayerHealth);
		
		// Example: with a total health of 100, health 49 qualifies and 50 does not. Toggle is
		// evaluated last, only after the health and wave checks pass.
		if(Constants.PlayerHealth < (Constants.playerTotalHealth/2)&& Constants.TimeForWave>0.5f && BloodScreenTimer.Toggle())
		{
			if(!Constants.isGameSlow)
			{
				ShowBloodShot();
			}
			Debug.Log("Firing bullet new ");

			
		}
		
		// A kill count that reaches or passes 25 completes the level. The flag stops a second
		// coroutine.
		if (Constants.PlayerHealth > 0 && Constants.IsLevelCompleted == false && NoOfEnemiesDestroyed >= TargetNoOfLevelEnemies)
		{
			
			Debug.Log("Inside level completion checker");
			Constants.IsLevelCompleted=true;
			StartCoroutine(Levelcompletion());

			
		}
		else if (Constants.PlayerHealth <= 0 && Constants.isGameOver == false)
		{
			
			Constants.isGameOver = true;
			GameOver();
		}
	}
	
	public void InitializeGameValues()
	{
		Constants.PlayerHealth=Constants.playerTotalHealth;
		Score=0;
		Constants.isGameOver=false;
		Constants.isGamePaused = false;
		Constants.IsLevelCompleted=false;
		TargetNoOfLevelEnemies=25;
		NoOfEnemiesDestroyed=0;
		
	}
	
	
	
	/// <summary>
	/// Subscribing to the static event here and unsubscribing in OnDisable keeps a disabled or
	/// destroyed controller from receiving kills.
	/// </summary>
	void OnEnable()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg +=EnemyDestroyed;
	}
	
	void OnDisable()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg -=EnemyDestroyed;
		
	}
	
	/// <summary>
	/// Adds one per broadcast and never stops at 25, so an overshoot still completes the level.
	/// </summary>
	public void EnemyDestroyed()
	{
		NoOfEnemiesDestroyed++;
		Debug.Log("Enemies Destroyed  ="+NoOfEnemiesDestroyed);
	}
	
	public void GamePaused()
	{
		AdMob.showInterstitial ();
		Constants.isGamePaused = true;
		GamePausedLayer.SetActive(true);
		Time.timeScale=0;
		
	}
	
	public void GameResume()
	{

		
		Debug.Log("Yahan Aya ha ");
		Constants.isGamePaused = false;
		GamePausedLayer.SetActive(false);
		Time.timeScale=1;
		
	}
	
	/// <summary>
	/// Clears the static flag before the reload because Constants survives the scene change.
	/// </summary>
	public void  GameReload()
	{
		Constants.isGameOver=false;

		Application.LoadLevel("Level5");
	}

	public void  GoToMainMenu()
	{
		Constants.isGameOver=false;
		
		Application.LoadLevel("MainMenuScene");
		
	}
	
	/// <summary>
	/// The fades run in order: alpha set to 0 instantly, raised to 1 after 0.1 s over 0.2 s,
	/// lowered to 0 after 0.6 s. The object stays active afterwards.
	/// </summary>
	void ShowBloodShot()
	{
		onScreenBlood.SetActive(true);
		iTween.FadeTo(onScreenBlood,iTween.Hash("alpha",0,"time",0));
		
		iTween.FadeTo(onScreenBlood,iTween.Hash("alpha",1,"oncompletetarget",gameObject,"delay",0.1,"time",0.2));
		iTween.FadeTo(onScreenBlood,iTween.Hash("alpha",0,"oncompletetarget",gameObject,"delay",0.6));
	}
	private Timer CreateTimer (float delay_)
	{
		GameObject go =(GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer script = go.GetComponent<Timer>();
		script.SetTimeDuration(delay_);
		
		return script;
	}
	
	IEnumerator Levelcompletion()
	{

		// Example: with 5 stored, finishing level 5 stores 6. Any other stored value is left as it
		// is.
		if(Constants.LevelCount == PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED)) //Unlocks the next Level on first success of Corresponding player Pref Level
		{
			PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED,PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED)+1);
		}
		yield return new WaitForSeconds(0.1f);
		StartNewLevel();
	}
	
	void StartNewLevel()
	{
		StartNewWaveAnimation();	
	}
	public  void StartNewWaveAnimation()
	{
		// Find fails for inactive objects, so the panel must be active and named exactly this. The
		// tween waits 1.2 s, moves it down 6 units and then calls StopGame.
		GameObject LevelCompleteLayer = GameObject.Find("LevelCompleteLayer");
		iTween.MoveBy(LevelCompleteLayer,iTween.Hash("y",-6f,"easeType","easeInOutExpo","loopType","none","delay",1.2f,"oncomplete","StopGame","oncompletetarget",gameObject));
		
	}
	public void ContinueGamewithNewMission()
	{
		Application.LoadLevel ("SelectLevel");
	}
	/// <summary>
	/// Invoked when the panel tween completes; time is frozen only after the animation ends.
	/// </summary>
	public void StopGame()
	{
		Constants.isGamePaused=true;
		Time.timeScale=0.0f;
		AdMob.showInterstitial ();
	}
	public void GameOver()
	{
		HZInterstitialAd.show ("Menu");
		onScreenBlood.SetActive(true);
		Time.timeScale=0.0f;
		Constants.isGameOver = true;
		
		GameOverLayer.SetActive(true);
	}
}
