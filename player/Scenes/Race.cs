/*
 * Builds every race level in code: ground, sun with weather, fade effects, the player's bike
 * hierarchy, the HUD wired to GameGUIScript, an intro camera, and the road. The road is a start
 * tile plus a HighwayPathManager given six tile prefabs and three car prefabs, with scenery after
 * it. twoWay, read from the level name, shifts the bike, respawn points, wrong-way trigger and
 * spawn lanes into the right-hand carriageway, and is part of each tile prefab's key. Trig, Tile
 * and Car are the shared builders: Trig makes tagged trigger boxes, Tile lays out a straight,
 * tunnel or curved road piece with its spawn points, and Car assembles a traffic car.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The race levels (3, 6, 7, 11, 12, 14, 15): bike, HUD, road manager with tiles and traffic, start tile, scenery.</summary>
	static void Race()
	{
		// True for level names ending in "two way".
		bool twoWay = Application.loadedLevelName.EndsWith("two way");
		// The ground under the whole level: its top at 0.5 holds the bike at its resting height.
		Build.Obj("Ground").AddComponent<BoxCollider>().size = new Vector3(1e6f, 1, 1e6f);
		GameObject sun = Build.Obj("Sun", (Transform)null, true, "Sun");
		sun.AddComponent<Light>().intensity = 1f;
		Build.Add<WeatherScript>("Weather", sun).initialIntensity = 0.6f;
		GameObject fade = Build.Obj("FPSandFadeContainer");
		fade.AddComponent<fadeScript>();
		// The red fade is added disabled, beside the normal fade.
		fade.AddComponent<FadeScriptRed>().enabled = false;

		// The bike: root children wheelie pivot, rain, spare, shadow, road spawner, car destroyer.
		GameObject moto = Build.Obj("MotorcycleControlPrefab", (Transform)null, true, "Player");
		// Rotation is frozen so physics alone cannot tip the bike.
		moto.AddComponent<Rigidbody>().freezeRotation = true;
		moto.AddComponent<BoxCollider>();
		Build.Audio(moto, "engine");
		MotorycleInputScript mi = moto.AddComponent<MotorycleInputScript>();
		mi.wheelieLandingEffect = Build.Clip("wheelie landing"); mi.overtakeClip = Build.Clip("overtake"); mi.tunnelColor = new Color(1f, 0.8f, 0.5f);
		GameObject pivot = Build.Obj("WheeliePivot", moto);
		GameObject body = Build.Obj("Body", pivot);
		// The ragdoll is built inactive; its chest alone gets a Rigidbody, collider and crash
		// sound.
		GameObject ragdoll = Build.Obj("Ragdoll", body, false);
		Build.Obj("RagdollMesh", ragdoll);
		GameObject rRoot = Build.Obj("Hips", ragdoll);
		Build.Obj("LegL", rRoot); Build.Obj("LegR", rRoot);
		GameObject chest = Build.Obj("Chest", Build.Obj("Spine1", Build.Obj("Spine", rRoot)));
		chest.AddComponent<Rigidbody>(); chest.AddComponent<BoxCollider>(); chest.AddComponent<crashSoundScript>();
		GameObject camC = Build.Obj("CameraContainer", body);
		camC.transform.localPosition = new Vector3(0, 1.2f, -0.3f);
		GameObject look = Build.Obj("LookAround", camC);
		look.AddComponent<lookAroundScript>();
		GameObject eyes = Build.Obj("RidersEyes", look);
		eyes.AddComponent<Camera>();
		Build.Obj("BikeCamera", eyes);
		GameObject hands = Build.Obj("Hands", eyes, true, "hands");
		hands.AddComponent<SkinnedMeshRenderer>().sharedMesh = Build.Mesh("hands", Vector3.one, 3);
		GameObject spawner = Build.Obj("motoSpawner", body);
		spawner.AddComponent<MotoSpawner>();
		Build.Audio(Build.Obj("Gearbox", body));
		Build.Obj("Seat", body);
		Build.Audio(Build.Obj("Intake", body));
		Build.Obj("Rain", moto, false);
		Build.Obj("Spare", moto);
		GameObject shadow = Build.Obj("3partBikeShadow", moto);
		shadow.AddComponent<ShadowSizeScript>();
		// Both triggers sit at the bike's origin; the car destroyer has no tag.
		Trig("RoadSpawner", moto, "RoadSpawner", Vector3.zero);
		Trig("RespawnCarDestroyer", moto, null, Vector3.zero).AddComponent<RespawnCarDestroyer>();
		// x 2.25 in two-way matches the tile RespawnPoint and first lane; y 0.5 is the ground top.
		moto.transform.position = new Vector3(twoWay ? 2.25f : 0f, 0.5f, 20f);

		// The HUD: child 0 is the DisableContainer with the controls and readouts, child 1 the pause menu.
		GameObject gui = Build.Canvas("Game GUI");
		GameGUIScript g = gui.AddComponent<GameGUIScript>();
		GameObject dc = Build.Obj("DisableContainer", gui);
		g.pauseMenu = Build.Canvas("PauseMenu", gui).GetComponent<Canvas>();
		// Each pair is button label, then the GameGUIScript method it calls.
		string[][] pause = { new[] { "Resume", "ReturnPress" }, new[] { "Restart", "restartLevel" }, new[] { "Main Menu", "MainMenu" }, new[] { "Showroom", "Showroom" },
			new[] { "Options", "OptionsPress" }, new[] { "Save Options", "SaveOptions" }, new[] { "Exit", "ExitGame" } };
		foreach (string[] s in pause) Build.Button(s[0], g.pauseMenu.gameObject, s[0]).On(g, s[1]);
		g.speedText = Build.Text("Speed", dc); g.distanceTitle = Build.Text("DistanceTitle", dc, "Distance"); g.distanceText = Build.Text("Distance", dc);
		g.timeTitleText = Build.Text("TimeTitle", dc, "Time"); g.timeRidenText = Build.Text("Time", dc);
		g.highSpeedText = Build.Text("HighSpeedTitle", dc, "High Speed"); g.highSpeedValueText = Build.Text("HighSpeed", dc);
		g.wheelieText = Build.Text("WheelieTitle", dc, "SKY HIGH!"); g.wheelieValueText = Build.Text("WheelieTime", dc);
		g.overtakesValueText = Build.Text("Overtake", dc); g.overtakesScoreText = Build.Text("OvertakeScore", dc);
		g.comboText = Build.Text("ComboTitle", dc, "Combo"); g.comboValue = Build.Text("Combo", dc);
		g.scoreText = Build.Text("ScoreTitle", dc, "Score"); g.scoreValue = Build.Text("Score", dc);
		g.difficultyLevelText = Build.Text("DifficultyBanner", gui);
		Build.Button("Wheelie", dc, "Wheelie").On(g, "WheeliePress");
		Build.Button("Pause", dc, "Pause").On(g, "PausePress");
		// Held controls: the pointer-down call on the control, the pointer-up call on its "Up" twin beside it.
		Image Hold(string name, GameObject parent, string down, string up)
		{
			Image i = Build.Image(name, parent);
			i.gameObject.AddComponent<Button>().On(g, down);
			Build.Button(name + " Up", parent).On(g, up);
			return i;
		}
		g.accelerateButton = Hold("Accelerate", dc, "AcceleratorPress", "AcceleratorRelease");
		Hold("LookLeft", dc, "LookLeft", "LookAhead"); Hold("LookRight", dc, "LookRight", "LookAhead");
		// One brake per control scheme container (tilt, slide, touch), all calling the same press
		// and release methods.
		g.TiltButtons = Build.Obj("TiltButtons", dc); g.brakeButtonTilt = Hold("Brake", g.TiltButtons, "BrakePress", "BrakeRelease");
		g.SlideButtons = Build.Obj("SlideButtons", dc); g.brakeButtonSlide = Hold("Brake", g.SlideButtons, "BrakePress", "BrakeRelease");
		g.TiltSlider = Build.Slider("TiltSlider", g.SlideButtons, 0f);
		g.TouchButtons = Build.Obj("TouchButtons", dc); g.brakeButtonTouch = Hold("Brake", g.TouchButtons, "BrakePress", "BrakeRelease");
		g.touchLeftButton = Hold("Left", g.TouchButtons, "TouchLeftPress", "TouchLeftRelease");
		g.touchRightButton = Hold("Right", g.TouchButtons, "TouchRightPress", "TouchRightRelease");
		// The gauges hang under RidersEyes so they move with the rider's view; each needle goes in
		// the script's speedo field.
		foreach (string s in new[] { "Speedometer", "Tachometer" })
		{
			GameObject gauge = Build.Obj(s, eyes);
			Transform needle = Build.Obj("Needle", gauge).transform;
			if (s == "Speedometer") gauge.AddComponent<speedometer>().speedo = needle;
			else gauge.AddComponent<tachometer>().speedo = needle;
		}

		// The intro camera walks from behind the parked bike.
		GameObject demo = Build.Obj("StartupDemoCamera");
		demo.AddComponent<Camera>();
		demo.AddComponent<startupDemoCamera>().walkSpeed = 2f;
		Build.Obj("DemoCameraChild", demo);
		// With one-way traffic this is (0, 0.5, 20) + (-1, 0.7, -2.5) = (-1, 1.2, 17.5).
		demo.transform.position = moto.transform.position + new Vector3(-1f, 0.7f, -2.5f);

		// The road: the start tile (its straight is the manager's first tile), pooled tiles and cars.
		GameObject start = Build.Obj("StartTile");
		start.AddComponent<StartTileDestroyer>();
		// The start road is a plain straight (angle 0) that the manager takes as its current tile.
		GameObject first = Tile("StartRoad", 0, 0, false, twoWay);
		first.transform.parent = start.transform;
		first.GetComponent<HighwayPathScript>().firstTile = true;
		HighwayPathManager hm = Build.Add<HighwayPathManager>("HighwayPathManager", (GameObject)null);
		hm.twoWay = twoWay; hm.lanesEachWay = 2; hm.startTiles = 3; hm.carDensity = 5; hm.startCars = 40; hm.totalActiveTiles = 3;
		hm.currentTile = first;
		// Keys append the bool, e.g. "StraightTileLODTrue", so one-way and two-way tiles are kept
		// apart; quarter turns use radius 200, half turns 400.
		hm.tilePrefabs = new[]
		{
			Prefabs.Get("StraightTileLOD" + twoWay, () => Tile("StraightTileLOD", 0, 0, false, twoWay)),
			Prefabs.Get("LeftTurnTileLOD" + twoWay, () => Tile("LeftTurnTileLOD", -90, 200, false, twoWay)),
			Prefabs.Get("HalfLeftTurnTileLOD" + twoWay, () => Tile("HalfLeftTurnTileLOD", -45, 400, false, twoWay)),
			Prefabs.Get("RightTurnTileLOD" + twoWay, () => Tile("RightTurnTileLOD", 90, 200, false, twoWay)),
			Prefabs.Get("HalfRightTurnTileLOD" + twoWay, () => Tile("HalfRightTurnTileLOD", 45, 400, false, twoWay)),
			Prefabs.Get("StraightTileTunnel" + twoWay, () => Tile("StraightTileTunnel", 0, 0, true, twoWay)),
		};
		hm.carPrefabs = new GameObject[3];
		// n copies i because the lambda captures the variable, and the for-loop's i would be 3 by
		// the time a deferred call ran; cars get speeds 14, 16 and 18.
		for (int i = 0; i < 3; i++) { int n = i; hm.carPrefabs[i] = Prefabs.Get("Car" + n, () => Car(n)); }

		// Scenery: a populator holding a pedestrian and a parked car 20 m beside the road.
		GameObject pop = Build.Obj("Populator");
		pop.AddComponent<populatorActivator>();
		GameObject people = Build.Obj("Population", pop);
		GameObject npc = Build.Obj("Human", Build.Obj("Pedestrian", people));
		npc.AddComponent<Animator>();
		npc.AddComponent<stupidUmanLOD>().randomSpawnNPC = false;
		SkinnedMeshRenderer skin = Build.Obj("HumanMesh", npc).AddComponent<SkinnedMeshRenderer>();
		skin.sharedMaterials = new[] { Build.Material("skin", Color.white), Build.Material("hair", Color.black) };
		GameObject bones = Build.Obj("Bones", npc, true, "HumanBones");
		bones.AddComponent<Rigidbody>().isKinematic = true; bones.AddComponent<BoxCollider>();
		ParkedCar(people).transform.localPosition = new Vector3(8f, 0, 20f);
		pop.transform.position = new Vector3(12f, 0.5f, 60f);
	}

	/// <summary>
	/// Makes a tagged child at a local position with a trigger BoxCollider and returns it for more
	/// components.
	/// </summary>
	static GameObject Trig(string name, GameObject parent, string tag, Vector3 pos)
	{
		GameObject go = Build.Obj(name, parent, true, tag);
		go.transform.localPosition = pos;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>A road tile: child 0 road (end point holder with end point and wrong-way hose, sides, respawn point, triggers), child 1 car spawn points, child 2 oncoming spawn points.</summary>
	static GameObject Tile(string name, int angle, float radius, bool tunnel, bool twoWay)
	{
		// The tile root is itself a trigger tagged "RoadPiece".
		GameObject t = Build.Obj(name, (Transform)null, true, "RoadPiece");
		t.AddComponent<BoxCollider>().isTrigger = true;
		HighwayPathScript hp = t.AddComponent<HighwayPathScript>();
		hp.tileAngle = angle; hp.randomizable = true;
		GameObject road = Build.Obj("Road", t);
		GameObject ends = Build.Obj("EndPoints", road);
		GameObject end = Build.Obj("EndPoint", ends);
		// The end follows the arc: for 90° and radius 200, x = 200·(1 − cos 90°) = 200, z =
		// 200·sin 90° = 200; for −45° and 400, x ≈ −117.2, z ≈ 282.8; straights end 300 ahead.
		float a = Mathf.Abs(angle) * Mathf.Deg2Rad, side = Mathf.Sign(angle);
		end.transform.localPosition = angle == 0 ? new Vector3(0, 0, 300) : new Vector3(side * radius * (1 - Mathf.Cos(a)), 0, radius * Mathf.Sin(a));
		end.transform.localRotation = Quaternion.Euler(0, angle, 0);
		// Starts inactive; in two-way it sits over the oncoming lanes at x −4.5.
		Trig("WrongWayHose", ends, "WrongWayHose", new Vector3(twoWay ? -4.5f : 0, 0, 150)).SetActive(false);
		foreach (string s in new[] { "LeftSide", "RightSide" })
		{
			GameObject sd = Build.Obj(s, road);
			sd.AddComponent<Randomizer>();
			for (int i = 0; i < 3; i++) Build.Obj("Prop" + i, sd, false);
		}
		Build.Obj("RespawnPoint", road).transform.localPosition = new Vector3(twoWay ? 2.25f : 0, 0.5f, 10);
		if (angle != 0)
		{
			GameObject c = Build.Obj("TurnCenter", road);
			// The turn centre is radius to the side, so the end point lies radius away from it:
			// (200,0,0) to (200,0,200) for a right quarter turn.
			c.transform.localPosition = new Vector3(side * radius, 0, 0);
			Trig(angle > 0 ? "TurnRight" : "TurnLeft", c, angle > 0 ? "TurnRight" : "TurnLeft", Vector3.zero);
			// TurnOut sits at the end point with the end's rotation.
			GameObject o = Trig("TurnOut", road, "TurnOut", end.transform.localPosition);
			o.transform.localRotation = end.transform.localRotation;
		}
		else if (tunnel) Trig("Tunnel", road, "Tunnel", new Vector3(0, 0, 150));
		else
		{
			// Only plain straights get parking, cat's eyes, straightener, obstacle and randomizer
			// triggers.
			Trig("ParkingTrigger", road, "ParkingTrigger", new Vector3(6, 0, 100));
			Trig("CatsEyes", road, "CatsEyes", new Vector3(2.25f, 0, 120));
			Trig("Straightener", road, "straightener", new Vector3(0, 0, 150));
			Trig("Obstacle", road, "Obstacle", new Vector3(9, 0, 200));
			GameObject ra = Trig("RandomizerActivator", road, "RandomizerActivator", new Vector3(0, 0, 50));
			ra.AddComponent<Randomizer>().autoRun = false;
			Build.Obj("Prop", ra, false);
		}
		// Group 1 has 12 same-direction points, group 2 9 oncoming ones, spaced 20 apart from z 40
		// (40–260 and 40–200).
		for (int k = 1; k <= 2; k++)
		{
			GameObject sp = Build.Obj(k == 1 ? "CarSpawnPoints" : "OtherWaySpawnPoints", t);
			for (int i = 0; i < (k == 1 ? 12 : 9); i++)
			{
				// One-way lanes are i % 3 − 1 = −1, 0, 1, giving x −4.5, 0, 4.5; two-way uses lane
				// 0 (x 2.25) for i = 0, 1, 4, 6, 7 and lane 1 (x 6.75) otherwise. Oncoming points
				// mirror x and turn 180°.
				float lane = twoWay ? (i == 0 || i == 1 || i == 4 || i == 6 || i == 7 ? 0 : 1) : i % 3 - 1;
				float x = twoWay ? 2.25f + lane * 4.5f : lane * 4.5f;
				Transform p = Build.Obj("Spawn" + i, sp).transform;
				p.localPosition = new Vector3(k == 1 ? x : -x, 0, 40 + 20 * i);
				p.localRotation = Quaternion.Euler(0, k == 1 ? 0 : 180, 0);
			}
		}
		return t;
	}

	/// <summary>A traffic car: visual (body with mesh, blinkers, rear lights, randomizer; wheels, shadow, mirror flip trigger), driver's eyes, horn.</summary>
	static GameObject Car(int n)
	{
		GameObject car = Build.Obj("Car" + n, (Transform)null, true, "car");
		car.AddComponent<BoxCollider>().isTrigger = true;
		Build.Audio(car, "car engine");
		carControlScript cc = car.AddComponent<carControlScript>();
		// Base speed rises with the index: 14, 16, 18, each with range 6.
		cc.carBaseSpeed = 14f + 2 * n; cc.carSpeedRange = 6f; cc.baseCarPitch = 0.6f;
		cc.body = new Mesh[3];
		// Three LOD meshes per car; LOD 0 is the one shown on CarBody.
		for (int i = 0; i < 3; i++) cc.body[i] = Build.Mesh("car" + n + "LOD" + i, new Vector3(2f, 4.5f, 1.5f));
		cc.wheels = new[] { Build.Mesh("wheels", Vector3.one) };
		GameObject visual = Build.Obj("Visual", car);
		GameObject bodyT = Build.Obj("Body", visual);
		GameObject mesh = Build.Obj("CarBody", bodyT);
		mesh.AddComponent<MeshFilter>().sharedMesh = cc.body[0];
		mesh.AddComponent<MeshRenderer>();
		foreach (string s in new[] { "LeftBlinker", "RightBlinker", "RearLights" }) Build.Obj(s, mesh).AddComponent<MeshRenderer>();
		Build.Obj("Randomizer", mesh);
		foreach (string s in new[] { "PropWheels", "Wheels", "Shadow" }) Build.Obj(s, visual);
		// The mirror-flip trigger sits at the visual's origin.
		GameObject mirror = Trig("MirrorFlipContainer", visual, "CarMirrorFlipContainer", Vector3.zero);
		mirror.AddComponent<mirrorFlipScript>();
		Build.Obj("DriversEyes", car);
		Build.Audio(Build.Obj("Horn", car), "horn");
		return car;
	}
}
