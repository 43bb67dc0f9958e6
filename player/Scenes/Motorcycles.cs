/*
 * Builds the three motorcycle prefabs that Motorcycles returns, each an object carrying a
 * motoStatsScript loaded with its stats, colours and clips. Bike builds them from code: four
 * materials made from the four colours, a Body with one child per entry of Slots and three part
 * variants under each, a steering head, a painted Chassis with rear light and plate, and a side
 * stand. The part tree follows Slots' order, and motoParts gets one entry per slot, so both depend
 * on that array's length and order.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Slot order read by motoStatsScript's CustomizeSelect... (index = slot).
	static readonly string[] Slots =
	{
		"HandleBars", "FrontLights", "Instruments", "Exhaust", "FrontFender", "RearFender", "SideCovers", "Seat", "Tank", "Forks",
		"Swingarm", "Brakes", "Wheels", "Motor", "Mirrors", "RearLight", "Intake", "Shocks", "RBrakes", "Tyres"
	};

	/// <summary>The motorcycle prefabs of gameManagerSingleton.motorcycleList, built once.</summary>
	public static GameObject[] Motorcycles()
	{
		// The array order (Roadster, Tourer, Racer) is the index order of the returned prefabs;
		// each bike is built inside a lambda handed to Prefabs.Get under its name.
		return new[]
		{
			Prefabs.Get("Roadster", () => Bike("Roadster", "Verdi", "Roadster 250", "RD 250", 2000, new[] { 25, 30, 45, 30 }, 1.30f, 5, new Color(0.8f, 0.1f, 0.1f))),
			Prefabs.Get("Tourer", () => Bike("Tourer", "Nordwind", "Tourer 650", "TR 650", 12000, new[] { 50, 55, 55, 50 }, 1.42f, 6, new Color(0.1f, 0.3f, 0.8f))),
			Prefabs.Get("Racer", () => Bike("Racer", "Saetta", "Racer 1000", "RC 1000", 35000, new[] { 80, 85, 65, 75 }, 1.46f, 6, new Color(0.9f, 0.8f, 0.1f))),
		};
	}

	/// <summary>
	/// pct holds four stat percentages in the order acceleration, top speed, handling, brakes, as
	/// assigned to motoStatsScript below.
	/// </summary>
	static GameObject Bike(string name, string company, string model, string plate, int price, int[] pct, float wheelbase, int gears, Color main)
	{
		GameObject bike = Build.Obj(name);
		motoStatsScript m = bike.AddComponent<motoStatsScript>();
		// Colours and tags share an index: 0 main, 1 secondary (white), 2 detail (dark grey), 3
		// frame (near black); e.g. mats[0] for the Roadster is named "RoadstermainColor".
		Color[] cols = { main, Color.white, new Color(0.2f, 0.2f, 0.2f), new Color(0.1f, 0.1f, 0.1f) };
		string[] tags = { "mainColor", "secColor", "detColor", "frmColor" };
		Material[] mats = new Material[4];
		for (int c = 0; c < 4; c++) mats[c] = Build.Material(name + tags[c], cols[c]);

		GameObject body = Build.Obj("Body", bike);
		for (int s = 0; s < Slots.Length; s++)
		{
			GameObject slot = Build.Obj(Slots[s], body);
			for (int p = 0; p < 3; p++)
			{
				// Variant names come from p: 0 gives "_Stock", 1 gives "_A", 2 gives "_B", e.g.
				// "Seat_A"; the third argument is true only for the stock variant.
				GameObject part = Build.Obj(Slots[s] + (p == 0 ? "_Stock" : "_" + (char)('A' + p - 1)), slot, p == 0);
				BikePartInfo info = part.AddComponent<BikePartInfo>();
				// Stock costs 0, upgrades 450 and 900.
				info.partPrice = p * 450;
				info.partDescription = p == 0 ? "Stock " + Slots[s] : Slots[s] + " upgrade " + p;
				// Materials cycle over slots: slot 5 (RearFender) takes 5 % 4 = 1, the secondary
				// colour.
				Paint(part, mats[s % 4]);
				// HandleBars variants shift their mirror mount 0.05 along x per variant: 0, 0.05,
				// 0.1.
				if (s == 0) Build.Obj("MirrorPos", part).transform.localPosition = new Vector3(0.05f * p, 0.3f, 0.1f);
				// Brakes, Wheels and Tyres (slots 11, 12, 19) get an extra "…Front" child, e.g.
				// "WheelsFront".
				if (s == 11 || s == 12 || s == 19) Build.Obj(Slots[s] + "Front", part);
				if (s == 7) Build.Obj("SeatLight", Paint(Build.Obj("SeatLightPos", part), mats[2]));
				// RearLight (slot 15) gets a light position on Stock and B, not on variant A.
				if (s == 15 && p != 1) Build.Obj("RearLightPos", part).transform.localPosition = new Vector3(-0.9f, 0.6f, 0);
				// Mirrors (slot 14) gets a left and right MirrorScript, mirrored at y ±0.35.
				if (s == 14)
					foreach (bool left in new[] { true, false })
					{
						MirrorScript mirror = Paint(Build.Obj(left ? "MirrorL" : "MirrorR", part), mats[2]).AddComponent<MirrorScript>();
						mirror.leftMirror = left;
						mirror.transform.localPosition = new Vector3(0, left ? 0.35f : -0.35f, 1);
					}
			}
		}

		GameObject steering = Build.Obj("SteeringHead", bike, true, "SteeringHead");
		GameObject head = Build.Obj("Steering", steering);
		foreach (string n in new[] { "TopClamp", "BottomClamp", "FrontWheel" }) Build.Obj(n, head);

		GameObject chassis = Build.Obj("Chassis", bike);
		// One cube per colour, tagged with that colour's tag and painted with its material, e.g.
		// "frmColorCube" tagged "frmColor".
		for (int c = 0; c < 4; c++) Paint(Build.Obj(tags[c] + "Cube", chassis, true, tags[c]), mats[c]);
		Paint(Build.Obj("RearLight", chassis), mats[2]).AddComponent<rearLightScript>();
		GameObject plateObj = Build.Obj("NumberPlate", chassis);
		plateObj.AddComponent<numberPlateScript>().registration = Build.Text("Registration", plateObj, plate);

		m.sideStand = Paint(Build.Obj("SideStand", bike), mats[3]);
		m.motoCompany = company; m.motoName = model; m.licencePlate = plate; m.motoPrice = price;
		m.accelPercentage = pct[0]; m.topSpdPercentage = pct[1]; m.sensPercentage = pct[2]; m.brksPercentage = pct[3];
		// motoParts starts as 20 zeros, one per slot.
		m.bikeWheelbase = wheelbase; m.motoGears = gears; m.motoParts = new int[Slots.Length];
		m.motoInertia = 0.04f; m.motoMaxRevs = 10000; m.motoMinRevs = 1200; m.motoInitialEnginePitch = 0.5f;
		m.motoOriginalMainColor = cols[0]; m.motoOriginalSecColor = cols[1]; m.motoOriginalDetailColor = cols[2]; m.motoOriginalFrameColor = cols[3];
		// Clip names are prefixed with the bike name, e.g. "TourerGearbox".
		m.motoSound = Build.Clip(name + "Engine"); m.motoIntakeSound = Build.Clip(name + "Intake");
		m.motoSoundGearbox = Build.Clip(name + "Gearbox"); m.motoStarter = Build.Clip(name + "Starter");
		return bike;
	}

	/// <summary>
	/// Returns the same object so calls can chain, as at the mirror and seat-light lines.
	/// </summary>
	static GameObject Paint(GameObject go, Material mat)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = mat;
		return go;
	}
}
