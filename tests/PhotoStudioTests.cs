/*
 * Checks two scenes through host commands: the photo studio (camera sliders, pop-ups and
 * screenshots written to the data folder) and the MotoPartsTest demo. For the demo it covers the
 * road of pooled tiles, the flyer, the quality buttons and saving quality from a race.
 * MotoPartsTest and Studio each boot the game and reach their scene, and Png checks a written
 * image by its header.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PhotoStudioTests
{
	/// <summary>
	/// Road tiles are clones whose names start with Path. Inactive pooled ones are included, since
	/// the filter looks only at names.
	/// </summary>
	static GameObject[] Road() { return Host.AllObjects().Where(g => g.name.StartsWith("Path") && g.name.EndsWith("(Clone)")).ToArray(); }

	static void MotoPartsTest()
	{
		Game.Boot();
		// SayCheese on the manager loads the demo scene within two frames.
		Game.Run("click GameManager SayCheese", "frames 2");
		Assert.Equal("MotoPartsTest", Application.loadedLevelName);
	}

	static PhotoStudioCamera Studio()
	{
		Game.Boot();
		Game.Run("click GameManager SingleConfirmDisable");
		// The welcome dialog is closed before the studio scene is loaded directly.
		Game.Run("load PhotoStudio", "frames 1");
		// The studio script sits on the Main Camera.
		return Game.Find("Main Camera").GetComponent<PhotoStudioCamera>();
	}

	static bool Png(string file, int w, int h)
	{
		// Checks the PNG signature letters at bytes 1–3, then reads width and height as big-endian
		// integers from bytes 16–19 and 20–23 of the header chunk. For 1280 the width bytes are
		// 0,0,5,0. Any file passes if its header matches, whatever its extension.
		byte[] b = File.ReadAllBytes(file);
		return b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]) == w && (b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) == h;
	}

	[Fact]
	public void SlidersTurnTheBikeAndRiderPopUpsToggleAndTheScreenshotIsSaved()
	{
		PhotoStudioCamera ps = Studio();
		Assert.False(ps.settingsMenu.activeSelf || ps.grid.activeSelf || ps.logo.activeSelf);
		// Opening one rotate pop-up closes the one before it, so only the rider pop-up is open
		// after this sequence.
		Game.Run("click Main_Camera SettingsToggle", "click Main_Camera MotoRotateToggle", "slider MotoSlider 90", "click Main_Camera HumanRotateToggle");
		Assert.True(ps.settingsMenu.activeSelf && ps.humanRotatePopup.activeSelf);
		Assert.False(ps.motoRotatePopUp.activeSelf);
		// Rotations ease toward the slider values. After 5 s steering is near 30, the bike
		// container near 90, and the rider near 300, which is -60 in the 0–360 form.
		Game.Run("slider RiderSlider -60", "click Main_Camera SteeringRotateToggle", "slider SteeringSlider 30", "wait 5");
		Assert.InRange(ps.steeringTransform.localEulerAngles.y, 29f, 31f);
		Assert.Equal("Steering", ps.steeringTransform.name);
		Assert.InRange(Game.Find("motoSpawnerContainer").transform.localEulerAngles.y, 88f, 91f);
		Assert.InRange(Game.Find("Rider").transform.localEulerAngles.y, 299f, 302f);
		// Turning the rider off hides the avatar and disables its rotate slider.
		Game.Run("toggle RiderToggle off", "frames 1");
		Assert.False(ps.avatarContainer.activeSelf || ps.avatarRotator.interactable);
		Game.Run("click Main_Camera SettingsToggle", "click Main_Camera GridToggle");
		Assert.False(ps.settingsMenu.activeSelf || ps.steeringRotatePopup.activeSelf);
		Assert.True(ps.grid.activeSelf);

		// During capture the UI container and grid are hidden and the logo is shown. One 1280x720
		// file with the CafeRacer_ prefix lands in Cafe Racer Photos, and the camera sound plays
		// from the manager's audio source. Within 0.2 s the UI and grid return and the logo is
		// hidden.
		Game.Run("click Main_Camera TakeScreenShot");
		Assert.False(ps.disableContainer.activeSelf || ps.grid.activeSelf);
		Assert.True(ps.logo.activeSelf);
		string[] shots = Directory.GetFiles(Path.Combine(Game.DataPath, "Cafe Racer Photos"), "CafeRacer_*.jpg");
		Assert.True(Png(Assert.Single(shots), 1280, 720));
		AudioSource sound = Game.Find("GameManager").GetComponent<AudioSource>();
		Assert.True(sound.isPlaying && sound.clip == ps.cameraSound);
		Game.Run("wait 0.2");
		Assert.True(ps.disableContainer.activeSelf && ps.grid.activeSelf);
		Assert.False(ps.logo.activeSelf);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void KeysTwoAndLWriteHiResPngs()
	{
		Studio();
		// Key 2 writes a single 3840x2160 PNG, named by its resolution, into the data folder.
		Game.Run("key 2");
		Assert.True(Png(Assert.Single(Directory.GetFiles(Game.DataPath, "screen_3840x2160_*.png")), 3840, 2160));
		HiResScreenShots hr = Game.Find("Main Camera").GetComponent<HiResScreenShots>();
		GameObject mark = GameObject.FindWithTag("WaterMark");
		// Key l writes to the file name held by HiResScreenShots, plays the camera's audio and
		// leaves both watermark children off. The file is deleted after the check.
		Game.Run("key l");
		string capture = Path.Combine(Game.DataPath, hr.Screen_Shot_File_Name);
		Assert.True(Png(capture, 3840, 2160));
		File.Delete(capture);
		Assert.True(Game.Find("Main Camera").GetComponent<AudioSource>().isPlaying);
		Assert.False(mark.transform.GetChild(0).gameObject.activeSelf || mark.transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void BackKeyLeavesThePhotoStudioForTheMenu()
	{
		Studio();
		// Back leaves the studio for the main menu within 1.5 s.
		Game.Run("key Escape", "wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void DemoSceneLaysTheRoadPoolsTilesFliesAndSetsQuality()
	{
		MotoPartsTest();
		GameObject[] active = Road().Where(g => g.activeSelf).ToArray();
		// The demo pools 400 road tiles and lays 50 of them out.
		Assert.Equal(400, Road().Length);
		Assert.Equal(50, active.Length);
		GameObject first = Game.Find("RightTile(Clone)"), rider = Game.Find("Rider");
		// The first tile's end marker, child 0 of child 0, is where an active tile has been
		// placed.
		Vector3 end = first.transform.GetChild(0).GetChild(0).position;
		Assert.Contains(active, t => t.transform.position == end);
		// Leaving a side tile and then a straight tile lays two more tiles, for 52 active. The
		// straight stays up for 1.5 s and is gone by 2.1 s. The side tile falls as a non-kinematic
		// body and by 3.1 s is out of the scene and back in the LeftTiles pool.
		Game.Run("trigger LeftTile(Clone) Rider exit");
		GameObject straight = Game.Find("PathStraight(Clone)");
		Game.Run("trigger PathStraight(Clone) Rider exit");
		Assert.Equal(52, Road().Count(g => g.activeSelf));
		Game.Run("wait 1.5");
		Assert.True(straight.activeSelf);
		Assert.False(Game.Find("LeftTile(Clone)").GetComponent<Rigidbody>().isKinematic);
		Game.Run("wait 0.6");
		Assert.False(straight.activeSelf);
		Game.Run("wait 1");
		Assert.Null(Game.Find("LeftTile(Clone)"));
		Assert.Contains(PathManager.Instance.LeftTiles, t => t.name == "LeftTile(Clone)");

		float z = rider.transform.position.z;
		// A tilt of 0.5 moves the rider right and forward within three frames and rotates its
		// first child.
		Game.Run("tilt 0.5", "frames 3");
		Assert.True(rider.transform.position.x > 1f && rider.transform.position.z > z);
		Assert.NotEqual(Quaternion.identity, rider.transform.GetChild(0).rotation);

		// A tap sets the flyer's upward speed to 6, it rises above 0.5 within ten frames and rests
		// at -0.5 after 1.5 s. Touching the ground brings up the restart screen.
		Game.Run("touch 1", "frames 1", "touch 0");
		Assert.Equal(6f, Game.Find("Flyer").GetComponent<Rigidbody>().velocity.y, 3);
		Transform flyer = Game.Find("Flyer").transform;
		Game.Run("frames 10");
		Assert.True(flyer.position.y > 0.5f);
		Game.Run("wait 1.5");
		Assert.Equal(-0.5f, flyer.position.y, 3);
		Game.Run("collide Flyer Ground");
		Assert.NotNull(Game.Find("RestartScreen(Clone)"));

		// The Fantastic button selects quality level 5.
		Game.Run("gui Fantastic");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		// Both NPC children share one scale between 0.9 and 1.1.
		float s = Game.Find("NPC").transform.GetChild(1).localScale.x;
		Assert.InRange(s, 0.9f, 1.1f);
		Assert.Equal(s, Game.Find("NPC").transform.GetChild(0).localScale.x);
		Transform w = Game.Find("Watcher").transform;
		Vector3 to = rider.transform.position - w.position;
		to.y = 0;
		// The watcher faces the rider on the ground plane; a dot product above 0.999 means within
		// about 2.6 degrees.
		Assert.True(Vector3.Dot(w.forward, to.normalized) > 0.999f);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void J31_AHeldTouchLiftsTheFlyerOnceAndForwardTiltTurnsTheHead()
	{
		MotoPartsTest();
		// Holding the touch for ten frames does not keep lifting: the upward speed falls below the
		// single push of 6.
		Game.Run("touch 1", "frames 10");
		Assert.True(Game.Find("Flyer").GetComponent<Rigidbody>().velocity.y < 6f);
		// A forward tilt alone still turns the rider's head.
		Game.Run("tilt 0 0.5 -0.8", "frames 3");
		Assert.NotEqual(Quaternion.identity, Game.Find("Rider").transform.GetChild(0).rotation);
	}

	[Fact]
	public void DemoRoadRefillsItsPoolsWhenTheyRunOut()
	{
		MotoPartsTest();
		PathManager pm = PathManager.Instance;
		GameObject rider = Game.Find("Rider");
		// Each of 400 exits lays the next tile at the end marker of the tile just left. Ending
		// with more than 400 road tiles shows the pools were refilled with new clones.
		for (int i = 0; i < 400; i++)
		{
			GameObject last = pm.currentTile;
			Host.Trigger(last, rider, "exit");
			Assert.Equal(last.transform.GetChild(0).GetChild(0).position, pm.currentTile.transform.position);
		}
		Assert.True(Road().Length > 400);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void SaveOptionsInTheRaceSavesTheDemoQualityAndLoadsTheMenu()
	{
		MotoPartsTest();
		// Quality Simple is chosen, the welcome dialog is closed, and two back presses return to
		// the menu.
		Game.Run("gui Simple", "click GameManager SingleConfirmDisable", "key Escape", "wait 1.5", "key Escape", "wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.Find("StartMenu").GetComponent<menuscript>().QuickTestPress(); // no button while freePurchaces is off
		// In the quick race, pausing and pressing SaveOptions stores quality 2 for the Simple
		// choice and returns to the menu.
		Game.Run("wait 2", "touch 1", "frames 1", "touch 0", "click Game_GUI PausePress", "click Game_GUI SaveOptions", "frames 1");
		Assert.Equal(2, GamePlayerPrefs.GetInt("Quality"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
