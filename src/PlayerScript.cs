/*
 * Controls the horse. A touch that begins or ends starts a scripted jump, and a trigger hit with
 * an Obstacle-tagged object costs one of the shared PopUpHandler lives. Jumps are gated by
 * mb_applyforce, which stays false from take-off until landing, so touches in the air are ignored.
 * When the lives reach zero, it sets the static mb_gameOver flag, clears all obstacles and coins,
 * adds the run's coins to PlayerPrefs and opens the popup manager. The other scripts read
 * mb_gameOver and mb_ApplicationIsPause to halt their updates.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {

	public static  bool mb_gameOver = false; 
	public static bool mb_ApplicationIsPause;
	public GameObject mg_PopupManager;
	public GameObject mg_ParticleGlitter;
	public GameObject mg_platform;
	public bool mb_applyforce = true;

	/// <summary>
	/// This is the landing height for EnableJump. Nothing in this class assigns it, so it stays at
	/// 0.
	/// </summary>
	float mf_actualYPos;
	float mf_targetYpos = 1.4f;
	float mf_jumpStep = 0.06f;

	public GUIText _coinTxt ;

	void Awake(){
		animation.Play ("Horse_looking");
		ExternalInterfaceHandler.Instance.SendRequest (eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, string.Empty, null);

	}

	void OnEnable(){
		// Each time the object is enabled, it restarts at the same fixed spot.
		gameObject.transform.position = new Vector3 (-177.6003f, 0 , -0.68f);
	}

	IEnumerator UpdateCOins(){
		while (true) {

			_coinTxt.text = CoinScript.cointcount.ToString();
			yield return new WaitForSeconds(1);
		}
	}


	void Update () {

		// Escape loads scene index 1. It is checked before the pause guard, so it works even while
		// paused or after game over.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Destroy (gameObject);
			Application.LoadLevel(1);
		}
		if( mb_gameOver || mb_ApplicationIsPause || mg_PopupManager.activeInHierarchy){	return ; }

		_coinTxt.text = CoinScript.cointcount.ToString();

		for (int i = 0; i < Input.touchCount; i++) {

			print ("Jumping+Began");
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				Debug.Log ("TouchBegan__" + Input.touchCount);

				if ( Input.touchCount  > 0 && mb_applyforce ) 
				{

					print ("Jumping+Began");
					mb_applyforce = false ;

					animation.Play("Horse_jump");
					ButtonSoundManagerCs.Instance.playHorseJumpSound();
					ButtonSoundManagerCs.Instance.StopRunningSound();
					StartCoroutine (EnableJump());
				}
			} 
			if (Input.GetTouch (i).phase == TouchPhase.Ended) {
				Debug.Log ("TouchEnded__" + Input.touchCount);
				if ( Input.touchCount  > 0 && mb_applyforce ) 
				{
					print ("Jumping+Ended");
					mb_applyforce = false ;
					
					animation.Play("Horse_jump");
					ButtonSoundManagerCs.Instance.playHorseJumpSound();
					ButtonSoundManagerCs.Instance.StopRunningSound();
					StartCoroutine (EnableJump());
				}
			}
		}
	}



	/// <summary>
	/// The horse rises 0.06 per frame to y 1.4 (24 frames from 0), then falls back the same way.
	/// The exact equality tests hold because MoveTowards returns the target once it is within one
	/// step. The jump's speed depends on frame rate, not on time.
	/// </summary>
	IEnumerator EnableJump(){
		Debug.Log ("player jumped");
		bool lb_runloop = true;

		while (lb_runloop) {

			transform.position = Vector3.MoveTowards (transform.position, 
			                                          new Vector3 (transform.position.x, mf_targetYpos, transform.position.z), mf_jumpStep);
			if (transform.position.y == mf_targetYpos) {
				lb_runloop = false;
			}
			yield return null;
		}

		while (!lb_runloop) {
			transform.position = Vector3.MoveTowards (transform.position, 
			                                          new Vector3 (transform.position.x, mf_actualYPos, transform.position.z), mf_jumpStep);
			if (transform.position.y == mf_actualYPos) {
				lb_runloop = true;
				// After game over, landing leaves mb_applyforce false, so no further jump can
				// start.
				if(!mb_gameOver){
					mb_applyforce = true; 

					animation.Play ("Horse_running");
					ButtonSoundManagerCs.Instance.PlayRunningSound();
				}
			}
			yield return null;
		}
	}

	public void PlayRunningAnimation(){

		mb_applyforce = true; 
		
		animation.Play ("Horse_running");
		ButtonSoundManagerCs.Instance.PlayRunningSound();
	}

	void OnTriggerEnter( Collider other ){

		if( mb_gameOver || mb_ApplicationIsPause || mg_PopupManager.activeInHierarchy){	return ; }

		print ("hitted Obj  " + other.collider.gameObject.name);

		if (other.collider.gameObject.tag == "Obstacle") {

			ButtonSoundManagerCs.Instance.StopRunningSound();
			ButtonSoundManagerCs.Instance.playHorseDieSound();

			GameObject lg_ParticleGlitter = Instantiate 
				(mg_ParticleGlitter) as GameObject;

			lg_ParticleGlitter.transform.position = 
				other.collider.gameObject.transform.position;

			Destroy (lg_ParticleGlitter, 2f);
			other.gameObject.GetComponent<MeshRenderer>().enabled = false;

			PopUpHandler.mi_lifeCounter--;
			GameObject.Find("POPUP_PAUSE").GetComponent<PopUpHandler>().mDecreaseLifebar();

			StopCoroutine (EnableJump());

			//IF ZERO, GOES FOR HORSE DEATH
			if( PopUpHandler.mi_lifeCounter == 0 ){

				//exeternal interface show fullscreen ads when game over
				ExternalInterfaceHandler.Instance.SendRequest (eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);


				Debug.Log ("horse death");

				mb_gameOver = true ;
				GameObject[] mObstacles= GameObject.FindGameObjectsWithTag("Obstacle");
				
				for (int i = 0; i < mObstacles.Length; i++) {
					Destroy ( mObstacles[i] );
				}

				GameObject[] mCoins= GameObject.FindGameObjectsWithTag("coins");

				for (int i = 0; i < mCoins.Length; i++) {
					Destroy ( mCoins[i] );
				}

				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins") + CoinScript.cointcount);

				// A false mb_applyforce means the horse was mid-jump, so the running death
				// animation plays.
				if(!mb_applyforce){
					animation.Play("Horse_RunningDeath");
				}else{
					animation.Play ("Horse_death");
				}

				//Here SetXXXXXXXXXXXXX are passes an int 1, saying popup mechanism as Game
				PlayerPrefs.SetInt("POPUP_NUMBER",1);
				mg_PopupManager.SetActive(true);
			}

			// Removing the colliders stops the same obstacle from costing another life.
			Destroy (other.collider.gameObject.GetComponent<BoxCollider>() );
			Destroy (other.collider.gameObject.GetComponent<CapsuleCollider>() );

		}

	}

	void OnApplicationPause(bool isPause){
		mb_ApplicationIsPause = isPause;
	}

}
