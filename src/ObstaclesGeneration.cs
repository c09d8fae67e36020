/*
 * Spawns obstacles and coins as children of this object, so they travel with it as
 * PlatFormGeneration scrolls it. Start places one random obstacle at the spawn point. After that,
 * whenever the static mb_generateObstacle flag is true, Update clears it and spawns one obstacle
 * and one coin group. PlatFormGeneration raises mi_obstaclegenerationRange over time, which lifts
 * the minimum of each new obstacle's random mf_maxDistance.
 */
using UnityEngine;

public class ObstaclesGeneration : MonoBehaviour {

	public static bool mb_generateObstacle = false;

	public GameObject[] mg_Obstacles;
	public GameObject[] mg_COins;
	public Transform mt_spawnPoint;
	PlatFormGeneration mscrpt_platformGen;

	[HideInInspector]
		public int mi_obstaclegenerationRange = 15;
	int mi_coinsadditionalRange = 25 ;
	int mi_MaxGenObstacles = 60 ;

	void Start () {

		//instance 1st Obstacle
		int li_ObstacleNumber = Random.Range(0,mg_Obstacles.Length);
		GameObject lgobj_initObs= Instantiate (mg_Obstacles[li_ObstacleNumber]) as GameObject;

		lgobj_initObs.transform.position = new Vector3(mt_spawnPoint.position.x,lgobj_initObs.transform.position.y,lgobj_initObs.transform.position.z);
		// The clone still has Unity's "(Clone)" suffix here, so the Drum and Hay name checks do
		// not match it, and the call does not read mscrpt_platformGen, which is only set below.
		CheckCondition( lgobj_initObs );
		lgobj_initObs.transform.parent = gameObject.transform;

		mscrpt_platformGen = gameObject.GetComponent<PlatFormGeneration>();

	}

	// Update is called once per frame
	void Update () {

		//if mb_generateObstacle is true
		if (mb_generateObstacle) {

			mb_generateObstacle = false;

			//instance Obstacle and do calculations
			int obs = Random.Range (0, mg_Obstacles.Length);
			// Unity's int Random.Range excludes the maximum, so with the minimum at 15 this gives
			// 15 to 59. Each speed step adds 5 to that minimum, up to 60.
			int randomObsRanges = Random.Range (mi_obstaclegenerationRange, mi_MaxGenObstacles);
			GameObject generatedObs = Instantiate (mg_Obstacles [obs]) as GameObject;
			generatedObs.name = mg_Obstacles [obs].name;
			generatedObs.GetComponent<ObstacleScript> ().mf_maxDistance = randomObsRanges;

			CheckCondition( generatedObs );

			generatedObs.transform.position = new Vector3 (mt_spawnPoint.position.x, generatedObs.transform.position.y, generatedObs.transform.position.z);
			generatedObs.transform.parent = gameObject.transform;

			// Reached after seven speed steps (15 + 7*5 = 50). From then on the coin offset stays
			// at 12 for the rest of the run.
			if (mi_obstaclegenerationRange > 45) {
				mi_coinsadditionalRange = 12;
			}

			//instance Coins and do calculations
			int coin = Random.Range (0, mg_COins.Length);
			GameObject generatedCoins = Instantiate (mg_COins [coin]) as GameObject;
			generatedCoins.name = mg_COins [coin].name;

			// Comparing by name works only because the obstacle was given the prefab name above,
			// dropping Unity's "(Clone)" suffix.
			if (generatedObs.name == "Cave") {
				generatedCoins.transform.position = 
					new Vector3 (generatedObs.transform.position.x + mi_coinsadditionalRange, generatedCoins.transform.position.y, generatedCoins.transform.position.z);
			}else{

				// Values run from 0 to 4. A 1 or 3 (two chances in five) puts the coins on the
				// obstacle itself, and any other value puts them ahead of it by the offset.
				int CoinsRandomPosition = Random.Range (0, 5);

				if (CoinsRandomPosition == 1 || CoinsRandomPosition == 3) {
					generatedCoins.transform.position = new Vector3 (generatedObs.transform.position.x, generatedObs.transform.position.y, generatedCoins.transform.position.z);
				} else {
					generatedCoins.transform.position = 
						new Vector3 (generatedObs.transform.position.x + mi_coinsadditionalRange, generatedObs.transform.position.y, generatedCoins.transform.position.z);
				}
			}

			generatedCoins.transform.parent = gameObject.transform;
		}
	}


	void CheckCondition( GameObject plg_Obj  ){

		if (plg_Obj.name == "Drum") {

			if( mscrpt_platformGen.getSpeed() >= 35 ){
				plg_Obj.GetComponent<ObstacleScript> ().mb_canRotate_Drum = true;
			}else{
				plg_Obj.GetComponent<ObstacleScript> ().mb_canRotate_Drum = false;
			}
		}

		if (plg_Obj.name == "Hay") {

			if( mscrpt_platformGen.getSpeed() >= 35 ){
				plg_Obj.GetComponent<ObstacleScript> ().mb_canRotate_Hay = true;
			}else{
				plg_Obj.GetComponent<ObstacleScript> ().mb_canRotate_Hay = false;
			}
		}
	}

}
