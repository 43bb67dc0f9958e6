/*
 * Plays races through host commands and checks the bike, traffic, scoring, crashes and scene
 * changes. Race prepares fresh data that owns the Roadster and every track, applies any options,
 * walks the menus to the track and can skip the intro with a tap. The tests then hold controls,
 * wait game seconds, and fire triggers between objects by hand through Host.Trigger. They read
 * state from the bike script, the GUI, the highway path manager and saved preferences. Until polls
 * a condition frame by frame, and Cars gathers the active traffic.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Found anew on each access, so after a level restart these refer to the new objects.
	/// </summary>
	static gameManagerSingleton Gm { get { return gameManagerSingleton.Instance; } }
	static MotorycleInputScript Moto { get { return UnityEngine.Object.FindObjectOfType<MotorycleInputScript>(); } }
	static GameGUIScript Gui { get { return UnityEngine.Object.FindObjectOfType<GameGUIScript>(); } }

	/// <summary>Starts the player with the Roadster and every track owned, applies the options (on the options screen), then Day Run, Select, the mode and the track; a touch skips the intro.</summary>
	static MotorycleInputScript Race(string mode, string track, bool skipIntro, params string[] options)
	{
		Game.Fresh();
		// Ownership keys are written on the fresh data folder before Player.Start, so the run
		// begins already owning them.
		GamePlayerPrefs.SetInt("Roadster(Clone)_Bike_Owned", 1);
		foreach (string t in new[] { "City", "Desert", "Rainy" }) GamePlayerPrefs.SetInt(t + "TrackOwned", 1);
		Player.Start(Game.DataPath);
		Host.Wait(6);
		Game.Run("click GameManager SingleConfirmDisable");
		// The options screen is opened and closed only when options are given.
		if (options.Length > 0) Game.Run("click StartMenu Options");
		Game.Run(options);
		if (options.Length > 0) Game.Run("click GameManager OptionsScreenDisable");
		// Mode and track are TrackSelection method names such as ModeEndless and TrackCountrySide.
		Game.Run("click StartMenu DayRun", "wait 2", "click ShowRoomMenu SelectMotorcycle", "click TrackSelection " + mode, "click TrackSelection " + track, "wait 1.5");
		// A tap skips the intro; without it, input stays off while the rider walks to the bike.
		if (skipIntro) Game.Run("touch 1", "frames 1", "touch 0");
		return Moto;
	}

	static bool Until(Func<bool> done, float seconds)
	{
		// Counts each second as 30 frames and stops early once done is true; the last call reports
		// the state after the final frame. For example, Until(f, 10) runs at most 300 frames.
		for (int i = 0; i < seconds * 30 && !done(); i++) Host.Frame();
		return done();
	}

	/// <summary>
	/// Reads the UI Text on the named object; throws if no object has that name.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>
	/// Every active object that carries a car script, in host order; Car(i) indexes into this.
	/// </summary>
	static carControlScript[] Cars() { return Host.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<carControlScript>()).Where(c => c != null).ToArray(); }

	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.Contains("Exception")); }

	[Fact]
	public void J21_IntroWalksToTheBikeThenInputAndHudComeOn()
	{
		// Without a skip, input stays off and the HUD container is absent during the intro, and
		// the banner reads Toddler at the default difficulty. Input turns on within 10 s, and tilt
		// controls show by default.
		MotorycleInputScript m = Race("ModeTimeTrial", "TrackCountrySide", false);
		Assert.False(m.enabled);
		Assert.Null(GameObject.Find("DisableContainer"));
		Assert.Equal("Difficulty:\nToddler", Gui.difficultyLevelText.text);
		Assert.True(Until(() => m.enabled, 10));
		Assert.True(Gui.guiOfficiallyEnabled);
		Assert.Equal("Time Left", Text("TimeTitle"));
		Assert.NotNull(GameObject.Find("TiltButtons"));
		Assert.Null(GameObject.Find("TouchButtons"));
		Assert.Null(GameObject.Find("StartupDemoCamera"));
		NoExceptions();
	}

	[Theory]
	[InlineData("ModeEndless", 0, "Difficulty:\nToddler")]
	[InlineData("ModeEndless", 1, null)]
	[InlineData("ModeTimeTrial", 2, "Extreme\nMode")]
	[InlineData("ModeFreeRide", 0, null)]
	public void J21_TheDifficultyBannerShowsForASecondOfTheIntro(string mode, int presses, string banner)
	{
		// Zero presses give Toddler and two give the Extreme banner; one press, and Free Ride,
		// show none. In every case the banner is gone after one second.
		Race(mode, "TrackCountrySide", false, Enumerable.Repeat("click GameManager ChangeDifficultyLevel", presses).ToArray());
		Assert.Equal(banner != null, Player.Show().Contains("DifficultyBanner: " + banner));
		Game.Run("wait 1");
		Assert.DoesNotContain("DifficultyBanner", Player.Show());
	}

	[Fact]
	public void J22_ThrottleGearsSpeedInMphBrakeAndReverse()
	{
		// One unit press selects Mph. Speed is in metres per second, so the label is speed × 3.6 ×
		// 0.621371, rounded: 30 m/s gives 108 km/h, then 67Mph. Endless mode has no time title.
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true, "click GameManager ChangeUnitTrype");
		Game.Run("click Game_GUI AcceleratorPress", "wait 10");
		Assert.True(m.speed * 3.6f > 60 && m.currentGear > 1 && m.distanceRiden > 0.05f);
		Assert.Equal(Mathf.Round(m.speed * 3.6f * 0.621371f) + "Mph", Text("Speed"));
		Assert.True(m.score > 0);
		Assert.DoesNotContain("TimeTitle", Player.Show());
		// Tilting right turns the bike between 5 and 90 degrees.
		Game.Run("tilt 0.3", "wait 1");
		Assert.InRange(m.transform.eulerAngles.y, 5f, 90f);
		// LookLeft swings the look-around pivot to 320 degrees.
		Game.Run("tilt 0", "click Game_GUI LookLeft", "wait 2");
		Assert.Equal(320f, GameObject.Find("LookAround").transform.localEulerAngles.y, 0);
		// Braking from speed reaches exactly 0 within 8 s; holding the brake again from rest makes
		// the speed negative.
		Game.Run("click Game_GUI LookAhead", "click Game_GUI AcceleratorRelease", "click Game_GUI BrakePress", "wait 8", "click Game_GUI BrakeRelease");
		Assert.Equal(0f, m.speed);
		Game.Run("click Game_GUI BrakePress", "wait 2");
		Assert.True(m.speed < 0);
		NoExceptions();
	}

	[Fact]
	public void WheelieIsOfferedAfter15KmWarnsAndCrashesPast80Degrees()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress");
		// Before 15 km on the bike, no wheelie button appears.
		Assert.True(Until(() => m.speed > 12, 10));
		Assert.Null(GameObject.Find("Wheelie"));
		Game.Run("click Game_GUI PausePress", "click Game_GUI restartLevel");
		// The ridden-distance key is named after the spawned bike; 16 km set before the restart
		// unlocks wheelies.
		GamePlayerPrefs.SetFloat(GameObject.Find("motoSpawner").transform.GetChild(0).name + "_KmRiden", 16);
		Game.Run("wait 2", "touch 1", "frames 1", "touch 0", "click Game_GUI AcceleratorPress");
		m = Moto;
		Assert.True(m.wheeliesUnlocked);
		Assert.True(Until(() => GameObject.Find("Wheelie") != null, 10));
		Game.Run("click Game_GUI WheeliePress");
		// Holding wheelie raises the angle. Between 70 and 80 degrees the title warns; past that
		// the bike crashes, and Hospital loads.
		Assert.True(Until(() => m.wheelieAngle > 70 && m.wheelieAngle <= 80, 10));
		Game.Run("frames 1");
		Assert.Equal("TOO HIGH!!", Text("WheelieTitle"));
		Assert.True(Until(() => m.playerCrash, 10));
		Game.Run("wait 6");
		Assert.Equal("Hospital", Application.loadedLevelName);
	}

	[Fact]
	public void GearIsTheLowestWhoseRangeCoversTheSpeed()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress");
		for (int s = 0; s < 12; s++)
		{
			Game.Run("wait 1");
			// The expected gear is the lowest i with i × gearRange + 20 above the speed in km/h.
			// With a gearRange of 20 at 75 km/h, gear 1 covers below 40, gear 2 below 60 and gear
			// 3 below 80, so gear 3. First throws if no gear covers the speed.
			int expected = Enumerable.Range(1, m.gears).First(i => i * m.gearRange + 20 > m.speed * 3.6f);
			Assert.Equal(expected, m.currentGear);
		}
		Assert.True(m.currentGear >= 3);
	}

	[Fact]
	public void TouchSteeringRampsToItsLimitAndReturns()
	{
		// Two steering presses select touch. Holding left ramps the value to -0.35 after 15 frames
		// and caps it at -0.7. On release it returns at the same rate: -0.35 after 15 frames, then
		// exactly 0.
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true, "click GameManager ChangeSteeringType", "click GameManager ChangeSteeringType");
		Assert.NotNull(GameObject.Find("TouchButtons"));
		Game.Run("click Game_GUI TouchLeftPress", "frames 15");
		Assert.Equal(-0.014f * 25, m.touchSliderValue, 3);
		Game.Run("wait 2");
		Assert.Equal(-0.7f, m.touchSliderValue, 3);
		Game.Run("click Game_GUI TouchLeftRelease", "frames 15");
		Assert.Equal(-0.35f, m.touchSliderValue, 3);
		Game.Run("wait 2");
		Assert.Equal(0f, m.touchSliderValue);
	}

	[Fact]
	public void J23_TilesAreLaidAndPooledCarsBrakeAndClear()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		HighwayPathManager hm = HighwayPathManager.Instance;
		GameObject spawner = GameObject.Find("RoadSpawner");
		carControlScript[] cars = Cars();
		Assert.True(cars.Length >= 8);
		// A car closing on a slower one in its lane takes its speed.
		carControlScript a = cars.First(c => c.carInitialSpeed > 0), b = cars.Last();
		// b is placed 8 units ahead of a in a's direction, 5 slower and driving the same way,
		// before a's trigger sees it.
		b.transform.position = a.transform.position + a.transform.forward * 8;
		b.carCurrentSpeed = a.carCurrentSpeed - 5; b.rightWay = a.rightWay;
		Host.Trigger(a.gameObject, b.gameObject, "enter");
		Assert.True(a.carCurrentSpeed <= b.carCurrentSpeed);
		// Entering a tile and leaving the one before lays a new tile; the tile left two before returns to its pool.
		GameObject start = hm.activeTile;
		// Root tiles that carry a path script, sorted by z so tiles[0..2] follow in order along
		// the road.
		GameObject[] tiles = Host.AllObjects().Where(g => g.activeInHierarchy && g.transform.parent == null && g.GetComponent<HighwayPathScript>() != null).OrderBy(g => g.transform.position.z).ToArray();
		// At least one autoRun Randomizer on these tiles has an active child prop.
		Assert.Contains(tiles.SelectMany(t => t.GetComponentsInChildren<Randomizer>().Where(r => r.autoRun)).SelectMany(r => r.transform.Cast<Transform>()), p => p.gameObject.activeSelf);
		GameObject[] order = { start, tiles[0], tiles[1], tiles[2] };
		// Each step enters the next tile and leaves the previous one. Three steps raise
		// spawnedTiles to 6, make tiles[2] the active tile and disable the starting tile.
		for (int i = 1; i < 4; i++) { Host.Trigger(order[i], spawner, "enter"); Host.Trigger(order[i - 1], spawner, "exit"); }
		Assert.Equal(6, hm.spawnedTiles);
		Assert.Same(tiles[2], hm.activeTile);
		Assert.False(start.activeSelf);
		Assert.True(hm.HighwayStraightTiles.Contains(tiles[0]) || tiles[0] == hm.currentTile);
		NoExceptions();
	}

	[Fact]
	public void J23_ClearedHalfTurnTileGoesBackToItsPool()
	{
		Race("ModeEndless", "TrackCountrySide", true);
		HighwayPathManager hm = HighwayPathManager.Instance;
		// A fresh instance of the prefab at index 2, cleared by message, disables itself within
		// 2.5 s and joins the left-turn pool.
		GameObject half = UnityEngine.Object.Instantiate(hm.tilePrefabs[2]) as GameObject;
		half.SendMessage("ClearTiles");
		Game.Run("wait 2.5");
		Assert.False(half.activeSelf);
		Assert.Contains(half, hm.HighwayLeftTiles);
		NoExceptions();
	}

	[Fact]
	public void J23_AnOncomingCarInTheTriggerIsNotTakenAsTheCarInFront()
	{
		Race("ModeEndlessTwoWay", "TrackCountrySide", true);
		// In two-way mode a and b drive the same way, while o is oncoming and placed 8 ahead and 5
		// slower. Only b becomes the car in front, and a stays faster than o, so the oncoming car
		// does not slow it.
		carControlScript a = Cars().First(c => c.rightWay), b = Cars().Last(c => c.rightWay), o = Cars().First(c => !c.rightWay);
		b.transform.position = a.transform.position + a.transform.forward * 50;
		b.carCurrentSpeed = a.carCurrentSpeed;
		o.transform.position = a.transform.position + a.transform.forward * 8;
		o.carCurrentSpeed = a.carCurrentSpeed - 5;
		Host.Trigger(a.gameObject, o.gameObject, "enter");
		Host.Trigger(a.gameObject, b.gameObject, "enter");
		Host.Trigger(a.gameObject, o.gameObject, "stay");
		Assert.Equal(b.name, a.carInFrontName);
		Assert.True(a.carCurrentSpeed > o.carCurrentSpeed);
	}

	[Fact]
	public void CarChangesLaneOnlyWhenTheCheckerFindsItFree()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress");
		carControlScript c = null;
		// Waits up to 60 s for a car that starts a lane change. When another car enters its lane
		// checker, the checker turns off and the next frame sets newlane back to the current lane.
		Assert.True(Until(() => (c = Cars().FirstOrDefault(x => x.laneChange)) != null, 60));
		float lane = c.lane;
		GameObject checker = Host.AllObjects().First(g => g.GetComponent<LaneCheckerScript>() != null && g.GetComponent<LaneCheckerScript>().carParent == c.gameObject);
		GameObject other = Cars().First(x => x != c).gameObject;
		Host.Trigger(checker, other, "enter");
		Assert.False(checker.activeSelf);
		Game.Run("frames 1");
		Assert.Equal(lane, c.newlane);
	}

	/// <summary>
	/// With no argument, the first active car.
	/// </summary>
	static GameObject Car(int i = 0) { return Cars()[i].gameObject; }

	/// <summary>
	/// Fires a pass: the bike enters the fifth child of the car's first child.
	/// </summary>
	static void Overtake(GameObject car) { Host.Trigger(Moto.gameObject, car.transform.GetChild(0).GetChild(4).gameObject, "enter"); }

	[Fact]
	public void J24_OvertakesParkingCatsEyesTunnelsAndBumps()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress");
		// Waits up to 30 s for highSpeed before passing.
		Assert.True(Until(() => m.highSpeed, 30));
		float score = m.score;
		Overtake(Car(0));
		Game.Run("frames 1");
		// A pass scores 100 as a close call. A second pass in quick succession makes the combo 2
		// and gains at least 300 in total, so it is worth 200. The combo is back to 0 after 4.5 s.
		Assert.Equal(1, m.overtakes);
		Assert.Equal("Close Call!", Text("Overtake"));
		Assert.Equal("+ 100", Text("OvertakeScore"));
		Overtake(Car(1));
		Assert.Equal(2, m.overtakeCombo);
		Assert.True(m.score >= score + 300);
		Game.Run("wait 4.5");
		Assert.Equal(0, m.overtakeCombo);
		GameObject tile = HighwayPathManager.Instance.activeTile;
		score = m.score;
		Host.Trigger(m.gameObject, tile.transform.Find("Road/ParkingTrigger").gameObject, "enter");
		// The parking score is floor(speed × 3.6 × 17): at 25 m/s, 90 km/h gives 1530, which is
		// added to the score.
		Assert.Equal(Mathf.FloorToInt(m.speed * 3.6f * 17f), m.parkingScore);
		Assert.True(m.score >= score + m.parkingScore);
		Host.Trigger(m.gameObject, tile.transform.Find("Road/CatsEyes").gameObject, "enter");
		Light sun = GameObject.Find("Sun").GetComponent<Light>();
		GameObject tunnel = HighwayPathManager.Instance.HighwayBridgeTiles.Peek().transform.Find("Road/Tunnel").gameObject;
		// Inside a tunnel the sun takes tunnelColor at intensity 0; leaving sets the intensity to
		// 2.
		Host.Trigger(m.gameObject, tunnel, "enter");
		Assert.Equal(m.tunnelColor, sun.color);
		Assert.Equal(0f, sun.intensity);
		Host.Trigger(m.gameObject, tunnel, "exit");
		Assert.Equal(2f, sun.intensity);
		// After braking to rest and 5 frames of throttle, hitting an obstacle stops the bike
		// without a crash and pushes it back in z.
		Game.Run("click Game_GUI AcceleratorRelease", "click Game_GUI BrakePress", "wait 10", "click Game_GUI BrakeRelease", "click Game_GUI AcceleratorPress", "frames 5");
		float z = m.transform.position.z;
		Host.Trigger(m.gameObject, tile.transform.Find("Road/Obstacle").gameObject, "enter");
		Assert.Equal(0f, m.speed);
		Assert.False(m.playerCrash);
		Assert.True(m.transform.position.z < z);
		NoExceptions();
	}

	[Fact]
	public void J24_LiftedAbove12KmhTheBikeCrashes()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress");
		// Above 20 km/h, lifting the bike to a height of 0.7 crashes it within one frame.
		Assert.True(Until(() => m.speed * 3.6f > 20, 10));
		Vector3 p = m.transform.position;
		m.transform.position = new Vector3(p.x, 0.7f, p.z);
		Game.Run("frames 1");
		Assert.True(m.playerCrash);
	}

	[Fact]
	public void J24_CatsEyesBumpsSettleBackOntoTheRoad()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		// The first two active cats-eye objects, reused for both passes below.
		GameObject[] eyes = Host.AllObjects().Where(g => g.activeInHierarchy && g.tag == "CatsEyes").Take(2).ToArray();
		Game.Run("click Game_GUI AcceleratorPress");
		// Above 85 km/h each bump lifts the bike above 0.54 for a frame, and it settles to 0.5
		// within 0.5 s.
		Assert.True(Until(() => m.speed * 3.6f > 85, 20));
		foreach (GameObject e in eyes)
		{
			Host.Trigger(m.gameObject, e, "enter");
			Game.Run("frames 1");
			Assert.True(m.transform.position.y > 0.54f);
			Game.Run("wait 0.5");
			Assert.Equal(0.5f, m.transform.position.y, 3);
		}
		Assert.False(m.playerCrash);
		// Below 12 km/h, two bumps in a row may lift the bike past 0.6, which stops it until it is back down.
		Game.Run("click Game_GUI AcceleratorRelease", "click Game_GUI BrakePress");
		Assert.True(Until(() => m.speed * 3.6f < 10, 20));
		Game.Run("click Game_GUI BrakeRelease", "click Game_GUI AcceleratorPress");
		// Under 10 km/h, two bumps in a row are applied; a second later the bike is back at 0.5,
		// still moving and not crashed.
		foreach (GameObject e in eyes) { Host.Trigger(m.gameObject, e, "enter"); Game.Run("frames 1"); }
		Game.Run("wait 1");
		Assert.Equal(0.5f, m.transform.position.y, 3);
		Assert.True(m.speed > 0);
		Assert.False(m.playerCrash);
		NoExceptions();
	}

	[Fact]
	public void OvertakePointsGrowByComboAndDifficulty()
	{
		// Two difficulty presses double the points: the n-th pass gives min(n, 6) × 100 × 2. The
		// combo caps at 6, so the seventh pass still gives 1200.
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true, "click GameManager ChangeDifficultyLevel", "click GameManager ChangeDifficultyLevel");
		Game.Run("click Game_GUI AcceleratorPress");
		Assert.True(Until(() => m.highSpeed, 30));
		for (int i = 0; i < 7; i++)
		{
			Overtake(Car(i));
			Assert.Equal(Math.Min(i + 1, 6) * 100 * 2f, m.overtakePoints);
		}
	}

	[Fact]
	public void J25_EndlessCrashSavesTheRunAndGoesToHospital()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress", "wait 8");
		float d = m.distanceRiden, s = m.score, z = m.transform.position.z;
		// Hitting a car crashes at once, sets accidentSeverity, carries the bike forward over the
		// next two frames and flags a new high score on fresh data. Six seconds later, in
		// Hospital, the saved distance and score match the run.
		Host.Trigger(m.gameObject, Car(), "enter");
		Assert.True(m.playerCrash);
		Assert.True(Gm.accidentSeverity > 0);
		Game.Run("frames 2");
		Assert.True(m.transform.position.z > z + 0.5f);
		Assert.Equal(1, GamePlayerPrefs.GetInt("NewHighScore", 0));
		Game.Run("wait 6");
		Assert.Equal("Hospital", Application.loadedLevelName);
		Assert.Equal(d, GamePlayerPrefs.GetFloat("DistanceRiden", 0), 2);
		Assert.Equal(s, GamePlayerPrefs.GetFloat("HighScore", 0), 0);
		Assert.True(GamePlayerPrefs.GetFloat("TotalDistance", 0) > 0);
	}

	[Fact]
	public void HighScoreKeyFollowsOneWayOrTwoWay()
	{
		// Two-way runs save under HighScore2way and leave HighScore unset.
		MotorycleInputScript m = Race("ModeEndlessTwoWay", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress", "wait 6");
		Host.Trigger(m.gameObject, Car(), "enter");
		Game.Run("wait 6");
		Assert.True(GamePlayerPrefs.GetFloat("HighScore2way", 0) > 0);
		Assert.False(GamePlayerPrefs.HasKey("HighScore"));
	}

	[Fact]
	public void TimeTrialWithTheThrottleHeldCountsDownFromNinetyAndEndsAtZero()
	{
		MotorycleInputScript m = Race("ModeTimeTrial", "TrackCountrySide", true);
		// With the throttle held, the clock reads 01:10 after 19 s and 00:10, in red, 60 s later.
		// Twelve seconds more ends the run at Hospital, with the title, score and a distance above
		// 2 saved.
		Game.Run("click Game_GUI AcceleratorPress", "wait 19");
		Assert.Equal("01:10", Text("Time"));
		Game.Run("wait 60");
		Assert.Equal("00:10", Text("Time"));
		Assert.Equal(Color.red, GameObject.Find("Time").GetComponent<UnityEngine.UI.Text>().color);
		Game.Run("wait 12");
		Assert.Equal("Hospital", Application.loadedLevelName);
		Assert.Equal("Time Trial", Text("Title"));
		Assert.DoesNotContain(Host.Log, l => l.Contains("too low"));
		Assert.True(GamePlayerPrefs.GetFloat("TimeTrialScore", 0) > 0);
		Assert.True(GamePlayerPrefs.GetFloat("TimeTrialDistance", 0) > 2);
	}

	[Fact]
	public void J25_TimeTrialEndAddsTheRunToTheOdometerOnce()
	{
		Race("ModeTimeTrial", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress", "wait 92");
		Assert.Equal("Hospital", Application.loadedLevelName);
		// The bike's odometer equals the time trial distance, so the run is added to it once.
		Assert.Equal(GamePlayerPrefs.GetFloat("TimeTrialDistance", 0), GamePlayerPrefs.GetFloat("Roadster(Clone)_KmRiden", 0), 2);
	}

	[Fact]
	public void J25_TimeTrialWithoutARecordClearsAnOldRecordFlag()
	{
		Race("ModeTimeTrial", "TrackCountrySide", true);
		// A stored record of 1e9 is out of reach in 92 s, so ending the run leaves the
		// leaderboard's flag at 0.
		GamePlayerPrefs.SetInt("NewHighScore", 1);
		GamePlayerPrefs.SetFloat("TimeTrialHighScore", 1e9f);
		Game.Run("wait 92");
		Assert.Equal(0, UnityEngine.Object.FindObjectOfType<Leaderboard>().newHighScore);
	}

	[Fact]
	public void J25_HittingAPedestrianFadesRedToTheHospital()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress", "wait 3");
		GameObject fade = GameObject.Find("FPSandFadeContainer");
		// Bones is the pedestrian's body. The hit fades through the red fader rather than the
		// plain one, and Hospital has loaded about 3.3 s later.
		Host.Trigger(m.gameObject, GameObject.Find("Bones"), "enter");
		Game.Run("wait 2.3");
		Assert.True(fade.GetComponent<FadeScriptRed>().activated);
		Assert.False(fade.GetComponent<fadeScript>().activated);
		Game.Run("wait 1");
		Assert.Equal("Hospital", Application.loadedLevelName);
	}

	[Fact]
	public void FreeRideCrashRespawnsOnTheActiveTile()
	{
		MotorycleInputScript m = Race("ModeFreeRide", "TrackCountrySide", true);
		Game.Run("click Game_GUI AcceleratorPress", "wait 5");
		// In Free Ride a crash spawns BikeDummy. Within 2.5 s the rider respawns with GodMode at
		// the active tile's respawn point, child 3 of child 0, in the same Country Plains scene.
		Host.Trigger(m.gameObject, Car(), "enter");
		Assert.True(m.playerCrash);
		Assert.NotNull(GameObject.Find("BikeDummy"));
		Game.Run("wait 2.5");
		Assert.False(m.playerCrash);
		Assert.True(m.GodMode);
		Transform respawn = HighwayPathManager.Instance.activeTile.transform.GetChild(0).GetChild(3);
		Assert.True(Vector3.Distance(respawn.position, m.transform.position) < 1f);
		Assert.StartsWith("Country Plains", Application.loadedLevelName);
		int pooled = HighwayPathManager.Instance.Cars.Count;
		GameObject car = Car();
		// The car destroyer disables a car within 0.5 s and adds it back to the car pool. About
		// 2.5 s later GodMode ends and the destroyer is gone.
		Host.Trigger(GameObject.Find("RespawnCarDestroyer"), car, "enter");
		Game.Run("wait 0.5");
		Assert.False(car.activeSelf);
		Assert.True(HighwayPathManager.Instance.Cars.Count > pooled);
		Game.Run("wait 2.5");
		Assert.False(m.GodMode);
		Assert.Null(GameObject.Find("RespawnCarDestroyer"));
		NoExceptions();
	}

	[Fact]
	public void J27_SceneryWakesAndChangesDetailByDistanceAndAHitPedestrianGoesLimp()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		// Population and a pedestrian are up a second in, and the pedestrian's hair colour comes
		// from the manager's list.
		Game.Run("wait 1");
		Assert.NotNull(GameObject.Find("Population"));
		stupidUmanLOD npc = UnityEngine.Object.FindObjectOfType<stupidUmanLOD>();
		Assert.Contains(npc.hairColor, Gm.hairColor);
		Assert.True(npc.visible);
		parkedCarScript car = GameObject.Find("ParkedCarBody").GetComponent<parkedCarScript>();
		Game.Run("click Game_GUI AcceleratorPress");
		// Near the bike, a parked car uses LOD 0 with live wheels and a shadow; as the bike rides
		// on, it drops to LOD 1 with prop wheels.
		Assert.True(Until(() => car.LODLevel == 0 && car.activeWheelsGameObject.activeSelf && car.shadow.activeSelf, 5));
		Assert.False(car.propWheelsGameObject.activeSelf);
		Assert.True(Until(() => car.LODLevel == 1, 30));
		Assert.False(car.activeWheelsGameObject.activeSelf || car.shadow.activeSelf);
		Assert.True(car.propWheelsGameObject.activeSelf);
		GameObject bones = GameObject.Find("Bones");
		// Hitting the body makes it non-kinematic and sets humanFatality. After Hospital loads, no
		// parked car is left in the scene and the manager's ParkedCars pool is not empty.
		Host.Trigger(m.gameObject, bones, "enter");
		Assert.False(bones.GetComponent<Rigidbody>().isKinematic);
		Assert.True(m.humanFatality);
		Game.Run("wait 3");
		Assert.Equal("Hospital", Application.loadedLevelName);
		Assert.Null(UnityEngine.Object.FindObjectOfType<parkedCarScript>());
		Assert.NotNull(Gm.ParkedCars.Peek());
	}

	[Fact]
	public void J27_APedestrianHitNearTheRiderStaysLimp()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		// The hit is fired by a scene trigger command; a second later the pedestrian's Animator is
		// off.
		Game.Run("wait 1", "trigger MotorcycleControlPrefab Bones enter", "wait 1");
		Assert.True(m.humanFatality);
		Assert.False(UnityEngine.Object.FindObjectOfType<stupidUmanLOD>().GetComponent<Animator>().enabled);
	}

	[Fact]
	public void J26_PauseMenuStopsTimeAndItsButtonsWork()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCity", true);
		// Pause stops time and audio and hides the HUD container; Return restores both. Restart
		// reloads City Madness with a new bike, and Showroom leaves with timeScale back at 1.
		Game.Run("click Game_GUI PausePress");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause && m.paused && Gui.pauseMenu.enabled);
		Assert.Null(GameObject.Find("DisableContainer"));
		Game.Run("click Game_GUI ReturnPress");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("DisableContainer"));
		Game.Run("click Game_GUI PausePress", "click Game_GUI restartLevel", "wait 2");
		Assert.Equal("City Madness", Application.loadedLevelName);
		Assert.NotSame(m, Moto);
		Game.Run("touch 1", "frames 1", "touch 0", "click Game_GUI PausePress", "click Game_GUI Showroom", "frames 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J3_BackKeyPausesAndResumesTheRace()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackDesert", true);
		// Back pauses and a second back resumes; from the pause menu, MainMenu loads the menu.
		Game.Run("key Escape");
		Assert.True(m.paused && Gui.pauseMenu.enabled);
		Game.Run("key Escape");
		Assert.False(m.paused || Gui.pauseMenu.enabled);
		Game.Run("key Escape", "click Game_GUI MainMenu", "frames 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void J11_RacesRecordPauseWithTheMenuAndFreeRideDoesNot()
	{
		// With the RecToggle option on, recording starts with the race, pausing pauses it and
		// Return resumes it. After gameMode is set to FreeRide, a restart does not record.
		Race("ModeEndless", "TrackCountrySide", true, "toggle RecToggle on");
		Assert.True(Everyplay.IsRecording());
		Game.Run("click Game_GUI PausePress");
		Assert.True(Everyplay.IsPaused());
		Game.Run("click Game_GUI ReturnPress");
		Assert.True(Everyplay.IsRecording() && !Everyplay.IsPaused());
		Gm.gameMode = "FreeRide";
		Game.Run("click Game_GUI PausePress", "click Game_GUI restartLevel", "wait 2");
		Assert.False(Everyplay.IsRecording());
	}

	/// <summary>
	/// Counts how many of the first n children of points have a car of the given direction within
	/// 1.5 units, that is, how many spawn points are filled.
	/// </summary>
	static int CarsAt(Transform points, int n, bool rightWay) { return Enumerable.Range(0, n).Count(i => Cars().Any(c => c.rightWay == rightWay && Vector3.Distance(c.transform.position, points.GetChild(i).position) < 1.5f)); }

	[Fact]
	public void TrafficRefillsAfterTenSecondsOnOneTile()
	{
		Race("ModeEndless", "TrackCountrySide", true);
		GameObject tile = HighwayPathManager.Instance.currentTile;
		// Entering the current tile starts its refill: at 9.5 s not all four same-direction points
		// are filled, and within the next second all four are.
		Host.Trigger(tile, GameObject.Find("RoadSpawner"), "enter");
		Game.Run("wait 9.5");
		Assert.True(CarsAt(tile.transform.GetChild(1), 4, true) < 4);
		Assert.True(Until(() => CarsAt(tile.transform.GetChild(1), 4, true) == 4, 1));
		NoExceptions();
	}

	[Fact]
	public void OncomingCarClearedFarAwayRespawnsOnTheNewestTile()
	{
		MotorycleInputScript m = Race("ModeEndlessTwoWay", "TrackCountrySide", true);
		HighwayPathManager hm = HighwayPathManager.Instance;
		GameObject car = Cars().First(c => !c.rightWay).gameObject;
		// An oncoming car 1200 behind the bike is disabled within a second. Once the respawn
		// counter reaches 1, one oncoming car stands on the newest tile's third child point.
		car.transform.position = m.transform.position - new Vector3(0, 0, 1200);
		Game.Run("wait 1");
		Assert.False(car.activeSelf);
		Assert.True(Until(() => hm.respawnOtherWayEnumerator == 1, 3));
		Assert.Equal(1, CarsAt(hm.currentTile.transform.GetChild(2), 1, false));
	}

	[Fact]
	public void CarsTurnOnTurnTilesAndHideOrSwitchDetailByDistance()
	{
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true);
		// A right-turn tile from its pool is placed 30 to the right and 50 ahead, and a car is set
		// 5 units along it facing z.
		GameObject turn = HighwayPathManager.Instance.HighwayRightTiles.Peek();
		turn.SetActive(true);
		turn.transform.position = m.transform.position + new Vector3(30, 0, 50);
		carControlScript c = Cars()[0], d = Cars()[1];
		c.transform.position = turn.transform.position + new Vector3(0, 0, 5);
		c.transform.rotation = Quaternion.identity;
		Transform center = turn.transform.Find("Road/TurnCenter"), turnOut = turn.transform.Find("Road/TurnOut");
		Game.Run("frames 1");
		// Entering the turn centre starts a right turn, yawing 0.5–20 degrees within a second.
		// Entering and leaving the turn-out then sets the yaw to the turn-out's.
		Host.Trigger(c.gameObject, center.GetChild(0).gameObject, "enter");
		Game.Run("wait 1");
		Assert.True(c.turningRight);
		Assert.InRange(c.transform.eulerAngles.y, 0.5f, 20f);
		Host.Trigger(c.gameObject, turnOut.gameObject, "enter");
		Host.Trigger(c.gameObject, turnOut.gameObject, "exit");
		Assert.Equal(turnOut.rotation.eulerAngles.y, c.transform.eulerAngles.y, 1);
		Renderer body = d.transform.Find("Visual/Body/CarBody").GetComponent<Renderer>();
		// At 400 ahead the body renderer is off and at 20 it is on; close up, the mesh is the
		// first body mesh.
		foreach (int z in new[] { 400, 20 })
		{
			d.transform.position = m.transform.position + new Vector3(0, 0, z);
			Game.Run("wait 1");
			Assert.Equal(z < 300, body.enabled);
		}
		Assert.Same(d.body[0], body.GetComponent<MeshFilter>().mesh);
		NoExceptions();
	}

	[Fact]
	public void SlideSteeringFollowsTheSlider()
	{
		// One steering press selects slide controls; a slider value of 0.4 turns the bike right,
		// as a tilt does.
		MotorycleInputScript m = Race("ModeEndless", "TrackCountrySide", true, "click GameManager ChangeSteeringType");
		Assert.NotNull(GameObject.Find("SlideButtons"));
		Game.Run("click Game_GUI AcceleratorPress", "wait 5", "slider TiltSlider 0.4", "wait 1");
		Assert.InRange(m.transform.eulerAngles.y, 5f, 90f);
	}

	[Fact]
	public void ThunderstormTunnelsSwitchRainAndThunder()
	{
		// On the rainy track, the bike's rain child and the thunder stop inside a tunnel, where
		// the sun is 1.5. Leaving restarts both, and within 5 s the sun returns to its initial
		// intensity.
		MotorycleInputScript m = Race("ModeEndless", "RainySide", true);
		GameObject rain = m.transform.Find("Rain").gameObject, tunnel = HighwayPathManager.Instance.HighwayBridgeTiles.Peek().transform.Find("Road/Tunnel").gameObject;
		WeatherScript w = UnityEngine.Object.FindObjectOfType<WeatherScript>();
		Light sun = GameObject.Find("Sun").GetComponent<Light>();
		Assert.True(rain.activeSelf);
		Host.Trigger(m.gameObject, tunnel, "enter");
		Assert.False(rain.activeSelf || w.thunderActive);
		Assert.Equal(1.5f, sun.intensity);
		Host.Trigger(m.gameObject, tunnel, "exit");
		Assert.True(rain.activeSelf && w.thunderActive);
		Game.Run("wait 5");
		Assert.Equal(w.initialIntensity, sun.intensity, 1);
		NoExceptions();
	}

	[Fact]
	public void J27_MirrorsAndRearLightSitOnTheFittedParts()
	{
		Race("ModeEndless", "TrackCountrySide", true);
		foreach (var p in new[] { Tuple.Create(0, "HandleBars_A"), Tuple.Create(15, "RearLight_A") })
		{
			// Each slot key stores the fitted index, its ownership and its name for index 1. The
			// restart rebuilds the bike with HandleBars_A in slot 0 and RearLight_A in slot 15.
			string k = "Roadster(Clone)_part_" + p.Item1;
			GamePlayerPrefs.SetInt(k, 1); GamePlayerPrefs.SetInt(k + "_1_Owned", 1); GamePlayerPrefs.SetString(k + "_1_Name", p.Item2);
		}
		Game.Run("click Game_GUI PausePress", "click Game_GUI restartLevel", "wait 2");
		Transform bike = GameObject.Find("motoSpawner").transform.GetChild(0);
		// Every mirror hangs under the fitted handlebars, the rear light sits at SeatLightPos, and
		// the plate shows the bike's licencePlate.
		Assert.All(bike.GetComponentsInChildren<MirrorScript>(), r => Assert.Equal("HandleBars_A", r.handlebarMirrorPos.parent.name));
		Assert.Equal("SeatLightPos", bike.GetComponentInChildren<rearLightScript>().rearLightPos.name);
		Assert.Equal(bike.GetComponent<motoStatsScript>().licencePlate, bike.GetComponentInChildren<numberPlateScript>().registration.text);
		NoExceptions();
	}
}
