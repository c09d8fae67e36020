using UnityEngine;
using System.Collections;

public class PopUpHandler : MonoBehaviour {

	GameObject _popupManager;

	float mf_movePosition;
	float mf_moveStep = 0.1f;

	int mi_TimerCounter ;
	int mi_bestScore ;

	bool mb_highScorePrefab = true;
	bool stopCounter ;

	public GUIText _score ;
	public GameObject _highScorePrefab;

	RaycastHit hit;
	public Camera _OrthographicCamera;
	public TextMesh gameover_scoreTxt, gameover_highscore;

	public GameObject[] _lifeBar ;

	/// <summary>
	/// Static, so the life count lives on across scene reloads unless it is reset somewhere else.
	/// </summary>
	public static int mi_lifeCounter = 3;
	int mi_score;

	void Awake(){

		_score = GameObject.Find("score_txt").guiText;
		_score.enabled = true;
		_OrthographicCamera = GameObject.Find("OrthoGraphicMenuCamera").GetComponent<Camera>();

		// Only the POPUP_PAUSE object runs its entry animation and life-bar refresh. Awake runs
		// inside Instantiate, before PausePopup renames the "(Clone)", so the name is matched by its
		// start. At this point mi_TimerCounter is still 0, since it loads from PlayerPrefs only
		// after this block.
		if (_score != null && gameObject.name.StartsWith("POPUP_PAUSE")) {

			_score.text = "" + mi_TimerCounter;
			StartCoroutine (startEntryAnimation(mf_movePosition));
			mDecreaseLifebar();

		}

		mi_TimerCounter = PlayerPrefs.GetInt ("PlayerScore");
		stopCounter = false;
		mi_bestScore = PlayerPrefs.GetInt("BestScore");
	}
	

	IEnumerator UpdateSCore(){
		while (true) {
			_score .text = ""+ mi_score;
			yield return null;
		}
	}

	public void SetscoreAndHighScore(int pscore , int phighscore){
	
		gameover_scoreTxt.text = pscore.ToString();
		gameover_highscore.text = phighscore.ToString();

	}

	IEnumerator startEntryAnimation(float pf_movePosition){

		bool lb_runloop = true;

		while (lb_runloop) {
			
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3 (gameObject.transform.position.x, pf_movePosition, gameObject.transform.position.z), mf_moveStep);
			if (gameObject.transform.position.y == pf_movePosition) {
				lb_runloop = false;
			}

			yield return null;
		}
	}

	public void MoveBack(){
		StartCoroutine (startEntryAnimation( 1.79f ));
		// Saves the frame count so a later popup handler can resume the score from it in Awake.
		PlayerPrefs.SetInt("PlayerScore", mi_TimerCounter);
		_score.enabled = false;
	}

	public void MoveFront(){
		StopAllCoroutines ();
		mDecreaseLifebar();
		StartCoroutine (startEntryAnimation( 0f ) );
		PlayerPrefs.SetInt("PlayerScore", mi_TimerCounter);
		_score.enabled = true;
	}

	

	public void OnSelectedEvent (GameObject item){

		if (item.name == "Btn_Pause") {
			stopCounter = true ;
			MoveBack ();

			//Here SetXXXXXXXXXXXXX are passes an int 3, saying popup mechanism as Pause
			PlayerPrefs.SetInt("POPUP_NUMBER",3);

			_popupManager.SetActive(true);

			// The popup is destroyed one second after the pause, so the slide-back animation has
			// time to play.
			Destroy(gameObject,1);

			//exeternal interface show fullscreen ads when Pause menu Clicked
			ExternalInterfaceHandler.Instance.SendRequest (eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
		}
	}

	public void PopupmanagerReference(GameObject pobj){
		_popupManager = pobj;
	}

	public void mDecreaseLifebar(){

		// Assumes exactly three life-bar objects; lives below 0 hide all of them.
		for (int i = 0; i < 3; i++) {

			if(i < mi_lifeCounter){
				_lifeBar[i].SetActive(true);
			}else{
				_lifeBar[i].SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if (PlayerScript.mb_gameOver || PlayerScript.mb_ApplicationIsPause) {	return ; }
		if (stopCounter) {	return ; }

		if (Input.GetMouseButtonUp(0)){
			
			Ray ray = _OrthographicCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
				OnSelectedEvent(hit.collider.gameObject);//call function
			}
		}

		// Counts frames rather than time; the score is frames/10, so at 60 fps it goes up by 6 per
		// second.
		mi_TimerCounter ++;
		mi_score = mi_TimerCounter / 10;

		_score.text = " " + mi_score;

		// The high-score effect plays once per handler; a best score of 0 fires it on the first
		// frame.
		if (mb_highScorePrefab && (mi_score) >= mi_bestScore ) {

			mb_highScorePrefab = false;
			GameObject lg_Prefab = Instantiate (_highScorePrefab) as GameObject;
			Destroy(lg_Prefab ,2);
		}

	}
}
