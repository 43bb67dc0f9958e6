using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PhotoStudioTests
{
	static GameObject[] Road() { return Host.AllObjects().Where(g => g.name.StartsWith("Path") && g.name.EndsWith("(Clone)")).ToArray(); }

	static void MotoPartsTest()
	{
		Game.Fresh();
		Host.LoadNow(13);
		Host.Frame();
	}

	[Fact]
	public void DemoSceneLaysTheRoadPoolsTilesFliesAndSetsQuality()
	{
		MotoPartsTest();
		PathManager pm = PathManager.Instance;
		GameObject[] active = Road().Where(g => g.activeSelf).ToArray();
		Assert.Equal(400, Road().Length);
		Assert.Equal(50, active.Length);
		GameObject first = Game.Find("RightTile(Clone)"), rider = Game.Find("Rider");
		Vector3 end = first.transform.GetChild(0).GetChild(0).position;
		Assert.Contains(active, t => t.transform.position == end);
		Game.Run("trigger LeftTile(Clone) Rider exit", "trigger PathStraight(Clone) Rider exit");
		Assert.Equal(52, Road().Count(g => g.activeSelf));
		GameObject left = Game.Find("PathStraight(Clone)");
		Game.Run("wait 1.5");
		Assert.True(left.activeSelf);
		Assert.False(Game.Find("LeftTile(Clone)").GetComponent<Rigidbody>().isKinematic);
		Game.Run("wait 0.6");
		Assert.False(left.activeSelf);
		Game.Run("wait 1");
		Assert.Null(Game.Find("LeftTile(Clone)"));
		Assert.Contains(Game.Find("PathManager").GetComponent<PathManager>().LeftTiles, t => t.name == "LeftTile(Clone)");

		float z = rider.transform.position.z;
		Game.Run("tilt 0.5", "frames 3");
		Assert.True(rider.transform.position.x > 1f && rider.transform.position.z > z);
		Assert.NotEqual(Quaternion.identity, rider.transform.GetChild(0).rotation);

		Game.Run("touch 1", "frames 1", "touch 0");
		Assert.Equal(6f, Game.Find("Flyer").GetComponent<Rigidbody>().velocity.y, 3);
		Game.Run("collide Flyer Ground", "show");
		Assert.NotNull(Game.Find("RestartScreen(Clone)"));

		Game.Run("gui Fantastic");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		float s = Game.Find("NPC").transform.GetChild(1).localScale.x;
		Assert.InRange(s, 0.9f, 1.1f);
		Assert.Equal(s, Game.Find("NPC").transform.GetChild(0).localScale.x);
		Transform w = Game.Find("Watcher").transform;
		Vector3 to = rider.transform.position - w.position;
		to.y = 0;
		Assert.True(Vector3.Dot(w.forward, to.normalized) > 0.999f);
	}

	[Fact]
	public void DemoRoadRefillsItsPoolsWhenTheyRunOut()
	{
		MotoPartsTest();
		PathManager pm = PathManager.Instance;
		GameObject rider = Game.Find("Rider");
		for (int i = 0; i < 400; i++)
		{
			GameObject last = pm.currentTile;
			Host.Trigger(last, rider, "exit");
			Assert.Equal(last.transform.GetChild(0).GetChild(0).position, pm.currentTile.transform.position);
		}
		Assert.True(Road().Length > 400);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}
}
