/*
 * Drives the game's popups. OnEnable reads the POPUP_NUMBER preference to decide which popup
 * prefab to create. mg_selectedObj always holds the popup currently on screen. OnSelectedEvent
 * routes button presses by object name, swapping that popup, spending coins or starting
 * coroutines. Those coroutines either reload the scene or resume play. Any branch that reloads the
 * scene must write POPUP_NUMBER first, because the fresh OnEnable after the reload uses that value
 * to pick the next popup. Purchase results come back through Receiver, which updates the coin
 * total and the open popup.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : ButtonManager
{
	#region Zoom effect variables
	public GameObject _playerObj;
	public GameObject _tutorial;
	public GameObject[] _popups;
	/// <summary>
	/// Price in coins of one continue. It doubles after each paid continue, so 500, then 1000, then
	/// 2000, and resets to 500 on Home or Restart. Being static, it keeps its value across the
	/// scene reload in ScaleDownAnimation.
	/// </summary>
	static int mi_coinsPurchaseCounter = 500;
	GameObject mg_selectedObj;
	public GameObject[] mg_NumbeObjs;
	public GameObject mg_ParticleGlitter;
	public WeatherReport weatherScript;
	public Sprite[] sprite_music;
	public Sprite[] sprite_sound;
	public GameObject _coinhandler;
	/// <summary>
	/// Seconds between countdown steps in AfterPlayBtnClicked. Four waits of 0.8 s put about 3.2 s
	/// between the first number and the run starting.
	/// </summary>
	float mf_delay=0.8f;
	#endregion


	#region API exposed from the class
	void OnEnable()
	{
		
		// GetInt returns 0 for a missing key, and 0 is E_POPUP_MENU, so a first launch opens the
		// menu.
		int li_popupNumber=PlayerPrefs.GetInt("POPUP_NUMBER");
		
		switch(li_popupNumber)
		{
			// The menu starts a fresh game state: three lives, a zero coin count and the coin
			// display hidden. The remove-ads button is hidden once that purchase is recorded.
			case (int)e_POPUP_MANAGER.E_POPUP_MENU: PopUpHandler.mi_lifeCounter = 3;
												_coinhandler.SetActive(false);
												CoinScript.cointcount = 0;
												mg_selectedObj = Instantiate(_popups[0])as GameObject;
												mg_selectedObj.name = _popups[0].name;
												if (PlayerPrefs.GetInt("Remove_ads") == 1)
												{
													mg_selectedObj.transform.FindChild("Btn_removeads").gameObject.SetActive(false);
												}
												
												break;
				
			// Game over first offers the extra-life popup. The score popup only appears later,
			// through Btn_closeLife.
			case (int)e_POPUP_MANAGER.E_POPUP_GAMEOVER:
											_coinhandler.SetActive(false);
											mExtraLifePopUp();
												break;
				
			case (int)e_POPUP_MANAGER.E_POPUP_RESUME:
													_coinhandler.SetActive(false);
													mg_selectedObj = Instantiate(_popups[3])as GameObject;
													mg_selectedObj.name = _popups[3].name;
													_playerObj.SetActive(false);
													break;
				
		    // Set by Btn_Restart before the reload, so play begins straight away with the
		    // countdown. When mg_selectedObj is null, the coroutine skips the shrink step.
		    case (int)e_POPUP_MANAGER.E_POPUP_RESTART:
													StartCoroutine(AfterPlayBtnClicked(mg_selectedObj));
													break;

		}

		// GameObject.Find only sees active objects, so the icon is synced only when the current
		// popup has this button. Preference value 0 maps to sprite index 0 and 1 to index 1.
		if(GameObject.Find("Btn_sound"))
		{
			GameObject lg_sound=GameObject.Find("Btn_sound");
			
			if(PlayerPrefs.GetInt("sound")==0)
			{
				lg_sound.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_sound[0];
			}
			else
			{
				lg_sound.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_sound[1];
			}
		}
		
		
		if(GameObject.Find("Btn_music"))
		{
			GameObject lg_music=GameObject.Find("Btn_music");
			
			if(PlayerPrefs.GetInt("music")==0)
			{
				lg_music.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_music[0];
				// PlayBgMusic is called whatever the music setting is.
				ButtonSoundManagerCs.Instance.PlayBgMusic();
			}
			else
			{
				lg_music.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_music[1];
				ButtonSoundManagerCs.Instance.PlayBgMusic();
			}
		}
	}

	/// <summary>
	/// Expects a POPUP_PAUSE object in the scene. It sends that object back, then shows the
	/// extra-life popup with the coin total and the current continue price.
	/// </summary>
	void mExtraLifePopUp()
	{
		GameObject.Find("POPUP_PAUSE").GetComponent<PopUpHandler>().MoveBack();
		mg_selectedObj = Instantiate(_popups[5])as GameObject;
		mg_selectedObj.name = _popups[5].name;
		
		mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text = PlayerPrefs.GetInt("TotalCoins").ToString();
		mg_selectedObj.transform.FindChild("Description2").GetComponent<TextMesh>().text = mi_coinsPurchaseCounter+ " coins";
		
		mg_selectedObj.transform.FindChild("Btn_mic").gameObject.SetActive(true);
	}

	/// <summary>
	/// The stored score is divided by 10 before display. For example, PlayerScore 1234 shows as
	/// 123. Best is overwritten when the new score is at least as high, then read back so both
	/// values passed come from the preferences.
	/// </summary>
	void mGameOverPopup()
	{
		mg_selectedObj = Instantiate(_popups[1])as GameObject;
		mg_selectedObj.name = _popups[1].name;
		
		int li_gettotal=PlayerPrefs.GetInt("PlayerScore")/10;
		int li_getscore=PlayerPrefs.GetInt("BestScore");
		
		if(li_gettotal>=li_getscore)
		{
			PlayerPrefs.SetInt("BestScore",li_gettotal);
		}
		
		li_getscore=PlayerPrefs.GetInt("BestScore");
		mg_selectedObj.GetComponent<PopUpHandler>().SetscoreAndHighScore(li_gettotal,li_getscore);
	}

	/// <summary>
	/// Dispatches on the pressed object's name. Names that match no branch are ignored.
	/// </summary>
	public override void OnSelectedEvent(GameObject item)
	{
		if(item.name=="Btn_Play")
		{
			_coinhandler.SetActive(true);
			Instantiate(_tutorial);
			ButtonSoundManagerCs.Instance.playBtnSound();
			PlayerPrefs.SetInt("PlayerScore",0);
			// Passes the menu popup so it shrinks away before the countdown starts.
			StartCoroutine(AfterPlayBtnClicked(mg_selectedObj));
		}

		else if(item.name=="Btn_HOME")
		{
			mi_coinsPurchaseCounter = 500;
			ButtonSoundManagerCs.Instance.playBtnSound();
			// Written before ScaleDownAnimation(false) reloads the scene, so the reloaded OnEnable
			// shows the menu.
			PlayerPrefs.SetInt("POPUP_NUMBER", (int)e_POPUP_MANAGER.E_POPUP_MENU);
			PlayerPrefs.SetInt("PlayerScore",0);
			StartCoroutine(ScaleDownAnimation(mg_selectedObj,false));
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
		}

		else if(item.name=="Btn_Restart")
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
			ButtonSoundManagerCs.Instance.playBtnSound();
			PlayerPrefs.SetInt("PlayerScore",0);
			// Makes the reloaded scene's OnEnable go straight to the countdown instead of the
			// menu.
			PlayerPrefs.SetInt("POPUP_NUMBER",(int)e_POPUP_MANAGER.E_POPUP_RESTART);
			PopUpHandler.mi_lifeCounter = 3;
			mi_coinsPurchaseCounter = 500;
			CoinScript.cointcount = 0;
			StartCoroutine(ScaleDownAnimation(mg_selectedObj,false));
		}

		else if(item.name=="Btn_Resume")
		{
			_coinhandler.SetActive(true);
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
			ButtonSoundManagerCs.Instance.playBtnSound();
			ButtonSoundManagerCs.Instance.PlayRunningSound();
			_playerObj.GetComponent<PlayerScript>().mb_applyforce = true;
			// Passing true resumes in place and does not reload the scene.
			StartCoroutine(ScaleDownAnimation(mg_selectedObj,true));
		}

		else if(item.name=="Btn_removeads")
		{
			print("Btn_removeads clicked");
			// Receiver hides this button and records Remove_ads once the purchase reports success.
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", Receiver);

			ButtonSoundManagerCs.Instance.playBtnSound();
		}
		
		else if(item.name=="Btn_LeaderBoard")
		{
			print("Btn_LeaderBoard clicked");
			GameCentreHandler.Instance.SendGCRequest(eGAMECENTER_REQ_TYPE.show_LeaderBoard, 1, null, 0);

			ButtonSoundManagerCs.Instance.playBtnSound();
		}

		else if(item.name=="Btn_sound")
		{
			// The value toggles between 0 and 1. A full-screen ad is requested only when switching
			// from 0 to 1.
			if(PlayerPrefs.GetInt("sound")==0)
			{
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty, null);
				PlayerPrefs.SetInt("sound",1);
				item.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_sound[1];
				ButtonSoundManagerCs.Instance.playBtnSound();
			}
			
			else
			{
				PlayerPrefs.SetInt("sound",0);
				item.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_sound[0];
				ButtonSoundManagerCs.Instance.playBtnSound();
			}
		}

		else if(item.name=="Btn_music")
		{
			if(PlayerPrefs.GetInt("music")==0)
			{
				PlayerPrefs.SetInt("music",1);
				item.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_music[1];
				ButtonSoundManagerCs.Instance.PlayBgMusic();
			}
			
			else
			{
				PlayerPrefs.SetInt("music",0);
				item.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite=sprite_music[0];
				ButtonSoundManagerCs.Instance.PlayBgMusic();
			}
		}

		else if(item.name=="Btn_Store")
		{
			// DestroyImmediate removes the old popup at once, so the store popup replaces it
			// within the same frame.
			DestroyImmediate(mg_selectedObj);
			mg_selectedObj=Instantiate(_popups[4])as GameObject;
			mg_selectedObj.name = _popups[4].name;
			mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
		}

		else if(item.name=="Btn_close")
		{
			DestroyImmediate(mg_selectedObj);

			// POPUP_PAUSE exists only while a run is in progress. In that case closing the store
			// returns to the extra-life offer with the current price; otherwise it returns to the
			// menu.
			if(GameObject.Find("POPUP_PAUSE"))
			{
				mg_selectedObj=Instantiate(_popups[5])as GameObject;
				mg_selectedObj.name = _popups[5].name;
				mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
				mg_selectedObj.transform.FindChild("Description2").GetComponent<TextMesh>().text = mi_coinsPurchaseCounter + " coins";
				
			}
			else
			{
				PopUpHandler.mi_lifeCounter = 3;
				_coinhandler.SetActive(false);
				mg_selectedObj = Instantiate(_popups[0])as GameObject;
				mg_selectedObj.name = _popups[0].name;
				if (PlayerPrefs.GetInt("Remove_ads") == 1)
				{
					mg_selectedObj.transform.FindChild("Btn_removeads").gameObject.SetActive(false);
				}
			}
		}

		else if(item.name=="BtnCost_1")
		{
			// The pack ids "1", "2" and "3" are matched in Receiver to 1000, 2000 and 5000 coins.
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "1", Receiver);
		}

		else if(item.name=="BtnCost_2")
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "2", Receiver);
		}

		else if(item.name=="BtnCost_3")
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "3", Receiver);
		}

		else if(item.name=="Btn_closeLife")
		{
			DestroyImmediate(mg_selectedObj);
			mGameOverPopup();
		}

		else if(item.name=="Btn_Continue")
		{
			// Worked case: with 1200 coins and a price of 500, the player keeps 700 coins and the
			// next continue costs 1000. With fewer coins than the price, the store opens instead.
			if(PlayerPrefs.GetInt("TotalCoins")>=mi_coinsPurchaseCounter)
			{
				CoinScript.cointcount = 0;
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins") - mi_coinsPurchaseCounter);
				mi_coinsPurchaseCounter = mi_coinsPurchaseCounter * 2;
				GameObject img=Instantiate(mg_ParticleGlitter)as GameObject;
				Destroy(img,2);
				
				ObstaclesGeneration.mb_generateObstacle=true;
				PlayerScript.mb_gameOver=false;
				// The player continues with a single life. The game resumes by restarting
				// obstacles, clearing the game-over flag and bringing the pause popup forward.
				PopUpHandler.mi_lifeCounter = 1;
				GameObject.Find("POPUP_PAUSE").GetComponent<PopUpHandler>().MoveFront();
				_playerObj.GetComponent<PlayerScript>().PlayRunningAnimation();
				DestroyImmediate(mg_selectedObj);
				this.gameObject.SetActive(false);
				_coinhandler.SetActive(true);
			}
			else
			{
				_coinhandler.SetActive(false);
				DestroyImmediate(mg_selectedObj);
				mg_selectedObj=Instantiate(_popups[4])as GameObject;
				mg_selectedObj.name = _popups[4].name;
				mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
			}
		}

		else if(item.name=="Btn_mic")
		{
		}


	}

	#endregion

	#region Helper function
	/// <summary>
	/// Acts only when result is exactly "true". It writes to a child of mg_selectedObj, so the
	/// popup open at that moment must contain that child, as the store and extra-life popups do.
	/// </summary>
	void Receiver(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result)
	{
		if(result == "true")
		{
			if(eRequestType == eEXTERNAL_REQ_TYPE.InAppConsumable)
			{
				if(strRequestedData == "1")
				{
					PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1000);
					mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
				}
				else if(strRequestedData == "2")
				{
					PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 2000);
					mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
				}
				else if(strRequestedData == "3")
				{
					PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 5000);
					mg_selectedObj.transform.FindChild("Total_CoinsTxt").GetComponent<TextMesh>().text=PlayerPrefs.GetInt("TotalCoins").ToString();
				}
			}
			else if(eRequestType == eEXTERNAL_REQ_TYPE.InAppNonConsumable)
			{
				if(strRequestedData == "1")
				{
					mg_selectedObj.transform.FindChild("Btn_removeads").gameObject.SetActive(false);
					PlayerPrefs.SetInt("Remove_ads", 1);
				}
			}
		}
	}
	#endregion
	#region Co-routine helper functions

	/// <summary>
	/// Shrinks the given popup by 0.1 on each axis per frame until x reaches 0 or below; from scale
	/// 1 that takes about ten frames. The countdown then runs through mg_NumbeObjs in the order 2,
	/// 1, 0, 3. Finally it starts the run, removes the menu, shows the pause popup and disables
	/// this manager.
	/// </summary>
	IEnumerator AfterPlayBtnClicked(GameObject obj)
	{
		float factor=0.1f;
		bool runloop=true;
		if(obj!=null)
		{
			Vector3 lv3_scale=obj.transform.localScale;
			
			while(runloop)
			{
				// The -= updates the local copy and yields the new value, so each frame the scale
				// drops by another 0.1.
				obj.transform.localScale=new Vector3(lv3_scale.x-=factor,lv3_scale.y-=factor,lv3_scale.z-=factor);
				
				if(obj.transform.localScale.x<=0)
				{
					runloop=false;
				}
				yield return null;
			}
			
		}

		Instantiate(mg_NumbeObjs[2]);

		yield return new WaitForSeconds(mf_delay);
		ButtonSoundManagerCs.Instance.playHorseIdleSound();
		_playerObj.GetComponent<Animation>().Play("Horse_rearup");

		Instantiate(mg_NumbeObjs[1]);

		yield return new WaitForSeconds(mf_delay);

		Instantiate(mg_NumbeObjs[0]);

		yield return new WaitForSeconds(mf_delay);

		Instantiate(mg_NumbeObjs[3]);

		yield return new WaitForSeconds(mf_delay);
		ButtonSoundManagerCs.Instance.PlayRunningSound();
		_playerObj.GetComponent<Animation>().Play("Horse_running");

		if(GameObject.Find("POPUP_MENU")!=null)
		{
			Destroy(GameObject.Find("POPUP_MENU"));
		}

		PlayerScript.mb_gameOver=false;
		PausePopup();
		this.gameObject.SetActive(false);
		_coinhandler.SetActive(true);
		
	}

	/// <summary>
	/// Uses the same per-frame shrink as AfterPlayBtnClicked. With pb_isresume false it reloads the
	/// scene, and POPUP_NUMBER must already be set. With true it brings the player back and resumes
	/// the run without a reload.
	/// </summary>
	IEnumerator ScaleDownAnimation(GameObject p_obj,bool pb_isresume)
	{
		float factor=0.1f;
		bool runloop=true;
		
		if(p_obj!=null)
		{
			Vector3 lv3_scale=p_obj.transform.localScale;
			
			while(runloop)
			{
				p_obj.transform.localScale=new Vector3(lv3_scale.x-=factor,lv3_scale.y-=factor,lv3_scale.z-=factor);
				
				if(p_obj.transform.localScale.x<=0)
				{
					runloop=false;
				}
				yield return null;
			}
		}
		
		if(!pb_isresume)
		{
			Application.LoadLevel("PonyDash3D");
		}
		else
		{
			_playerObj.SetActive(true);
			DestroyImmediate(p_obj);
			PausePopup();
			_playerObj.GetComponent<Animation>().Play("Horse_running");
			this.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// Hands the pause popup this manager's object so PopUpHandler holds a reference back to it.
	/// </summary>
	void PausePopup()
	{
		mg_selectedObj = Instantiate(_popups[2])as GameObject;
		mg_selectedObj.name = _popups[2].name;
		mg_selectedObj.GetComponent<PopUpHandler>().PopupmanagerReference(this.gameObject);
	}

	#endregion
}

/// <summary>
/// Stored as an int in POPUP_NUMBER, so reordering changes what saved values mean. The first six
/// values match the indices of _popups used above: menu 0, game over 1, pause 2, resume 3, store 4,
/// extra life 5.
/// </summary>
public enum e_POPUP_MANAGER
{
	E_POPUP_MENU, E_POPUP_GAMEOVER, E_POPUP_PAUSE, E_POPUP_RESUME, E_POPUP_STORE, E_POPUP_EXTRALIFE, E_POPUP_RESTART
}
