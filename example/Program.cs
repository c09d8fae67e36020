// The engine player's part: loads scene 0, runs frames at 60 a second, and turns typed commands,
// one a line, into input. "help" lists them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		Console.WriteLine(Host.Show(""));
		string line;
		while ((line = Console.ReadLine()) != null)
			Host.Do(line);
	}
}

public static class Host
{
	const string Help = "wait S | tap | click NAME | down | up | type N TEXT | press LABEL | escape | pause | resume | show [NAME]";

	/// <summary>Loads scene 0; its LoadingScreenCs loads the game scene at the end of the first frame.</summary>
	public static void Start()
	{
		Scenes.Register();
		Engine.Load(0);
		Frames(2);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	public static void Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "": break;
			case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
			case "tap":
				Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
				Engine.Frame();
				Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
				Engine.Frame();
				break;
			case "click": Click(arg); break;
			case "down": Input.mousePosition = Vector3.zero; Input.mouseDown = true; Engine.Frame(); break;
			case "up": Input.mousePosition = Vector3.zero; Input.mouseUp = true; Engine.Frame(); break;
			case "type":
				string[] field = arg.Split(new[] { ' ' }, 2);
				GUI.typed[int.Parse(field[0])] = field.Length > 1 ? field[1] : "";
				Engine.Frame();
				break;
			case "press": GUI.pressed = arg; Engine.Frame(); break;
			case "escape": Input.keyUp = KeyCode.Escape; Engine.Frame(); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "show": Console.WriteLine(Show(arg)); break;
			default: Console.WriteLine(Help); break;
		}
	}

	/// <summary>Mouse down, then up, on the named active object, through the orthographic menu camera.</summary>
	static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null || target.collider == null)
		{
			Console.WriteLine("no active button named " + name);
			return;
		}
		Input.mousePosition = GameObject.Find("OrthoGraphicMenuCamera").camera.WorldToScreenPoint(target.collider.bounds.center);
		Input.mouseDown = true;
		Engine.Frame();
		Input.mouseUp = true;
		Engine.Frame();
	}

	/// <summary>What is on screen, or one object.</summary>
	public static string Show(string name)
	{
		if (name != "")
			return ShowObject(name);
		var live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
		GameObject horse = GameObject.Find("Horse_Prefab"), platform = GameObject.Find("Platform"), sounds = GameObject.Find("ButtonSoundManager");
		string player = "player hidden";
		if (horse)
		{
			float next = live.Where(g => g.tag == "Obstacle").Select(g => g.transform.position.x - horse.transform.position.x).Where(d => d > -1).DefaultIfEmpty(float.NaN).Min();
			player = "player height " + horse.transform.position.y + ", animation " + horse.animation.playing + ", next obstacle ahead " + next.ToString("0.0");
		}
		return "popups: " + string.Join(", ", live.Where(g => g.name.StartsWith("POPUP_") && g.transform.parent == null).Select(g => g.name))
			+ "\neffects: " + string.Join(", ", live.Where(g => g.name.EndsWith("(Clone)") && g.transform.parent == null).Select(g => g.name))
			+ "\ntexts: " + string.Join(", ", live.SelectMany(g => g.GetComponents(typeof(Component))).Select(Text).Where(t => t != null))
			+ "\nlives " + PopUpHandler.mi_lifeCounter + ", run coins " + CoinScript.cointcount + ", TotalCoins " + PlayerPrefs.GetInt("TotalCoins")
			+ ", BestScore " + PlayerPrefs.GetInt("BestScore") + (platform ? ", speed " + platform.GetComponent<PlatFormGeneration>().getSpeed() : "")
			+ "\n" + player
			+ "\nsounds: " + (sounds ? string.Join(", ", sounds.GetComponents(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name + (a.loop ? " (loop)" : ""))) : "")
			+ (GUI.drawn.Count > 0 ? "\ngui: " + string.Join(" | ", GUI.drawn.Select((d, i) => i + " " + d)) : "");
	}

	static string Text(Component c)
	{
		var gui = c as GUIText;
		var mesh = c as TextMesh;
		if (gui != null && gui.enabled)
			return c.name + " \"" + gui.text + "\"";
		return mesh != null ? c.name + " \"" + mesh.text + "\"" : null;
	}

	static string ShowObject(string name)
	{
		GameObject g = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
		if (g == null)
			return "no object named " + name;
		return name + (g.activeInHierarchy ? " active" : " inactive") + " at " + g.transform.position + ", scale " + g.transform.localScale
			+ string.Concat(g.GetComponents(typeof(Component)).Select(c => "\n  " + c.GetType().Name + Detail(c)))
			+ string.Concat(Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject).Select(c => "\n  child " + c.name + (c.activeSelf ? "" : " (inactive)")));
	}

	static string Detail(Component c)
	{
		var text = Text(c);
		var filter = c as MeshFilter;
		var skin = c as SkinnedMeshRenderer;
		var renderer = c as Renderer;
		var sprite = c as SpriteRenderer;
		var camera = c as Camera;
		if (text != null)
			return " " + text;
		if (filter != null)
			return Size(filter.sharedMesh);
		if (skin != null)
			return Size(skin.sharedMesh) + ", " + skin.bones.Length + " bones" + (skin.enabled ? "" : ", hidden");
		if (sprite != null)
			return " sprite " + (sprite.sprite ? sprite.sprite.name : "none");
		if (renderer != null)
			return (renderer.enabled ? "" : " hidden") + " color " + renderer.material.color.r.ToString("0.00") + ", texture offset " + renderer.material.mainTextureOffset.x.ToString("0.000");
		if (camera != null)
			return " aspect " + camera.aspect.ToString("0.00") + (camera.orthographic ? ", orthographic" : ", field of view " + camera.fieldOfView);
		return c is Animation ? " " + ((Animation)c).playing : "";
	}

	static string Size(Mesh mesh)
	{
		return mesh == null ? " no mesh" : " " + mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles, " + mesh.subMeshCount + " submeshes";
	}
}
