// The two scenes of the game, built in code as the editor's scene files would hold them, with blank
// placeholder art: quads with blank materials, blank sprites and animation clips played by name.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.scenes.Clear();
		Engine.scenes.Add(new KeyValuePair<string, System.Action>("LoadingScreen", Loading));
		Engine.scenes.Add(new KeyValuePair<string, System.Action>("PonyDash3D", Game));
	}

	static void Loading()
	{
		new GameObject("LoadingScreen").AddComponent<LoadingScreenCs>();
	}

	static void Game()
	{
		GameObject mainCamera = Obj("Main Camera", null, -170, 3, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<iOS_CameraAspetFix>();
		// The popups stand in front of the menu camera, away from the running world.
		GameObject menuCamera = Obj("OrthoGraphicMenuCamera", null, 1000, 0, -10);
		menuCamera.AddComponent<Camera>().orthographic = true;
		menuCamera.AddComponent<iOS_CameraAspetFix>();

		Obj("score_txt", null, 0, 0).AddComponent<GUIText>().text = "";
		GameObject coinHandler = Obj("_coinhandler", null, 0, 0);
		GameObject glitter = Prefab("ParticleGlitter");
		GameObject managerObj = Obj("PopupManager", null, 1000, 0);

		GameObject horse = Obj("Horse_Prefab", null, -177.6003f, 0, -0.68f);
		horse.AddComponent<Animation>();
		horse.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		horse.AddComponent<Rigidbody>();
		PlayerScript player = horse.AddComponent<PlayerScript>();
		player.mg_PopupManager = managerObj;
		player.mg_ParticleGlitter = glitter;
		player._coinTxt = coinHandler.AddComponent<GUIText>();
		GameObject body = Obj("HorseBody", horse, 0, 0.5f);
		for (int i = 0; i < 2; i++)
		{
			GameObject part = Obj("HorsePart" + i, body, i, 0);
			SkinnedMeshRenderer skin = part.AddComponent<SkinnedMeshRenderer>();
			skin.sharedMesh = Quad();
			skin.bones = new[] { Obj("Bone0", part, 0, 0).transform, Obj("Bone1", part, 0, 1).transform, Obj("Bone2", part, 0, 2).transform };
		}
		body.AddComponent<MeshMergerV2>();

		GameObject platform = Obj("Platform", null, 0, 0);
		player.mg_platform = platform;
		GameObject ground1 = Art("Ground1", platform, -177.6f, -0.5f), ground2 = Art("Ground2", platform, 327.4f, -0.5f);
		PlatFormGeneration generation = platform.AddComponent<PlatFormGeneration>();
		generation.mg_ground1 = ground1;
		generation.mg_ground2 = ground2;
		generation.mg_player = horse;
		generation._popupManager = managerObj;
		ObstaclesGeneration obstacles = platform.AddComponent<ObstaclesGeneration>();
		obstacles.mg_Obstacles = new[] { Obstacle("Drum", false), Obstacle("Hay", false), Obstacle("Cave", true) };
		GameObject particle = Prefab("CoinParticle");
		obstacles.mg_COins = new[] { Coins("Coins_Row", particle, 0), Coins("Coins_Arc", particle, 1) };
		obstacles.mt_spawnPoint = Obj("SpawnPoint", null, -57.6f, 0).transform;

		GameObject background = Art("BG", null, -170, 10, 50);
		background.transform.localScale = new Vector3(100, 40, 1);
		background.AddComponent<ScrollingBg>()._popupmanager = managerObj;
		iOS_AdjustSize fit = background.AddComponent<iOS_AdjustSize>();
		fit.mb_isBG = true;
		fit.mb_adjustposition = true;
		WeatherReport weather = Obj("WeatherReport", null, 0, 0).AddComponent<WeatherReport>();
		weather._BG = background;
		weather.Ground1 = ground1;
		weather.Ground2 = ground2;
		weather._moon = Art("Moon", null, -160, 15, 45);
		weather._snowFall = Obj("SnowFall", null, -170, 10, 0);
		weather._rainfall = Obj("RainFall", null, -170, 10, 0);

		PopupManager manager = managerObj.AddComponent<PopupManager>();
		manager._playerObj = horse;
		manager._tutorial = Engine.Prefab(Art("Tutorial", null, 1000, 0, -1));
		manager._tutorial.AddComponent<FadeOut>();
		manager._popups = new[] { Menu(), GameOver(), Pause(), Resume(), Store(), ExtraLife() };
		manager.mg_NumbeObjs = new[] { Number("1"), Number("2"), Number("3"), Number("Go") };
		manager.mg_ParticleGlitter = glitter;
		manager.weatherScript = weather;
		manager.sprite_music = new[] { new Sprite { name = "music_on" }, new Sprite { name = "music_off" } };
		manager.sprite_sound = new[] { new Sprite { name = "sound_on" }, new Sprite { name = "sound_off" } };
		manager._coinhandler = coinHandler;

		// The mesh tools, each on a group of placeholder meshes.
		GameObject scenery = Obj("Scenery", null, -150, 0, 20);
		Material leaves = new Material { name = "leaves" }, rock = new Material { name = "rock" };
		for (int i = 0; i < 3; i++)
			Art("Tree" + i, scenery, 3 * i, 0).renderer.material = i < 2 ? leaves : rock;
		scenery.AddComponent<CombineChildren>();
		GameObject fence = Obj("Fence", null, -150, 0, 10);
		Art("Post0", fence, 0, 0);
		Art("Post1", fence, 2, 0);
		fence.AddComponent<MeshMerger>();
	}

	static GameObject Menu()
	{
		GameObject popup = Popup("POPUP_MENU");
		Button("Btn_Play", popup, 0, 2);
		Button("Btn_Store", popup, -2, 0);
		Button("Btn_LeaderBoard", popup, 2, 0);
		Obj("Icon", Button("Btn_sound", popup, -2, -2), 0, 0).AddComponent<SpriteRenderer>();
		Obj("Icon", Button("Btn_music", popup, 0, -2), 0, 0).AddComponent<SpriteRenderer>();
		Button("Btn_removeads", popup, 2, -2);
		return popup;
	}

	static GameObject GameOver()
	{
		GameObject popup = Popup("POPUP_GAMEOVER");
		PopUpHandler handler = popup.AddComponent<PopUpHandler>();
		handler.gameover_scoreTxt = Label("Score", popup, 0, 2);
		handler.gameover_highscore = Label("BestScore", popup, 0, 1);
		Button("Btn_HOME", popup, -1.5f, -2);
		Button("Btn_Restart", popup, 1.5f, -2);
		return popup;
	}

	static GameObject Pause()
	{
		GameObject popup = Popup("POPUP_PAUSE");
		PopUpHandler handler = popup.AddComponent<PopUpHandler>();
		Button("Btn_Pause", popup, 3, 4);
		handler._lifeBar = new[] { Art("Life1", popup, -3, 4), Art("Life2", popup, -2.5f, 4), Art("Life3", popup, -2, 4) };
		handler._highScorePrefab = Prefab("HighScoreEffect");
		return popup;
	}

	static GameObject Resume()
	{
		GameObject popup = Popup("POPUP_RESUME");
		Button("Btn_Resume", popup, 0, 1);
		Button("Btn_HOME", popup, -1.5f, -1);
		Button("Btn_Restart", popup, 1.5f, -1);
		return popup;
	}

	static GameObject Store()
	{
		GameObject popup = Popup("POPUP_STORE");
		Label("Total_CoinsTxt", popup, 0, 3);
		Button("BtnCost_1", popup, -2, 0);
		Button("BtnCost_2", popup, 0, 0);
		Button("BtnCost_3", popup, 2, 0);
		Button("Btn_close", popup, 2.5f, 3);
		return popup;
	}

	static GameObject ExtraLife()
	{
		GameObject popup = Popup("POPUP_EXTRALIFE");
		Label("Total_CoinsTxt", popup, 0, 3);
		Label("Description2", popup, 0, 2);
		Button("Btn_mic", popup, -2, 0).SetActive(false);
		Button("Btn_Continue", popup, 0, -1);
		Button("Btn_closeLife", popup, 2.5f, 3);
		return popup;
	}

	/// <summary>An obstacle low enough that a jump to 1.4 clears it.</summary>
	static GameObject Obstacle(string name, bool capsule)
	{
		GameObject obstacle = Engine.Prefab(Art(name, null, 0, 0));
		obstacle.tag = "Obstacle";
		obstacle.AddComponent<ObstacleScript>().mf_maxDistance = 60;
		if (capsule)
		{
			CapsuleCollider cave = obstacle.AddComponent<CapsuleCollider>();
			cave.radius = 0.25f;
			cave.height = 0.5f;
			cave.center = new Vector3(0, 0.25f, 0);
		}
		else
		{
			BoxCollider box = obstacle.AddComponent<BoxCollider>();
			box.size = new Vector3(1, 0.5f, 1);
			box.center = new Vector3(0, 0.25f, 0);
		}
		return obstacle;
	}

	/// <summary>Three coins in a row; the middle one raised by rise.</summary>
	static GameObject Coins(string name, GameObject particle, float rise)
	{
		GameObject group = Prefab(name);
		group.tag = "coins";
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = Art("Coin" + i, group, 2 * i, i == 1 ? 0.5f + rise : 0.5f);
			coin.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
			coin.AddComponent<CoinScript>().mb_particlePrefab = particle;
		}
		return group;
	}

	static GameObject Number(string name)
	{
		GameObject number = Engine.Prefab(Art(name, null, 1000, 0, -1));
		number.AddComponent<FadeIn>();
		return number;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Prefab(string name) { return Engine.Prefab(new GameObject(name)); }
	static GameObject Popup(string name) { return Engine.Prefab(Obj(name, null, 1000, 0)); }
	static TextMesh Label(string name, GameObject popup, float x, float y) { return Obj(name, popup, x, y).AddComponent<TextMesh>(); }

	/// <summary>A blank quad with a blank material.</summary>
	static GameObject Art(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<MeshFilter>().sharedMesh = Quad();
		go.AddComponent<MeshRenderer>().material = new Material();
		return go;
	}

	static GameObject Button(string name, GameObject popup, float x, float y)
	{
		GameObject button = Art(name, popup, x, y);
		button.AddComponent<BoxCollider>();
		return button;
	}

	/// <summary>A unit quad facing the camera.</summary>
	public static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		mesh.normals = new[] { new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new[] { 0, 3, 2, 0, 2, 1 };
		return mesh;
	}
}
