using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each feature of the game.</summary>
public class FeatureTests : GameTest
{
	/// <summary>
	/// The 2000-coin grant must not repeat: after the total is set to 5 and the game restarts, it
	/// stays 5.
	/// </summary>
	[Fact]
	public void FirstLaunch_GrantsCoinsOnce_AndLoadsTheGameScene()
	{
		Assert.Equal(2000, Pref("TotalCoins"));
		Assert.Equal(0, Pref("POPUP_NUMBER"));
		Assert.True(Find("PopupManager"));
		Assert.False(Find("LoadingScreen"));
		PlayerPrefs.SetInt("TotalCoins", 5);
		Restart();
		Assert.Equal(5, Pref("TotalCoins"));
	}

	[Fact]
	public void MainMenu_ResetsTheRun_AndFollowsThePrefs()
	{
		// A stored 1 means off or already bought. Here it hides the remove-ads button and shows
		// the sound_off icon, while music, which has no stored value, stays on and loops.
		PlayerPrefs.SetInt("Remove_ads", 1);
		PlayerPrefs.SetInt("sound", 1);
		CoinScript.cointcount = 9;
		PopUpHandler.mi_lifeCounter = 1;
		// Loading level 1 must reset the run: the 9 coins go back to 0 and the single life back to
		// 3.
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.True(Find("POPUP_MENU"));
		Assert.False(Find("Btn_removeads"));
		Assert.Equal(3, PopUpHandler.mi_lifeCounter);
		Assert.Equal(0, CoinScript.cointcount);
		Assert.Equal("sound_off", Icon("Btn_sound"));
		Assert.Equal("music_on", Icon("Btn_music"));
		Assert.Contains("BgMusic (loop)", Host.Show(""));
	}

	[Fact]
	public void Play_RunsTutorialAndCountdown_ThenHandsOverToThePauseHandler()
	{
		// The countdown steps are 0.8 seconds apart. "3" is up at 0.3 s, "2" at 1.1, "1" at 1.9
		// and "Go" at 2.7, and the horse runs by 3.5.
		Do("click Btn_Play", "wait 0.3");
		Assert.True(Find("Tutorial(Clone)"));
		Assert.True(Find("3(Clone)"));
		Do("wait 0.8");
		Assert.True(Find("2(Clone)"));
		Assert.Equal("Horse_rearup", Horse.animation.playing);
		Do("wait 0.8");
		Assert.True(Find("1(Clone)"));
		Do("wait 0.8");
		Assert.True(Find("Go(Clone)"));
		Assert.True(Find("POPUP_MENU"));
		Do("wait 0.8");
		Assert.Equal("Horse_running", Horse.animation.playing);
		Assert.Contains("horserun (loop)", Host.Show(""));
		Assert.False(Find("POPUP_MENU"));
		Assert.True(Find("POPUP_PAUSE"));
		Assert.False(Find("PopupManager"));
	}

	[Fact]
	public void RunningWorld_MovesLeft_SpeedsUpToTheCap_SwapsGrounds_WrapsTheBackground()
	{
		Play();
		float x = PlatformX();
		Engine.Frame();
		// One frame moves the platform left by 25/60, about 0.417 units, which is the starting
		// speed of 25.
		Assert.Equal(x - 25f / 60, PlatformX(), 3);
		RunJumping(15);
		// Jumping keeps the horse alive, so only speed changes: 27 after this stretch and the cap
		// of 45 after the long one below.
		Assert.Equal(27, Find("Platform").GetComponent<PlatFormGeneration>().getSpeed());
		RunJumping(6);
		// The two grounds sit 505 apart (327.4 - -177.6), and by now each has been moved forward
		// by exactly that distance once.
		Assert.Equal(-177.6f + 505, Find("Ground1").transform.localPosition.x, 3);
		Assert.Equal(327.4f + 505, Find("Ground2").transform.localPosition.x, 3);
		float offset = Find("BG").renderer.material.mainTextureOffset.x;
		Assert.InRange(offset, 0.2f, 0.22f);
		RunJumping(285);
		Assert.Equal(45, Find("Platform").GetComponent<PlatFormGeneration>().getSpeed());
		Assert.InRange(Find("BG").renderer.material.mainTextureOffset.x, 0f, 0.1f);
		Assert.Equal(3, PopUpHandler.mi_lifeCounter);
	}

	[Fact]
	public void Obstacles_SpawnWhenClose_GoWhenBehind_AndSpinFromSpeed35()
	{
		Play();
		// A fresh run starts with exactly one obstacle. A second one, plus one coin, appears after
		// three more units of running.
		GameObject first = GameObject.FindGameObjectsWithTag("Obstacle").Single();
		RunJumping(3);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Obstacle").Length);
		Assert.Single(GameObject.FindGameObjectsWithTag("coins"));
		RunJumping(3);
		// A destroyed object converts to false, so this checks that the first obstacle was removed
		// once it fell behind.
		Assert.False(first);
		RunJumping(90);
		// Caves never spin, so they are left out. Every other obstacle must have one of its two
		// spin flags set.
		var spinners = GameObject.FindGameObjectsWithTag("Obstacle").Select(o => o.GetComponent<ObstacleScript>()).Where(o => o.name != "Cave").ToList();
		Assert.NotEmpty(spinners);
		Assert.All(spinners, o => Assert.True(o.mb_canRotate_Drum || o.mb_canRotate_Hay));
	}

	[Fact]
	public void Jump_RisesTo14_LandsAndRunsAgain()
	{
		Play();
		Do("tap");
		Assert.Equal("Horse_jump", Horse.animation.playing);
		Assert.Contains("horsejump", Host.Show(""));
		float top = 0;
		// The horse's height is sampled before each of 60 frames. It must peak at exactly 1.4 and
		// be back on the ground at 0 by the end.
		for (int i = 0; i < 60; i++, Engine.Frame())
			top = Math.Max(top, Horse.transform.position.y);
		Assert.Equal(1.4f, top);
		Assert.Equal(0f, Horse.transform.position.y);
		Assert.Equal("Horse_running", Horse.animation.playing);
		Assert.Contains("horserun (loop)", Host.Show(""));
	}

	[Fact]
	public void CoinPickup_CountsTheCoin_HidesIt_AndShowsAParticleForASecond()
	{
		Play();
		// Steps of 1/60 until the first coin is taken, giving up after 1800 steps.
		for (int i = 0; i < 1800 && CoinScript.cointcount == 0; i++)
			RunJumping(1 / 60f);
		Assert.Equal(1, CoinScript.cointcount);
		// The taken coin is deactivated rather than destroyed, so exactly one inactive coin object
		// remains.
		Assert.Single(Engine.Objects, g => g.GetComponent<CoinScript>() && !g.activeSelf);
		GameObject particle = Find("CoinParticle(Clone)");
		Engine.Frame();
		// The coin label shows the new count only after one further frame.
		Assert.Equal("1", Find("_coinhandler").guiText.text);
		// The particle must still exist at 0.9 s and be gone by 1.0 s.
		Do("wait 0.9");
		Assert.True(particle);
		Do("wait 0.1");
		Assert.False(particle);
	}

	[Fact]
	public void Hits_CostALifeEach_AndTheLastEndsTheRun()
	{
		Play();
		RunUntil(() => PopUpHandler.mi_lifeCounter < 3);
		Assert.True(Find("Life2"));
		Assert.False(Find("Life3"));
		RunToGameOver();
		Assert.Equal(0, PopUpHandler.mi_lifeCounter);
		Assert.Contains("Show_FullScreen_Ads", log.ToString());
		Assert.Empty(GameObject.FindGameObjectsWithTag("Obstacle"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("coins"));
		// At game over the run's coins are added to the starting 2000.
		Assert.Equal(2000 + CoinScript.cointcount, Pref("TotalCoins"));
		Assert.Equal("Horse_death", Horse.animation.playing);
		Assert.True(Find("POPUP_EXTRALIFE"));
		Assert.Equal("500 coins", Text("Description2"));
	}

	[Fact]
	public void Continue_PaysThePrice_DoublesIt_AndResumesWithOneLife()
	{
		Play();
		RunToGameOver();
		int coins = Pref("TotalCoins");
		Do("click Btn_Continue");
		Assert.Equal(coins - 500, Pref("TotalCoins"));
		Assert.Equal(1, PopUpHandler.mi_lifeCounter);
		Assert.False(Find("POPUP_EXTRALIFE"));
		Assert.False(Find("PopupManager"));
		Assert.Equal("Horse_running", Horse.animation.playing);
		float x = PlatformX();
		Engine.Frame();
		Assert.True(PlatformX() < x);
		RunToGameOver();
		// After one continue the price doubles from 500 to 1000.
		Assert.Equal("1000 coins", Text("Description2"));
	}

	[Fact]
	public void CloseLife_ShowsTheScore_AndStoresABetterBest()
	{
		Play();
		RunToGameOver();
		Do("click Btn_closeLife");
		// The stored PlayerScore is ten times the score shown.
		int score = Pref("PlayerScore") / 10;
		Assert.True(score > 0);
		Assert.True(Find("POPUP_GAMEOVER"));
		Assert.False(Find("POPUP_EXTRALIFE"));
		Assert.Equal(score.ToString(), Text("Score"));
		Assert.Equal(score.ToString(), Text("BestScore"));
		Assert.Equal(score, Pref("BestScore"));
	}

	[Fact]
	public void Score_IsFramesOverTen_WithOneHighScoreEffect()
	{
		PlayerPrefs.SetInt("BestScore", 5);
		Play();
		int score = Score();
		Host.Frames(50);
		// 50 frames add 5 points, one per ten frames. Since the best was only 5, the high-score
		// effect appears, and it is gone 2.5 s later.
		Assert.Equal(score + 5, Score());
		Assert.True(Find("HighScoreEffect(Clone)"));
		Do("wait 2.5");
		Assert.False(Find("HighScoreEffect(Clone)"));
	}

	[Fact]
	public void PauseAndResume_HidesThePlayer_KeepsScoreAndLives_AndBringsBackThePausePopup()
	{
		Play();
		RunUntil(() => PopUpHandler.mi_lifeCounter < 3);
		Do("click Btn_Pause");
		int saved = Pref("PlayerScore");
		Assert.True(saved > 0);
		Assert.True(Find("POPUP_RESUME"));
		Assert.False(Horse);
		Do("wait 2");
		Assert.False(Find("POPUP_PAUSE"));
		Do("click Btn_Resume", "wait 0.5");
		Assert.True(Horse);
		Assert.True(Find("POPUP_PAUSE"));
		Assert.False(Find("POPUP_RESUME"));
		Assert.False(Find("Life3"));
		// The shown score resumes from the saved one and may gain at most 5 points, the 50 frames
		// of the half-second wait.
		Assert.InRange(Score(), saved / 10, saved / 10 + 5);
	}

	[Fact]
	public void HomeGoesToTheMenu_RestartGoesToTheCountdownAtTheFirstPrice()
	{
		Play();
		Do("click Btn_Pause", "click Btn_HOME", "wait 0.5");
		Assert.True(Find("POPUP_MENU"));
		Play();
		RunToGameOver();
		Do("click Btn_Continue");
		RunToGameOver();
		Do("click Btn_closeLife", "click Btn_Restart", "wait 0.5");
		Assert.False(Find("POPUP_MENU"));
		Assert.True(Find("3(Clone)"));
		Assert.Equal(3, PopUpHandler.mi_lifeCounter);
		Do("wait 3");
		RunToGameOver();
		// Restarting from game over resets the continue price from 1000 back to 500.
		Assert.Equal("500 coins", Text("Description2"));
	}

	[Fact]
	public void Store_ShowsTotalCoins_AndClosesToTheMenu()
	{
		Do("click Btn_Store");
		Assert.True(Find("POPUP_STORE"));
		Assert.False(Find("POPUP_MENU"));
		Assert.Equal("2000", Text("Total_CoinsTxt"));
		Do("click Btn_close");
		Assert.True(Find("POPUP_MENU"));
		Assert.False(Find("POPUP_STORE"));
	}

	[Fact]
	public void CoinPacks_AddNothingUnpaid_And1000_2000_5000WhenPaid()
	{
		Do("click Btn_Store", "click BtnCost_1");
		Assert.Contains("InAppConsumable 1", log.ToString());
		// An unpaid purchase logs the request but leaves the total at 2000. Once paid, the packs
		// add 1000, 2000 and 5000: 2000 + 1000 = 3000, then + 2000 + 5000 = 10000.
		Assert.Equal(2000, Pref("TotalCoins"));
		ExternalInterfaceHandler.Instance.ms_purchaseResult = "true";
		Do("click BtnCost_1");
		Assert.Equal(3000, Pref("TotalCoins"));
		Do("click BtnCost_2", "click BtnCost_3");
		Assert.Equal(10000, Pref("TotalCoins"));
		Assert.Equal("10000", Text("Total_CoinsTxt"));
	}

	[Fact]
	public void RemoveAds_HidesTheButtonOnlyWhenPaid()
	{
		Do("click Btn_removeads");
		Assert.Contains("InAppNonConsumable 1", log.ToString());
		Assert.True(Find("Btn_removeads"));
		ExternalInterfaceHandler.Instance.ms_purchaseResult = "true";
		Do("click Btn_removeads");
		Assert.False(Find("Btn_removeads"));
		Assert.Equal(1, Pref("Remove_ads"));
	}

	[Fact]
	public void LeaderBoard_ReachesGameCenter()
	{
		Do("click Btn_LeaderBoard");
		Assert.Contains("GameCentreHandler: show_LeaderBoard", log.ToString());
	}

	[Fact]
	public void SoundAndMusicButtons_TogglePrefsSpritesAndAudio()
	{
		Do("click Btn_sound");
		Assert.Equal(1, Pref("sound"));
		Assert.Equal("sound_off", Icon("Btn_sound"));
		Assert.DoesNotContain("buttonclick", Host.Show(""));
		Do("click Btn_sound");
		Assert.Equal("sound_on", Icon("Btn_sound"));
		Assert.Contains("buttonclick", Host.Show(""));
		Do("click Btn_music");
		Assert.Equal(1, Pref("music"));
		Assert.Equal("music_off", Icon("Btn_music"));
		Assert.DoesNotContain("BgMusic", Host.Show(""));
		Do("click Btn_music");
		Assert.Equal("music_on", Icon("Btn_music"));
		Assert.Contains("BgMusic (loop)", Host.Show(""));
	}

	[Fact]
	public void Sounds_LoadTheClips_AndTheSourcesFollowThePrefs()
	{
		// Source 0 plays one-shot effects, source 1 the music at volume 0.3, and source 2 the
		// looping run sound.
		ButtonSoundManagerCs sounds = ButtonSoundManagerCs.Instance;
		AudioSource[] sources = Find("ButtonSoundManager").GetComponents(typeof(AudioSource)).Cast<AudioSource>().ToArray();
		sounds.playHorseJumpSound();
		sounds.PlayRunningSound();
		Assert.Equal("horsejump", sources[0].clip.name);
		Assert.False(sources[0].loop);
		Assert.Equal("horserun", sources[2].clip.name);
		Assert.True(sources[2].loop);
		Assert.Equal("BgMusic", sources[1].clip.name);
		Assert.Equal(0.3f, sources[1].volume);
		PlayerPrefs.SetInt("sound", 1);
		PlayerPrefs.SetInt("music", 1);
		// With both prefs at 1, meaning off, the die sound must leave clip 0 as it was, and
		// neither the music nor the run sound may play.
		sounds.playHorseDieSound();
		sounds.PlayBgMusic();
		sounds.StopRunningSound();
		Assert.Equal("horsejump", sources[0].clip.name);
		Assert.False(sources[1].isPlaying);
		Assert.False(sources[2].isPlaying);
	}

	[Fact]
	public void Weather_FollowsTheHourOfDay()
	{
		// Day is hours 8 to 17 inclusive, and the moon shows only at night. After 3.5 s the
		// background's red channel is above 0.95 by day and below 0.3 at night. After 22 more
		// seconds the day allows no snow, while the night shows exactly one of rain or snow.
		bool day = DateTime.Now.Hour >= 8 && DateTime.Now.Hour <= 17;
		Assert.Equal(!day, (bool)Find("Moon"));
		Do("wait 3.5");
		float light = Find("BG").renderer.material.color.r;
		Assert.True(day ? light > 0.95f : light < 0.3f);
		Do("wait 22");
		bool rain = Find("RainFall"), snow = Find("SnowFall");
		Assert.True(day ? !snow : rain ^ snow);
	}

	[Fact]
	public void HiddenPanel_OpensAfterATwoMinuteHold_AndRefusesAWrongPair()
	{
		// 119 seconds of holding draw nothing. Two more, for 121 in all, open the panel when
		// released.
		Do("down", "wait 119");
		Assert.Empty(GUI.drawn);
		Do("wait 2", "up");
		Assert.Contains("TextField: username", GUI.drawn);
		Do("type 1 someone", "type 3 wrong", "press Submit");
		// The password is masked with one asterisk per character, five for "wrong".
		Assert.Contains("PasswordField: *****", GUI.drawn);
		Assert.Contains("TextField: Username and Password Incorrect", GUI.drawn);
	}

	[Fact]
	public void BackKey_RemovesThePlayer_AndReloadsTheScene()
	{
		// Both references are kept so the test can show the old horse and manager were destroyed
		// while the reloaded scene made new ones.
		GameObject horse = Horse, manager = Find("PopupManager");
		Do("escape");
		Assert.False(horse);
		Assert.False(manager);
		Assert.True(Horse);
		Assert.True(Find("POPUP_MENU"));
	}

	[Fact]
	public void ApplicationPause_StopsTheWorldTheScoreAndJumps()
	{
		Play();
		Do("pause");
		float x = PlatformX();
		int score = Score();
		// While paused, neither the world nor the score moves, and a tap does not lift the horse.
		// Resuming starts both again.
		Do("tap", "wait 1");
		Assert.Equal(x, PlatformX());
		Assert.Equal(score, Score());
		Assert.Equal(0f, Horse.transform.position.y);
		Do("resume", "wait 0.5");
		Assert.True(PlatformX() < x);
		Assert.True(Score() > score);
	}

	[Fact]
	public void MeshTools_CombineAndMergeTheChildMeshes()
	{
		Mesh[] combined = Find("Scenery").GetComponentsInChildren(typeof(MeshFilter)).Where(f => f.name == "Combined mesh").Select(f => ((MeshFilter)f).sharedMesh).OrderBy(m => m.vertexCount).ToArray();
		// Two combined meshes are expected, with 4 and 8 vertices, and the source renderers are
		// turned off.
		Assert.Equal(new[] { 4, 8 }, combined.Select(m => m.vertexCount));
		Assert.Equal(5.5f, combined[0].vertices.Min(v => v.x), 3);
		// The second mesh joins two quads: the second quad's indices are the first quad's plus 4,
		// the first quad's vertex count.
		Assert.Equal(new[] { 0, 3, 2, 0, 2, 1, 4, 7, 6, 4, 6, 5 }, combined[1].triangles);
		Assert.False(Find("Tree0").renderer.enabled);

		SkinnedMeshRenderer fence = Find("Fence").GetComponent<SkinnedMeshRenderer>();
		Assert.Equal(8, fence.sharedMesh.vertexCount);
		Assert.Equal(new[] { Find("Post0").transform, Find("Post1").transform }, fence.bones);
		// Vertex 4 is the first vertex of the second post, so it is bound to bone 1. Triangle
		// index 6 starts that post's triangles at vertex 4.
		Assert.Equal(1, fence.sharedMesh.boneWeights[4].boneIndex0);
		Assert.Equal(4, fence.sharedMesh.triangles[6]);
		Assert.False(Find("Post1").renderer.enabled);

		SkinnedMeshRenderer horse = Find("HorseBody").GetComponent<SkinnedMeshRenderer>();
		Assert.Equal(8, horse.sharedMesh.vertexCount);
		Assert.Equal(6, horse.bones.Length);
		string[] slots = { "HorsePart0/Bone0", "HorsePart0/Bone1", "HorsePart0/Bone2", "HorsePart1/Bone0", "HorsePart1/Bone1", "HorsePart1/Bone2" };
		// Bones are listed part by part, three per part. Vertex 4 belongs to HorsePart1, so its
		// first bone is slot 3.
		Assert.Equal(slots, horse.bones.Select(b => b.parent.name + "/" + b.name));
		Assert.Equal(3, horse.sharedMesh.boneWeights[4].boneIndex0);
		Assert.False(Find("HorsePart0").renderer.enabled);
	}

	[Fact]
	public void ScreenFit_FollowsTheAspectRatio()
	{
		// The default screen is 3:4 (aspect 0.75), which gives a field of view of 44 and a
		// background scale of 100 * 1.05 * 1.2 = 126. A 1280 x 800 screen instead gives 39 and a
		// background scale of exactly 100.
		Assert.Equal(0.75f, Find("OrthoGraphicMenuCamera").camera.aspect);
		Assert.Equal(44f, Find("Main Camera").camera.fieldOfView);
		Assert.Equal(100 * 1.05f * 1.2f, Find("BG").transform.localScale.x, 3);
		Assert.Equal(10 * 1.05f, Find("BG").transform.localPosition.y, 3);
		Screen.width = 1280;
		Screen.height = 800;
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.Equal(39f, Find("Main Camera").camera.fieldOfView);
		Assert.Equal(100f, Find("BG").transform.localScale.x);
	}
}
