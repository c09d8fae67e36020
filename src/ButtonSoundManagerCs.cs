/*
 * Gives the game one shared sound player. The first read of Instance creates a persistent object
 * that holds three AudioSources and loads six clips from Resources into static fields. The play
 * methods need those fields, so Instance must be read before any of them runs. Button, idle, die
 * and jump clips share one non-looping source, so starting one of them cuts off the one playing.
 * The running loop and the background music each have their own looping source.
 */
using UnityEngine;

public class ButtonSoundManagerCs : MonoBehaviour {
	
	private static AudioSource _ASBtnsound =null;
	private static AudioSource _ASmusic;
	private static AudioSource _AShorserunning;
	private static AudioClip _btnclip;
	private static AudioClip _musicClip;
	private static AudioClip _horseidle;
	private static AudioClip _horserun;
	private static AudioClip _horsedie;
	private static AudioClip _horsejump;
	private static ButtonSoundManagerCs minstance;
	
	public static ButtonSoundManagerCs Instance{
				get{
			// All the static sources and clips are filled only inside this branch. A camera tagged
			// main must exist on first access, because its position is read here.
			if(minstance == null)
				{
				
				GameObject go = new GameObject();
				go.name = "ButtonSoundManager";
				go.transform.position = Camera.main.transform.position;
				DontDestroyOnLoad(go);
				minstance=go.AddComponent<ButtonSoundManagerCs>();
				_ASBtnsound = go.AddComponent<AudioSource>();
				_ASmusic = go.AddComponent<AudioSource>();
				_AShorserunning = go.AddComponent<AudioSource>();
				_btnclip = Resources.Load("soundclips/buttonclick") as AudioClip;
				_horseidle = Resources.Load("soundclips/horseidle") as AudioClip;
				_musicClip = Resources.Load("soundclips/BgMusic") as AudioClip;
				_horserun = Resources.Load("soundclips/horserun") as AudioClip;
				_horsedie = Resources.Load("soundclips/horsedie") as AudioClip;
				_horsejump = Resources.Load("soundclips/horsejump") as AudioClip;
				}
		return minstance;
		}
	}
		

	public void playBtnSound()
	{
		// A missing key reads as 0, so sound is on by default. Any nonzero "sound" value silences
		// this method and the other one-shot play methods.
		if(PlayerPrefs.GetInt("sound")==0)
		{
		_ASBtnsound.clip =_btnclip;
		_ASBtnsound.Play();
		_ASBtnsound.loop = false;
		}
	}

	public void playHorseIdleSound()
	{
		if(PlayerPrefs.GetInt("sound")==0)
		{
		_ASBtnsound.clip =_horseidle;
		_ASBtnsound.Play();
		_ASBtnsound.loop = false;
		}
	}
	public void playHorseDieSound()
	{
		if(PlayerPrefs.GetInt("sound")==0)
		{
		_ASBtnsound.clip =_horsedie;
		_ASBtnsound.Play();
		_ASBtnsound.loop = false;
		}
	}
	public void playHorseJumpSound()
	{
		if(PlayerPrefs.GetInt("sound")==0)
		{
		_ASBtnsound.clip =_horsejump;
		_ASBtnsound.Play();
		_ASBtnsound.loop = false;
		}
	}
	public void PlayRunningSound()
	{
		if(PlayerPrefs.GetInt("sound")==0)
		{
		// This source is used only for the running loop, so one-shot clips can play over it
		// without stopping it.
		_AShorserunning.clip =_horserun;
		_AShorserunning.Play();
		_AShorserunning.loop = true;
		}
	}
	public void StopRunningSound()
	{
		// This method does not check the sound setting, so it stops the loop even after sound was
		// turned off.
		_AShorserunning.Stop();
	}
	public void PlayBgMusic()
	{
		// A nonzero "music" value stops music that is already playing, so calling this again after
		// the setting changes applies the change.
		if(PlayerPrefs.GetInt("music")==0)
		{
		_ASmusic.clip = _musicClip;
		_ASmusic.volume = 0.3f;
		_ASmusic.Play();
		_ASmusic.loop = true;
		}
		else{
			_ASmusic.Stop();
		}
	}

}
