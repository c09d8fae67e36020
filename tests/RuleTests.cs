/*
 * Tests edge rules through the GameTest harness: each test starts from a fresh launch, sets
 * PlayerPrefs or drives frames and input, then checks prefs, popups, text, the life counter or the
 * log. The mesh test builds its own groups with Group and reads each material's result with
 * Combined after one frame.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The branches and error paths that the features rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ExtraLife_WithTooFewCoins_OpensTheStore_WhichClosesBackToTheOffer()
	{
		// With no coins the extra life can't be bought, so Btn_Continue has to open the store
		// instead.
		PlayerPrefs.SetInt("TotalCoins", 0);
		Play();
		RunToGameOver();
		int coins = Pref("TotalCoins");
		Do("click Btn_Continue");
		Assert.True(Find("POPUP_STORE"));
		// Opening the store spends no coins and grants no life.
		Assert.Equal(coins, Pref("TotalCoins"));
		Assert.Equal(0, PopUpHandler.mi_lifeCounter);
		Do("click Btn_close");
		Assert.True(Find("POPUP_EXTRALIFE"));
		Assert.False(Find("POPUP_MENU"));
		Assert.Equal("500 coins", Text("Description2"));
	}

	[Fact]
	public void BestScore_IsNotLoweredByAWorseRun()
	{
		PlayerPrefs.SetInt("BestScore", 1000);
		Play();
		RunToGameOver();
		Do("click Btn_closeLife");
		Assert.Equal(1000, Pref("BestScore"));
		Assert.Equal("1000", Text("BestScore"));
		// The Score text is the stored PlayerScore divided by ten, so 1234 shows as 123.
		Assert.Equal((Pref("PlayerScore") / 10).ToString(), Text("Score"));
	}

	[Fact]
	public void TouchesDuringAJump_AreIgnored_UntilItLands()
	{
		Play();
		// The second tap and the one at 0.3 seconds land mid-jump, so only one jump is logged. One
		// second later the horse has landed and a tap jumps again.
		Do("tap", "tap", "wait 0.3", "tap");
		Assert.Single(Regex.Matches(log.ToString(), "player jumped"));
		Do("wait 1", "tap");
		Assert.Equal(2, Regex.Matches(log.ToString(), "player jumped").Count);
	}

	[Fact]
	public void AnObstacle_CostsAtMostOneLife()
	{
		Play();
		RunUntil(() => PopUpHandler.mi_lifeCounter < 3);
		GameObject hit = GameObject.FindGameObjectsWithTag("Obstacle").OrderBy(o => o.transform.position.x).First();
		// The leftmost obstacle is the one hit. It is hidden and loses its collider, so it can't
		// take a second life.
		Assert.False(hit.GetComponent<MeshRenderer>().enabled);
		Assert.Null(hit.collider);
		Do("wait 0.5");
		Assert.Equal(2, PopUpHandler.mi_lifeCounter);
	}

	[Fact]
	public void CombineChildren_ReusesTheLastSubmesh_AndStripsGiveTheSameTriangles()
	{
		Material[] materials = { new Material(), new Material(), new Material() };
		GameObject strips = Group(materials, true), lists = Group(materials, false);
		Engine.Frame();
		foreach (Material m in materials)
			Assert.Equal(Combined(lists, m).triangles, Combined(strips, m).triangles);
		// The first part has three materials but only two submeshes, so materials[2] reuses its
		// last submesh {0,2,1}.
		Assert.Equal(new[] { 0, 2, 1 }, Combined(lists, materials[2]).triangles);
		Assert.Equal(new[] { 0, 2, 1 }, Combined(lists, materials[1]).triangles);
		// The second part's submesh 0 is shifted by the first part's four vertices, so 0,3,2
		// becomes 4,7,6. Its submesh 1 has no material and is dropped.
		Assert.Equal(new[] { 0, 3, 2, 4, 7, 6 }, Combined(lists, materials[0]).triangles);
	}

	/// <summary>Two quads, each a submesh per triangle, drawn with three materials.</summary>
	static GameObject Group(Material[] materials, bool generateStrips)
	{
		GameObject group = new GameObject("Group");
		for (int i = 0; i < 2; i++)
		{
			Mesh mesh = Scenes.Quad();
			mesh.subMeshCount = 2;
			mesh.SetTriangles(new[] { 0, 3, 2 }, 0);
			mesh.SetTriangles(new[] { 0, 2, 1 }, 1);
			GameObject part = new GameObject("Part");
			part.transform.parent = group.transform;
			part.AddComponent<MeshFilter>().sharedMesh = mesh;
			part.AddComponent<MeshRenderer>().sharedMaterials = i == 0 ? materials : new[] { materials[0] };
		}
		group.AddComponent<CombineChildren>().generateTriangleStrips = generateStrips;
		return group;
	}

	static Mesh Combined(GameObject group, Material material)
	{
		// Single requires exactly one combined mesh per material in each group.
		return group.GetComponentsInChildren(typeof(MeshFilter)).Where(f => f.name == "Combined mesh" && f.renderer.material == material).Select(f => ((MeshFilter)f).sharedMesh).Single();
	}
}
