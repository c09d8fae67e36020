/*
 * On the first launch, this sets a flag and grants 2000 coins. It then caps the frame rate at 60,
 * resets the popup counter, and loads scene index 1 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenCs : MonoBehaviour {
	
	// Use this for initialization
	IEnumerator Start () {

		// A missing key reads as 0, so this branch runs until the flag has been saved.
		if (PlayerPrefs.GetInt ("FIRST_LAUNCH") == 0) {
						PlayerPrefs.SetInt ("FIRST_LAUNCH", 1);
						PlayerPrefs.SetInt ("TotalCoins", 2000);

				}
		Application.targetFrameRate = 60;
		
		PlayerPrefs.SetInt("POPUP_NUMBER",0);

		AsyncOperation async  = Application.LoadLevelAsync(1);
		yield return async;
	}
}
