/*
 * Runs one play session of level 4. It counts enemy kills announced through EventBroadcaster and
 * shows them as "kills/target" every frame. It flashes a blood overlay while health is below half,
 * and each frame it decides between level completion and game over. Start resets the static state
 * in Constants that Update then polls. Completion unlocks the next level in PlayerPrefs, slides a
 * level-complete panel in and then freezes time, while game over freezes time at once and shows
 * its layer.
 */
using UnityEngine;
using System.Collections;

public class GameControllerLevel4 : MonoBehaviour {
	public float Score;
	public float BestScore;
	public int TargetNoOfLevelEnemies;
	public int NoOfEnemiesDestroyed;
	public GameObject GameOverLayer;   
	public GameObject GamePausedLayer;
	
	
	/// <summary>
	/// Limits how often the blood flash can fire. Update asks its Toggle before each flash, and
	/// Start gives it a duration of 3.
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

		Constants.LevelCount=4;

		// Time.timeScale is global and survives scene loads. StopGame and GameOver both leave it
		// at 0, so without this line the scene would start frozen.
		Time.timeScale= 1;


		onScreenBlood.SetActive(false);     
		BloodScreenTimer =CreateTimer(3);
		BloodScreenTimer.StartTimer();

		// Constants is static and outlives the scene, so its health and flags must be reset here,
		// before Update compares them against the target of 20.
		InitializeGameValues();

	}
	
	// Update is called once per frame
	void Update () {
		
		EnemiesKillsText.text= NoOfEnemiesDestroyed.ToString()+"/"+TargetNoOfLevelEnemies.ToString();
		Debug.Log("Player Health"+Constants.PlayerHealth);
		
		// Example: with a total health of 100, health 49 qualifies and 50 does not. Because &&
		// short-circuits, Toggle is only called once the health and wave tests hold.
		if(Constants.PlayerHealth < (Constants.playerTotalHealth/2)&& Constants.TimeForWave>0.5f && BloodScreenTimer.Toggle())
		{
			if(!Constants.isGameSlow)
			{
				ShowBloodShot();
			}
			Debug.Log("Firing bullet new ");


		}
		
		// Completion needs the target reached or passed. The IsLevelCompleted flag keeps the
		// coroutine from starting twice.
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
		TargetNoOfLevelEnemies=20;
		NoOfEnemiesDestroyed=0;
		
	}
	
	
	
	/// <summary>
	/// The event is static, so the handler must be removed on disable or a destroyed controller
	/// would keep counting kills.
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
	/// Each broadcast adds one with no cap, so kills beyond the target still satisfy the &gt;=
	/// test.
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
	/// Constants fields persist across loads, so this flag is cleared by hand; Start in the
	/// reloaded scene resets the rest.
	/// </summary>
	public void  GameReload()
	{
		Constants.isGameOver=false;
	
		Application.LoadLevel("Level4");
	}

	public void  GoToMainMenu()
	{
		Constants.isGameOver=false;
		
		Application.LoadLevel("MainMenuScene");
		
	}
	
	/// <summary>
	/// Alpha jumps to 0 instantly (time 0), rises to 1 after 0.1 s over 0.2 s, then falls back to 0
	/// after 0.6 s. The overlay stays active but transparent.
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
		// Example: finishing level 4 with 4 stored makes it 5. With 6 stored, an earlier level is
		// being replayed and nothing changes.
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
		// GameObject.Find only returns active objects, so the panel must be active under this
		// exact name. It moves 6 units down after 1.2 s, then StopGame runs on this object.
		GameObject LevelCompleteLayer = GameObject.Find("LevelCompleteLayer");
		iTween.MoveBy(LevelCompleteLayer,iTween.Hash("y",-6f,"easeType","easeInOutExpo","loopType","none","delay",1.2f,"oncomplete","StopGame","oncompletetarget",gameObject));
		
	}
	public void ContinueGamewithNewMission()
	{
		Application.LoadLevel ("SelectLevel");
	}
	/// <summary>
	/// Runs as the tween's oncomplete callback, so time freezes only after the panel has finished
	/// moving.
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
