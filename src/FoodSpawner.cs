/*
 * Launches pooled pots, bombs and power-up pots upward from left and right spawn points on two
 * staggered timers, and instantiates one pizza per run. FoodSpawnUpdate compares Time.time with
 * each side's timestamp and calls spawnLeftFood or spawnRightFood. Those pick spawn points, choose
 * a bomb, power pot or regular pot, activate it and give it an impulse. Invoked phase methods
 * change the delay and burst-size ranges over time. Every launched object is tracked in
 * SpawnedObjects, which the freeze, resume, bomb check and reset methods walk, and which is pruned
 * of null or inactive entries before spawning.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FoodSpawner : MonoBehaviour {

	public GameObject pizzaPrefab;

	/// <summary>
	/// spawnLPoints and spawnRPoints are working copies of the configured spawn points that shrink
	/// as points are used within one burst.
	/// </summary>
	public List<GameObject> LeftSpawnPoint, RightSpawnPoint, spawnLPoints, spawnRPoints, SpawnedObjects;

	public LevelManager levelManager;

	/// <summary>
	/// Range for the number of objects per burst, passed to the integer Random.Range, so the upper
	/// bound is exclusive: 2 and 3 always give 2, and Start's 1 and 3 give 1 or 2.
	/// </summary>
	int minSRate,maxSRate; 
	/// <summary>
	/// Range in seconds added to Time.time to schedule the next burst on a side.
	/// </summary>
	float minTime,maxTime;
	float leftSPTimer, rightSPTimer;
	float startTime;

	public List <GameObject> LeftSidePots, RightSidePots;

	public List <GameObject> BombsList;
	public List <GameObject> StopWatchList;
	public List <GameObject> SlowPotList;
	public List <GameObject> SpecialPotList;

	/// <summary>
	/// The point used last on the left. It is kept out of the next burst's pool, so the next burst
	/// never starts from the same spot.
	/// </summary>
	GameObject lastLSPoint;
	int leftIndex;

	GameObject lastRSPoint;
	int rightIndex;

	bool isPizzaSpawn;

	void Start ()
	{
		levelManager = GetComponent <LevelManager> ();
		SpawnedObjects = new List <GameObject> ();

	    minTime = 2;
		maxTime = 2.2f;

		minSRate = 1;
		maxSRate = 3;


		spawnLPoints = new List <GameObject> (LeftSpawnPoint);
		spawnRPoints = new List <GameObject> (RightSpawnPoint);

		leftSPTimer = Time.time + 0.2f;
		// The right side starts 0.8 seconds after the left, so the two sides do not fire together.
		rightSPTimer = Time.time + 1;


		// Phases fire at multiples of 12 percent of the level time; for a level time of 100 they
		// run at 12, 24, 36 and 48 seconds.
		float tuneTime = (12 * LevelManager.LevelTime)/100;

		Invoke ("gPhase_1", tuneTime);
		Invoke ("gPhase_2", tuneTime * 2);
		Invoke ("gPhase_3", tuneTime * 3);
		Invoke ("gPhase_4", tuneTime * 4);

		startTime = Time.time;
	}



	/// <summary>
	/// Restarts difficulty from the phase 2 values and schedules only phases 3 and 4. Clearing
	/// isPizzaSpawn lets another pizza appear.
	/// </summary>
	public void resetPotSpawner()
	{
		leftSPTimer = Time.time + 0.2f;
		rightSPTimer = Time.time + 1;
		float tuneTime = (12 * LevelManager.LevelTime)/100;

		minTime = 1.8f;
		maxTime = 2;

		minSRate = 2;
		maxSRate = 3;

		Invoke ("gPhase_3", tuneTime * 3);
		Invoke ("gPhase_4", tuneTime * 4);


		startTime = Time.time;
		isPizzaSpawn = false;


	}

	public void resetSpawnedObj ()
	{
		// Pruning first means only live objects are deactivated below.
		resetSpawnedObjList ();

		for (int i = 0; i < SpawnedObjects.Count; i++) 
		{
			SpawnedObjects[i].SetActive (false);
		}
		SpawnedObjects = null;
		SpawnedObjects = new List <GameObject> ();
	}

	void gPhase_1 ()
	{
		minTime = 2f;
		maxTime = 2;
		
		minSRate = 2;
		maxSRate = 3;
	}

	void gPhase_2 ()
	{
		minTime = 1.8f;
		maxTime = 2;
		
		minSRate = 2;
		maxSRate = 3;
	}

	void gPhase_3 ()
	{
		minTime = 1.5f;
		maxTime = 1.8f;
		
		minSRate = 2;
		maxSRate = 3;
	}

	void gPhase_4 ()
	{
		minTime = 1.5f;
		maxTime = 1.8f;
		
		minSRate = 2;
		maxSRate = 3;
	}

	public void FoodSpawnUpdate ()
	{
		// if FreezeTime activated then enough onject are there so no need to spawn
		if(LevelManager.IsStopPowerActive)
		{
			resetSpawnedObjList();
			print (SpawnedObjects.Count);
			if (SpawnedObjects.Count >= 5)
				return;
		}

		if (Time.time > leftSPTimer) {
			spawnLeftFood ();
			leftSPTimer = Time.time + Random.Range (minTime,maxTime);
		}
		
		if (Time.time > rightSPTimer) {
			spawnRightFood ();
			rightSPTimer = Time.time + Random.Range (minTime,maxTime);
		}
	}

	void spawnLeftFood ()
	{
		resetSpawnedObjList ();

		// randomize obj spawning rate
		int rate = Random.Range (minSRate,maxSRate);

		for (int i = 0; i < LeftSpawnPoint.Count; i++)
		{
			// Refills the pool with every configured point before removing the last one used.
			if(!spawnLPoints.Contains (LeftSpawnPoint[i]))
			{
				spawnLPoints.Add (LeftSpawnPoint[i]);
			}
		}

		if(spawnLPoints.Contains(lastLSPoint))
		{
			spawnLPoints.Remove (lastLSPoint);
		}


		GameObject food = null;
		// Each iteration removes its point from the pool, so points are not repeated within a
		// burst.
		for (int i = 0; i < rate; i++) 
		{
			int rSpawnPoint = Random.Range (0,spawnLPoints.Count);
			Vector3 spawnPos = spawnLPoints[rSpawnPoint].transform.position;
			lastLSPoint = spawnLPoints[rSpawnPoint];

			spawnLPoints.RemoveAt(rSpawnPoint);
			// A due bomb takes priority over a power pot, which takes priority over the next
			// regular pot.
			if (Time.time > levelManager.BombSpawnTime) {
				food = getBomb ();
				// The next bomb is scheduled between one and one and a half BombIntervals from
				// now.
				levelManager.BombSpawnTime = Time.time + Random.Range (levelManager.BombIntervals, levelManager.BombIntervals + (levelManager.BombIntervals/2));

				GetComponent <InGameUI> ().checkForShield ();
			} else if (Time.time > levelManager.PowerSpawnTime) {

				if(levelManager.randPowerList.Count > 0 )
				{
					if (!LevelManager.IsSlowPowerActive || !LevelManager.IsStopPowerActive) 
					{
						if (levelManager.randPowerList[0] == 1) 
						{
							food = SlowPotList [0];
						} 
						else 
						{
							food = StopWatchList [0];
						}

						levelManager.randPowerList.RemoveAt(0);
						levelManager.PowerSpawnTime = Time.time + Random.Range (8f, 15f);
					}
					else
					{
						food = LeftSidePots [leftIndex];
					}
				}
				else
				{
					food = LeftSidePots [leftIndex];
				}

			}
			else {
				food = LeftSidePots [leftIndex];
			}

			// The round-robin index advances even when a bomb or power pot was launched, so that
			// turn's regular pot is skipped.
			leftIndex ++;
			
			if (leftIndex >= LeftSidePots.Count) {
				leftIndex = 0;
			}
	
			food.transform.position = spawnPos;
			food.SetActive (true);
			
			SpawnedObjects.Add (food);
			
			food.GetComponent <DestroyFood> ().ScriptHolder = gameObject;

			float max= 4.2f;
			float min = 2.5f;
			float yVel = 11;

			
			if(LevelManager.IsStopPowerActive)
			{
				max= 2.5f;
				min = 0.4f;
				yVel = 11.5f;
			}

			// Objects frozen by stopMovingFood are still kinematic, and a kinematic body ignores
			// AddForce.
			if(food.rigidbody.isKinematic)
			{
				food.rigidbody.isKinematic = false;
				food.rigidbody.useGravity = true;
			}

			// An impulse adds to the current velocity, so a reused object would otherwise keep its
			// old motion.
			food.rigidbody.velocity = Vector3.zero;
			
			food.rigidbody.AddForce (new Vector3 (Random.Range(min,max),Random.Range(yVel,14),0),ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Returns the first inactive bomb, or reuses the last one when all are active. The list must
	/// hold at least one bomb.
	/// </summary>
	GameObject getBomb ()
	{
		foreach (GameObject b in  BombsList) {
			if (!b.activeSelf) {
				return b;		
			}
		}

		return BombsList [BombsList.Count - 1];
	}

	void spawnRightFood ()
	{
		resetSpawnedObjList ();

		int rate = Random.Range (minSRate,maxSRate);
		
		
		
		for (int i = 0; i < RightSpawnPoint.Count; i++)
		{
			if(!spawnRPoints.Contains (RightSpawnPoint[i]))
			{
				spawnRPoints.Add (RightSpawnPoint[i]);
			}
		}
		
		if(spawnRPoints.Contains(lastRSPoint))
		{
			spawnRPoints.Remove (lastRSPoint);
		}


		GameObject food = null;

		for (int i = 0; i < rate; i++) 
		{
			int spawnIndex = Random.Range (0,spawnRPoints.Count);
			Vector3 spawnPos = spawnRPoints[spawnIndex].transform.position;
			lastRSPoint = spawnRPoints[spawnIndex];

			spawnRPoints.RemoveAt(spawnIndex);
	
			if (Time.time > levelManager.BombSpawnTime) {
				food = getBomb ();
				levelManager.BombSpawnTime = Time.time + Random.Range (levelManager.BombIntervals, levelManager.BombIntervals + (levelManager.BombIntervals/2));

				GetComponent <InGameUI> ().checkForShield ();
			} else if (Time.time > levelManager.PowerSpawnTime) {

				if(levelManager.randPowerList.Count > 0 )
				{
					if (!LevelManager.IsSlowPowerActive || !LevelManager.IsStopPowerActive) {
						if (levelManager.randPowerList[0] == 1) {
							food = SlowPotList [0];
						} else {
							food = StopWatchList [0];
						}

						levelManager.randPowerList.RemoveAt(0);
						levelManager.PowerSpawnTime = Time.time + Random.Range (8f, 15f);
					} 
					else {
						food = RightSidePots [rightIndex];

					}
				}
				else
				{
					food = RightSidePots [rightIndex];
				}
			}
			else {
				food = RightSidePots [rightIndex];
			}

			rightIndex ++;
			
			if (rightIndex >= RightSidePots.Count) {
				rightIndex = 0;
			}
			
			food.transform.position = spawnPos;
			food.SetActive (true);
			
			SpawnedObjects.Add (food);
			food.GetComponent <DestroyFood> ().ScriptHolder = gameObject;

			float max= -4.2f;
			float min = -2.5f;
			
			float yVel = 11;
			
			if(LevelManager.IsStopPowerActive)
			{
				max= -2.5f;
				// On the right side the freeze range mirrors the left one, -2.5 to -0.4.
				min = -0.4f;
				yVel = 11.5f;
			}
			
			if(food.rigidbody.isKinematic)
			{
				food.rigidbody.isKinematic = false;
				food.rigidbody.useGravity = true;
			}

			food.rigidbody.velocity = Vector3.zero;
			
			food.rigidbody.AddForce (new Vector3 (Random.Range (min,max),Random.Range(yVel,14),0),ForceMode.Impulse);
		}

		// The pizza is checked only after right-side bursts, and only once until resetPotSpawner
		// clears the flag.
		if (Time.time > startTime + Random.Range (10f, 5f) && !isPizzaSpawn) {
			createPizza ();
			isPizzaSpawn = true;
		}
	}


	/// <summary>
	/// Unlike the pooled pots, the pizza is a new instance each time. It is placed at one of two
	/// points and pushed toward the opposite side.
	/// </summary>
	void createPizza ()
	{
		print ("pizza spawning =======>");
		Vector3 [] pizzaSpawnAt = new Vector3[]{new Vector3 (-4, -6, -20), new Vector3 (4, -6, -20)};


		GameObject pizza = Instantiate (pizzaPrefab) as GameObject;
		SpawnedObjects.Add (pizza);
		pizza.name = "Magic Pot";
		Vector3 pos = pizzaSpawnAt [Random.Range (0, pizzaSpawnAt.Length)];
		pizza.transform.position = pos;
		pizza.GetComponent <PizzaController> ().gameCamera = GetComponent<SwipeController> ().gameCamera;
		pizza.GetComponent <PizzaController> ().scriptHolder = gameObject;


		if (pos.x > 0) {
			pizza.rigidbody.AddForce (new Vector3 (Random.Range(-2,-4),Random.Range(12,15),0),ForceMode.Impulse);
		}
		else
		{
			pizza.rigidbody.AddForce (new Vector3 (Random.Range(2,4),Random.Range(12,15),0),ForceMode.Impulse);
		}

	}

	/// <summary>
	/// Freezes every tracked object in place and delays both spawn timers and the next bomb.
	/// resumeObj runs four scaled seconds later.
	/// </summary>
	public void stopMovingFood ()
	{
		for (int i = 0; i < SpawnedObjects.Count; i++) 
		{
			if(SpawnedObjects[i] != null)
			{ 

				SpawnedObjects[i].rigidbody.useGravity = false;
				SpawnedObjects[i].rigidbody.isKinematic = true;

				if(SpawnedObjects[i].name == "pizza")
				{
					SpawnedObjects[i].GetComponent<PizzaController>().stopMotion();
				}
			}
		}

		leftSPTimer = leftSPTimer + 0.5f;
		rightSPTimer = rightSPTimer + 1;

		// Invoke counts scaled time, so while slow motion holds timeScale at 0.6, four seconds
		// last about 6.7 real seconds.
		Invoke ("resumeObj", 4);

		levelManager.BombSpawnTime = levelManager.BombSpawnTime + 3;
	}
	
	void resumeObj ()
	{
		for (int i = 0; i < SpawnedObjects.Count; i++) 
		{
			if(SpawnedObjects[i] != null)
			{
				SpawnedObjects[i].rigidbody.useGravity = true;
				SpawnedObjects[i].rigidbody.isKinematic = false;
			}
		}

		LevelManager.IsStopPowerActive = false;
	}

	

	/// <summary>
	/// Slows game time to 60 percent. resumeSlowMotion restores it after four scaled seconds, about
	/// 6.7 real seconds.
	/// </summary>
	public void slowMotionPower ()
	{
		Time.timeScale = 0.6f;
		
		Invoke ("resumeSlowMotion", 4);
	}
	
	void resumeSlowMotion ()
	{
		Time.timeScale = 1;
		LevelManager.IsSlowPowerActive = false;
	}

	public bool IsBombActive ()
	{
		for (int i = 0; i < SpawnedObjects.Count; i++) 
		{
			if(SpawnedObjects[i] != null && SpawnedObjects[i].name == "bomb" && SpawnedObjects[i].activeSelf)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Removes destroyed or deactivated entries in place. Decrementing i rechecks the element that
	/// shifts into the removed slot.
	/// </summary>
	void resetSpawnedObjList ()
	{
		if (SpawnedObjects.Count > 0) {
			for (int i = 0; i < SpawnedObjects.Count; i++) {
				if (SpawnedObjects [i] == null || !SpawnedObjects [i].activeSelf) {
					SpawnedObjects.RemoveAt (i);
					i--;
				}
			}
		}
	}

}
