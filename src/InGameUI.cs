/*
 * Drives the in-game HUD and overlay screens of a level: it shows score, level, lives and timer
 * and point badges, and turns named button events from the game-over, pause, help and power-up
 * panels into game actions. MainClass calls GameOver once when play ends. GameOver picks the win
 * or lose panel, adds any win payout to a stored points total and shows the panel. From there the
 * player can spend points or watch a video to continue, move to the next level, or leave. Most of
 * the state it touches lives in static fields of MainClass and LevelManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ChartboostSDK;
public class InGameUI : MonoBehaviour
{
	public Text ScoreText;
	public Text BestText;
	/// <summary>
	/// Indexed directly by MainClass.PlayerLive, so it needs an entry for every lives count from 0
	/// up to 5, the value lives are restored to.
	/// </summary>
	public Sprite[] LifeImages;
	public Image LifeImgae;
	public Text LevelText;
	public Image timerLabel;
	public Sprite[] timerImages;
	public Image pointLabel;
	public Sprite[] pointImages;
	public Text[] winText;
	public Text[] loseText;
	/// <summary>
	/// Starts as the panel assigned in the scene and is reassigned by GameOver to GameWin or
	/// GameLose, so later SetActive calls act on the panel last shown.
	/// </summary>
	public GameObject GameOverScreen;
	public GameObject GameWin;
	public GameObject GameLose;
	public GameObject PauseScreen;
	public GameObject LevelScreen;
	public GameObject PanelObj;
	public GameObject PowerUpObj;
	public GameObject helpScreen;
	public List<Sprite> SoundSpriteList ;
	public Button AudioButton;
	public GameObject ContinueScreen;

	LevelManager levelManager = null;
	
	/// <summary>
	/// Points balance spent on continues; GameOver reloads it from the TotalScore preference, and
	/// it is written back after wins and after Points presses.
	/// </summary>
	int TotalGameScore;
	void Start ()
	{
		Handheld.StopActivityIndicator();
		levelManager = GetComponent<LevelManager>();
		// Time scale is global, and the pause and lose paths set it to 0, so it is restored when
		// the scene starts.
		Time.timeScale = 1;
		ScoreText.text = MainClass.GameScore.ToString();
		LevelText.text = LevelManager.LevelNo.ToString();
		// The power-up button starts disabled until checkForShield enables it.
		PowerUpObj.GetComponent<Button>().interactable = false;
	}
	
	public void setLifes()
	{
		// Negative counts are skipped because they would index out of range; with PlayerLive 3 the
		// sprite is LifeImages[3].
		if(MainClass.PlayerLive >= 0)
		{
			LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
		}
	}

	/// <summary>
	/// Receives the string set on each game-over button; a name matching no case does nothing.
	/// </summary>
	public void gameOverClickEvents(string EventName)
	{
		switch(EventName)
		{
		case "Play Again" :
			SoundManager.PlaySound(1,1.0f);
			PlayAgain();	
			break;
		case "V4VC" :
			SoundManager.PlaySound(1,1.0f);
			showVideoAd();
			break;
		case "Points" :
			SoundManager.PlaySound(1,1.0f);
			// The price depends on what ran out. If both time and lives ran out, it costs 4000 for
			// 10 seconds plus 5 lives. If only time ran out, it costs 1000 for 10 seconds.
			// Otherwise it costs 3000 for 5 lives. With a balance of 4500 and both out, 500
			// remains.
			if(MainClass.GameTimer <= 0.0f && MainClass.PlayerLive <= 0)
			{
				if(TotalGameScore >= 4000)
				{
					TotalGameScore -= 4000;
					MainClass.GameTimer += 10.0f;
					MainClass.PlayerLive = 5;
					LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
					// continueGame rebuilds the minute and second countdown from the enlarged
					// GameTimer; without it the clock would keep counting from the exhausted
					// values.
					GetComponent<MainClass>().continueGame();
					GameOverScreen.SetActive(false);
					// Play resumes only when the Continue button on this screen is pressed.
					ContinueScreen.SetActive(true);
					ContinueScreen.transform.FindChild("Text").GetComponent<Text>().text = "Purchase Successfully !";
					GameOverScreen.SetActive(false);
				}
				else
				{
					showPoPup("Need 4000 Points To Purchase It!");
				}
			}
			else if(MainClass.GameTimer <= 0.0f)
			{
				if(TotalGameScore >= 1000)
				{
					TotalGameScore -= 1000;
					MainClass.GameTimer += 10.0f;
					GetComponent<MainClass>().continueGame();
					GameOverScreen.SetActive(false);
					ContinueScreen.SetActive(true);
					ContinueScreen.transform.FindChild("Text").GetComponent<Text>().text = "Purchase Successfully !";
					GameOverScreen.SetActive(false);

				}
				else
				{
					showPoPup("Need 1000 Points To Purchase It!");
				}

			}
			else
			{
				if(TotalGameScore >= 3000)
				{
					TotalGameScore -= 3000;
					MainClass.PlayerLive = 5;
					LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
					GameOverScreen.SetActive(false);
					ContinueScreen.SetActive(true);
					ContinueScreen.transform.FindChild("Text").GetComponent<Text>().text = "Purchase Successfully !";
					GameOverScreen.SetActive(false);
				}
				else
				{
					showPoPup("Need 3000 Points To Purchase It!");
				}
			}
			// Saved on every Points press, including failed ones, where the balance is unchanged.
			PlayerPrefs.SetInt("TotalScore",TotalGameScore);
			break;
		case "Store" :
			SoundManager.PlaySound(1,1.0f);
			break;
		case "Next" :
			SoundManager.PlaySound(1,1.0f);
			nextLevel();	
			break;
		case "Menu" :
			AdMob.destroyBanner();
			SoundManager.PlaySound(1,1.0f);
			Application.LoadLevel("MainMenu");
			print (EventName);
			break;
		case "FaceBook" :
			SoundManager.PlaySound(1,1.0f);
			
			// Shares the next level number, so finishing level 3 posts "moving to level 4".
			string msg1 = "Oh Boy ! destroyed all Pots !!!  Great stress buster , moving to level "+ (LevelManager.LevelNo + 1).ToString() ;
			// Sharing is attempted only when reachability reports a carrier or local network;
			// otherwise a popup is shown.
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.FaceBookShare(msg1);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		case "Twitter" :
			SoundManager.PlaySound(1,1.0f);
			string msg = "Oh Boy ! destroyed all Pots !!!  Great stress buster , moving to level "+ (LevelManager.LevelNo + 1).ToString() ;
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.TwitterShare(msg);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		case "Google" :
			SoundManager.PlaySound(1,1.0f);
			string msg2 = "Oh Boy ! destroyed all Pots !!!  Great stress buster , moving to level "+ (LevelManager.LevelNo + 1).ToString() ;
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.GoogleShare(msg2);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		// Restores time scale and returns MainClass to GamePlay; the purchase and video reward
		// paths depend on this to restart the game loop.
		case "Continue" :
			SoundManager.PlaySound(1,1.0f);
			Time.timeScale = 1.0f;
			ContinueScreen.SetActive(false);
			MainClass.gPlayState = MainClass.GamePlayState.GamePlay;
			print (EventName);
			break;
		}
	}

	/// <summary>
	/// Advances to the next level without reloading the scene. The order matters:
	/// LevelManager.resetLevel reads the GameTimer left from the finished level before its
	/// getLevelInfo overwrites it. resetMainClass then rebuilds the countdown from that new
	/// GameTimer.
	/// </summary>
	void nextLevel()
	{
		LevelManager.LevelNo++;
		LevelText.text = LevelManager.LevelNo.ToString();
		GetComponent<FoodSpawner>().resetPotSpawner();
		levelManager.resetLevel();
		GetComponent<MainClass>().resetMainClass();
		// resetMainClass has just set PlayerLive to 5, so this shows the full-lives sprite.
		LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
		timerLabel.sprite = timerImages[0];
		pointLabel.sprite = pointImages[0];
		ScoreText.text = MainClass.GameScore.ToString();
		GameOverScreen.SetActive(false);
		GetComponent<SwipeController>().TotalPots = 0;
		// Logs the level just entered to analytics.
		Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
		flurryDictionary.Add("Level",LevelManager.LevelNo.ToString());
		FlurryBunch.GetInstance().LogEvent("Game Level" , flurryDictionary);
	}

	/// <summary>
	/// Grants 12 seconds and 5 lives and restores time scale directly, skipping the continue
	/// screen.
	/// </summary>
	void pointPurchase()
	{
		Time.timeScale = 1.0f;
		GameOverScreen.SetActive(false);
		SoundManager.PlaySound(1,1.0f);
		MainClass.GameTimer += 12.0f;
		GetComponent<MainClass>().continueGame();
		MainClass.PlayerLive = 5;
		LifeImgae.sprite = LifeImages[MainClass.PlayerLive];

	}

	/// <summary>
	/// Grants for free the same tiers as the Points purchase: 10 seconds and 5 lives if both ran
	/// out, 10 seconds if only time ran out, otherwise 5 lives. It then shows the continue screen
	/// with a matching message.
	/// </summary>
	public void getRewardOnVideo()
	{
		string msg = string.Empty;
		if(MainClass.GameTimer <= 0 && MainClass.PlayerLive <= 0)
		{	
			MainClass.GameTimer += 10.0f;
			GetComponent<MainClass>().continueGame();
			MainClass.PlayerLive = 5;		
			LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
			msg = "You Got Life And Time Successfully !";
		}
		else if(MainClass.GameTimer <= 0)
		{
			MainClass.GameTimer += 10.0f;
			GetComponent<MainClass>().continueGame();
			msg = "You Got 10 Seconds Successfully !";
		}
		else
		{
			MainClass.PlayerLive = 5;		
			LifeImgae.sprite = LifeImages[MainClass.PlayerLive];
			msg = "You Got Life Successfully !";
		}
		GameOverScreen.SetActive(false);
		ContinueScreen.SetActive(true);
		ContinueScreen.transform.FindChild("Text").GetComponent<Text>().text = msg;
		print ("getRewardOnVideo==========>");
	}

	public void pauseClickEvents(string EventName)
	{
		switch(EventName)
		{
		case "Pause" :
			// bgSoundOnPause takes 1 on pause and 2 on resume.
			SoundManager.bgSoundOnPause(1);
			SoundManager.PlaySound(1,1.0f);
			// Zero time scale freezes physics and deltaTime-driven motion, and GameIdle stops
			// MainClass.Update from running the game loop.
			Time.timeScale = 0;
			MainClass.gPlayState = MainClass.GamePlayState.GameIdle;
			PauseScreen.SetActive(true);
			Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
			flurryDictionary.Add("GamePause" , "Pause");
			FlurryBunch.GetInstance().LogEvent("GameState" , flurryDictionary);
			flurryDictionary = null;
			print (EventName);
			break;
		case "Resume" :
			SoundManager.bgSoundOnPause(2);
			SoundManager.PlaySound(1,1.0f);
			Time.timeScale = 1;
			MainClass.gPlayState = MainClass.GamePlayState.GamePlay;
			PauseScreen.SetActive(false);
			flurryDictionary = new Dictionary<string, string>();
			flurryDictionary.Add("GameResume" , "Resume");
			FlurryBunch.GetInstance().LogEvent("GameState" , flurryDictionary);
			flurryDictionary = null;
			print (EventName);
			break;
		case "Menu" :
			AdMob.destroyBanner();
			SoundManager.PlaySound(1,1.0f);
			Application.LoadLevel("MainMenu");
			flurryDictionary = new Dictionary<string, string>();
			flurryDictionary.Add("MainMenu" , "Menu");
			FlurryBunch.GetInstance().LogEvent("GameState" , flurryDictionary);
			flurryDictionary = null;
			print (EventName);
			break;
		// Help swaps the pause panel for the help panel; helpClickEvents "Back" swaps them again.
		case "Help" :
			SoundManager.PlaySound(1,1.0f);
			PauseScreen.SetActive(false);
			helpScreen.SetActive(true);
			print (EventName);
			break;
		case "More Game" :
			SoundManager.PlaySound(1,1.0f);
			// The store page is opened and logged only when reachability reports a network.
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
				flurryDictionary = new Dictionary<string, string>();
				flurryDictionary.Add("More Game" , "Games");
				FlurryBunch.GetInstance().LogEvent("GameEvent" , flurryDictionary);
				flurryDictionary = null;
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		// Setting only logs its name.
		case "Setting" :
			print (EventName);
			break;
		case "FaceBook" :
			SoundManager.PlaySound(1,1.0f);
			
			string msg1 = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.FaceBookShare(msg1);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName + "  ==========>");
			break;
		case "Twitter" :
			SoundManager.PlaySound(1,1.0f);
			string msg = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.TwitterShare(msg);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		case "Google" :
			SoundManager.PlaySound(1,1.0f);
			string msg2 = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				PluginHandler.GoogleShare(msg2);
			}
			else
			{
				showPoPup("Internet Not Available !");
			}
			print (EventName);
			break;
		}
	}

	public void helpClickEvents(string EventName)
	{
		switch(EventName)
		{
		case "Back" :
			SoundManager.PlaySound(1,1.0f);
			PauseScreen.SetActive(true);
			helpScreen.SetActive(false);
			print (EventName);
			break;
		}
	}

	/// <summary>
	/// Each power-up starts only while its static flag is clear, so taps during an active power-up
	/// do nothing. LevelManager.resetLevel clears all three flags, and deactiveShieldPower clears
	/// the shield flag.
	/// </summary>
	public void powerUpClickEvents(string EventName)
	{
		switch(EventName)
		{
		case "Stop Watch" :
			if(!LevelManager.IsStopPowerActive)
			{
				gameObject.GetComponent<FoodSpawner>().stopMovingFood();
				LevelManager.IsStopPowerActive = true;
			}
			break;
		case "Shield" :
			if(!LevelManager.IsShieldPowerActive)
			{
				SoundManager.PlaySound(1,1.0f);
				// Only the shield disables the shared power-up button when it starts.
				PowerUpObj.GetComponent<Button>().interactable = false;
				LevelManager.IsShieldPowerActive = true;
			}
			
			break;
		case "Slow Motion" :
			if(!LevelManager.IsSlowPowerActive)
			{
				gameObject.GetComponent<FoodSpawner>().slowMotionPower();
				LevelManager.IsSlowPowerActive = true;
			}
			break;
		}
	}

	/// <summary>
	/// Clears the shield flag in every case, but disables the button only when FoodSpawner reports
	/// no active bomb.
	/// </summary>
	public void deactiveShieldPower()
	{
		if(!GetComponent<FoodSpawner>().IsBombActive())
		{
			PowerUpObj.GetComponent<Button>().interactable = false;
		}
		LevelManager.IsShieldPowerActive = false;
	}

	/// <summary>
	/// Enables the power-up button without checking any flag.
	/// </summary>
	public void checkForShield()
	{
		PowerUpObj.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// On a win, the payout is the level score plus 5 points per whole second left, and it is added
	/// to the stored total. For example, score 650 with 12.7 s left shows 12 and 60 and a total of
	/// 710. On a loss, time is frozen and the stored total and level are shown.
	/// </summary>
	public void GameOver()
	{
		Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
		if(PlayerPrefs.HasKey("TotalScore"))
		{
			TotalGameScore = PlayerPrefs.GetInt("TotalScore");
		}
		
		// The countdown can step below zero, so it is clamped before it feeds the bonus and the
		// continue price checks.
		if(MainClass.GameTimer <= 0)
		{
			MainClass.GameTimer = 0;
		}
		if(MainClass.IsGameWin)
		{
			GameOverScreen = GameWin;
			winText[0].text = LevelManager.LevelNo.ToString();
			winText[1].text = GetComponent<SwipeController>().TotalPots.ToString();
			winText[2].text =  MainClass.GameScore.ToString() ;
			winText[3].text = ((int)MainClass.GameTimer).ToString() ;
			// The cast truncates before multiplying, so 12.7 s gives 60, not 63.5.
			winText[4].text = ((int)MainClass.GameTimer * 5).ToString() ;
			int totalScore = MainClass.GameScore + ((int)MainClass.GameTimer * 5);
			TotalGameScore += totalScore;
			winText[5].text = totalScore.ToString() ;
			GetComponent<FoodSpawner>().resetSpawnedObj();
			flurryDictionary.Add("GameWin" , "Win");
			PlayerPrefs.SetInt("TotalScore",TotalGameScore);
		}
		else
		{
			GameOverScreen = GameLose;
			loseText[0].text = TotalGameScore.ToString();
			loseText[1].text = LevelManager.LevelNo.ToString();
			// Only the lose path freezes time; a continue relies on the Continue button to restore
			// it.
			Time.timeScale = 0;
			flurryDictionary.Add("GameLose" , "Lose");
		}
		FlurryBunch.GetInstance().LogEvent("Game Over" , flurryDictionary);
		GameOverScreen.SetActive(true);
		if(!GetComponent<FoodSpawner>().IsBombActive())
		{
			PowerUpObj.GetComponent<Button>().interactable = false;
		}

		// When signed out, LeaderBoardAction is set to 2 before authenticating. When signed in,
		// this level's GameScore is submitted, not the accumulated total.
		if(!PlayGameServices.isSignedIn())
		{
			PluginHandler.LeaderBoardAction = 2;
			PlayGameServices.authenticate();
		}
		else
		{
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID" , MainClass.GameScore);
		}
		// An interstitial ad is requested on every game over.
		Chartboost.showInterstitial(CBLocation.Default);
		
	}

	void showVideoAd()
	{
		// The rewarded video is requested only when reachability reports a network; the prints
		// only log availability.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			AdColony.ShowV4VC( false );
			print (AdColony.IsVideoAvailable( "VIDEO_ZONE_ID_PLACEHOLDER") + "v4vc available or not====>" + AdColony.IsV4VCAvailable( "V4VC_ZONE_ID_PLACEHOLDER" ));			
			print (AdColony.IsVideoAvailable() + " AdColony ads available" + AdColony.IsV4VCAvailable());
		}
		else
		{
			showPoPup("Internet Not Available !");
		}	
	}
	void PlayAgain()
	{
		// Restarts through the Loading scene.
		Application.LoadLevel("Loading");
		GameOverScreen.SetActive(false);
	}
	void showPoPup(string msg)
	{
		// Expects a scene object named PoPup whose first child carries PoPupEvents;
		// GameObject.Find returns null if no such object exists.
		GameObject notification = GameObject.Find("PoPup");
		notification.transform.GetChild(0).gameObject.SetActive(true);
		notification.transform.GetChild(0).GetComponent<PoPupEvents>().setMessage(msg);
	}
}
