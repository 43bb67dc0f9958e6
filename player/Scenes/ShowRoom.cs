/*
 * Builds the showroom scene from code: a bike spawner and shadow, then three canvases whose
 * buttons call script methods by name. The GarageScript menu carries browsing and action buttons;
 * the same action buttons and their labels are also stored on the Rotator, which owns the padlock,
 * the two stands and two sets of name, company and price texts. StatsScript gets paired current
 * and final bars for four stats, and trackSelect gets a mode panel with high-score texts and a
 * track panel whose locked tracks carry padlock buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ShowRoom()
	{
		Build.Obj("motoSpawner").AddComponent<MotoSpawner>();
		Build.Obj("3partBikeShadow").AddComponent<ShadowSizeScript>();

		GameObject menu = Build.Canvas("ShowRoomMenu");
		menu.AddComponent<GarageScript>();
		// B and L below capture this reference, so every menu button calls GarageScript.
		GarageScript g = menu.GetComponent<GarageScript>();
		Button B(string name, string label, string method) { return Build.Button(name, menu, label).On(g, method); }
		// Returns the first Text inside a button, its label.
		Text L(Button b) { return b.GetComponentInChildren<Text>(); }
		B("Previous", "<", "PreviousMotorcycle"); B("Next", ">", "NextMotorcycle"); B("Hints", "?", "ShowHints");

		GameObject lockC = Build.Obj("PadLockContainer");
		Rotator r = lockC.AddComponent<Rotator>();
		// The padlock is painted yellow and is the object the Rotator turns.
		r.tr = Paint(Build.Obj("Padlock", lockC), Build.Material("Padlock", Color.yellow)).transform;
		r.standOne = Build.Obj("StandOne");
		r.standTwo = Build.Obj("StandTwo");
		r.standOne.AddComponent<StandScript>();
		r.standTwo.AddComponent<StandScript>();
		GameObject labels = Build.Canvas("BikeLabels", lockC);
		r.bikeName = Build.Text("BikeName", labels); r.bikeNameTwo = Build.Text("BikeNameTwo", labels);
		r.bikeCompany = Build.Text("BikeCompany", labels); r.bikeCompanyTwo = Build.Text("BikeCompanyTwo", labels);
		r.bikePrice = Build.Text("BikePrice", labels); r.bikePriceTwo = Build.Text("BikePriceTwo", labels);
		// Action buttons call GarageScript; "Paint" calls "Paintshop", and the buy button is kept
		// as a GameObject.
		r.customizeButton = B("Customize", "Customize", "Customize"); r.tuneButton = B("Tune", "Tune", "Tune"); r.paintButton = B("Paint", "Paint", "Paintshop");
		r.selectBikeButton = B("Select", "Select Bike", "SelectMotorcycle"); r.buyButton = B("Buy", "Buy", "BuyThisMotorcycle").gameObject; r.sellButton = B("Sell", "Sell", "SellThisMotorcycle");
		r.customizeButtonText = L(r.customizeButton); r.tuneButtonText = L(r.tuneButton); r.paintButtonText = L(r.paintButton);
		r.selectBikeButtonText = L(r.selectBikeButton);
		// Status colours the Rotator uses for its buttons.
		r.greenC = Color.green; r.yellowC = Color.yellow; r.redC = Color.red; r.greyC = Color.grey;

		GameObject statsC = Build.Canvas("StatsCanvas");
		StatsScript s = statsC.AddComponent<StatsScript>();
		// Bars start with fillAmount 0, empty.
		Image I(string name) { Image i = Build.Image(name, statsC); i.fillAmount = 0; return i; }
		s.nameAndModel = Build.Text("NameAndModel", statsC);
		s.accelerationImage = I("Acceleration"); s.accelerationFinalImage = I("AccelerationFinal");
		s.topSpeedImage = I("TopSpeed"); s.topSpeedFinalImage = I("TopSpeedFinal");
		s.handlingImage = I("Handling"); s.handlingFinalImage = I("HandlingFinal");
		s.breakingImage = I("Braking"); s.breakingFinalImage = I("BrakingFinal");
		s.odometerValue = Build.Text("Odometer", statsC);
		s.runIn = Build.Obj("RunIn", statsC);
		Build.Text("RunInLabel", s.runIn, "Running in:");
		s.runInValue = Build.Text("RunInValue", s.runIn);

		GameObject tsC = Build.Canvas("TrackSelection");
		trackSelect t = tsC.AddComponent<trackSelect>();
		t.title = Build.Text("Title", tsC);
		Build.Button("Back", tsC, "Back").On(t, "ModeSelect");
		// Each panel gets a RectTransform kept on trackSelect.
		GameObject modes = Build.Obj("ModeSelect", tsC), tracks = Build.Obj("TrackSelect", tsC);
		t.ModeSelectTransform = modes.AddComponent<RectTransform>();
		t.TrackSelectTransform = tracks.AddComponent<RectTransform>();
		// The button calls "Mode" + name (e.g. "ModeEndlessTwoWay") and holds its high-score text,
		// which is returned.
		Text M(string name, string label) { return Build.Text(name + "HighScore", Build.Button(name, modes, label).On(t, "Mode" + name).gameObject); }
		t.endlessHighScore = M("Endless", "Endless");
		t.endlessTwoWayHighScore = M("EndlessTwoWay", "Endless two way");
		t.timeTrialHighScore = M("TimeTrial", "Time Trial");
		t.freeRideHighScore = M("FreeRide", "Free Ride");
		// The mode panel's back button runs the CancelTrack coroutine (slides the panel away, then the showroom).
		Build.Button("BackToShowroom", modes, "Back").On(t, "CancelTrack");
		// Returns the track button's GameObject so a padlock can be nested inside it.
		GameObject T(string name, string label, string method) { return Build.Button(name, tracks, label).On(t, method).gameObject; }
		T("CountryPlains", "Country Plains", "TrackCountrySide");
		// The padlock button is a child of the track button and calls the matching buy method.
		t.PadlockCityTrack = Build.Button("PadlockCity", T("CityMadness", "City Madness", "TrackCity")).On(t, "BuyCityTrackClicked").gameObject;
		t.CityTrackCostText = Build.Text("CityCost", t.PadlockCityTrack);
		t.PadlockDesertTrack = Build.Button("PadlockDesert", T("DeathValley", "Death Valley", "TrackDesert")).On(t, "BuyDesertTrackClicked").gameObject;
		t.PadlockRainyTrack = Build.Button("PadlockRainy", T("Thunderstorm", "Thunderstorm", "RainySide")).On(t, "BuyRainyTrackClicked").gameObject;
		t.RainyTrackCostText = Build.Text("RainyCost", t.PadlockRainyTrack);
	}
}
