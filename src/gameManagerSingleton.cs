/*
 * Keeps one persistent game manager alive across scene loads: the first copy to wake is kept and
 * any later copy destroys itself. Awake restores saved settings, currency, avatar choices and
 * difficulty from GamePlayerPrefs, fills the NPC and parked-car pools, and hooks the ad and
 * recording callbacks; Start hooks the store events and then starts the store. OnLevelWasLoaded
 * sets up each scene as it arrives, deciding between game level and menu, music, overlays and
 * one-time popups. Update applies live option changes, routes the back key to the topmost open
 * screen, and acts on static flags that the ad callback sets. Balance changes go through
 * CurrencyGive and CurrencyTake, which save at once, and two-button confirmations name a method
 * that Confirmed runs through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Heyzap;
using Soomla.Store;
using Soomla;

public class gameManagerSingleton : MonoBehaviour
{
	private static gameManagerSingleton instance;

	// Game wide motorcycles values
	// How fast the accel input ramps up

	public static float motoMinAcc = 1.5f;
	/// <summary>
	/// These min/max pairs are static, so every instance shares one copy and code can read them
	/// without going through Instance.
	/// </summary>
	public static float motoMaxAcc = 10f;

	// Top speedof the bike
	public static float motoMinSpd = 90f;
	public static float motoMaxSpd = 250f;

	// How much will the steering react to input
	public static float motoMinSen = 1f;
	public static float motoMaxSen = 2f;

	// Braking power

	public static float motoMinBrk = .1f;
	public static float motoMaxBrk = .8f;

	public static float motoTunMult = 2f;

	// Track cash multipliers
	public float trackCashMultiplier = 1f;
	public int trackCostDesert = 7500;
	public int trackCostCity = 15000;
	public int trackCostRainy = 30000;



	// Game play options
	public string gameMode = "TimeTrial";
	/// <summary>
	/// OnLevelWasLoaded copies this into AudioListener.volume on every scene load.
	/// </summary>
	public float gameVolume = 1f; 
	/// <summary>
	/// CheckDifficultyLevel recomputes this from difficultyLevel, and it is false only at level 0.
	/// </summary>
	public bool hardcoreScoring = true;
	/// <summary>
	/// Awake loads this from the canVibrate key, which defaults to 1 (on), and OptionsScreenDisable
	/// saves it back.
	/// </summary>
	public bool crashVibration = true;

	/// <summary>
	/// The first Awake to run sets this; Confirmed also sends confirm actions through it.
	/// </summary>
	public static gameManagerSingleton Instance { get; private set; }
	/// <summary>
	/// When true, Start shows the four debug labels and Update refreshes them every frame.
	/// </summary>
	public bool FPS;

	/// <summary>
	/// This becomes true only when MarketItemsRefreshFinished runs. Until then IABServiceStarted
	/// will not open the store screen unless freePurchaces is set.
	/// </summary>
	private bool canConnectToStore;
	/// <summary>
	/// When true, DoubleCR and the Buy methods skip the store and grant the goods directly.
	/// </summary>
	public bool freePurchaces;
	/// <summary>
	/// Compared with the saved VU key to tell when the game has been updated.
	/// </summary>
	public string gameVersion;
	public Text vUText;
	public int levelToLoad = 10;

	// Bus motorcycle

	public bool showEveryplayIcons;
	/// <summary>
	/// After a version change, Awake checks each of these prefabs.
	/// </summary>
	public GameObject[] motorcycleList;
	/// <summary>
	/// These are saved as PresetColor{i}R/G/B, and their alpha is always forced to 1 in memory.
	/// </summary>
	public Color[] presetMotorcycleColor;


	public GameObject motoSlot;

	// Singleton stuff
	public bool gameLevel;
	/// <summary>
	/// Counts Hospital scene loads and is saved under timesPlayed; the rate prompt reads it.
	/// </summary>
	public int timesPlayed;
	/// <summary>
	/// This stays 0 until OnRateButtonClick stores 1, and the rate prompt only appears while it is
	/// 0.
	/// </summary>
	public int hasRated;
	public bool twoWay;
	public GameObject laneCheckerContainer;
	public GameObject laneChecker;
	private int adsShown;
	/// <summary>
	/// AlphaTestersRewarder sets this; the next ShowRoom load then turns on the double cash
	/// multiplier if DoubleCR is still 0.
	/// </summary>
	private bool AlphaTesterDoubleCashEnabler;

	// Everyplay Vars
	public GameObject rec;
	public GameObject everyplaySupported;
	/// <summary>
	/// Follows the Everyplay RecordingStarted and RecordingStopped events.
	/// </summary>
	public bool isRecording;
	/// <summary>
	/// Awake clears this and ReadyForRecording sets it.
	/// </summary>
	public bool isReadyToRecord;
	public string thumbnailPath;
	public bool allowEveryplayRecordings;
	public Sprite everyplaySprite;

	// Track Selection
	public string trackName;
	public int trackLevelID;

	public Sprite engineControlButton;
	public Sprite engineControlButtonPressed;


	/// <summary>
	/// Looked up again on every Garage load; the back key handler in Update uses it.
	/// </summary>
	private customizerMenuSelectScript CustomizerMenu;
	private menuscript MenuScript;
	
	/// <summary>
	/// When true, the back key in the Garage goes straight to ShowRoom without checking the
	/// customizer menu.
	/// </summary>
	public bool garageTuning;
	
	
	/// <summary>
	/// This and the canvases below are looked up on each ShowRoom load. OpenTrackSelection,
	/// OpenShowroomSelection and the back key use them, so they are only valid after a ShowRoom
	/// load.
	/// </summary>
	private GameObject trackSelectorCanvas;
	private trackSelect trackSelectScript;
	
	
	private GameObject showRoomCanvas;
	private GameObject statsCanvas;
	
	/// <summary>
	/// Looked up on each game level load; the back key uses it to pause or resume.
	/// </summary>
	private GameGUIScript gameGUIScript;
	
	/// <summary>
	/// Smoothed frame time used only for the FPS readout.
	/// </summary>
	private float deltaTime = 0.0f;
	public Text FPSText;
	public Text NPCsText;
	public Text PCarsText;
	public Text CarsText;

	/// <summary>
	/// Pools of inactive instances built by CreateNPCs and CreateParkedCars and exposed through the
	/// properties below.
	/// </summary>
	private Stack<GameObject> npcs = new Stack<GameObject>();
	private Stack<GameObject> parkedCars = new Stack<GameObject>();

	/// <summary>
	/// The setter swaps in a whole new stack, so any code still holding the old stack no longer
	/// sees the pool.
	/// </summary>
	public Stack<GameObject> Npcs
	{
		get { return npcs; }
		set { npcs = value; }
	}

	public Stack<GameObject> ParkedCars
	{
		get { return parkedCars; }
		set { parkedCars = value; }
	}
	
	/// <summary>
	/// Static balance. CurrencyGive and CurrencyTake write it to the Currency key every time it
	/// changes.
	/// </summary>
	public static int currency; 
	public Text currencyText;

	public Image evRec;
	public Image evStop;

	public AudioClip menuClick;
	public AudioClip thump;
	public AudioClip catsEyesClip;
	/// <summary>
	/// The AudioSource's volume and pitch as set up, captured in Awake. PlayAudio puts them back
	/// after PlayAudioControlled has changed them.
	/// </summary>
	public float audioVolume;
	public float audioPitch;


	/// <summary>
	/// Cleared on every load of a scene that is not a game level.
	/// </summary>
	public bool isRaining = false;

	// Ambient prefabs
	public int initialParkedCars;
	public GameObject[] ParkedCarPrefabs;
	public Material[] carMaterials;
	public int initialNPCs;
	public GameObject[] NPCPrefabs;

	public Color[] hairColor;
	public Color[] skinColor;
	public Color[] shirtColor;
	public Color[] shoeColor;
	public Color[] pantsColor;
	public Color[] jacketColor;
	public Color[] helmetColor;

	public int mHairLength;
	public int mBrowlength;
	public int mFacialHairLength;

	public int fHairLength;
	public int fBrowLength;

	public int helmetLength;

	/// <summary>
	/// Character-creator choices. Awake loads each one from the key with the same name, defaulting
	/// to 0.
	/// </summary>
	public int mHairColor;
	public int mSkinColor;
	public int mShirtColor;
	public int mPantsColor;
	public int mShoeColor;
	public int mJacketColor;
	public int mHair;
	public int mBrows;
	public int mFacialHair;
	
	public int fHairColor;
	public int fSkinColor;
	public int fShirtColor;
	public int fPantsColor;
	public int fShoeColor;
	public int fJacketColor;
	public int fHair;
	public int fBrows;

	/// <summary>
	/// Defaults to male when no key has been saved.
	/// </summary>
	public string avatarGender;
	
	// Audio stuff
	
	public static AudioSource music;
	/// <summary>
	/// Whenever music stops outside game levels and the Prime scene, Update starts a random clip
	/// from this list.
	/// </summary>
	public AudioClip[] musicClips;

	/// <summary>
	/// Static because the ad listener is created in a field initializer, and C# only lets a field
	/// initializer reach static members.
	/// </summary>
	public static bool musicDisabled;
	/// <summary>
	/// True while ad audio is playing; it stops Update from restarting the music.
	/// </summary>
	public static bool muteMusic;
	
	
	public float gameAudioVolume;
	public bool sfxDisabled;
	public Toggle musicToggle;
	public Toggle sfxToggle;

	public Slider musicSlider;
	public Slider sfxSlider;

	public Text SteeringInputButtonText;
	public Text measuringUnitsText;
	public Text difficultyLevelText;
	public string difficultyLevelString;
	/// <summary>
	/// Always 0, 1 or 2; ChangeDifficultyLevel cycles it and OptionsScreenDisable saves it.
	/// </summary>
	public int difficultyLevel;
	public Toggle allowRec;
	public Toggle vibrationToggle;
	
	/// <summary>
	/// OnLevelWasLoaded decides whether to show this on each load, and only about one load in
	/// twenty can show it.
	/// </summary>
	public GameObject freeCurrencyGateway;
	
	public Text difficultyLevelPopup;
	
	
	/// <summary>
	/// The currency overlay, shown on menu scenes other than MainMenu, Prime and PhotoStudio.
	/// </summary>
	public GameObject gameManagerScreen;
	
	
	// Currency stuff
	
	public Canvas currencyScreen;
	public Canvas freeCurrencyScreen;
	
	public Canvas optionsScreen;
	public Canvas creditsScreen;
	
	
	private creditsScript Creditscript;

	public Button doubleCRButton;
	public GameObject doubleCRPurchaceButton;
	public Text hasDoubleCR;
	
	// NON Blocking confirm screen
	public bool confirmScreenActive;
	public Canvas confirmScreen;
	public Text confirmText;
	/// <summary>
	/// Name of a method on this object that Confirmed invokes through SendMessage, such as
	/// OnRateButtonClick.
	/// </summary>
	public string confirmAction;
	
	public Canvas vUCanvas;
	public Canvas DifficultyLevelsCanvas;
	public Canvas hintCanvas;
	public Text hintText;
	/// <summary>
	/// Index into loadingText. Awake sets it to Length, so the first NextHint shows the last entry.
	/// </summary>
	private int hintToDisplay;
	
	public Transform gmTr;
	
	public Transform motorcycleHolder;
	
	public Text fortyKCostText;
	public Text eightyKCostText;
	public Text threeHundrentKCostText;
	public Text sixFiftyHundrentKCostText;
	public Text doubleCashCostText;
	/// <summary>
	/// Holds the string built by CurrencyToString and CurrencyToStringNoText, which both return it.
	/// </summary>
	public string currencyReturn;

	public Button videoButton;
	public Button freebieButton;

	/// <summary>
	/// Static flag that Update checks every frame to show SingleConfirmScreen with
	/// SingleConfirmScreenText. This lets the static ad callback ask for a message without touching
	/// any UI object.
	/// </summary>
	static bool SingleConfirmScreenActive;
	public Canvas SingleConfirmScreen;
	public Text SingleConfirmScreenTxt;
	public static string SingleConfirmScreenText;

	/// <summary>
	/// The ad listener sets these, and Update acts on them in the main loop.
	/// </summary>
	static bool AdShown;
	static bool AdAvailablilityChanged;
	static bool GiveVideoReward;

	/// <summary>
	/// Awake resets this to 0. Whatever positive amount it holds when ShowRoom loads is paid once
	/// and then cleared.
	/// </summary>
	public int reimbursement;

	/// <summary>
	/// Restored from the Facebooked key; once it is set, CheckFreebieButtons keeps the Facebook
	/// button non-interactable.
	/// </summary>
	bool facebooked;
	public Button facebookButton;

	bool twittered;
	public Button twitterButton;

	public float accidentSeverity;

	/// <summary>
	/// The hint texts that NextHint and PreviousHint page through.
	/// </summary>
	public string[] loadingText;

	//Ad change listener
	private Heyzap.HZIncentivizedAd.AdDisplayListener listener = new Heyzap.HZIncentivizedAd.AdDisplayListener(delegate(string adState, string adTag)
	                                                                                                            {
		// Each state string is checked on its own. The delegate only touches static fields,
		// because it is built in a field initializer.
		if ( adState.Equals("show") ) 
		{ //When ad is shown
			
		}
		if ( adState.Equals("hide") ) 
		{ //When ad is dimissed
			System.GC.Collect();
			// AdShown makes Update grey out the video and freebie buttons. CheckAd then re-enables
			// the freebie button, and the video button once Fetch reports "available".
			AdShown = true;
			AdAvailablilityChanged = true;
			HZIncentivizedAd.Fetch();
		}
		
		if ( adState.Equals("click") ) 
		{ //When ad is clicked on
			
		}
		if ( adState.Equals("failed") ) 
		{ //When an ad fails to show
			// A failed show greys the buttons the same way a hide does, and queues the TV-signal
			// message for Update to display.
			AdShown = true;
			AdAvailablilityChanged = true;
			SingleConfirmScreenText = "Something seems to be wrong with the TV signal";
			SingleConfirmScreenActive = true;
			
		}
		if ( adState.Equals("available") ) 
		{ //When an ad is available to be shown
			AdAvailablilityChanged = true;
		}
		if ( adState.Equals("fetch_failed") ) 
		{ //When we fail to get an ad from the network
			
		}
		// Stops the track only if it is actually playing. muteMusic then keeps Update's auto-play
		// from restarting it while the ad's audio runs.
		if (adState.Equals("audio_starting") && !musicDisabled && music.isPlaying) 
		{ //When the audio of the ad content player starts. Game should mute any background music or sound effects it does.
			music.Stop();
			muteMusic = true;
		}
		if (adState.Equals("audio_finished") && !musicDisabled && !music.isPlaying) 
		{ //When the audio of the ad content player stops. Game should resume it's background sound.
			// Clearing muteMusic lets Update's auto-play logic work again.
			music.Play();
			muteMusic = false;
		}
		if (adState.Equals("incentivized_result_complete")) 
		{ //If this ad network supports rewarded ads and the user completes the ad, this callback will be fired.
			// Update pays 500 cash on the next frame and clears this flag, so each completion is
			// paid once.
			GiveVideoReward = true;
		}
		if (adState.Equals("incentivized_result_incomplete"))
		{ //If this ad network supports rewarded ads and the user does NOT complete the ad, you will get this callback instead (no reward for the user).
			GiveVideoReward = false;
			SingleConfirmScreenText = "You do need to watch the video to the end to get paid";
			SingleConfirmScreenActive = true;
		}
	});
	
	void Awake()
	{
		// Only the key's presence counts here; its stored value is never read.
		if (GamePlayerPrefs.HasKey("Facebooked"))
		{
			facebooked = true;
		}
		if (GamePlayerPrefs.HasKey("Twittered"))
		{
			twittered = true;
		}
		// The Everyplay icons start hidden. OnLevelWasLoaded shows them when showEveryplayIcons is
		// set and the device supports recording.
		rec.SetActive(false);
		everyplaySupported.SetActive(false);
	

		// Check to see if we're the "active" one
		if (Instance == null) {
		// Not the one, so assign it to instance
		Instance = this;
			
			// Keeps this object and its children alive through scene loads, so the popup canvases
			// and static state survive.
			DontDestroyOnLoad(gameObject);
		} else {
			// Otherwise let the clone delete itself
			Destroy (gameObject);
			// Returning here stops the duplicate from reloading prefs, rebuilding pools or
			// subscribing to events.
			return;
		}
		

		reimbursement = 0;
		// This is empty on a fresh install, so the check below runs only when some different
		// version string was saved earlier.
		string savedVersion = GamePlayerPrefs.GetString("VU", string.Empty);


		if (savedVersion != gameVersion && savedVersion != string.Empty)
		{
			for (int  i = 0; i < motorcycleList.Length; i++)
			{
				// Each prefab is instantiated and activated just long enough for its
				// motoStatsScript to run CheckMotoPartsForPossibleChanges, and is then destroyed.
				GameObject tempMot = Instantiate(motorcycleList[i].gameObject) as GameObject;
				tempMot.SetActive(true);
				motoStatsScript tempMotStats = tempMot.GetComponent<motoStatsScript>();

				tempMotStats.CheckMotoPartsForPossibleChanges();

				Destroy(tempMot);
			}
		}

		// Every popup starts hidden. The back key handler picks what to close from these enabled
		// flags.
		confirmScreen.enabled = false;
		currencyScreen.enabled = false;
		freeCurrencyScreen.enabled = false;
		SingleConfirmScreen.enabled = false;
		vUCanvas.enabled = false;
		DifficultyLevelsCanvas.enabled = false;
		HintsCanvasDisable();
		// Starts one past the last hint; see NextHint.
		hintToDisplay = loadingText.Length;

		optionsScreen.enabled = false;
		creditsScreen.enabled = false;
		Creditscript = creditsScreen.GetComponent<creditsScript>();


		// Read before any PlayAudioControlled call can change the source's volume or pitch.
		audioVolume = this.gameObject.GetComponent<AudioSource>().volume;
		audioPitch = this.gameObject.GetComponent<AudioSource>().pitch ;


		// Default text for the single confirm popup until another message replaces it.
		SingleConfirmScreenText = "Just a quick note from the management: You Rock.";

		// The label text itself is the steering setting that OptionsScreenDisable saves.
		SteeringInputButtonText.text = GamePlayerPrefs.GetString("SteeringControlType", "TILT");

		// A saved value of "Tilt" in mixed case is turned into upper case so that the "TILT"
		// comparison in ChangeSteeringType matches.
		if (SteeringInputButtonText.text == "Tilt")
		{
			SteeringInputButtonText.text = "TILT";
		}

		measuringUnitsText.text = GamePlayerPrefs.GetString("MeasuringUnits", "Km/h");

		// Needs an object named MusicContainer with an AudioSource in the scene where this first
		// wakes.
		music = GameObject.Find("MusicContainer").GetComponent<AudioSource>();
		music.volume = GamePlayerPrefs.GetFloat("MusicVolume", 0.3f);
		gameAudioVolume = GamePlayerPrefs.GetFloat("GameAudioVolume", 1f);
		// Flags are stored as 0/1 ints, and a missing key means the default shown.
		if (GamePlayerPrefs.GetInt("MusicDisabled", 0) == 1)
		{
			musicDisabled = true;
		}
		else
		{
			musicDisabled = false;
		}
		
		
		
		if (GamePlayerPrefs.GetInt("sfxDisabled", 0) == 1)
		{
			sfxDisabled = true;
		}
		else
		{
			sfxDisabled = false;
		}

		// canRecord defaults to 0, so recording stays off until the player turns it on in options.
		if (GamePlayerPrefs.GetInt("canRecord", 0) == 1)
		{
			allowEveryplayRecordings = true;
			allowRec.isOn = true;
		}
		else
		{
			allowEveryplayRecordings = false;
			allowRec.isOn = false;
		}

		// canVibrate defaults to 1, so vibration is on unless the player has turned it off.
		if (GamePlayerPrefs.GetInt("canVibrate", 1) == 1)
		{
			crashVibration = true;
		}
		else
		{
			crashVibration = false;
		}

		musicSlider.value = music.volume;
		sfxSlider.value = gameAudioVolume;

		
		// On first run the starting balance of 2500 is saved straight away, so HasKey succeeds on
		// every later launch.
		if (GamePlayerPrefs.HasKey("Currency")) 
		{ 
			currency = GamePlayerPrefs.GetInt("Currency", 0); 
		} 
		else 
		{ 
			currency = 2500; // Initial currency amount
			GamePlayerPrefs.SetInt("Currency", currency);
			GamePlayerPrefs.Save();
		}
		// Brings the double cash buttons and label into line with the DoubleCR key.
		DoubleCRCheck();

		// From here on, ad state changes reach the static listener defined above.
		HZIncentivizedAd.SetDisplayListener(listener); // Sets the ad display listener 

		// Check to see if the player deserves the freebies
	
		CheckFreebieButtons();
		
		// A missing key gives 0, which is TODDLER with hardcoreScoring off.
		difficultyLevel = GamePlayerPrefs.GetInt("DifficultyLevel", 0);
		CheckDifficultyLevel();

		
		// Create initial ambient objects pool
		
		CreateNPCs(initialNPCs);
		// Both pools are filled once here, with initialNPCs and initialParkedCars instances.
		CreateParkedCars(initialParkedCars);
		
		// Load Character creator vars

		mHairColor = GamePlayerPrefs.GetInt("mHairColor", 0);
		mSkinColor = GamePlayerPrefs.GetInt("mSkinColor", 0);
		mShirtColor = GamePlayerPrefs.GetInt("mShirtColor", 0);
		mPantsColor = GamePlayerPrefs.GetInt("mPantsColor", 0);
		mShoeColor = GamePlayerPrefs.GetInt("mShoeColor", 0);
		mJacketColor = GamePlayerPrefs.GetInt("mJacketColor", 0);
		mHair = GamePlayerPrefs.GetInt("mHair", 0);
		mBrows = GamePlayerPrefs.GetInt("mBrows", 0);
		mFacialHair = GamePlayerPrefs.GetInt("mFacialHair", 0);

		fHairColor = GamePlayerPrefs.GetInt("fHairColor", 0);
		fSkinColor = GamePlayerPrefs.GetInt("fSkinColor", 0);
		fShirtColor = GamePlayerPrefs.GetInt("fShirtColor", 0);
		fPantsColor = GamePlayerPrefs.GetInt("fPantsColor", 0);
		fShoeColor = GamePlayerPrefs.GetInt("fShoeColor", 0);
		fJacketColor = GamePlayerPrefs.GetInt("fJacketColor", 0);
		fHair = GamePlayerPrefs.GetInt("fHair", 0);
		fBrows = GamePlayerPrefs.GetInt("fBrows", 0);

		avatarGender = GamePlayerPrefs.GetString("avatarGender", "male");

		// Forcing framerate

		Application.targetFrameRate = 30;


		// OnDestroy removes these three handlers again.
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
		Everyplay.ReadyForRecording += ReadyForRecording;

		
		isRecording = false;
		isReadyToRecord = false;

		// These counters drive the rate prompt in OnLevelWasLoaded.
		timesPlayed = GamePlayerPrefs.GetInt("timesPlayed", 0);
		hasRated = GamePlayerPrefs.GetInt("hasRated", 0);
	}

	void ThumbnailReadyAtFilePath(string filePath)
	{
		thumbnailPath = filePath;
	}
	
	void RecordingStarted()
	{
		isRecording = true;
	}
	
	void RecordingStopped()
	{
		isRecording = false;
	}
	
	void ReadyForRecording(bool enabled)
	{
		isReadyToRecord = true;
	}


	void Start()
	{

		// Hidden until DONTShowDifficultyLevel shows it for one second.
		difficultyLevelPopup.enabled = false;

		// The PresetColor4R key marks that presets have been saved before; if it is missing, the
		// colors set on this component are written out as the starting presets.
		if (GamePlayerPrefs.HasKey("PresetColor4R"))
		{
			LoadPresetMotoColors();
		}
		else
		{
			SavePresetMotoColors();
		}
		// The debug labels stay hidden unless FPS is set.
		if (FPS)
		{
			FPSText.enabled = true;
			NPCsText.enabled = true;
			PCarsText.enabled = true;
			CarsText.enabled = true;
		}
		else
		{
			FPSText.enabled = false;
			NPCsText.enabled = false;
			PCarsText.enabled = false;
			CarsText.enabled = false;
		}

		gameManagerScreen.SetActive(false);
		
		// Sets the video and freebie buttons from current ad availability before any ad event
		// arrives.
		CheckAd();


		// The handlers are attached before SoomlaStore.Initialize, so the store's initialized and
		// refresh events reach them.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnSoomlaStoreInitialized += SoomlaStoreInitialized;
		StoreEvents.OnMarketItemsRefreshFinished += MarketItemsRefreshFinished;
		
		
		// When initialization finishes, SoomlaStoreInitialized starts the background billing
		// service.
		SoomlaStore.Initialize(new CafeRacerAssets());
		
		
		
	}
	
	
	
	void OnDestroy()
	{
		// Removes the Everyplay and store handlers attached in Awake and Start, and stops the
		// billing service.
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
		Everyplay.ReadyForRecording -= ReadyForRecording;

		
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnMarketRefund -= onMarketRefund;
		StoreEvents.OnSoomlaStoreInitialized -= SoomlaStoreInitialized;
		StoreEvents.OnMarketItemsRefreshFinished -= MarketItemsRefreshFinished;
		
		SoomlaStore.StopIabServiceInBg();
	}
	
	
	
	// IAB SERVICE BEGIN

	void SoomlaStoreInitialized()
	{
		// Started once the store is initialized; currencyScreenDisable stops it again.
		SoomlaStore.StartIabServiceInBg();
	}
	
	public void currencyScreenEnable()
	{
		// Does nothing while either currency screen is open, so the two screens never stack.
		if(!currencyScreen.enabled && !freeCurrencyScreen.enabled)
		{
			IABServiceStarted();
		}
	}
	
	public void IABServiceStarted()
	{
		// The store screen opens only after a successful item refresh, or at any time when
		// freePurchaces is set; otherwise a message explains why.
		if(canConnectToStore || freePurchaces)
		{
			currencyScreen.enabled = true;
		}
		else
		{
			SingleConfirmEnable("Store connection unavailable. \n Please try again later");
		}
		MenuClick();
	}
	
	// CURRENCY BEGIN
	
	
	
	public void currencyScreenDisable()
	{
		// Closing the store screen also stops the background billing service.
		currencyScreen.enabled = false;


		SoomlaStore.StopIabServiceInBg();
		MenuClick();
	}
	
	public void Give40kCR()
	{
		
		// Closes the store screen, credits the amount through CurrencyGive and queues a
		// confirmation for Update to show. Give80kCR, Give300kCR and Give650kCR differ only in the
		// amount and the text.
		currencyScreenDisable();
		CurrencyGive(40000);
		MenuClick();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "40.000 Cash have been added to your balance";
		
	}
	
	public void Give80kCR()
	{
		
		currencyScreenDisable();
		CurrencyGive(80000);
		MenuClick();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "80.000 Cash have been added to your balance";
		
	}
	
	public void Give300kCR()
	{
		
		currencyScreenDisable();
		CurrencyGive(300000);
		MenuClick();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "300.000 Cash have been added to your balance";
		
	}
	
	public void Give650kCR()
	{
		
		currencyScreenDisable();
		CurrencyGive(650000);
		MenuClick();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "650.000 Cash have been added to your balance";
		
	}
	
	public void ResetGame()
	{
		// Wipes every saved key, including currency, purchase flags and settings, then quits.
		GamePlayerPrefs.DeleteAll();
		Application.Quit();
	}
		
	// DOUBLE CR BEGIN
	
	public void DoubleCR()
	{
		// A real purchase only starts the store flow; the goods arrive later through
		// onMarketPurchase.
		if(!freePurchaces)
		{
		StoreInventory.BuyItem("double_cash_id");
		}
		else
		{
		DoubleCRPurchaced();
		}
	}
	
	public void Buy40KCash()
	{
		// Each cash pack follows the same pattern: a store purchase by product ID, or a direct
		// grant when freePurchaces is set.
		if(!freePurchaces)
		{
		StoreInventory.BuyItem("40k_cash_id");
		}
		else
		{
		Give40kCR();
		}
	}
	
	public void Buy80KCash()
	{
		if(!freePurchaces)
		{
		StoreInventory.BuyItem("80k_cash_id");
		}
		else
		{
		Give80kCR();
		}
	}
	
	public void Buy300KCash()
	{
		if(!freePurchaces)
		{
		StoreInventory.BuyItem("300k_cash_id");
		}
		else
		{
		Give300kCR();
		}
	}
	
	public void Buy650KCash()
	{
		if(!freePurchaces)
		{
		StoreInventory.BuyItem("650k_cash_id");
		}
		else
		{
		Give650kCR();
		}
	}
	
	
	
	void DoubleCRPurchaced()
	{
		currencyScreenDisable();
		// The DoubleCR key is the flag for owning the multiplier. DoubleCRCheck tests whether it
		// exists, and the ShowRoom check reads its value.
		GamePlayerPrefs.SetInt("DoubleCR", 1);
		doubleCRButton.enabled = false;
		MenuClick();
		
		
		DoubleCRCheck();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "2 x Cash Multiplier has been activated";
	}
	
	public void NoDoubleCR()
	{
		GamePlayerPrefs.DeleteKey("DoubleCR");
		// Also removes one store unit, so the next MarketItemsRefreshFinished finds no balance and
		// does not grant the multiplier again.
		StoreInventory.TakeItem(CafeRacerAssets.DOUBLE_CR.ID, 1);
		doubleCRButton.enabled = true;
		MenuClick();
		
		
		DoubleCRCheck();
		
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = "2 x Cash Multiplier has been disabled";
		
	}
	
	
	// IAB SERVICE END

	void MarketItemsRefreshFinished(List<MarketItem> marketItems)
	{        
		// Any completed refresh marks the store as reachable, even one that returns an empty list.
		canConnectToStore = true;
		foreach(MarketItem mi in marketItems)
		{
			string price = mi.MarketPriceAndCurrency;
			string id = mi.ProductId;
			
			// Each returned product's price string goes to the label for its ID; IDs not listed
			// here are ignored.
			if(id == "double_cash_id")
			{
				
				doubleCashCostText.text = price;
				
			}
			
			else if(id == "40k_cash_id")
			{
				
				fortyKCostText.text = price;
				
			}
			
			else if(id == "80k_cash_id")
			{
				
				eightyKCostText.text = price;
				
			}
			
			else if(id == "300k_cash_id")
			{
				
				threeHundrentKCostText.text = price;
				
			}
			
			else if(id == "650k_cash_id")
			{
				
				sixFiftyHundrentKCostText.text = price;
				
			}
			
			
			
		}
		
		// If the store still holds a double cash unit but the DoubleCR key is missing, the
		// multiplier is switched back on.
		if(StoreInventory.GetItemBalance("double_cash_id") > 0 && !GamePlayerPrefs.HasKey("DoubleCR"))
		{
			DoubleCRPurchaced();
		}
		
	}
	

	
	// ITEM PURCHASED
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) 
	{
		// Matches the purchased item against the five known assets and grants the one that fits;
		// any other item does nothing.
		if (pvi == CafeRacerAssets.DOUBLE_CR)
		{
			DoubleCRPurchaced();
		}
		else if (pvi == CafeRacerAssets.fortyKGood)
		{
			Give40kCR(); // Take the 1$ and give x amounts	
		}
		else if (pvi == CafeRacerAssets.eightyKGood)
		{
			Give80kCR(); // Take the 1$ and give x amounts	
		}
		else if (pvi == CafeRacerAssets.threeHunKGood)
		{
			Give300kCR(); // Take the 1$ and give x amounts	
		}
		else if (pvi == CafeRacerAssets.sixFiftyKGood)
		{
			Give650kCR(); // Take the 1$ and give x amounts	
		}
		
	}
	
	public void onMarketRefund(PurchasableVirtualItem pvi)
	{
		// Only a double cash refund is handled here; refunds of cash packs leave the balance as it
		// is.
		if (pvi == CafeRacerAssets.DOUBLE_CR)
		{
			StoreInventory.TakeItem(pvi.ID, 1);
			NoDoubleCR();

			

		}
	}
		
	
		
	public Sprite SendEveryplayThumbnail()
	{
		// Returns the assigned sprite field, not anything loaded from thumbnailPath.
		return everyplaySprite;
	}
		

		
	public void CreateNPCs(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			// The int overload of Random.Range leaves out the max, so every prefab index from 0 to
			// Length-1 can be picked.
			int npcPicker = Random.Range(0, NPCPrefabs.Length);
			npcs.Push(Instantiate(NPCPrefabs[npcPicker]) as GameObject);
			// Names use the loop index, so a second call starts again at npc_0 and repeats names.
			npcs.Peek().name = "npc_" + i;
			// Deactivates the whole root, so pooled objects stay hidden until something takes them
			// from the stack.
			npcs.Peek().transform.root.gameObject.SetActive(false);
		}
	}
	
	public void CreateParkedCars(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			int parkedCarPicker = Random.Range(0, ParkedCarPrefabs.Length);
			parkedCars.Push(Instantiate(ParkedCarPrefabs[parkedCarPicker]) as GameObject);
			parkedCars.Peek().name = "ParkedCar_" + i;
			parkedCars.Peek().transform.root.gameObject.SetActive(false);
		}
	}
	
	public IEnumerator DONTShowDifficultyLevel()
	{
		if (difficultyLevel == 2)
		{
			difficultyLevelPopup.text = "Extreme\nMode";
		}
		else
		{
			difficultyLevelPopup.text = "Difficulty:\nToddler";
		}
		
		// Runs as a coroutine, so the popup stays up for one second without blocking the caller.
		difficultyLevelPopup.enabled = true;
		yield return new WaitForSeconds(1f);
		difficultyLevelPopup.enabled = false;
	}
	
	void DoubleCRCheck()
	{
		// Having DoubleCR locks the buy button, shows the owned label and hides the purchase
		// button; not having it does the reverse.
		if (GamePlayerPrefs.HasKey("DoubleCR")) 
		{ 
			doubleCRButton.interactable = false;
			hasDoubleCR.enabled = true; 
			doubleCRPurchaceButton.SetActive(false);
		} 
		else
		{
			doubleCRButton.interactable = true;
			hasDoubleCR.enabled = false;
			doubleCRPurchaceButton.SetActive(true);
		}
		
	}
	
	public void OpenTrackSelection()
	{
		showRoomCanvas.SetActive(false);
		statsCanvas.SetActive(false);
		
		trackSelectorCanvas.SetActive(true);
	}
	
	IEnumerator CloseTrackSelection()
	{
		// Sets the track selector's modeTarget first, then waits 0.15 s before switching canvases
		// through OpenShowroomSelection.
		trackSelectScript.modeTarget = trackSelectScript.modeOff;
		yield return new WaitForSeconds(0.15f);
		OpenShowroomSelection();
	}
	
	public void OpenShowroomSelection()
	{
		showRoomCanvas.SetActive(true);
		statsCanvas.SetActive(true);
		
		trackSelectorCanvas.SetActive(false);
	}
	
	public void AlphaTestersRewarder(float AlphaDistance)
	{
		// Marks the welcome popup as seen and sets VU to AlphaTest. The next MainMenu load then
		// finds VU different from gameVersion and shows the update notes.
		GamePlayerPrefs.SetInt("FirstRunBackKeyPopUp", 1);
		GamePlayerPrefs.SetString("VU", "AlphaTest");
		// The given distance is written only when no distance has been recorded (0).
		if(GamePlayerPrefs.GetFloat("TotalDistance", 0) == 0)
		{
			GamePlayerPrefs.SetFloat("TotalDistance", AlphaDistance);
		}

		// A flat grant of 197500; the double cash flag set next takes effect on the next ShowRoom
		// load.
		CurrencyGive(197500);
		AlphaTesterDoubleCashEnabler = true;

	}
		
	void OnLevelWasLoaded(int loadedLevel)
	{
		// Runs on every scene load, for game levels and menus alike.
		System.GC.Collect();

		// Random.value lies in [0,1], so value*20 > 19 holds on about 5% of loads. Only then can
		// the gateway appear, and only if a social freebie or a video is still available and the
		// scene is not Hospital.
		if (Random.value * 20 > 19)
		{
			if (!facebooked || !twittered || Heyzap.HZIncentivizedAd.IsAvailable())
			{
				if(Application.loadedLevelName != "Hospital")
				{
					freeCurrencyGateway.SetActive(true);
				}
				else
				{
					freeCurrencyGateway.SetActive(false);
				}
			}
			else
			{
				freeCurrencyGateway.SetActive(false);
			}
		}
		else
		{
			freeCurrencyGateway.SetActive(false);
		}



		if (showEveryplayIcons)
		{
			// Recording icons appear only when showEveryplayIcons is set; they are never hidden
			// again here.
			if (Everyplay.IsRecordingSupported()) 
			{
				everyplaySupported.SetActive(true);
			}
			
			if (Everyplay.IsRecording()) 
			{
				rec.SetActive(true);
			}
		}

		
		
		// Every load restores normal time and unpaused audio, whatever state the previous scene
		// left.
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = gameVolume;
		// These build indices are the scenes treated as game levels. Each load of one sets
		// gameLevel and finds the Game GUI script that the back key needs.
		if (Application.loadedLevel == 15 || Application.loadedLevel == 3 || Application.loadedLevel == 6 || Application.loadedLevel == 7 || Application.loadedLevel == 11 || Application.loadedLevel == 12 || Application.loadedLevel == 14)
		{
			gameGUIScript = GameObject.Find("Game GUI").GetComponent<GameGUIScript>();
			gameLevel = true;


			PlayAudioControlled(catsEyesClip, 0f, 1000f);

			PlayAudioControlled(thump, 0f, 1000f);

			// Any recording still running or paused is stopped first, so each level starts with a
			// fresh recording.
			if (Everyplay.IsRecordingSupported() && allowEveryplayRecordings)
			{
				if (Everyplay.IsRecording() || Everyplay.IsPaused())
				{
					Everyplay.StopRecording();
				}

				// In FreeRide mode recording stays off after the stop above.
				if (gameMode != "FreeRide")
				{
					Everyplay.StartRecording();
				}
			}






		}
		else
		{
			gameLevel = false;
			
			
			if (Application.loadedLevelName == "MainMenu")
			{
				
				// MainMenu must contain a Text named Bundle ID, which shows gameVersion.
				Text bundleID = GameObject.Find("Bundle ID").GetComponent<Text>();
				bundleID.text = gameVersion;

				
				// First run shows the welcome popup and saves the current version, so the update
				// notes are skipped. Later runs show the notes once for each new version.
				if (!GamePlayerPrefs.HasKey("FirstRunBackKeyPopUp"))
				{
					GamePlayerPrefs.SetInt("FirstRunBackKeyPopUp", 1);
					GamePlayerPrefs.SetString("VU", gameVersion);
					
					SingleConfirmEnable("Welcome! \n \n Navigating is simple, just press the device's back key to either close PopUp windows or to go to the previous screen \n \n Tilt controls recalibrate on each run, so keep the device straight when you get on the bike");
				}

				else if (!GamePlayerPrefs.HasKey("VU") || GamePlayerPrefs.GetString("VU", string.Empty) != gameVersion)
				{
					// VU is saved right after, so the version is added to the notes text only once
					// per new version.
					vUText.text = gameVersion + "\n" + vUText.text;
					VUCanvasEnable();

					GamePlayerPrefs.SetString("VU", gameVersion);
				}
			}
			
			if (Application.loadedLevelName == "ShowRoom")
			{
				// Applies the alpha tester multiplier here, once, while DoubleCR is still 0.
				if (AlphaTesterDoubleCashEnabler && GamePlayerPrefs.GetInt("DoubleCR", 0) == 0)
				{
					DoubleCRPurchaced();
				}
				
				// Trackselect canvas
				trackSelectorCanvas = GameObject.Find("TrackSelection");
				// GameObject.Find only finds active objects, so all three references are taken
				// before the track canvas is deactivated.
				trackSelectScript = trackSelectorCanvas.GetComponent<trackSelect>();
				trackSelectorCanvas.SetActive(false);
				
				// showroom canvas
				showRoomCanvas = GameObject.Find("ShowRoomMenu");
				showRoomCanvas.SetActive(true);
				
				// stats canvas
				statsCanvas = GameObject.Find("StatsCanvas");
				statsCanvas.SetActive(true);

				// A positive reimbursement is paid once with "#,#" grouping, for example 12500
				// shown as 12,500, and then reset so it is not paid again.
				if (reimbursement > 0)
				{
					SingleConfirmEnable("Some of your previously purchaced customization parts have been deemed dangerous and removed. You have been reimbursed " + reimbursement.ToString("#,#") + " cash for the inconvenience");	
					CurrencyGive(reimbursement);
					reimbursement = 0;
				}
			}
			
			else if (Application.loadedLevelName == "Garage")
			{
				// CustomizerMenu is the component on the second child of CanvasSwitcher.
				CustomizerMenu = GameObject.Find("CanvasSwitcher").transform.GetChild(1).transform.gameObject.GetComponent<customizerMenuSelectScript>();
			}
		}
		
		// Rain is cleared as soon as a non-game scene loads.
		if (isRaining && !gameLevel)
		{
			isRaining = false;
		}
		
		// currency feedback on screen wide basis

		if (Application.loadedLevelName != "MainMenu" && Application.loadedLevelName != "Prime" && Application.loadedLevelName != "PhotoStudio" && !gameLevel)
			
		{
			// The overlay label is refreshed whenever the overlay is shown.
			gameManagerScreen.SetActive(true);
			currencyTextUpdate();
		}
		else
		{
			gameManagerScreen.SetActive(false);
		}
		
		// Music plays in menus when enabled. Entering a game level, or having music disabled,
		// fades out any track that is playing.
		if(!musicDisabled && !gameLevel)
		{
			if(!music.isPlaying)
			{
				music.Play();
			}
		}
		else
		{
			if(music.isPlaying)
			{
				StartCoroutine(MusicFade());
			}
		}

		if (Application.loadedLevelName == "Hospital")
		{
			// Each Hospital load counts as one play and is saved right away.
			timesPlayed++;
			GamePlayerPrefs.SetInt("timesPlayed", timesPlayed);
			AudioListener.pause = false;
		}
		else if (Application.loadedLevelName == "ShowRoom")
		{
			// The prompt fires when the count is exactly 10 or 50 on a ShowRoom load. Increasing
			// it at once, for example from 10 to 11, means each threshold asks only once.
			if (timesPlayed == 10 || timesPlayed == 50 )
			{
				if (hasRated == 0)
				{
					timesPlayed++;
					GamePlayerPrefs.SetInt("timesPlayed", timesPlayed);	
					DualConfirmScreenEnable("Would you like to rate us on Google Play? \n Good Karma may come your way", "OnRateButtonClick");
				}
			}
		}
	}

	IEnumerator MusicFade()
	{
		
		// Lowers volume by 0.05 every 0.1 s for 100 steps (10 s), then stops and restores the
		// saved volume. From 0.3 it reaches 0 after six steps, and AudioSource keeps volume at 0
		// from then on.
		int i = 100;
		while (i > 0)
		{
			music.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
			i--;
		}
		
		music.Stop();
		music.volume = GamePlayerPrefs.GetFloat("MusicVolume", 0.3f);
		
		yield break;
	}
	
	void currencyTextUpdate()
	{
		// Shows the bare number with no suffix; see CurrencyToStringNoText.
		currencyText.text = CurrencyToStringNoText(currency);
	}

	// Update is called once per frame
	void Update () 
	{
		
		// While options are open, the toggles and sliders act live; OptionsScreenDisable saves
		// them.
		if (optionsScreen.enabled)
		{
			if (musicToggle.isOn)
			{
				musicDisabled = false;
				music.volume = musicSlider.value;
				if (!music.isPlaying)
				{
					music.Play();
				}
			}
			else
			{
				musicDisabled = true;
				if (music.isPlaying)
				{
					music.Stop();
				}
			}
			
			if (sfxToggle.isOn)
			{
				sfxDisabled = false;
				gameAudioVolume = sfxSlider.value;
			}
			else
			{
				sfxDisabled = true;
			}
		}
		
		// Auto-play: outside game levels and Prime, a random clip starts whenever music stops,
		// unless music is disabled or an ad has muted it.
		if (muteMusic == false)
		{
			if (musicDisabled == false)
			{
				if (music.isPlaying == false)
				{
					if (Application.loadedLevelName != "Prime")
					{
						if (!gameLevel)
						{
							music.clip = musicClips[Random.Range(0, musicClips.Length)];
							music.Play();
						}
					}
				}
			}
		}
		
		if (FPS)
		{
			// capture deltaTime to based on time per frame
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
			// Smoothing moves the estimate 10% toward each new frame time. For example, going from
			// 0.033 toward 0.05 gives 0.0347, which the label shows as 28.
			float framesPerSecond = 1.0f / deltaTime;
			FPSText.text = "(" + Mathf.FloorToInt(framesPerSecond) + ")";
			NPCsText.text = "NPCs: " + Npcs.Count;
			PCarsText.text = "PCars: " + ParkedCars.Count;
			// Car count is shown only in game levels, and only when a HighwayPathManager instance
			// exists.
			if(gameLevel && HighwayPathManager.Instance != null)
			{
				CarsText.text = "Cars: " + HighwayPathManager.Instance.Cars.Count;
			}
			else
			{
				CarsText.text = string.Empty;
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)) 
		{ // if android back button is pressed
			
			// Each back key press closes only the topmost popup, in this fixed order; scene
			// navigation runs only when no popup is open.
			if (SingleConfirmScreenActive)
			{
				SingleConfirmDisable();
			}
			else if (vUCanvas.enabled)
			{
				VUCanvasDisable();
			}
			else if (hintCanvas.enabled)
			{
				HintsCanvasDisable();
			}
			else if (DifficultyLevelsCanvas.enabled)
			{
				DifficultyLevelsCanvasDisable();
			}
			else if (confirmScreen.enabled)
			{
				DualConfirmScreenDisable();
			}
			else if (currencyScreen.enabled)
			{
				currencyScreenDisable();
			}
			else if (freeCurrencyScreen.enabled)
			{
				FreeCurrencyScreenDisable();
			}
			else if (optionsScreen.enabled)
			{
				OptionsScreenDisable();
			}
			else if (creditsScreen.enabled)
			{
				CreditsScreenDisable();
			}
			else if (gameLevel)
			{
				// In a level the back key toggles between pausing and resuming.
				if(gameGUIScript.pauseMenu.enabled == true)
				{
					gameGUIScript.ReturnPress();
				}
				else
				{
					gameGUIScript.PausePress();
				}
				
				
			}

			else if (Application.loadedLevelName == "MainMenu")
			{
				// StartMenu is looked up on every press. The first press opens the quit menu, and
				// a press while it is open quits.
				GameObject startMenu = GameObject.Find("StartMenu");
				if (startMenu != null)
				{
					MenuScript = startMenu.GetComponent<menuscript>();
					if(MenuScript.quitMenu.enabled == false)
					{
						MenuScript.ExitPress();
					}
					else
					{
						MenuScript.ExitGame();
					}
					
				}
				
				
				
			}
			else if (Application.loadedLevelName == "ShowRoom")
			{
				
				// In the track selector, a selected mode is stepped back first; otherwise the
				// selector closes, and from the showroom the back key goes to MainMenu.
				if (trackSelectorCanvas.activeSelf)
				{
					if (trackSelectScript.modeSelected == true)
					{
						trackSelectScript.ModeSelect();
					}
					else
					{
						StartCoroutine(CloseTrackSelection());
					}
				}
				else if (showRoomCanvas.activeSelf)
				{
					MainMenu();
				}
			}
			else if (Application.loadedLevelName == "Garage")
			{
				
				// In the customizer's main menu, or while tuning, the back key leaves for
				// ShowRoom; in a sub-menu it goes back to the customizer's main view.
				if (garageTuning)
				{
					StartCoroutine(WaitAndLoad("ShowRoom"));
				}
				
				else if (CustomizerMenu.mainMenu)
				{
					StartCoroutine(WaitAndLoad("ShowRoom"));
				}
				else
					
				{
					CustomizerMenu.MainCustomizerSelect();
				}
			}
			else if (Application.loadedLevelName == "PhotoStudio" || Application.loadedLevelName == "AvatarConfiguration" || Application.loadedLevelName == "Hospital")
			{
				MainMenu();
			}
			else
			{
				// Any other scene goes back to ShowRoom after the fade.
				StartCoroutine(WaitAndLoad("ShowRoom"));
			}
		}
		
		// CheckAd runs before the AdShown block, so in the frame where AdShown is handled both
		// buttons end up greyed.
		if(AdAvailablilityChanged)
		{
			CheckAd();
		}
		
		// Set by the hide and failed ad events.
		if(AdShown)
		{
			AdShown = false;
			videoButton.interactable = false;
			freebieButton.interactable = false;
		}
		
		// Cleared before paying, so each completed video pays once.
		if(GiveVideoReward)
		{
			GiveVideoReward = false;
			CurrencyGive(500);
			SingleConfirmEnable("500 Cash have been added to your balance");
		}
		
		// The popup's visibility is worked out from the static flag every frame, so setting
		// SingleConfirmScreenActive anywhere is enough to show or hide it.
		if(SingleConfirmScreenActive)
		{
			SingleConfirmScreen.enabled = true;
			SingleConfirmScreenTxt.text = SingleConfirmScreenText;
		}
		else
		{
			SingleConfirmScreen.enabled = false;
		}
		
	}
	
	
	public void EVStart()
	{
		Everyplay.StartRecording();
	}
	
	public void EVStop()
	{
		// Opens the sharing dialog as soon as recording is stopped.
		Everyplay.StopRecording();
		Everyplay.ShowSharingModal();
	}
	
	public void OptionsScreenEnable()
	{
		
		// On devices without recording support the record toggle is locked off.
		if (Everyplay.IsRecordingSupported()) 
		{
			allowRec.interactable = true;
			if (allowEveryplayRecordings)
			{
				allowRec.isOn = true;
			}
			else
			{
				allowRec.isOn = false;
			}
		}
		else
		{
			allowRec.interactable = false;
			allowRec.isOn = false;
		}
		
		// The controls are set from current state before the screen opens, because Update applies
		// the controls live while it is open.
		musicToggle.isOn = !musicDisabled;
		musicSlider.value = music.volume;
		sfxToggle.isOn = !sfxDisabled;
		sfxSlider.value = gameAudioVolume;
		vibrationToggle.isOn = crashVibration;
		
		optionsScreen.enabled = true;
	}
	
	public void ChangeDifficultyLevel()
	{
		// Cycles 0, 1, 2, 0; it is saved only when OptionsScreenDisable runs.
		difficultyLevel++;
		if (difficultyLevel > 2)
		{
			difficultyLevel = 0;
		}
		
		CheckDifficultyLevel();
	}
	
	
	void CheckDifficultyLevel()
	{
		// Any value other than 0 or 1 is treated as EXTREME.
		if (difficultyLevel == 0)
		{
			difficultyLevelString = "TODDLER";
			hardcoreScoring = false;
		}
		else if (difficultyLevel == 1)
		{
			difficultyLevelString = "NORMAL";
			hardcoreScoring = true;
		}
		else
		{
			difficultyLevelString = "EXTREME";
			hardcoreScoring = true;
		}
		
		difficultyLevelText.text = difficultyLevelString;
	}
	
	public void ExplainDifficultyLevels()
	{
	}
	
	public void ChangeSteeringType()
	{
		// Cycles TILT, SLIDE, TOUCH, TILT; any other text becomes TILT.
		if (SteeringInputButtonText.text == "TILT")
		{
			SteeringInputButtonText.text = "SLIDE";
		}
		else if (SteeringInputButtonText.text == "SLIDE")
		{
			SteeringInputButtonText.text = "TOUCH";
		}
		else
		{
			SteeringInputButtonText.text = "TILT";
		}
	}
	
	public void ChangeUnitTrype()
	{
		// Anything other than Km/h switches to Km/h.
		if (measuringUnitsText.text == "Km/h")
		{
			measuringUnitsText.text = "Mph";
		}
		else
		{
			measuringUnitsText.text = "Km/h";
		}
	}
	
	public void OptionsScreenDisable()
	{
		optionsScreen.enabled = false;
		// Saves every option, including steering, units and difficulty read back from the labels,
		// then flushes with Save.
		GamePlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
		
		if (musicDisabled)
		{
			GamePlayerPrefs.SetInt("MusicDisabled", 1);
		}
		else
		{
			GamePlayerPrefs.SetInt("MusicDisabled", 0);
		}
		
		GamePlayerPrefs.SetFloat("GameAudioVolume", sfxSlider.value);
		
		if (sfxDisabled)
		{
			GamePlayerPrefs.SetInt("sfxDisabled", 1);
		}
		else
		{
			GamePlayerPrefs.SetInt("sfxDisabled", 0);
		}
		
		if (allowRec.isOn)
		{
			GamePlayerPrefs.SetInt("canRecord", 1);
			allowEveryplayRecordings = true;
		}
		else
		{
			GamePlayerPrefs.SetInt("canRecord", 0);
			allowEveryplayRecordings = false;
		}
		
		if (vibrationToggle.isOn)
		{
			GamePlayerPrefs.SetInt("canVibrate", 1);
			crashVibration = true;
		}
		else
		{
			GamePlayerPrefs.SetInt("canVibrate", 0);
			crashVibration = false;
		}
		
		GamePlayerPrefs.SetString("SteeringControlType", SteeringInputButtonText.text);
		GamePlayerPrefs.SetString("MeasuringUnits", measuringUnitsText.text);
		GamePlayerPrefs.SetInt("DifficultyLevel", difficultyLevel);
		
		GamePlayerPrefs.Save();
		
		
	}
	
	public void CreditsScreenEnable()
	{
		// The credits presentation starts and stops along with the canvas.
		creditsScreen.enabled = true;
		Creditscript.StartPresentation();
	}
	
	public void CreditsScreenDisable()
	{
		creditsScreen.enabled = false;
		Creditscript.StopPresentation();
	}
	
	public void DualConfirmScreenEnable (string confirmationText, string confirmationAction)
	{
		// A second call before the player answers replaces both the text and the pending action.
		confirmText.text = confirmationText;
		confirmScreen.enabled = true;
		confirmAction = confirmationAction;
	}
	
	public void Confirmed()
	{
		
		confirmScreen.enabled = false;
		// SendMessage calls the named method on every component of this GameObject, private ones
		// too, which is how the Confirm* methods below are reached; it logs an error if no method
		// matches.
		Instance.SendMessage(confirmAction);
		
		MenuClick();
	}
	
	public void DualConfirmScreenDisable ()
	{
		
		confirmScreen.enabled = false;
		MenuClick();
	}
	
	public void ConfirmExitGame()
	{
		Application.Quit();
	}
	
	void ConfirmUnlockDesertTrack()
	{
		// Needs trackSelectScript, which only a ShowRoom load caches.
		trackSelectScript.BuyDesertTrack();
	}
	
	void ConfirmUnlockCityTrack()
	{
		trackSelectScript.BuyCityTrack();
	}
	
	void ConfirmUnlockRainyTrack()
	{
		trackSelectScript.BuyRainyTrack();
	}
	
	void ConfirmBuyMotorcycle()
	{
		
		// Passes the confirmation to the motoSpawner object in the current scene.
		GameObject.Find("motoSpawner").SendMessage("BuyMotorcycle");
	}
	
	
	void ConfirmPaintMotorcycle()
	{
		
		GameObject.Find("motoSpawner").SendMessage("Confirm");
	}
	
	void ConfirmPaintAsMain() 
	{ 
		
		// These paint and preset confirmations are passed to the colorpickercontainer object in
		// the current scene.
		GameObject.Find("colorpickercontainer").SendMessage("SetTargetMainCol");
	}
	
	void ConfirmPaintAsSecondary() 
	{ 
		
		GameObject.Find("colorpickercontainer").SendMessage("SetTargetSecCol");
	}
	
	void ConfirmPaintAsDetail() 
	{ 
		
		GameObject.Find("colorpickercontainer").SendMessage("SetTargetDetCol");
	}
	
	void ConfirmPaintAsFrame() 
	{ 
		
		GameObject.Find("colorpickercontainer").SendMessage("SetTargetFrmCol");
	}

	void ConfirmSavePresetColor() 
	{ 
		
		GameObject.Find("colorpickercontainer").SendMessage("SaveSelectedPresetColor");
	}

	void ConfirmLoadPresetColor() 
	{ 
		
		GameObject.Find("colorpickercontainer").SendMessage("LoadSelectedPresetColor");

	}

	public void SavePresetMotoColors()
	{

		// Only RGB is saved; alpha is forced to 1 in memory instead.
		for (int i = 0; i < presetMotorcycleColor.Length; i++)
		{
			GamePlayerPrefs.SetFloat("PresetColor"+ i + "R",  presetMotorcycleColor[i].r);
			GamePlayerPrefs.SetFloat("PresetColor"+ i + "G",  presetMotorcycleColor[i].g);
			GamePlayerPrefs.SetFloat("PresetColor"+ i + "B",  presetMotorcycleColor[i].b);

			// Alpha is set to 1 on the in-memory array so the presets draw fully opaque.
			presetMotorcycleColor[i].a = 1f;
		}



	}

	public void LoadPresetMotoColors()
	{

		// A missing key loads as 0, so that channel reads as 0.
		for (int i = 0; i < presetMotorcycleColor.Length; i++)
		{
			presetMotorcycleColor[i].a = 1f;
			presetMotorcycleColor[i].r = GamePlayerPrefs.GetFloat("PresetColor"+ i + "R", 0);
			presetMotorcycleColor[i].g = GamePlayerPrefs.GetFloat("PresetColor"+ i + "G", 0);
			presetMotorcycleColor[i].b = GamePlayerPrefs.GetFloat("PresetColor"+ i + "B", 0);
		}
	}
	
	public void MainMenu()
	{
		// Unpauses before the fade, so the coroutine's WaitForSeconds can run.
		Time.timeScale = 1;
		AudioListener.pause = false;
		StartCoroutine(WaitAndLoad("MainMenu"));
	}
	
	IEnumerator WaitAndLoad(string level)
	{


		Debug.Log(level);

		// BeginFade returns the fade length, and the load waits that long. The scene must contain
		// FPSandFadeContainer with a fadeScript.
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1); // fade in
		yield return new WaitForSeconds(fadeTime);
		
		Application.LoadLevel(level);
	}
	
	void CheckFreebieButtons()
	{
		// Only disables the buttons; nothing in this method enables them again.
		if (facebooked)
		{
			facebookButton.interactable = false;
		}
		if (twittered)
		{
			twitterButton.interactable = false;
		}
	}
	
	void CheckAd()
	{
		// The freebie button is always enabled here, and the video button only when an
		// incentivized ad is ready.
		freebieButton.interactable = true;
		if(HZIncentivizedAd.IsAvailable())
		{
			videoButton.interactable = true;
		}
		else
		{
			videoButton.interactable = false;
		}
	}

	
	public string CurrencyToStringNoText(int amount)
	{
		// For example, 950 gives "950", 2500 gives "2,500" and 1250000 gives "1,250,000". The
		// group separator comes from the current culture.
		if (amount < 1000)
		{
			currencyReturn = amount + "";
		}
		else if (amount > 999 && amount < 1000000)
		{
			currencyReturn = amount.ToString("0,000");
		}
		else 
		{
			currencyReturn = amount.ToString("0,000,000");
		}
		
		return currencyReturn;
	}

	public string CurrencyToString(int amount)
	{
		// Same ranges as CurrencyToStringNoText, with " Cash" appended, for example "2,500 Cash".
		if (amount < 1000)
		{
			currencyReturn = amount + " Cash";
		}
		else if (amount > 999 && amount < 1000000)
		{
			currencyReturn = amount.ToString("0,000 Cash");
			
		}
		else 
		{
			currencyReturn = amount.ToString("0,000,000 Cash");
		}
		
		return currencyReturn;
	}
	
	
	public void PlayAudioControlled(AudioClip clip, float vol, float pit)
	{
		// Uses this object's single AudioSource through the audio shortcut, so any call cuts off
		// whatever was playing.
		audio.volume = vol;
		audio.pitch = pit;
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayCrashFull()
	{
		PlayAudio(thump);
	}
	
	public void PlayCrashSound()
	{
		// Skipped while the source is already playing; otherwise volume is random in [0,0.8] and
		// pitch in [0,0.6].
		if (!audio.isPlaying)
		{


				PlayAudioControlled(thump, 0.8f * Random.value, 0.6f * Random.value);

		}
	}
	
	public void PlayAudio(AudioClip clip)
	{
		// Puts back the volume and pitch captured in Awake, undoing any PlayAudioControlled
		// settings.
		audio.volume = audioVolume;
		audio.pitch = audioPitch;
		audio.clip = clip;
		
		
		audio.Play();
	}
	
	public void MenuClick()
	{
		PlayAudio(menuClick);
	}
	
	public void CurrencyGive(int amount)
	{
		// Adds the amount, saves it at once, plays a click except in Hospital, and refreshes the
		// overlay label.
		currency += amount;
		GamePlayerPrefs.SetInt("Currency", currency);
		GamePlayerPrefs.Save();
		if (Application.loadedLevelName != "Hospital")
		{
			PlayAudio(menuClick);
		}
		currencyTextUpdate();
	}
	
	public bool CurrencyTake(int amount)
	{
		// Refuses when the balance is short and leaves it unchanged. For example, with 2500,
		// taking 3000 returns false and taking 2500 returns true and leaves 0.
		if (currency < amount)
		{
			return false;
		}
		else
		{
			currency -= amount;
			GamePlayerPrefs.SetInt("Currency", currency);
			GamePlayerPrefs.Save();
			
			currencyTextUpdate();
			
			return true;
		}
	}
	
	public void SayCheese()
	{
		// Loads MotoPartsTest directly, without the fade that WaitAndLoad uses.
		Application.LoadLevel("MotoPartsTest");
	}
	
	public void FreeCurrencyScreenEnable()
	{
		// Like currencyScreenEnable, this won't open while either currency screen is showing.
		if(!currencyScreen.enabled && !freeCurrencyScreen.enabled)
		{
			freeCurrencyScreen.enabled = true;
			MenuClick();
		}
	}

	public void FreeCurrencyScreenDisable()
	{
		freeCurrencyScreen.enabled = false;
		MenuClick();
	}
	
	// NON Blocking Confirm Messages
	
	public void SingleConfirmEnable (string confirmTextString)
	{
		
		// Only sets the statics; Update shows the popup on the next frame.
		SingleConfirmScreenActive = true;
		SingleConfirmScreenText = confirmTextString;
	}
	
	public void SingleConfirmDisable()
	{
		SingleConfirmScreenActive = false;
		
		// In the Garage, both customizer canvases are asked to refresh CategoryText;
		// DontRequireReceiver avoids errors where no component handles it.
		if (Application.loadedLevelName == "Garage")
		{
			GameObject canvasswitcher = GameObject.Find("CanvasSwitcher");
			canvasswitcher.transform.GetChild(0).SendMessage("CategoryText", SendMessageOptions.DontRequireReceiver);
			canvasswitcher.transform.GetChild(1).SendMessage("CategoryText", SendMessageOptions.DontRequireReceiver);
		}
		
		MenuClick();
	}

	
	public void VUCanvasDisable()
	{
		vUCanvas.enabled = false;
		MenuClick();
	}

	public void VUCanvasEnable()
	{
		vUCanvas.enabled = true;
	}
	
	public void DifficultyLevelsCanvasDisable()
	{
		DifficultyLevelsCanvas.enabled = false;
	}

	public void DifficultyLevelsCanvasEnable()
	{
		DifficultyLevelsCanvas.enabled = true;
	}

	public void HintsCanvasEnable()
	{
		// Advances the hint before the canvas shows, so a different hint appears each time it
		// opens.
		NextHint();
		hintCanvas.enabled = true;
	}

	public void HintsCanvasDisable()
	{
		hintCanvas.enabled = false;
	}

	public void NextHint()
	{
		// Walks loadingText backwards and wraps from 0 to the last entry. With three hints,
		// starting at 3, it shows 2, 1, 0, 2 and so on.
		if (hintToDisplay > 0)
		{
			hintToDisplay--;
		}
		else
		{
			hintToDisplay = loadingText.Length - 1;
		}
		
		hintText.text = loadingText[hintToDisplay];
	}

	public void PreviousHint()
	{
		// Walks forwards and wraps from the last entry back to 0.
		if (hintToDisplay <(loadingText.Length  - 1))
		{
			hintToDisplay++;
		}
		else
		{
			hintToDisplay = 0;
		}
		
		hintText.text = loadingText[hintToDisplay];
	}
	
	/// <summary>
	/// Check if the specified package exists on this device (Adapt the logic to meet your needs).
	/// </summary>
	/// <returns><c>true</c> if is installed the specified package; otherwise, <c>false</c>.</returns>
	/// <param name="package">Package name.</param>
	private bool CheckPackageAppIsPresent(string package)
	{
		// Uses Android's PackageManager through JNI to list every installed package and compares
		// each name to the one given; these calls only work on Android.
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages",0);
		int NumPackages = installedPackages.Call<int>("size");
		for(int i =0; i < NumPackages; i++)
		{
			AndroidJavaObject packageInfo= installedPackages.Call<AndroidJavaObject>("get",i);
			string currentPackageName = packageInfo.Get<string>("packageName");
			if(currentPackageName.CompareTo(package)==0)
			{
				return true;
			}
		}
		return false;
	}

	public void Facebook()
	{
		// Opens the page in the installed app if there is one, otherwise in the browser.
		if(CheckPackageAppIsPresent("com.facebook.katana"))
		{
			Application.OpenURL("fb://page/000000000000000");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/examplegamepage");
		}
		
		MenuClick();
		// The flag and key are set as soon as the link opens, and CheckFreebieButtons then
		// disables the button so it can't be claimed twice.
		facebooked = true;
		GamePlayerPrefs.SetInt ("Facebooked", 1);
		CheckFreebieButtons();
		StartCoroutine (WaitAndGive1KCurrency("Thank you for liking Cafe Racer! \n 1000 cash have been added to your balance."));
	}
	

	
	public void Twitter()
	{
		// Same flow as Facebook, using the Twitter package, flag and key.
		if(CheckPackageAppIsPresent("com.twitter.android"))
		{
			Application.OpenURL("twitter://user?user_id=000000000000000000");
		}
		else
		{
			Application.OpenURL("https://twitter.com/ExampleGamePage");
		}
		
		MenuClick();
		twittered = true;
		GamePlayerPrefs.SetInt ("Twittered", 1);
		CheckFreebieButtons();
		StartCoroutine (WaitAndGive1KCurrency("Thank you for following Cafe Racer! \n 1000 cash have been added to your balance."));
	}
	
	IEnumerator WaitAndGive1KCurrency(string rewardText)
	{
		// The 1000 cash and the thank-you popup come two seconds after the link opens.
		yield return new WaitForSeconds(2f);
		CurrencyGive(1000);
		
		SingleConfirmEnable(rewardText);
	}
	
	public void WatchVideo()
	{
		MenuClick();
		// Only starts the ad; any reward arrives later through the incentivized_result_complete
		// event.
		if(Heyzap.HZIncentivizedAd.IsAvailable()) 
		{
			Heyzap.HZIncentivizedAd.Show();
		}
	}
	
	public void LetsCheckOurMediation()
	{
		// Opens the Heyzap mediation test suite.
		HeyzapAds.ShowMediationTestSuite();
	}
	
	public void OnRateButtonClick()
	{
		// Reached through Confirmed when the rate prompt is accepted; saving hasRated as 1 stops
		// the prompt from appearing again.
		Application.OpenURL("market://details?id=com.DranoNix.CafeRacer");
		hasRated = 1;
		GamePlayerPrefs.SetInt("hasRated", 1);
	}
}
