/*
 * Sets up the photo studio scene and a parts test scene. PhotoStudio creates the camera with
 * screenshot and PhotoStudioCamera components, then the spawner, the rider container and a canvas
 * whose buttons call PhotoStudioCamera methods by name; every object the camera script needs is
 * stored on it. MotoPartsTest lays out two chained road tiles plus pooled path prefabs for a
 * PathManager, and adds a rider, a rocket flyer with a restart screen, an NPC and a watcher aimed
 * at the rider.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void PhotoStudio()
	{
		GameObject cam = Build.Obj("Main Camera");
		cam.AddComponent<Camera>();
		Build.Audio(cam, "cameraShutter");
		cam.AddComponent<HiResScreenShots>();
		PhotoStudioCamera ps = cam.AddComponent<PhotoStudioCamera>();
		ps.cameraSound = Build.Clip("cameraSound");

		GameObject container = Build.Obj("motoSpawnerContainer");
		Build.Add<MotoSpawner>("motoSpawner", container);
		ps.avatarContainer = Build.Obj("AvatarContainer");
		ps.avatarRotatorTransform = Build.Obj("Rider", ps.avatarContainer).transform;

		GameObject ui = Build.Canvas("PhotoStudioCanvas");
		ui.tag = "GUI";
		GameObject dc = ps.disableContainer = Build.Obj("DisableContainer", ui);
		// Wires "SettingsToggle" and "GridToggle".
		foreach (string b in new[] { "Settings", "Grid" }) Build.Button(b + "Button", dc, b).On(ps, b + "Toggle");
		Build.Button("ScreenshotButton", dc, "Screenshot").On(ps, "TakeScreenShot");
		ps.settingsMenu = Build.Obj("SettingsMenu", dc);
		// "Rider" maps to "HumanRotateToggle"; the others keep their name, e.g.
		// "MotoRotateToggle".
		foreach (string b in new[] { "Rider", "Moto", "Steering" }) Build.Button(b + "RotateButton", ps.settingsMenu, "Rotate " + b).On(ps, (b == "Rider" ? "Human" : b) + "RotateToggle");
		ps.avatarToggle = Build.Toggle("RiderToggle", ps.settingsMenu);
		// Each slider sits in its own "…Popup" object under the disable container, with a range
		// symmetric about zero and a start value of 0.
		Slider S(string name, float range)
		{
			Slider s = Build.Slider(name + "Slider", Build.Obj(name + "Popup", dc), 0);
			s.minValue = -range;
			s.maxValue = range;
			return s;
		}
		// The popup is recovered as the slider's parent; rider and bike turn ±180, steering ±40.
		ps.humanRotatePopup = (ps.avatarRotator = S("Rider", 180)).transform.parent.gameObject;
		ps.motoRotatePopUp = (ps.spawnerRotator = S("Moto", 180)).transform.parent.gameObject;
		ps.steeringRotatePopup = (ps.steeringSlider = S("Steering", 40)).transform.parent.gameObject;
		ps.grid = Build.Image("Grid", ui).gameObject;
		ps.logo = Build.Image("Logo", ui).gameObject;
		GameObject mark = Build.Obj("WaterMark", ui, true, "WaterMark");
		Build.Text("WaterMarkText", mark, "Photo studio");
		Build.Image("WaterMarkImage", mark);
	}

	static void MotoPartsTest()
	{
		// Pooled path tiles get PathScript; the two placed tiles get TileScript and a kinematic
		// Rigidbody. Each tile's Road/End child marks where the next tile attaches.
		GameObject Tile(string name, Vector3 end, bool pooled)
		{
			return Prefabs.Get(name, () =>
			{
				GameObject t = Build.Shape(name, null, null, new Vector3(10, 0.2f, 10));
				t.GetComponent<BoxCollider>().isTrigger = true;
				if (pooled) t.AddComponent<PathScript>();
				else
				{
					t.AddComponent<TileScript>();
					t.AddComponent<Rigidbody>().isKinematic = true;
				}
				Build.Obj("End", Build.Obj("Road", t)).transform.localPosition = end;
				return t;
			});
		}
		// Ends lie 10 ahead, shifted 5 left, 0 or 5 right.
		Vector3 left = new Vector3(-5, 0, 10), ahead = new Vector3(0, 0, 10), right = new Vector3(5, 0, 10);
		PathManager pm = Build.Add<PathManager>("PathManager", null);
		pm.tilePrefabs = new[] { Tile("PathLeft", left, true), Tile("PathStraight", ahead, true), Tile("PathRight", right, true), Tile("PathCrossRoad", ahead, true) };
		GameObject first = (GameObject)Object.Instantiate(Tile("LeftTile", left, false));
		// Expects Road then End as the first children, so the RightTile starts at the LeftTile's
		// end point.
		pm.currentTile = (GameObject)Object.Instantiate(Tile("RightTile", right, false), first.transform.GetChild(0).GetChild(0).position, Quaternion.identity);

		GameObject rider = Build.Obj("Rider", (Transform)null, true, "Player");
		rider.AddComponent<BoxCollider>();
		rider.AddComponent<userInputScript>();
		Build.Add<headMovementScript>("Head", rider);

		GameObject flyer = Build.Obj("Flyer");
		flyer.transform.position = new Vector3(0, 10, -20);
		Build.Audio(flyer);
		flyer.AddComponent<Rigidbody>();
		flyer.AddComponent<BoxCollider>();
		MovementScript ms = flyer.AddComponent<MovementScript>();
		ms.rocketsound = Build.Clip("rocket");
		// The restart screen is a canvas with a single prompt text.
		ms.restartScreen = Prefabs.Get("RestartScreen", () =>
		{
			GameObject c = Build.Canvas("RestartScreen");
			Build.Text("RestartText", c, "Tap to restart");
			return c;
		});
		Build.Shape("Ground", null).transform.position = new Vector3(0, -1, -20);

		Build.Add<Options>("QualityMenu", null);
		GameObject npc = Build.Obj("NPC");
		npc.transform.position = new Vector3(4, 0, 5);
		npc.AddComponent<NPCscript>();
		Build.Obj("Head", npc);
		Build.Obj("Body", npc);
		Build.Add<LookAtScript>("Watcher", null).target = rider.transform;
	}
}
