/*
 * Controls a level 1 session with a target of 8 kills. EventBroadcaster kill messages increment a
 * counter that Update prints as "kills/target" and compares against the target. Update also shows
 * a blood flash when health drops under half and settles the level as completed or lost. Start
 * must reset the static Constants state before Update relies on it. Winning may unlock level 2 in
 * PlayerPrefs, moves a panel in and then freezes time; losing freezes time and shows the game-over
 * layer.
 */
using UnityEngine;
using System.Collections;

public class GameControllerlevel1 : MonoBehaviour {
	
	public float Score;
	public float BestScore;
	
	public int TargetNoOfLevelEnemies;
	public int NoOfEnemiesDestroyed;

	public GameObject GameOverLayer;   
	public GameObject GamePausedLayer;

	/// <summary>
	/// Timer instance that gates the blood flash: it is created with a duration of 3, and Update
	/// checks its Toggle before every flash.
	/// </summary>
	Timer BloodScreenTimer;
	public GameObject onScreenBlood;	
	public Camera HudCamera;
	public GameObject Player;
	public GameObject prefab_timer;
	public TextMesh EnemiesKillsText;
	// Use this for initialization
	void Start () 
	{
		AdMob.StartAdMob ();
		Constants.LevelCount = 1;
		// Timer.timeScale persists between scenes, and the pause, stop and game-over paths all set
		// it to 0, so play speed is restored here.
		Time.timeScale= 1;
		onScreenBlood.SetActive(false);     
		BloodScreenTimer =CreateTimer(3);
		BloodScreenTimer.StartTimer();

		// Puts full health and cleared flags into the static Constants and sets the target to 8,
		// so the first Update does not read stale values.
		InitializeGameValues();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		EnemiesKillsText.text= NoOfEnemiesDestroyed.ToString()+"/"+TargetNoOfLevelEnemies.ToString();
		Debug.Log("Player Health"+Constants.PlayerHealth);
		
		// Example: with a total health of 100, the flash is possible at 49 but not at 50. Thanks
		// to short-circuiting, Toggle runs only when the earlier conditions are true.
		if(Constants.PlayerHealth < (Constants.playerTotalHealth/2)&& Constants.TimeForWave>0.5f && BloodScreenTimer.Toggle())
		{
			if(!Constants.isGameSlow)
			{
				ShowBloodShot();
			}
			Debug.Log("Firing bullet new ");
			
			
		}
		
		// Reaching or passing the target of 8 completes the level, once.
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
		TargetNoOfLevelEnemies=8;
		NoOfEnemiesDestroyed=0;
		
	}
	
	
	
	/// <summary>
	/// The event is static; pairing this subscription with the removal in OnDisable stops stale
	/// controllers from counting kills.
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
	/// One increment per broadcast with no upper bound; a count of 9 against 8 still completes the
	/// level.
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
	
	public void  GameReload()
	{
		Constants.isGameOver=false;
		
		Application.LoadLevel("Level1");
	}
	
	public void  GoToMainMenu()
	{
		Constants.isGameOver=false;
		
		Application.LoadLevel("MainMenuScene");
		
	}
	
	/// <summary>
	/// Resets alpha to 0 instantly, fades to 1 after 0.1 s over 0.2 s, then back to 0 after a 0.6 s
	/// delay. The overlay is left active and invisible.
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
		
		// Example: a stored 1 becomes 2 on the first win of level 1. A higher stored value means
		// progress is already further along, and it is kept.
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
		// The panel is found by name and must be active for Find to return it. After 1.2 s it
		// moves 6 units down, and StopGame then runs on this object.
		GameObject LevelCompleteLayer = GameObject.Find("LevelCompleteLayer");
		iTween.MoveBy(LevelCompleteLayer,iTween.Hash("y",-6f,"easeType","easeInOutExpo","loopType","none","delay",1.2f,"oncomplete","StopGame","oncompletetarget",gameObject));
		
	}
	public void ContinueGamewithNewMission()
	{
		Application.LoadLevel ("SelectLevel");
	}
	/// <summary>
	/// Called by the tween's oncomplete, so pausing and freezing time happen only after the panel
	/// is in place.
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
