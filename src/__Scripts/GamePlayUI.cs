/*
 * Runs the in-level flow as a state machine on the static gameStatus, which other classes can also
 * set. ActiveCurrentPanel turns the current status into panel visibility, time scale and volume.
 * Update advances the run timer while playing and builds the finish screen once. Rewarded-video
 * callbacks grant extra grenades, a continue or doubled score. Best times, money, kill totals and
 * sound and control settings persist in PlayerPrefs.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Advertisements;

public class GamePlayUI : MonoBehaviour {

	[Serializable]
	public class Panels{
		public GameObject Game,
		Pause,
		Wvideo,
		Finish,
		TapToStart,
	    Loading,
	    Weapons;
	}
	
	[Serializable]
	public class GameControl{
		public GameObject TiltControlButton,
		SimpleControlButton,
		TiltControlPanel,
		SimpleControlPanel;
	}
	
	[Serializable]
	public class FinishPanel{
		public Text bestTime,enemysKill,mytime,score;
	}
	[HideInInspector]
	public bool GameOver;

	/// <summary>
	/// Static, so it survives scene reloads and can be changed from outside. Awake resets it to
	/// TapToStart.
	/// </summary>
	public static GameStatus gameStatus;
	private int currentlevel = 1;
	public Panels gamePanels;
	public GameControl gameControl;
	public FinishPanel finishPanel;
	
	private bool isSawVideo;
	
	private LevelCreator levelCreator;
	public Transform player;
	public AudioSource music,click;
	public Text enemysKillText, currentTime, bestTime;
	public Button Score2X;
	private int totalMoney;
	/// <summary>
	/// Static, so Awake must zero it on each level load.
	/// </summary>
	public static int EnemysKill = 0;
	[HideInInspector]
	public bool ContinueGameActive;
	private AudioSource[] allAudioSources;
	[HideInInspector]
	public float mytime;
	private AsyncOperation sceneLoadingOperation;
	private int score;
	private bool gameFinished;
	private Rect ResolutionRect;

	/// <summary>
	/// 0 selects tilt control and any other value selects simple control. The active button gets a
	/// green outline and the other gets a red one.
	/// </summary>
	public void ClickControl(int control)
	{
		PlayerPrefs.SetInt("ControlMode", control);
		
		if (control == 0)
		{
			gameControl.TiltControlButton.GetComponent<Outline>().effectColor = Color.green;
			gameControl.SimpleControlButton.GetComponent<Outline>().effectColor = Color.red;
			gameControl.TiltControlPanel.SetActive (true);
			gameControl.SimpleControlPanel.SetActive (false);
		} else 
		{
			gameControl.TiltControlButton.GetComponent<Outline>().effectColor = Color.red;
			gameControl.SimpleControlButton.GetComponent<Outline>().effectColor = Color.green;
			gameControl.TiltControlPanel.SetActive (false);
			gameControl.SimpleControlPanel.SetActive (true);
		}
	}
	
	//Mute all audio 
	void StopAllAudio(bool active)
	{
		// When active is true, every AudioSource except music and click is muted.
		allAudioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
		
		foreach (AudioSource currentAudioSource in allAudioSources) {

			if (currentAudioSource != music && currentAudioSource != click)
			currentAudioSource.mute = active;
		}
	}
	
	public void WatchVideo2XScore()
	{
		if(Advertisement.IsReady())
		{
			Advertisement.Show("rewardedVideo", new ShowOptions(){resultCallback = result => {
				
				if(result == ShowResult.Finished)
				{ 
					isSawVideo = true;
					Score2X.gameObject.SetActive(false);
					// MyMoney is rewritten as the doubled score plus the money read in Awake. This
					// replaces the undoubled sum saved at finish, so the score is credited only
					// once. For example, 100 money and a score of 117 saves 217 at finish, then
					// 334 after the video.
					score *= 2;
					PlayerPrefs.SetInt ("MyMoney", score + totalMoney);
					finishPanel.score.text = score.ToString();
				}
			}});
		}
	}

	public void TapToStartgame()
	{
		gameStatus = GameStatus.Playing;
		ActiveCurrentPanel ();
	}

	public void GoToMainMenu()
	{
		gameStatus = GameStatus.Paused;
		// Paused states set timeScale to 0, and that value would carry into the next scene.
		Time.timeScale = 1;
		if (!isSawVideo)
		Ads.GetInstance ().ShowVideoFirst ();
		int AllKilledEnemy = PlayerPrefs.GetInt ("AllEnemyKills", 0);
		// Adds this session's kills to the lifetime total.
		PlayerPrefs.SetInt ("AllEnemyKills", AllKilledEnemy + EnemysKill); 
		gamePanels.Loading.SetActive (true);
		Application.LoadLevel ("MainMenu");
	}
	
	public void PausedGame()
	{
		gameStatus = GameStatus.Paused;
		ActiveCurrentPanel ();
	}
	
	public void ResumeGame()
	{
		gameStatus = GameStatus.Playing;
		ActiveCurrentPanel ();
		PlayerHorizontalControl (0);
		PlayerShooting (false);
	}
	
	public void RestartGame()
	{
		gameStatus = GameStatus.TapToStart;
		Time.timeScale = 1;
		if (!isSawVideo)
			Ads.GetInstance().ShowInterstitialFirst();
		gamePanels.Loading.SetActive(true);
		// Reloads the current scene, and Awake resets the level state.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void EraseSave()
	{
		PlayerPrefs.DeleteAll ();
		RestartGame ();
	}
	
	void Awake () {

		currentlevel = PlayerPrefs.GetInt ("ChoosedLevel", 1);
		levelCreator = GameObject.Find("LevelObjects").GetComponent<LevelCreator>();
		totalMoney = PlayerPrefs.GetInt ("MyMoney");
		EnemysKill = 0;
		GameOver = false;
		// Best times are stored per level under "BestTime" followed by the level number.
		bestTime.text = PlayerPrefs.GetFloat ("BestTime" + currentlevel).ToString ("F1") + " s";
		ClickControl (PlayerPrefs.GetInt ("ControlMode", 0));

		// GetFloat returns 0 for a missing key, so an unset volume and a stored 0 are both
		// replaced with 1.
		if (PlayerPrefs.GetFloat ("GameVolume") == 0)
		{
			PlayerPrefs.SetFloat ("GameVolume", 1);
			AudioListener.volume = PlayerPrefs.GetFloat ("GameVolume");
		}

		gameStatus = GameStatus.TapToStart;
		ActiveCurrentPanel ();
		GetSoundSetting ();
	}
	
	private void DestroyZombies(Vector3 center, float radius) {
		// Used on continue to destroy every collider tagged "flesh" within the radius, clearing
		// the area around the player.
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);

		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].CompareTag("flesh"))
			Destroy(hitColliders[i].gameObject);
		}
	}
	
	public void BuyGrenadeVideo()
	{
		if(Advertisement.IsReady())
		{
			Advertisement.Show("rewardedVideo", new ShowOptions(){resultCallback = result => {
				
				if(result == ShowResult.Finished)
				{
					player.GetComponent<WeaponsControl>().grenade += 5;
					gameStatus = GameStatus.Playing;
					ActiveCurrentPanel ();
				}
			}});
		}
	}

	public void ContinueGame(bool value)
	{
		// false goes straight to the finish screen. true offers a rewarded video, and nothing
		// happens if no ad is ready.
		if(!value)
		{
			Time.timeScale = 1;
			gameStatus = GameStatus.Finished;
			ActiveCurrentPanel();
		} else
			if(Advertisement.IsReady())
			{
				Advertisement.Show("rewardedVideo", new ShowOptions(){resultCallback = result => {

					if(result == ShowResult.Finished)
					{
						Time.timeScale = 1;
						// A finished video restores full health and returns to TapToStart, so the
						// player must tap again to resume.
						PlayerControl.Health = 100;
						gameStatus = GameStatus.TapToStart;
						
						ActiveCurrentPanel();
						DestroyZombies(player.position, 10);
						ContinueGameActive = true;
					}
				}});
			}
	}
	
	//Player can shoot with this method
	public void PlayerShooting(bool shoot)
	{	
		WeaponsControl.Shooting = shoot;	
	}
	
	public void PlayerHorizontalControl(float value)
	{
		PlayerControl.HorizontalValue = value;
	}
    
	//Everytime we change a value from this script we need to refrash the Sound 
	public void GameVolumeRefrash()
	{
		// Falls back to 0.5 when no volume is saved, then writes the value back so the key exists.
		AudioListener.volume = PlayerPrefs.GetFloat ("GameVolume", 0.5f);
		PlayerPrefs.SetFloat ("GameVolume", AudioListener.volume);
	}
	
	//Refrash the game sound depends on PlayerPrefs values
	//0 - default (on), 1 - off
	public void RefrashSound()
	{
		GetSoundSetting ();
	}
	
	private void GetSoundSetting()
	{
		// A nonzero GameSound pauses all audio, and a nonzero MusicSound mutes only the music.
		if (PlayerPrefs.GetInt ("GameSound") == 0)
		{
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
		
		if (PlayerPrefs.GetInt ("MusicSound") == 0)
		{
			music.mute = false;
		} else {
			music.mute = true;
		}
		
		AudioListener.volume = PlayerPrefs.GetFloat ("GameVolume");
	}
	
	public void WeaponSwitch()
	{
		if (player.gameObject.GetComponent<WeaponsControl>().canswitch)
		{
			gameStatus = GameStatus.Weapons;
			ActiveCurrentPanel();
		}
	}
	public void ActiveCurrentPanel()
	{
		//waiting tap to start the game.
		//pause control
		switch (gameStatus) {
		case GameStatus.TapToStart:
			Time.timeScale = 0;
			// When sound is enabled, the listener is silenced while waiting for the tap. The
			// Playing case restores the saved volume.
			if (PlayerPrefs.GetInt ("GameSound") == 0) {
				AudioListener.volume = 0;
			} 
			
			gamePanels.Game.SetActive (false);
			gamePanels.Pause.SetActive (false);
			gamePanels.Wvideo.SetActive (false);
			gamePanels.Finish.SetActive (false);
			gamePanels.TapToStart.SetActive (true);
			gamePanels.Loading.SetActive (false);
			gamePanels.Weapons.SetActive (false);
			break;
		case GameStatus.Playing:	
			Time.timeScale = 1;
			//if all sounds are not mute we can get a sound again after pause.
			if (PlayerPrefs.GetInt ("GameSound") == 0) {
				AudioListener.volume = PlayerPrefs.GetFloat ("GameVolume");
			}
			gamePanels.Game.SetActive (true);
			gamePanels.Pause.SetActive (false);
			gamePanels.Wvideo.SetActive (false);
			gamePanels.Finish.SetActive (false);
			gamePanels.Weapons.SetActive (false);
			click.mute = false;
			break;
		case GameStatus.Paused:
			AudioListener.volume = 0;
			Time.timeScale = 0;
			gamePanels.Game.SetActive (false);
			gamePanels.Pause.SetActive (true);
			gamePanels.Wvideo.SetActive (false);
			gamePanels.Finish.SetActive (false);
			gamePanels.Weapons.SetActive (false);
			break;
		case GameStatus.WVideo:
			AudioListener.volume = 0;
			Time.timeScale = 0;
			gamePanels.Game.SetActive (false);
			gamePanels.Pause.SetActive (false);
			gamePanels.Wvideo.SetActive (true);
			gamePanels.Finish.SetActive (false);
			gamePanels.Weapons.SetActive (false);
			break;
		case GameStatus.Weapons:
			AudioListener.volume = 0;
			Time.timeScale = 0;
			gamePanels.Game.SetActive (false);
			gamePanels.Pause.SetActive (false);
			gamePanels.Wvideo.SetActive (false);
			gamePanels.Finish.SetActive (false);
			gamePanels.Weapons.SetActive (true);
			break;
		case GameStatus.Finished:
			if (Advertisement.IsReady()){
				Score2X.gameObject.SetActive (true);
			} else {
				Score2X.gameObject.SetActive (false);
			}
			GameOver = true;	
			// Score is whole seconds survived plus 25 per kill. For example, 42.7 s and 3 kills
			// give 42 + 75 = 117.
			score = (int)mytime + EnemysKill * 25;
			
			// A longer survival time counts as better, so the best time is the maximum.
			if (PlayerPrefs.GetFloat ("BestTime" + currentlevel) < mytime)
			{
				PlayerPrefs.SetFloat ("BestTime" + currentlevel, mytime);
				bestTime.text = mytime.ToString ("F1") + " sec";
			}
			
			PlayerPrefs.SetInt ("MyMoney", score + totalMoney);
			
			gamePanels.Game.SetActive (false);
			gamePanels.Pause.SetActive (false);
			gamePanels.Wvideo.SetActive (false);
			gamePanels.Finish.SetActive (true);
			gamePanels.Weapons.SetActive (false);

			break;
		}
	}
	
	void Update () {
		switch(gameStatus)
		{
		case GameStatus.Playing:
			enemysKillText.text = EnemysKill.ToString ();
			mytime += Time.deltaTime; 
			currentTime.text = mytime.ToString ("F1") + " sec";
			break;
		case GameStatus.WVideo:
			// ActiveCurrentPanel is reapplied every frame while in this state.
			ActiveCurrentPanel();
			break;
		case GameStatus.Finished:
			// The gameFinished flag keeps the finish panel, scoring and saving to a single run.
			// The time scale then eases toward 0 by at most deltaTime/2 per frame.
			if (!gameFinished)
			{
				ActiveCurrentPanel();
				finishPanel.bestTime.text = PlayerPrefs.GetFloat ("BestTime" + currentlevel).ToString ("F0");
				finishPanel.enemysKill.text = EnemysKill.ToString();
				finishPanel.mytime.text = mytime.ToString("F0");
				finishPanel.score.text = score.ToString();
				gameFinished = true;
			}
			Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0, Time.deltaTime / 2);
			break;
		default:
			// In TapToStart, Paused and Weapons, shooting and steering input are cleared every
			// frame.
			PlayerShooting(false);
			PlayerHorizontalControl(0);
			break;
		}
	}
}//GamePlayUI.cs
