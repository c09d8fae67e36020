using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as a fresh launch does: cleared PlayerPrefs, the game's statics
/// at their first values, scene 0 loaded and the game scene loaded by it. Input goes through the
/// example's typed commands.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
		PlayerPrefs.DeleteAll();
		Console.SetOut(log);
		Restart();
	}

	static System.Collections.Generic.Dictionary<FieldInfo, object> ms_firstStatics;

	/// <summary>Quits and launches again, keeping PlayerPrefs: the game's statics go back to their first values.</summary>
	protected static void Restart()
	{
		if (ms_firstStatics == null)
			ms_firstStatics = typeof(PlayerScript).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
				.ToDictionary(f => f, f => f.GetValue(null));
		foreach (var f in ms_firstStatics)
			f.Key.SetValue(null, f.Value);
		Engine.Reset();
		UnityEngine.Random.seed = 7;
		Screen.width = 1024;
		Screen.height = 768;
		Host.Start();
	}

	protected static void Do(params string[] lines) { foreach (string line in lines) Host.Do(line); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static GameObject Horse { get { return Find("Horse_Prefab"); } }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	protected static int Score() { return int.Parse(Find("score_txt").guiText.text); }
	protected static string Icon(string button) { return Find(button).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name; }
	protected static float PlatformX() { return Find("Platform").transform.position.x; }

	/// <summary>Btn_Play, then the countdown, to the running game.</summary>
	protected static void Play() { Do("click Btn_Play", "wait 3.6"); }

	/// <summary>Runs, touching whenever an obstacle is less than 10 ahead, as a player would.</summary>
	protected static void RunJumping(float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			float x = Horse.transform.position.x;
			if (GameObject.FindGameObjectsWithTag("Obstacle").Any(o => o.transform.position.x - x > 0 && o.transform.position.x - x < 10))
				Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
			Engine.Frame();
		}
	}

	/// <summary>Runs frames without touching until the condition holds, a minute at most.</summary>
	protected static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 3600 && !done(); i++)
			Engine.Frame();
	}

	protected static void RunToGameOver() { RunUntil(() => PlayerScript.mb_gameOver); }
}
