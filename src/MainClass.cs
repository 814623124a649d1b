/*
 * Runs the per-frame game loop as a state machine over static shared state (score, lives, timer
 * and play state) and keeps an on-screen mm:ss countdown. In GamePlay it ticks the clock, runs the
 * swipe and spawn updates and checks the target score. When time or lives run out or the target is
 * met, it switches to GameOver, calls InGameUI.GameOver once and idles until a UI button resumes
 * play. Scored points enter through setGameScore, which also swaps badge sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainClass : MonoBehaviour {
	public static int GameScore = 0;
	public static int PlayerLive;
	public static MainClass.GamePlayState gPlayState;
	public static float GameTimer;
	public SwipeController swipeController = null;
	public FoodSpawner foodSpawner;
	public InGameUI inGameUI;
	public Text TimerText;
	public static bool IsGameWin;

	public static int BestScore;
	public static int BestStar;
	float minutes ;
	public float seconds ;
	float miliseconds;
	int TBCount;
	int PBCount;
	
	void Awake()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			// The banner ad is created only on Android and iOS.
			AdMob.createBanner("ADMOB_BANNER_ID_PLACEHOLDER" , "ADMOB_INTERSTITIAL_ID_PLACEHOLDER" , AdMobBanner.BANNER, AdMobLocation.TOP_CENTER);
		}
		
	}
	void Start ()
	{
		Input.multiTouchEnabled = false;
		
		// Splits GameTimer into minutes and seconds, so 42 gives 0 and 42; LevelManager.Awake has
		// already set GameTimer before this Start runs.
		minutes = (int)GameTimer / 60;
		seconds = GameTimer % 60;
		miliseconds = 99;
		gPlayState = MainClass.GamePlayState.GamePlay;
		swipeController = GetComponent<SwipeController>();
		foodSpawner = GetComponent<FoodSpawner>();
		inGameUI = GetComponent<InGameUI>();
		PlayerLive = 5;
		GameScore = 0;
		getLevelCountDown();
		IsGameWin = false;
	}
	public void resetMainClass()
	{
		minutes = (int)GameTimer / 60;
		seconds = GameTimer % 60;
		miliseconds = 99;
		gPlayState = MainClass.GamePlayState.GamePlay;
		PlayerLive = 5;
		GameScore = 0;
		getLevelCountDown();
		IsGameWin = false;
		TBCount = PBCount = 0;
	}

	/// <summary>
	/// Rebuilds the countdown after a purchase or reward raises GameTimer.
	/// </summary>
	public void continueGame()
	{
		minutes = (int)GameTimer / 60;
		seconds = GameTimer % 60;
		miliseconds = 99;
		getLevelCountDown();
	}

	void Update ()
	{
		switch(gPlayState)
		{
		case GamePlayState.GameIdle :
			break;
		case GamePlayState.GamePlay :
			getLevelCountDown();
			// The clock shows 00:00 one tick before GameTimer goes negative, so play ends one
			// second after the display reaches zero.
			if(GameTimer >= 0)
			{
				if(PlayerLive > 0)
				{
					swipeController.swipeUpdate();
					foodSpawner.FoodSpawnUpdate();
					scoreCalculation();
				}
				else
				{
					gPlayState = MainClass.GamePlayState.GameOver;
				}
			}
			else
			{
				gPlayState = MainClass.GamePlayState.GameOver;
			}
			break;
		case GamePlayState.GamePause :
			break;
		case GamePlayState.GameOver :
			// GameOver runs for a single frame and then parks in GameIdle, so the end panel is
			// built once.
			inGameUI.GameOver();
			gPlayState = MainClass.GamePlayState.GameIdle;
			Debug.Log("GamePlayState.GameOver:");
			break;
		case GamePlayState.GameWin :
			Debug.Log("GamePlayState.GamePowerUp:");
			break;
		}
	}
	/// <summary>
	/// miliseconds drains 100 units per second. Each time it empties, one second, or a minute
	/// rollover to 59, is taken from both the display and GameTimer. At 00:00 it only decrements
	/// GameTimer and returns without updating the text.
	/// </summary>
	void getLevelCountDown()
	{
		if(miliseconds <= 0)
		{
			if(seconds <= 0)
			{
				if(minutes > 0)
				{
					minutes--;
					seconds = 59;
					GameTimer--;
				}
				else
				{
					GameTimer--;
					return;
				}
			}
			else if(seconds >= 0)
			{
				seconds--;
				GameTimer--;
			}
			miliseconds = 100;
		}
		miliseconds -= Time.deltaTime * 100;
		TimerText.text = string.Format( "{0:00}:{1:00}", minutes, seconds );
	}
	public enum GamePlayState
	{
		GamePlay,
		GamePause,
		GameOver,
		GameIdle,
		GameWin,
	}

	public void setGameScore(int points)
	{
		GameScore += points;
		inGameUI.ScoreText.text = GameScore.ToString();

		// TBCount and PBCount make each badge swap happen once per level. The timer swaps at 20%
		// and 10% of LevelTime left. The points swap at 80% and 90% of TargetScore, which is 480
		// and 540 for 600. Because of else-if, at most one step happens per call.
		if(GameTimer <= ((LevelManager.LevelTime * 20 ) / 100) && TBCount == 0)
		{
			TBCount = 1;
			inGameUI.timerLabel.sprite = inGameUI.timerImages[TBCount];
		}
		else if(GameTimer <= ((LevelManager.LevelTime * 10 ) / 100) && TBCount == 1)
		{
			TBCount = 2;
			inGameUI.timerLabel.sprite = inGameUI.timerImages[TBCount];
		}

		if(GameScore >= ((LevelManager.TargetScore * 80f ) / 100f) && PBCount == 0)
		{
			PBCount = 1;
			inGameUI.pointLabel.sprite = inGameUI.pointImages[PBCount];
		}
		else if(GameScore >= ((LevelManager.TargetScore * 90f ) / 100f) && PBCount == 1)
		{
			PBCount = 2;
			inGameUI.pointLabel.sprite = inGameUI.pointImages[PBCount];
		}
	}

	void scoreCalculation()
	{
		// Reaching the target ends play as a win, and the game-over panel is shown on the next
		// Update.
		if(GameScore >= LevelManager.TargetScore)
		{
			gPlayState = MainClass.GamePlayState.GameOver;
			IsGameWin = true;
		}	
	}
}
