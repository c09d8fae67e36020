/*
 * Drives the run. Every 15 seconds of unpaused play it raises the scroll speed and the obstacle
 * range on ObstaclesGeneration. It moves two ground pieces ahead of the player in turn, and slides
 * this object, which carries the spawned obstacles and coins, toward negative x at the current
 * speed.
 */
using UnityEngine;

public class PlatFormGeneration : MonoBehaviour {

	public GameObject mg_ground1;
	public GameObject mg_ground2;
	public GameObject mg_player;

	public GameObject _popupManager;

	float mf_speed;
	float mf_MinSpeed = 25f;
	float mf_MaxSpeed = 45f;
	float mf_swapingDistance = 505f;
	float mf_timerCounter = 1f;
	float mf_speedStepInterval = 15f;

	bool mb_ground1_Swap;
	bool mb_ground2_Swap;
	bool mb_runLoop = true;

	int mi_MaxRangeOfObstacles = 60;

	Vector3 mPositionCalculated;
	protected GameObject mg_ParentObject;
	ObstaclesGeneration mscriptObstaclegeneration;



	void Awake(){

		mPositionCalculated = transform.position;
		mf_speed = mf_MinSpeed;
		mg_ParentObject = gameObject;
		mb_ground1_Swap = true;
		mb_ground2_Swap = false;
		mb_runLoop = true;

		mscriptObstaclegeneration = gameObject.GetComponent<ObstaclesGeneration>();

	}

	public int getSpeed(){
		return (int)mf_speed;
	}

	void Update () {

		if (PlayerScript.mb_gameOver || PlayerScript.mb_ApplicationIsPause) { return; }
		if ( _popupManager.activeInHierarchy) {	return; }//if popup is open means no need further calculations


		mf_timerCounter += Time.deltaTime;

		// The timer starts at 1, so this first holds when it reaches 15 and stays true for that
		// whole second. mb_runLoop lets the step run only once in that second and re-arms outside
		// it.
		if ( (int)mf_timerCounter % mf_speedStepInterval == 0) {

			if( mb_runLoop ){

				// Speed climbs 25, 27 … and reaches 35 after five steps, from which new Drum and
				// Hay obstacles rotate. It stops at 45.
				mf_speed = Mathf.Clamp( mf_speed += 2f, mf_MinSpeed, mf_MaxSpeed );
				mscriptObstaclegeneration.mi_obstaclegenerationRange = Mathf.Clamp  ( mscriptObstaclegeneration.mi_obstaclegenerationRange += 5, 15, mi_MaxRangeOfObstacles   );
				mb_runLoop = false;
			}
			
		}else{ mb_runLoop = true; } 



		//CALCULATION FOR BELOW CODE segment IS JUST
		//FOR : x axis platformswaping
		if ( ( mg_player.transform.position.x - mg_ground2.transform.position.x ) > 0 && mb_ground1_Swap) {

			mb_ground1_Swap = false;
			mb_ground2_Swap = true;

			mg_ground1.transform.position = new Vector3 
				( mg_ground1.transform.position.x + mf_swapingDistance, 
				  mg_ground1.transform.position.y, 
				  mg_ground1.transform.position.z);

		}

		else if(( mg_player.transform.position.x - mg_ground1.transform.position.x) > 0 && mb_ground2_Swap ){

			mb_ground2_Swap = false ;
			mb_ground1_Swap = true ;

			mg_ground2.transform.position = new Vector3 
				( mg_ground2.transform.position.x + mf_swapingDistance, 
				  mg_ground2.transform.position.y,
				  mg_ground2.transform.position.z);
		}

		// Moves by at most 5 per frame. At speed 25 and 60 frames per second, that is about 0.42
		// units per frame.
		mPositionCalculated.x = Mathf.MoveTowards( mPositionCalculated.x, mPositionCalculated.x - 5,  mf_speed * Time.deltaTime);  
		transform.position = mPositionCalculated ;
	}

}
