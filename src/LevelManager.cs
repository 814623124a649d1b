/*
 * Holds per-level parameters in static fields that MainClass, InGameUI and the spawner read: level
 * number, time limit, target score, power-up counts and active flags. It also schedules the next
 * bomb and power-up times. Awake sets level 1 defaults, and resetLevel derives the next level from
 * the current one. Both then copy the time limit into MainClass.GameTimer and rebuild the power-up
 * queue.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelManager : MonoBehaviour {

	public static int TargetScore = 0;
	public static int TotalGameScore = 0;
	public static int LevelNo = 1;
	
	
	public static bool IsSlowPowerActive;
	public static bool IsStopPowerActive;
	public static bool IsShieldPowerActive;
	public float BombSpawnTime;

	public float PowerSpawnTime;
	public static int ShieldPower;
	public static int SlowMoPower;
	public static int StopPower;
	
	public static int BombsCont;
	public static float LevelTime;
	
	/// <summary>
	/// Queue of power-up kinds: 1 for slow motion, 2 for stop.
	/// </summary>
	public List<int> randPowerList = null;
	public float BombIntervals;

	void Awake ()
	{
		LevelNo = 1;
		ShieldPower = 1;
		SlowMoPower = 1;
		StopPower = 1;
		LevelTime = 30;
		TargetScore = 600;
		randPowerList = new List<int> ();
		IsSlowPowerActive = false;
		IsStopPowerActive = false;
		IsShieldPowerActive = false;
		getLevelInfo();
		setPowerSpawnTime();
	}
	void getLevelInfo()
	{
		MainClass.GameTimer = LevelTime;
		print (MainClass.GameTimer+ " getLevelInfo====>" + LevelTime);
		if(PlayerPrefs.HasKey("HighScore"))
		{
			MainClass.BestStar = PlayerPrefs.GetInt("HighScore");
		}
	}
	public void resetLevel()
	{
		ShieldPower = 1;
		SlowMoPower = 1;
		StopPower = 1;
		// LevelTime * GameTimer / LevelTime reduces to the seconds left, so 30 with 12 left
		// becomes 42; anything past 300 drops to 60.
		LevelTime += ((LevelTime * MainClass.GameTimer) / LevelTime) ;
		if(LevelTime > 300)
			{
				LevelTime = 60;
			}
		// The target grows by LevelTime per thousand with integer division: 600 with 42 gives
		// 25200/1000 = 25, so the new target is 625.
		TargetScore = ((TargetScore * (int)LevelTime) / 1000) + TargetScore;
		randPowerList = new List<int> ();
		IsSlowPowerActive = false;
		IsStopPowerActive = false;
		IsShieldPowerActive = false;
		getLevelInfo();
		setPowerSpawnTime();
	}
	void setPowerSpawnTime()
	{
		bool hasStopPower = false;
		bool hasSlowMoPower = false;
		// Level 1 gives a 5 s interval, so the first bomb is due 5 to 7.5 s from now; from level 3
		// on, the interval stays at 3.
		BombIntervals = 6 - LevelNo;
		if(BombIntervals < 3)
		{
			BombIntervals = 3;
		}
		BombSpawnTime = Time.time + Random.Range(BombIntervals , BombIntervals + (BombIntervals/ 2));
		if(SlowMoPower > 0)
		{
			hasSlowMoPower = true;
		}
		if(StopPower > 0)
		{
			hasStopPower = true;
		}
		if(hasSlowMoPower || hasStopPower)
		{
			// The first power-up is due after 40% of the level time, 12 s of a 30 s level.
			PowerSpawnTime = Time.time + ((40 * LevelTime) / 100);
		}
		if(hasSlowMoPower && !hasStopPower)
		{
			
			for(int i = 0; i < SlowMoPower; i++)
			{
				randPowerList.Add(1);
			}
		}
		else if(!hasSlowMoPower && hasStopPower)
		{
			for(int i = 0; i < StopPower; i++)	
			{
				randPowerList.Add(2);
			}
		}
		else if(hasSlowMoPower && hasStopPower)
		{
			// Several slow-motion charges alternate 1, 2, 1 and so on; a single charge of each
			// picks 1 or 2, since integer Random.Range excludes 3.
			if(SlowMoPower > 1)
			{
				for(int i = 0; i < SlowMoPower; i++)
				{
					if(i % 2 == 0)
					{
						randPowerList.Add(1);
					}
					else
					{
						randPowerList.Add(2);
					}
				}
			}
			else
			{
				randPowerList.Add(Random.Range(1,3));
			}
		}
	}

	void Start()
	{
		
	}
}
