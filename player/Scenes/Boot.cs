/*
 * Builds the startup and menu scenes. Intro is a penguin whose script holds an inactive Primer
 * carrying the prime loader. Prime builds the GameManager object with its gameManagerSingleton and
 * fills that component's fields with placeholder clips, sprites, colour palettes and pooled
 * prefabs. It also builds a set of child canvases whose buttons call the manager by method name.
 * Npc and ParkedCar make the pedestrian and parked car, each built once through Prefabs. MainMenu
 * wires a menu canvas to menuscript, and AvatarConfiguration is a lone avatar script.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Intro()
	{
		GameObject penguin = Build.Obj("Penguin");
		penguin.AddComponent<SkinnedMeshRenderer>().sharedMesh = Build.Mesh("Penguin", Vector3.one, 2);
		// Primer is built unparented and inactive, so the primeLoaderScript added next does not
		// wake until the object is activated.
		penguin.AddComponent<piguinScript>().primer = Build.Obj("Primer", (Transform)null, false);
		penguin.GetComponent<piguinScript>().primer.AddComponent<primeLoaderScript>();
	}

	static void Prime()
	{
		GameObject gmo = Build.Obj("GameManager");
		Build.Audio(gmo);
		gameManagerSingleton gm = gmo.AddComponent<gameManagerSingleton>();
		pluginPrimer primer = Build.Obj("PluginPrimer").AddComponent<pluginPrimer>();
		// The title canvas starts inactive at the scene root, not under GameManager.
		primer.title = Build.Canvas("Title", (GameObject)null, false);
		primer.GameManager = gmo;
		// Each canvas made through C is a child of the GameManager object, and T puts a Text on a
		// given canvas.
		Canvas C(string name) { return Build.Canvas(name, gmo).GetComponent<Canvas>(); }
		Text T(string name, Canvas parent, string text = "") { return Build.Text(name, parent.gameObject, text); }

		gm.gameVersion = "1.0";
		gm.freePurchaces = false;
		gm.showEveryplayIcons = true;
		gm.motorcycleList = Motorcycles();
		gm.musicClips = new[] { Build.Clip("Track 1"), Build.Clip("Track 2"), Build.Clip("Track 3") };
		gm.menuClick = Build.Clip("menuClick");
		gm.thump = Build.Clip("thump");
		gm.catsEyesClip = Build.Clip("catsEyes");
		gm.engineControlButton = Build.Sprite("engineControl");
		gm.engineControlButtonPressed = Build.Sprite("engineControlPressed");
		gm.everyplaySprite = Build.Sprite("everyplay");
		gm.loadingText = new[] { "Tilt the device to steer", "Brake before the bends", "Overtaking close to traffic pays more cash", "Parts and paint are in the garage", "The back key closes pop-ups" };
		// P is only a params helper for writing colour arrays inline.
		Color[] P(params Color[] c) { return c; }
		gm.presetMotorcycleColor = P(Color.red, Color.black, Color.white, Color.blue, Color.yellow, Color.green, Color.grey, new Color(1, .5f, 0));
		gm.hairColor = P(Color.black, new Color(.4f, .25f, .1f), new Color(.9f, .8f, .4f), Color.grey);
		gm.skinColor = P(new Color(1, .85f, .7f), new Color(.8f, .6f, .45f), new Color(.45f, .3f, .2f));
		gm.shirtColor = P(Color.red, Color.blue, Color.white, Color.green);
		gm.pantsColor = P(Color.blue, Color.black, Color.grey);
		// The three fields hold one and the same array object, so a change made through any of
		// them shows through the others.
		gm.shoeColor = gm.jacketColor = gm.helmetColor = P(Color.black, Color.white, Color.red);
		gm.carMaterials = new Material[4];
		// The car materials take the first four of the eight preset colours: red, black, white and
		// blue.
		for (int i = 0; i < 4; i++) gm.carMaterials[i] = Build.Material("car" + i, gm.presetMotorcycleColor[i]);
		gm.initialNPCs = gm.initialParkedCars = 10;
		gm.NPCPrefabs = new[] { Npc() };
		// ParkedCar(null) builds at the root, and Prefabs.Get then moves it under its inactive
		// holder. A later Prime load gets the cached object back unless it has been destroyed.
		gm.ParkedCarPrefabs = new[] { Prefabs.Get("ParkedCar", () => ParkedCar(null)) };
		gm.laneCheckerContainer = Prefabs.Get("LaneCheckerContainer", () => Build.Obj("LaneCheckerContainer"));
		// A trigger collider paired with a kinematic rigidbody can raise trigger events without
		// physics moving the object.
		gm.laneChecker = Prefabs.Get("LaneChecker", () =>
		{
			GameObject lc = Build.Obj("LaneChecker");
			lc.AddComponent<BoxCollider>().isTrigger = true;
			lc.AddComponent<Rigidbody>().isKinematic = true;
			lc.AddComponent<LaneCheckerScript>();
			return lc;
		});
		gm.gmTr = gmo.transform;

		Build.Audio(Build.Obj("MusicContainer", gmo)).loop = true;
		GameObject fade = Build.Obj("FPSandFadeContainer", gmo);
		fade.AddComponent<fadeScript>().fadeOutTexture = new Texture2D(4, 4);
		FadeScriptRed red = fade.AddComponent<FadeScriptRed>();
		red.fadeOutTexture = new Texture2D(4, 4);
		// The red fade starts disabled, and the plain fade on the same object stays enabled.
		red.enabled = false;
		Canvas fps = Build.Canvas("FPSCanvas", fade).GetComponent<Canvas>();
		gm.FPSText = T("FPS", fps); gm.NPCsText = T("NPCs", fps); gm.PCarsText = T("PCars", fps); gm.CarsText = T("Cars", fps);
		gm.difficultyLevelPopup = T("DifficultyPopup", fps);

		Canvas screen = C("GameManagerScreen");
		gm.gameManagerScreen = screen.gameObject;
		gm.currencyText = T("Currency", screen);
		Build.Button("CashStore", screen.gameObject, "Get Cash").On(gm, "currencyScreenEnable");
		gm.freebieButton = Build.Button("FreeCash", screen.gameObject, "Free Cash").On(gm, "FreeCurrencyScreenEnable");
		Canvas ev = C("EveryplayCanvas");
		gm.everyplaySupported = Build.Obj("Everyplay", ev.gameObject);
		gm.evRec = Build.Image("EVRec", gm.everyplaySupported);
		// The Image gets a Button straight onto it with no label, so it is pressable as "click
		// GameManager EVStart".
		gm.evRec.gameObject.AddComponent<Button>().On(gm, "EVStart");
		gm.evStop = Build.Image("EVStop", gm.everyplaySupported);
		gm.evStop.gameObject.AddComponent<Button>().On(gm, "EVStop");
		gm.rec = Build.Image("Rec", ev.gameObject).gameObject;
		gm.motorcycleHolder = Build.Obj("MotorcycleHolder", gmo).transform;
		gm.motoSlot = Build.Obj("MotoSlot", gm.motorcycleHolder);

		Canvas gate = C("FreeCurrencyGateway");
		gm.freeCurrencyGateway = gate.gameObject;
		// The gateway canvas is deactivated, so Visible rejects FreeCashGateway and Show lists it
		// only once something activates the canvas. FreeCash on the main screen reaches the same
		// method meanwhile.
		gate.gameObject.SetActive(false);
		Build.Button("FreeCashGateway", gate.gameObject, "Free Cash!").On(gm, "FreeCurrencyScreenEnable");

		gm.confirmScreen = C("ConfirmScreen");
		gm.confirmText = T("ConfirmText", gm.confirmScreen);
		Build.Button("ConfirmYes", gm.confirmScreen.gameObject, "Yes").On(gm, "Confirmed");
		Build.Button("ConfirmNo", gm.confirmScreen.gameObject, "No").On(gm, "DualConfirmScreenDisable");

		Canvas cash = gm.currencyScreen = C("CurrencyScreen");
		gm.fortyKCostText = T("40kCost", cash, "-");
		gm.eightyKCostText = T("80kCost", cash, "-");
		gm.threeHundrentKCostText = T("300kCost", cash, "-");
		gm.sixFiftyHundrentKCostText = T("650kCost", cash, "-");
		gm.doubleCashCostText = T("DoubleCashCost", cash, "-");
		gm.doubleCRButton = Build.Button("DoubleCash", cash.gameObject, "2 x Cash").On(gm, "DoubleCR");
		// This button and DoubleCash both send DoubleCR with no argument. "click GameManager
		// DoubleCR" presses whichever one Pressable yields first from Host.AllObjects.
		gm.doubleCRPurchaceButton = Build.Button("BuyDoubleCash", cash.gameObject, "Buy").On(gm, "DoubleCR").gameObject;
		// For example "40K" gives a button Buy40K labelled "40K Cash" that calls Buy40KCash.
		foreach (string k in new[] { "40K", "80K", "300K", "650K" }) Build.Button("Buy" + k, cash.gameObject, k + " Cash").On(gm, "Buy" + k + "Cash");
		// Several canvases hold a button named Close. Click matches the target's name and the
		// method, not the button's name, so the repeat does not matter there.
		Build.Button("Close", cash.gameObject, "Close").On(gm, "currencyScreenDisable");
		gm.hasDoubleCR = T("HasDoubleCash", cash, "2 x Cash is active");

		Canvas free = gm.freeCurrencyScreen = C("FreeCurrencyScreen");
		gm.videoButton = Build.Button("Video", free.gameObject, "Watch a video: 500 Cash");
		gm.facebookButton = Build.Button("Facebook", free.gameObject, "Like us: 1000 Cash");
		gm.twitterButton = Build.Button("Twitter", free.gameObject, "Follow us: 1000 Cash");
		gm.videoButton.On(gm, "WatchVideo"); gm.facebookButton.On(gm, "Facebook"); gm.twitterButton.On(gm, "Twitter");
		Build.Button("Mediation", free.gameObject, "Ad test suite").On(gm, "LetsCheckOurMediation");
		Build.Button("Close", free.gameObject, "Close").On(gm, "FreeCurrencyScreenDisable");

		gm.SingleConfirmScreen = C("SingleConfirmScreen");
		gm.SingleConfirmScreenTxt = T("SingleConfirmText", gm.SingleConfirmScreen);
		Build.Button("OK", gm.SingleConfirmScreen.gameObject, "OK").On(gm, "SingleConfirmDisable");
		gm.vUCanvas = C("VersionUpdate");
		gm.vUText = T("VersionUpdateText", gm.vUCanvas, "Bug fixes and improvements");
		Build.Button("OK", gm.vUCanvas.gameObject, "OK").On(gm, "VUCanvasDisable");
		gm.DifficultyLevelsCanvas = C("DifficultyLevels");
		T("DifficultyLevelsText", gm.DifficultyLevelsCanvas, "TODDLER: relaxed scoring\nNORMAL and EXTREME: hardcore scoring, fewer blinkers");
		Build.Button("OK", gm.DifficultyLevelsCanvas.gameObject, "OK").On(gm, "DifficultyLevelsCanvasDisable");
		gm.hintCanvas = C("Hints");
		gm.hintText = T("HintText", gm.hintCanvas);
		Build.Button("Next", gm.hintCanvas.gameObject, ">").On(gm, "NextHint");
		Build.Button("Previous", gm.hintCanvas.gameObject, "<").On(gm, "PreviousHint");
		Build.Button("Close", gm.hintCanvas.gameObject, "Close").On(gm, "HintsCanvasDisable");

		Canvas opt = gm.optionsScreen = C("Options");
		Toggle O(string name, string label) { Toggle t = Build.Toggle(name, opt.gameObject); Build.Text("Label", t.gameObject, label); return t; }
		gm.musicToggle = O("MusicToggle", "Music");
		gm.sfxToggle = O("SfxToggle", "Sound effects");
		gm.musicSlider = Build.Slider("MusicSlider", opt.gameObject);
		gm.sfxSlider = Build.Slider("SfxSlider", opt.gameObject);
		gm.allowRec = O("RecToggle", "Record runs");
		gm.vibrationToggle = O("VibrationToggle", "Vibrate on crash");
		// The returned Text is the button's "Text" child, which lets the manager rewrite the
		// label. The same holds for the Units and Difficulty buttons below.
		gm.SteeringInputButtonText = Build.Button("Steering", opt.gameObject, "TILT").On(gm, "ChangeSteeringType").GetComponentInChildren<Text>();
		gm.measuringUnitsText = Build.Button("Units", opt.gameObject, "Km/h").On(gm, "ChangeUnitTrype").GetComponentInChildren<Text>();
		gm.difficultyLevelText = Build.Button("Difficulty", opt.gameObject, "TODDLER").On(gm, "ChangeDifficultyLevel").GetComponentInChildren<Text>();
		Build.Button("DifficultyHelp", opt.gameObject, "?").On(gm, "DifficultyLevelsCanvasEnable");
		Build.Button("Reset", opt.gameObject, "Reset Game").On(gm, "ResetGame");
		Build.Button("Close", opt.gameObject, "Close").On(gm, "OptionsScreenDisable");

		gm.creditsScreen = C("Credits");
		creditsScript credits = gm.creditsScreen.gameObject.AddComponent<creditsScript>();
		GameObject panel = Build.Obj("Panel", gm.creditsScreen.gameObject);
		credits.panel = panel.AddComponent<RectTransform>();
		// The three cards are built inactive, so Show lists none of them until they are activated.
		credits.firstCard = Build.Text("FirstCard", panel, "A game by the developers", false).gameObject;
		credits.secondCard = Build.Text("SecondCard", panel, "Thanks for playing", false).gameObject;
		credits.rollingCard = Build.Text("RollingCard", panel, "Code, art and music: the team", false).gameObject;
		credits.rollingSpeed = 10;
		credits.finalPos = 1500;
		Build.Button("Close", gm.creditsScreen.gameObject, "Close").On(gm, "CreditsScreenDisable");
	}

	/// <summary>The pooled pedestrian: a root holding the rider-distance LOD (with animator) over a body with the randomized materials and a bone.</summary>
	static GameObject Npc()
	{
		// Every call returns the one cached prefab, so all entries of NPCPrefabs point at the same
		// object.
		return Prefabs.Get("NPC", () =>
		{
			GameObject root = Build.Obj("NPC");
			GameObject human = Build.Obj("Human", root);
			human.AddComponent<Animator>();
			human.AddComponent<stupidUmanLOD>();
			GameObject body = Build.Obj("Body", human);
			SkinnedMeshRenderer r = body.AddComponent<SkinnedMeshRenderer>();
			r.sharedMesh = Build.Mesh("Human", new Vector3(.5f, 1.8f, .3f), 4);
			// The body gets four separately made white materials in this order.
			r.materials = new[] { "hair", "mplouza", "flesh", "Panteloni" }.Select(n => Build.Material(n, Color.white)).ToArray();
			body.AddComponent<NpcRandomizerScript>();
			Build.Obj("Hips", human).AddComponent<Rigidbody>().isKinematic = true;
			return root;
		});
	}

	/// <summary>A parked car (the game manager's pooled one, or one in a race's scenery): body (tagged, with parkedCarScript), prop wheels, active wheels and shadow as children 0 to 3.</summary>
	static GameObject ParkedCar(GameObject parent)
	{
		GameObject root = Build.Obj("ParkedCar", parent);
		GameObject body = Build.Shape("ParkedCarBody", root, null, new Vector3(1.8f, 4.2f, 1.4f), "ParkedCar");
		// Element 0 is the very mesh the body's filter shows, and element 1 is a second mesh with
		// the same bounds.
		body.AddComponent<parkedCarScript>().body = new[] { body.GetComponent<MeshFilter>().sharedMesh, Build.Mesh("ParkedCarBodyLOD", new Vector3(1.8f, 4.2f, 1.4f)) };
		// Children are appended in creation order, which puts the body at index 0 followed by
		// PropWheels, Wheels and Shadow.
		foreach (string s in new[] { "PropWheels", "Wheels", "Shadow" }) Build.Obj(s, root);
		return root;
	}

	static void MainMenu()
	{
		GameObject menu = Build.Canvas("StartMenu");
		menuscript ms = menu.AddComponent<menuscript>();
		Build.Text("Bundle ID", menu);
		// Each method is the button's name without spaces, so "Day Run" calls DayRun and
		// "Customize Avatar" calls CustomizeAvatar.
		foreach (string b in new[] { "Day Run", "Customize Avatar", "Options", "Credits" }) Build.Button(b, menu, b).On(ms, b.Replace(" ", ""));
		// The target is whatever gameManagerSingleton.Instance holds at build time. If that is
		// null, Pressable skips the listener and the button is neither shown nor clickable.
		Build.Button("Say Cheese", menu, "Say Cheese").On(gameManagerSingleton.Instance, "SayCheese");
		Build.Button("Exit", menu, "Exit").On(ms, "ExitPress");
		ms.quickTest = Build.Button("Quick Test", menu, "Quick Test").On(ms, "QuickTestPress").gameObject;
		// QuitMenu is a canvas nested inside StartMenu, and Visible hides its buttons whenever
		// either canvas is disabled.
		GameObject quit = Build.Canvas("QuitMenu", menu);
		ms.quitMenu = quit.GetComponent<Canvas>();
		Build.Text("QuitText", quit, "Do you really want to quit?");
		Build.Button("QuitYes", quit, "Yes").On(ms, "ExitGame");
		Build.Button("QuitNo", quit, "No").On(ms, "NoPress");
	}

	static void AvatarConfiguration()
	{
		Build.Obj("Avatar").AddComponent<PlayerAvatarScript>();
	}
}
