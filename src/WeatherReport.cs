/*
 * Sets a day or night look from the device clock at start and again on every pause or resume. It
 * fades the background, ground and moon, and rolls random weather after a delay. OnGUI separately
 * watches for a long mouse hold, which opens a login panel and then a score entry panel. Before
 * any theme change, OnApplicationPause stops the running coroutines so fades and weather rolls
 * never overlap.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeatherReport : MonoBehaviour
{
	#region Weather Effect variables
	public GameObject _BG;
	public GameObject Ground1;
	public GameObject Ground2;	
	public GameObject _moon;

	// weather effect
	public GameObject _snowFall;
	public GameObject _rainfall;

	/// <summary>
	/// Panel state: open, past login, and showing the wrong-login message.
	/// </summary>
	bool mb_EnableCheatCode,mb_IsCorrectPass,mb_diaplayWrongUser;
	CustomTimer CustomTimerobj;
	/// <summary>
	/// Seconds after the theme is set before the weather roll.
	/// </summary>
	float mf_delay=25.0f;
	string	enter_Username=string.Empty;
	string enter_password=string.Empty;
	string enter_number=string.Empty;
	string Actual_Usernamestr="<ADMIN_USERNAME>",Actual_password="<ADMIN_PASSWORD>";

	/// <summary>
	/// Seconds the button must stay held before the panel opens.
	/// </summary>
	int mi_MaxTimeSec=120;
	#endregion

	#region API exposed from the class
	// Use this for initialization
	void Start ()
	{
		_snowFall.SetActive(false);
		_rainfall.SetActive(false);
		SetThemeOfTheGame();
	}

	IEnumerator Effect(bool pb_isDay)
	{
		 yield return new WaitForSeconds(mf_delay);
		// Integer Range excludes its upper bound, giving 0 to 4, so rain has a 1 in 5 chance.
		// Otherwise it snows at night and stays clear by day.
		int random = UnityEngine.Random.Range(0,5);		
			if(!pb_isDay)
			{
				if(random == 1)
				{
				_rainfall.SetActive(true);
				}
				else
				{
				_snowFall.SetActive(true);
				}
			}
			else
			{
				if(random == 1)
				{
				_rainfall.SetActive(true);
				}
				else
				{
				}
			}

	}

	void SetThemeOfTheGame()
	{

		int li_getTime=System.DateTime.Now.Hour;
		// Day covers hours 8 through 17, that is 08:00 to 17:59.
		if(li_getTime>=08 && li_getTime<=17)
		{
			_moon.SetActive(false);
			StartCoroutine(FadeOut(0, 1, 3));
			StartCoroutine(Effect(true));
		}
		else
		{
			_moon.SetActive(true);
			// At night, FadeIn and the moon's FadeOut both set the moon's colour each frame while
			// they run together.
			StartCoroutine(FadeIn(0.25f, 1, 3));
			StartCoroutine(FadeOut(0, 1, 3,_moon));
			StartCoroutine(Effect(false));
		}
	}

	/// <summary>
	/// Runs on both pause and resume; each call stops the running fade and weather roll, clears the
	/// weather and sets the theme again for the hour now.
	/// </summary>
	void OnApplicationPause(bool pb_isPause)
	{
		StopAllCoroutines();
		_snowFall.SetActive(false);
		_rainfall.SetActive(false);
		SetThemeOfTheGame();
	}

	#endregion

	#region Co-routine helper functions
	IEnumerator FadeOut(float start, float end, float time)
	{
		float speed = 1.0f / time; 
		// t climbs from 0 at 1/time per second, so with time 3 the colour is 0.5 after 1.5 s. The
		// loop exits before t reaches 1, so the last colour set sits just below end.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {
			float a = Mathf.Lerp(start, end, t);
			_BG.renderer.material.color = new Color(a,a,a,1);
			Ground1.renderer.material.color = new Color(a,a,a,1);
			Ground2.renderer.material.color = new Color(a,a,a,1);
			yield return 0;
		}
	}
	
	IEnumerator FadeOut(float start, float end, float time,GameObject obj)
	{
		float speed = 1.0f / time; 
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {
			float a = Mathf.Lerp(start, end, t);
			obj.renderer.material.color = new Color(a,a,a,1);
			yield return 0;
		}
	}
	
	IEnumerator FadeIn(float start, float end, float time)
	{
		float speed = 1.0f / time;
		
		// t counts down from 1, so the colour runs from end to start. With (0.25, 1, 3) it dims
		// from 1 to 0.25 over 3 s.
		for(float t=1.0f;t>=0;t -= Time.deltaTime * speed)
		{
			float a = Mathf.Lerp(start, end, t);
			_BG.renderer.material.color = new Color(a,a,a,1);
			Ground1.renderer.material.color = new Color(a,a,a,1);
			Ground2.renderer.material.color = new Color(a,a,a,1);
			_moon.renderer.material.color = new Color(a,a,a,1);
			yield return 0;
		}
	}
	#endregion

	void OnGUI()
	{
		
		// Opens the login panel once the hold passes mi_MaxTimeSec. Clearing the timer stops this
		// check from firing again.
		if(CustomTimerobj!=null && CustomTimerobj.TimerDifference()>mi_MaxTimeSec)
		{
			mb_EnableCheatCode=true;
			mb_IsCorrectPass=false;
			CustomTimerobj=null;
		}
		
		
		// Pressing restarts the timer and releasing drops it, so only one unbroken hold counts.
		if (Input.GetMouseButtonDown (0))
		{
			CustomTimerobj=new CustomTimer();
			CustomTimerobj.startTimer();
		}
		else if (Input.GetMouseButtonUp (0))
		{
			CustomTimerobj=null;
		}
		
		
		if(!mb_EnableCheatCode)
		{
			return;
		}
		
		if(mb_EnableCheatCode && !mb_IsCorrectPass)
		{
			
			GUI.TextField(ResolutionHelper(new Rect(150,0,50,50)),"username");
			enter_Username=GUI.TextField(ResolutionHelper(new Rect(200,0,100,50)),enter_Username);
			
			GUI.TextField(ResolutionHelper(new Rect(150,50,50,50)),"password");
			enter_password=GUI.PasswordField(ResolutionHelper(new Rect(200,50,100,50)),enter_password,'*');
			
			if(GUI.Button(ResolutionHelper(new Rect(200,100,100,50)),"Submit"))
			{
				if(enter_Username == Actual_Usernamestr && Actual_password == enter_password)
				{
					print ("Correct");
					mb_IsCorrectPass=true;
					mb_diaplayWrongUser=false;
				}
				else
				{
					print ("Wrong");
					mb_IsCorrectPass=false;
					mb_diaplayWrongUser=true;
				}
				
			}
			
			if (mb_diaplayWrongUser) 
			{
				GUI.TextField(ResolutionHelper(new Rect(200,150,120,50)),"Username and Password Incorrect");
			}
			
		}
		
		if(mb_EnableCheatCode && mb_IsCorrectPass)
		{
			GUI.TextField(ResolutionHelper(new Rect(200,0,100,50)),"Enter your Desire Score");
			enter_number=GUI.TextField(ResolutionHelper(new Rect(200,50,100,50)),enter_number);
			
			if(GUI.Button(ResolutionHelper(new Rect(200,100,100,50)),"Submit"))
			{
				// Input needs at least two characters. Submitting then closes the panel and clears
				// every field.
				if(enter_number.Length>1)
				{
					mb_EnableCheatCode=false;
					CustomTimerobj=null;
					enter_Username=string.Empty;
					enter_password=string.Empty;
					enter_number=string.Empty;
				}
				
			}
		}
		
	}


	/// <summary>
	/// Layout is written for a 320×480 screen and scaled to the real one. For example, on 640×960,
	/// Rect(150,0,50,50) becomes (300,0,100,100).
	/// </summary>
	Rect ResolutionHelper(Rect rect)
	{
		float widthRatio = Screen.width / 320.0f;
		float heightRatio = Screen.height / 480.0f;
		return new Rect(rect.x * widthRatio, rect.y * heightRatio, rect.width * widthRatio, rect.height * heightRatio);
	}
}

//Measures how long the mouse button has been held down; after two minutes the hidden score panel opens
class CustomTimer
{
	public float mf_start;
	public void startTimer()
	{
		mf_start=Time.time;
	}
	public float TimerDifference()
	{
		// Seconds of Time.time elapsed since startTimer was last called.
		return (Time.time - mf_start);
	}
}
