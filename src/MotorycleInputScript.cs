/*
 * Drives the player's motorcycle. It reads steering from the accelerometer, an on-screen slider or
 * touch buttons, and works out speed from throttle, brake and inertia. It then moves, steers,
 * leans and pitches the bike, the rider camera and the hands model. UI buttons call the public
 * press and release methods, which only set flags. FixedUpdate turns those flags into speed,
 * wheelie angle, gear, revs, engine audio and score through engineControl and EngineSound, and
 * Update applies the results to transforms. Trigger contacts award overtake and parking points or
 * lead to ohNoWeCrashed, which either ends the run and saves stats or plays a dummy crash and
 * respawns.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class MotorycleInputScript : MonoBehaviour {

	/// <summary>
	/// When set, the next unpaused Update calls ohNoWeCrashed once and clears the flag.
	/// </summary>
	public bool instaCrash;
	/// <summary>
	/// Set true in Start when part slot 3 of the bike's stats is non-zero.
	/// </summary>
	public bool aftermarketExhaust;
	
	bool hardcoreScoring;
	/// <summary>
	/// 0, 1 or higher; chooses the multipliers in Start, and decides whether high-speed and wheelie
	/// times keep the best single session (below 2) or add up all sessions (2 and above).
	/// </summary>
	int difficultyLevel;
	
	/// <summary>
	/// Ratio from engine pitch to intake pitch, set in Start to one tenth of the stats' intake
	/// pitch.
	/// </summary>
	public float intakePitchRegulator;

	/// <summary>
	/// Scales the per-step speed and wheelie points that FixedUpdate adds to score.
	/// </summary>
	float difficultyScoreMultiplier = 1f;
	float initialIntakeVolume;
	
	/// <summary>
	/// Bound on the sideways camera offset while in a wheelie.
	/// </summary>
	float headTilt = 0.3f;

	/// <summary>
	/// While true, touching a car does not crash the bike; it is held on through the dummy crash
	/// and the respawn blink.
	/// </summary>
	public bool GodMode;

	public bool paused;
	
	/// <summary>
	/// Instance ID of the last road-stud collider touched, so the same collider gives only one bump
	/// in a row.
	/// </summary>
	int catsEyesID;
	/// <summary>
	/// Upward nudge of 0.05 to 0.1 units, applied in the next Update's move and then zeroed.
	/// </summary>
	float catsEyesBumpUp;
	float catsEyesBumpToTilt;
	/// <summary>
	/// Counts frames of the stud jolt: 1 starts a new jolt, 0 means no jolt is active.
	/// </summary>
	int catsEyesTiltFrame;
	float catsEyesTilt;
	/// <summary>
	/// Scale of the stud yaw jolt; Start cuts 50 to 15 on difficulty 0 and to 35 on difficulty 1.
	/// </summary>
	float catMultiplier = 50f;

	bool demoVersion;

	public bool wheeliesUnlocked;
	public int maxGearForWheelie = 3;

	/// <summary>
	/// An active wheelie ends once its angle falls below this; Start derives it from acceleration,
	/// e.g. acceleration 7 gives 2 + 3 * 6 = 20 degrees.
	/// </summary>
	public float wheelieDropAngle;
	/// <summary>
	/// Degrees added to wheelieAngle per fixed step while throttle is held in a wheelie;
	/// acceleration 7 gives 0.1 + 4 * 0.04 = 0.26.
	/// </summary>
	public float wheelieLiftpercentage;
	public bool wheelie;
	/// <summary>
	/// Stays true from StartWheelie until the angle falls below 1 after the wheelie ends, so the
	/// landing sound plays exactly once.
	/// </summary>
	public bool wheelieToLand;
	public AudioClip wheelieLandingEffect;
	/// <summary>
	/// True for 0.5 s after a wheelie starts; during that time EngineSound eases the revs instead
	/// of setting them outright.
	/// </summary>
	public bool fullRevs;
	
	
	/// <summary>
	/// 1 during a wheelie and 0 otherwise; it multiplies the camera roll so the rider's head only
	/// rolls in a wheelie.
	/// </summary>
	public int wheelieTrigger;
	/// <summary>
	/// Front lift in degrees, kept at 0 or above by engineControl; going above 80 during a wheelie
	/// crashes the bike.
	/// </summary>
	public float wheelieAngle;
	/// <summary>
	/// Spin of the lifted front wheel; it starts at the road speed and then drifts randomly between
	/// about -2 and 2.
	/// </summary>
	public float wheelRotateSpeed;
	public int wheelRotateDirection = -1;

	/// <summary>
	/// Rider camera pitch, eased toward one third of wheelieAngle.
	/// </summary>
	public float riderAngle;
	/// <summary>
	/// riderAngle with negative values replaced by 0; it tilts the eyes down only when the rider
	/// leans back.
	/// </summary>
	float riderViewAngle;
	/// <summary>
	/// Intake loudness factor; it rises 0.08 per step toward 1 on throttle and falls 0.03 per step
	/// toward 0.6 off throttle.
	/// </summary>
	public float intakeVolume = 0.5f;
	

	/// <summary>
	/// Found by name and hidden in Start; EngineSound shows it only while a wheelie can be started.
	/// </summary>
	GameObject wheelieButton;

	public bool wheelieTiming;


	public Vector3 defaultAcceleration; //initial accelerometer inclination
	public Vector3 actualAcceleration; //actual accelerometer inclination
	Vector3 previousAcceleration; //in previously calculated frame accelerometer inclination

	float  limitedAccelerationX;
	
	/// <summary>
	/// Units per second; speed * 3.6 is compared with km/h thresholds and with topSpeed.
	/// </summary>
	public float speed; //motorcycle speed
	/// <summary>
	/// Yaw offset in degrees added to yRotation to aim the bike.
	/// </summary>
	public float targetY; //direction that motorcycle will turn
	/// <summary>
	/// Base heading that steering accumulates into; at standstill it is resynced to the real
	/// heading.
	/// </summary>
	public float yRotation;

	public float currentRevs;
	bool accelerating;
	bool braking;
	bool reversing;

	/// <summary>
	/// Cleared by the accelerator and by hitting an obstacle while reversing, and set again only
	/// when the brake is released at standstill, so reversing needs a fresh brake press after
	/// stopping.
	/// </summary>
	bool canReverse = true;
	
	/// <summary>
	/// Reversing steers the opposite way at half strength.
	/// </summary>
	float reversingAngleMultiplier=-0.5f;
	float reversingHeadBob=0.2f;
	
	/// <summary>
	/// True only for the engine step in which currentGear changed; EngineSound clears it at the
	/// start of every step.
	/// </summary>
	public bool gearChanged;
	public int gears = 6;
	public int currentGear = 1; //starting gear = 1

	/// <summary>
	/// Width of each gear in km/h, (topSpeed + 10) / gears; 220 km/h with 6 gears gives about 38.3.
	/// </summary>
	public float gearRange;
	public float gearAccelerationMultiplier=1f;
	
	public float sensitivity = 1f; //sensitivity multiplier
	public float leanMultiplier = 45f; //max amount of degrees a bike will lean
	public float steerMultiplier = 60f; //max amount of degrees a bike will turn
	public float topSpeed = 220f; //topspeed is max speed that the bikewill reach along speed * 3.6f kph
	public float acceleration = 1f;
	public float brakePower = 0.4f; //How well will bike brake
	public float inertia = 0.04f; //inertia is amount of speedloss when accelerator is released
	public float maxRevs = 10000f;//bike revs will increase from minRevs to 10000 in selected gear range
	public float minRevs = 1200f;//minRevs is revs at start of gear range
	public float score;
	public float highScore;

	bool canStopInParking = true;
	/// <summary>
	/// Latched by the first qualifying parking trigger and cleared on leaving a RoadPiece trigger,
	/// so each parking area pays once.
	/// </summary>
	public bool parkingTriggered;
	public int parkingScore;

	public float initialEnginePitch = 0.5f;
	
	GameObject activeTile;
	GameObject previousTile;
	GameObject bikeDummy;
	Transform bikeDummySteeringTransform;
	GameObject ragdollDummy;
	Rigidbody ragdollDummyRBChest;
	
	/// <summary>
	/// Distance for this run in thousands of units, from the per-frame position deltas.
	/// </summary>
	public float distanceRiden;
	public float totalDistance;
	/// <summary>
	/// Best distance read from prefs; TimeTrial keeps it under its own key.
	/// </summary>
	public float topDistance;
	public int newTopDistance;
	public float timeRiden;
	public float startTime;
	/// <summary>
	/// Best or summed seconds above 100 km/h, depending on difficulty; sessionRidenHigh holds the
	/// current stretch.
	/// </summary>
	public float timeRidenHigh;
	public float sessionRidenHigh;
	public float startTimeHigh;
	public bool startTimeHighRecording;
	public bool highSpeed;
	
	/// <summary>
	/// Best or summed wheelie seconds, depending on difficulty; sessionOnOneWHeel holds the current
	/// wheelie.
	/// </summary>
	public float timeOnOneWheel;
	public float sessionOnOneWHeel;
	public float WheelieStartTime;
	public bool startTimeWheelieRecording;

	/// <summary>
	/// In km/h: touching obstacles or leaving the height band below this stops the bike, while at
	/// or above it the bike crashes.
	/// </summary>
	public float obstacleCrashThreshold = 12f;
	
	
	string distanceRidenKey = "DistanceRiden";
	string totalDistanceKey = "TotalDistance";
	string topDistanceKey = "TopDistance";
	string newTopDistanceKey = "NewTopDistance";
	string timeRidenKey = "TimeRiden";
	string timeRidenHighKey = "TimeRidenHigh";
	string timeOnOneWheelKey = "WheelieTime";
	public float smooth = 1f; //smooth multiplier
	public float maxSteeringAngle = 12f;
	/// <summary>
	/// True only on the two City Madness tracks; it adds a lower bound of 0.4 to the height check
	/// in Update.
	/// </summary>
	public bool dontGoTooLow;
	
	public bool playerCrash;
	/// <summary>
	/// Speed of the car that was hit; crash forces use whichever of this and the bike's own speed
	/// is larger.
	/// </summary>
	public float otherCrashSpeed	;

	public bool humanFatality;

	/// <summary>
	/// Set when the bike sinks below height 0.3; the crash then throws the rider forward without
	/// upward force.
	/// </summary>
	public bool lowside;
	
	public Transform cameraTransform;
	Vector3 initialCameraPosition;
	Quaternion initialCameraRotation;
	Vector3 activeCameraPosition;
	
	Transform ridersEyesTransform;
	Vector3 ridersEyesInitialTransformPosition;
	Quaternion ridersEyesInitialTransformRotation;
	GameObject bikeCamera;
	Camera mainCamera;

	public Font f;

	public int overtakes;
	public int overtakeCombo;
	public float overtakePoints;
	public string overtakeString;
	public float difficultyOvertakeMultiplier = 1f;
	public AudioClip overtakeClip;
	/// <summary>
	/// Seconds without a new overtake before the combo is reset.
	/// </summary>
	public float comboTimeSinceLast = 4f;
	/// <summary>
	/// Name of the root of the last car overtaken, so the same car cannot count twice in a row.
	/// </summary>
	public string overtakenCar = string.Empty;
	string overtakesKey = "Overtakes";
	
	AudioClip ignition;
	
	public bool highWheelie;
	
	Vector3 lastposition;
	/// <summary>
	/// Blend-shape weight of the clutch hand, 60 (pulled) to 100 (released).
	/// </summary>
	public int visibleClutchPosition = 100;
	/// <summary>
	/// Per-frame change of the throttle and brake weights; the brake closes at twice this rate.
	/// </summary>
	int handsAnimationSpeed = 8;

	Transform motorcycleTransform;
	Vector3 motorcycleTransformPosition;

	//These two are used for lean calculations
	Transform motorcycleBodyTransform;
	public Transform steeringTransform;

	public Transform frontWheelTransform;
	Rigidbody motorcycleRigidbody;
	Transform wheeliePivot;

	Quaternion steeringOriginalRotation;
	Quaternion steeringTarget;
	Quaternion target;
	Quaternion bikeLeanTarget;
	
	public bool touchLeft;
	public bool touchRight;
	public float touchSliderValue;
	/// <summary>
	/// Change per fixed step; going from 0 to the 0.7 limit takes 50 steps.
	/// </summary>
	float touchSteeringMultiplier = 0.014f;
	/// <summary>
	/// Last side pressed, so the slider returns to centre from the right side after release.
	/// </summary>
	public string previousTouchDirection = string.Empty;

	GameGUIScript gui;
	GameObject moto;
	GameObject fade;
	GameObject gGUI;	
	public GameObject hands;
	SkinnedMeshRenderer handsMeshRenderer;

	public int visibleThrottlePosition;
	public int visibleBrakePosition;

	public bool clutchAnimInProgress;
	/// <summary>
	/// Set on a gear change; HandsAnimation then dips the throttle weight by 40 once.
	/// </summary>
	bool throttleFlick;
	
	GameObject ragdoll;
	Rigidbody ragdollRBChest;
	
	float dive = 0.5f; //constant that is used to simulate rider dive effect during braking, makes motorcycle to dive to ground front
	float lift = 0.5f; //constant that is used to simulate rider lift effect during full throttle, this lifts motorcycle a little
	Quaternion motoInitialDive;
	
	/// <summary>
	/// Text of the steering button; "TILT", "SLIDE" and "TOUCH" select the input source.
	/// </summary>
	public string steeringControlType;
	public float tiltSliderValue;
	
	AudioSource audioS;
	AudioSource gearboxS;
	AudioSource intake;
	
	/// <summary>
	/// True until EngineSound starts the engine and intake loops the first time.
	/// </summary>
	bool soundDisabled = true;
	
	motoStatsScript MotoStatsScript;
	
	public GameObject rain;
	Transform rainTransform;
	/// <summary>
	/// Base local z of the rain effect; Update pushes it forward by speed / 6.
	/// </summary>
	float rainZ;

	public bool isRaining;

	WeatherScript weatherScript;
	
	public GameObject shadow;
	
	public Light ambientLight;
	public Color ambientColor;
	public Color tunnelColor;
	public float ambientIntesity;
	public float targetIntensity;
	/// <summary>
	/// Light intensity the tunnel light eases toward.
	/// </summary>
	float tunnelIntensity = 0.5f;
	
	/// <summary>
	/// Target of the tunnel sound boost: 1 inside a tunnel, 0 outside; tunnelSound eases toward it.
	/// </summary>
	public float tunnelSoundGain;
	float tunnelSound;
	bool tunnelLightSettled = true;
	/// <summary>
	/// Child that is detached in Awake, then placed at the respawn point and enabled only during
	/// ResumeRun.
	/// </summary>
	GameObject respawnCarDestroyer;
	
	/// <summary>
	/// Caches parts by child index, so the hierarchy must keep the wheelie pivot at child 0 of the
	/// root, the body at child 0 of the pivot, the shadow at child 3 and the car destroyer at child
	/// 5.
	/// </summary>
	void Awake () {
		motorcycleTransform = transform;
		yRotation = motorcycleTransform.eulerAngles.y;
		wheeliePivot = motorcycleTransform.GetChild(0).transform; //wheelieArm is always 0 and body is always 0. do in AWAKE
		motorcycleBodyTransform = wheeliePivot.GetChild(0).transform;

		motorcycleRigidbody = GetComponent <Rigidbody>();
		
		shadow = motorcycleTransform.GetChild(3).transform.gameObject;
		
		if(gameManagerSingleton.Instance.gameLevel && Application.loadedLevelName != "ShowRoom")
		{
		// Unparenting keeps the destroyer where it is placed instead of following the bike.
		respawnCarDestroyer = motorcycleTransform.GetChild(5).gameObject ;
		respawnCarDestroyer.transform.parent = null;
		respawnCarDestroyer.SetActive(false);
		}
		// Kept so PlayDummyCrash can restore the intake level after a crash.
		initialIntakeVolume = intakeVolume;
		totalDistance = GamePlayerPrefs.GetFloat(totalDistanceKey, 0f);
	}

	/// <summary>
	/// Finds scene objects by name and tag, copies tuning from the bike's stats, and then derives
	/// the wheelie, gear and camera values that depend on that tuning, so those derivations must
	/// stay after the copies.
	/// </summary>
	void Start () {
		demoVersion = gameManagerSingleton.Instance.freePurchaces;
		
		gui = GameObject.Find("Game GUI").GetComponent<GameGUIScript>();
		
		if(gameManagerSingleton.Instance.trackName == "City Madness" || gameManagerSingleton.Instance.trackName =="City Madness two way")
		{
			dontGoTooLow = true;
		} else {
			dontGoTooLow = false;	
		}
		difficultyLevel = gameManagerSingleton.Instance.difficultyLevel;
		
		// Difficulty table: 0 gives multipliers of 1 and 1, 1 gives 1.5 and 1.5, and any higher
		// level gives 2 for overtakes and 2.7 for score.
		if(difficultyLevel == 0){
			difficultyOvertakeMultiplier = 1f;
			difficultyScoreMultiplier = 1f;
			catMultiplier = catMultiplier*0.3f;
			if(gameManagerSingleton.Instance.gameMode != "FreeRide")
				StartCoroutine(gui.ShowDifficultyLevel());
		} else if(difficultyLevel == 1){
			difficultyOvertakeMultiplier = 1.5f;
			difficultyScoreMultiplier = 1.5f;
			catMultiplier = catMultiplier*0.7f;
		}else{
			difficultyOvertakeMultiplier = 2f;
			difficultyScoreMultiplier = 2.7f;
			if(gameManagerSingleton.Instance.gameMode != "FreeRide")
				StartCoroutine(gui.ShowDifficultyLevel());
		}	
		hardcoreScoring  = gameManagerSingleton.Instance.hardcoreScoring;
		
		wheelieButton = GameObject.Find("Wheelie");
		if(wheelieButton != null){
			wheelieButton.SetActive(false);
		}
		
		isRaining = gameManagerSingleton.Instance.isRaining;
		ambientLight = GameObject.FindGameObjectWithTag("Sun").GetComponent<Light>();
		ambientColor = ambientLight.color;
		ambientIntesity = ambientLight.intensity;
		
		if(isRaining){
			weatherScript = ambientLight.transform.GetChild(0).GetComponent<WeatherScript>();
		} 	
		
		fade = GameObject.Find("FPSandFadeContainer");
		gGUI = GameObject.Find("DisableContainer");
		moto = GameObject.Find("motoSpawner");
		// The ragdoll is the body's first child; its chest rigidbody lies four levels down and
		// takes the crash force.
		ragdoll = motorcycleBodyTransform.GetChild(0).gameObject;
		ragdollRBChest = ragdoll.transform.GetChild(1).transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Rigidbody>();
		
		MotoStatsScript = moto.transform.GetChild(0).GetComponent <motoStatsScript>();
		if(MotoStatsScript.motoParts[3] != 0){
			aftermarketExhaust = true;	
		}
		topSpeed = MotoStatsScript.motoFinalTopSpeed;
		acceleration = MotoStatsScript.motoFinalAcceleration;
		brakePower = MotoStatsScript.motoFinalBrakePower;
		
		
		inertia = MotoStatsScript.motoInertia;
		sensitivity = MotoStatsScript.motoFinalSensitivity;
		maxRevs = MotoStatsScript.motoMaxRevs;
		minRevs = MotoStatsScript.motoMinRevs;
		gears = MotoStatsScript.motoGears;
		initialEnginePitch = MotoStatsScript.motoInitialEnginePitch;
		CheckHands();
		StartCoroutine(CloseHands());
		MotoStatsScript.CloseSideStand();
		
		// Lower acceleration gives a higher drop angle and a smaller lift per step; acceleration 3
		// gives 44 degrees and 0.1.
		wheelieDropAngle = 2f + (10f-acceleration)*6f;	
		wheelieLiftpercentage = 0.1f + (acceleration-3f)*0.04f;
		
		wheeliesUnlocked = MotoStatsScript.wheeliesUnlocked;
		// Baseline device tilt; TiltControl subtracts it, so the pose held at start counts as
		// straight.
		defaultAcceleration = new Vector3 (Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
		//initial rotation of the device taken here in orientation: Landscape Left
		previousAcceleration = defaultAcceleration;
		motorcycleTransformPosition = motorcycleTransform.position;
		lastposition = motorcycleTransformPosition;
		cameraTransform= motorcycleBodyTransform.GetChild(1).gameObject.transform;
		
		ridersEyesTransform = cameraTransform.GetChild(0).transform.GetChild(0).transform;
		ridersEyesInitialTransformPosition = ridersEyesTransform.localPosition;
		ridersEyesInitialTransformRotation = ridersEyesTransform.localRotation;
		mainCamera = ridersEyesTransform.GetComponent<Camera>();
		bikeCamera = ridersEyesTransform.GetChild(0).gameObject;
		
		initialCameraPosition = cameraTransform.localPosition;
		initialCameraRotation = cameraTransform.localRotation;
		// The handlebar is found by a fixed path below the body, and the front wheel is its child
		// 2.
		steeringTransform = motorcycleBodyTransform.GetChild(2).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0);
		frontWheelTransform = steeringTransform.GetChild(2);
		steeringOriginalRotation = steeringTransform.localRotation;
		gearRange = (topSpeed +10f) / gears;
		startTime = Time.time;
		
		// TimeTrial compares against its own stored best distance.
		if(gameManagerSingleton.Instance.gameMode == "TimeTrial"){
			topDistance = GamePlayerPrefs.GetFloat("TimeTrialTopDistance", 0f);
		} else {
			topDistance = GamePlayerPrefs.GetFloat(topDistanceKey, 0f);
		}
		

		
		audioS = GetComponent<AudioSource>();
		audioS.pitch = initialEnginePitch;
		audioS.clip = MotoStatsScript.motoSound;
		ignition = MotoStatsScript.motoStarter;
		
		gearboxS = motorcycleBodyTransform.GetChild(3).GetComponent <AudioSource>();
		gearboxS.clip = MotoStatsScript.motoSoundGearbox;
		
		intake = motorcycleBodyTransform.GetChild(5).GetComponent <AudioSource>();
		intakePitchRegulator = 0.1f * MotoStatsScript.intakePitch;
		intake.clip = MotoStatsScript.motoIntakeSound;
		
		System.GC.Collect();
		
		// The label text itself is used as the control mode.
		steeringControlType = gameManagerSingleton.Instance.SteeringInputButtonText.text;
		
		gearboxS.PlayOneShot(ignition);

		// The rain effect is the root's child 1; it is shown only when the level is raining.
		rain = transform.GetChild(1).gameObject;
		rainTransform = rain.transform;
		rainZ = rainTransform.localPosition.z;
		if(isRaining){
			rain.SetActive(true);	
		} else {
			rain.SetActive(false);
		}

		// The crash dummies are only built for modes that respawn; Endless ends the run on a
		// crash.
		if(gameManagerSingleton.Instance.gameMode != "Endless")
		{
			CreateBikeDummy();
		}

		

	}
	
	/// <summary>
	/// Clones the body as a physics-driven copy with its stats script off, hidden until a crash in
	/// TimeTrial or FreeRide, and builds a matching ragdoll clone.
	/// </summary>
	void CreateBikeDummy()
	{
		bikeDummy = Instantiate(motorcycleBodyTransform.gameObject) as GameObject;
		bikeDummy.transform.GetChild(2).transform.GetChild(0).GetComponent <motoStatsScript>().enabled = false;
		bikeDummy.AddComponent<Rigidbody>();
		bikeDummy.name = "BikeDummy";
		bikeDummySteeringTransform = bikeDummy.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0);
		bikeDummy.SetActive(false);
		StartCoroutine(CloseDummyStand());
		CreateRagdollDummy();
	}
	
	void CreateRagdollDummy()
	{
		ragdollDummy = Instantiate(ragdoll) as GameObject;
		ragdollDummyRBChest = ragdollDummy.transform.GetChild(1).transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Rigidbody>();
		ragdollDummy.SetActive(false);
	}
	
	/// <summary>
	/// Waits 0.2 s, then hides the side stand on the clone.
	/// </summary>
	IEnumerator CloseDummyStand()
	{
		yield return new WaitForSeconds(0.2f);
		bikeDummy.transform.GetChild(2).transform.GetChild(0).GetComponent <motoStatsScript>().sideStand.GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// Finds the hands model by tag and shows it; HandsAnimation calls this again if the hands are
	/// lost.
	/// </summary>
	void CheckHands () {
		hands = GameObject.FindGameObjectWithTag("hands");
		handsMeshRenderer = hands.GetComponent<SkinnedMeshRenderer>();
		handsMeshRenderer.enabled = true;
	}
	
	
	
	/// <summary>
	/// Does nothing while a wheelie is already active; otherwise it sets the lift to 60 degrees,
	/// pitches the rider back 30, seeds the wheel spin and starts the clutch and rev spike.
	/// </summary>
	public void StartWheelie(){
		if (wheelie == false){
			wheelie = true;
			wheelieAngle = 60f;
			riderAngle = -30f;
			wheelRotateSpeed = speed;
			wheelieToLand = true;
			StartCoroutine(ClutchTime());
			
		}
	}

	
	/// <summary>
	/// Ignored after a crash; pressing throttle cancels reversing and blocks it until the brake is
	/// released at standstill.
	/// </summary>
	public void AcceleratorPress () {
		if(!playerCrash)
		{
			accelerating = true;
			reversing = false;
			canReverse = false;

		}

	}
	
	public void AcceleratorRelease () {
		accelerating = false;
	}
	
	/// <summary>
	/// While moving, it sets braking; at or below zero speed with canReverse set, it starts
	/// reversing instead.
	/// </summary>
	public void BrakePress () {
		if(!playerCrash)
		{
			if(speed > 0 && braking == false){
			braking = true;
			} else if(speed <=0 && canReverse == true && reversing == false){
			reversing = true;
			}
		}
	}
	
	/// <summary>
	/// Re-enables reversing only if the bike has already stopped.
	/// </summary>
	public void BrakeRelease () {
		braking = false;
		reversing = false;
		if(speed <= 0){
			canReverse = true;	
		}
	}
	
	/// <summary>
	/// Handles tags one at a time and does nothing after a crash has begun.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if(!playerCrash)
		{
			string colliderTag = other.gameObject.tag;
			GameObject otherObject = other.gameObject;
			if(colliderTag == "car" & !GodMode){
				otherCrashSpeed = otherObject.GetComponent<carControlScript>().carCurrentSpeed;
				// A car overtaken just before the hit takes its overtake back.
				if(otherObject.name == overtakenCar)
				{
					overtakes--;
				}
				ohNoWeCrashed();
			} else if(colliderTag == "CatsEyes" ){
				int colliderID = other.GetInstanceID();
				// Each stud collider bumps only once in a row; the bump is 0.05 to 0.1, so the
				// sound volume is 0.5 to 1.
				if(catsEyesID != colliderID){
					catsEyesID = colliderID;
					catsEyesBumpUp = (0.5f + UnityEngine.Random.value*0.5f)*0.1f;
					catsEyesBumpToTilt = catsEyesBumpUp;
					catsEyesTiltFrame = 1;
					// Pitch is 0.5 plus the share of top speed: 0.5 at a standstill, 1.5 at top speed.
					gameManagerSingleton.Instance.PlayAudioControlled(gameManagerSingleton.Instance.catsEyesClip, catsEyesBumpUp*10f, 0.5f + speed*3.6f/topSpeed);
				}
			} else if(colliderTag == "WrongWayHose"){
				// Stores the object three parents up from the hose as the active tile before
				// crashing.
				activeTile = otherObject.transform.parent.transform.parent.transform.parent.gameObject;
				ohNoWeCrashed();
			} else if(colliderTag == "HumanBones"){
				// Freezes the bike's physics, tells the pedestrian it was killed, and pushes the
				// bone forward with 100 times the speed.
				motorcycleRigidbody.isKinematic = true;
				Debug.Log("crashed with "+colliderTag);
				otherObject.transform.GetComponentInParent<stupidUmanLOD>().SendMessage("Killed");
				otherObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * speed *100f);
				humanFatality = true;
				ohNoWeCrashed();
			} else if(colliderTag == "RandomizerActivator"){
				// Randomizer triggers run on both enter and exit.
				other.SendMessage("RandomizerRun");
				
			} else if(colliderTag == "CarMirrorFlipContainer" && other.transform.root.gameObject.name != overtakenCar && highSpeed){
				// Counts only at 100 km/h or more, and never twice in a row on the same car.
				overtakes ++;
				overtakenCar = other.transform.root.gameObject.name;
				overtakeCombo ++;
				
				// Points are the combo times 100, capped at 600 from combo 6, times the difficulty
				// factor, and doubled above 70 degrees of wheelie; combo 3 on difficulty 1 gives
				// 450, or 900 in a high wheelie.
				if(highWheelie){
					if(overtakeCombo<6){
					overtakePoints = overtakeCombo*200*difficultyOvertakeMultiplier;
            		} else{
            		overtakePoints = 1200*difficultyOvertakeMultiplier;
					}
            		StartCoroutine(ClearCombo());
            	} else {
            		if(overtakeCombo<6){
					overtakePoints = overtakeCombo*100*difficultyOvertakeMultiplier;
            		} else{
					overtakePoints = 600*difficultyOvertakeMultiplier;
            		}
            		StartCoroutine(ClearCombo());
            	}
            	overtakeString = "+ "+overtakePoints;
            	score += overtakePoints;
			} else if(colliderTag == "ParkingTrigger" && !parkingTriggered){
				// Pays only at 80 km/h or more, as km/h times 17 times the overtake factor; 100
				// km/h on difficulty 1 gives 2550.
				if(speed*3.6f >= 80f){
					parkingTriggered = true;
					parkingScore = Mathf.FloorToInt(speed*3.6f*17f*difficultyOvertakeMultiplier);
					score += parkingScore;
				}
				
			} else if(colliderTag == "Obstacle" || colliderTag == "ParkedCar"){
				// Slow contact stops the bike; when going forward it is also pushed back 0.2
				// units, and when reversing, reversing is blocked until the brake is released.
				if(speed*3.6f < obstacleCrashThreshold )
				{
					speed = 0;
						if(reversing){
							reversing = false;
							canReverse = false;
						} else {
							motorcycleTransform.Translate(0f,0f,-0.2f);
						}
					gameManagerSingleton.Instance.PlayCrashSound();
				} else {
					Debug.Log("Obstacle Crash");
					ohNoWeCrashed();
				}
			} else if(colliderTag == "Tunnel"){
				EnterTunnel();
			}
		}
		
		
	}
	
	/// <summary>
	/// Switches the light colour and sets a start intensity that TunnelLight eases toward 0.5: from
	/// 1.5 down in rain, from 0 up otherwise. Rain and thunder stop inside.
	/// </summary>
	void EnterTunnel(){
		ambientLight.color = tunnelColor;
		tunnelLightSettled = false;
		targetIntensity = tunnelIntensity;
		tunnelSoundGain = 1;
		if(isRaining){
			rain.SetActive(false);
			weatherScript.thunderActive=false;
			ambientLight.intensity = 1.5f;
		} else {
			ambientLight.intensity = 0;
		}
	}
	
	/// <summary>
	/// Lerp by deltaTime only approaches the target, and the settled flag is set only when the two
	/// values are exactly equal; until then Update calls this every frame.
	/// </summary>
	void TunnelLight(){
		ambientLight.intensity = Mathf.Lerp(ambientLight.intensity, targetIntensity, Time.deltaTime);
			if(ambientLight.intensity == targetIntensity){
				tunnelLightSettled = true;
			}
	}

	/// <summary>
	/// Restores the colour and eases from 0 to the weather's intensity in rain, or from 2 to the
	/// stored sun intensity otherwise.
	/// </summary>
	void ExitTunnel(){
		ambientLight.color = ambientColor;
		tunnelLightSettled = false;
		tunnelSoundGain = 0f;
		if(isRaining){
			rain.SetActive(true);
			weatherScript.thunderActive=true;
			ambientLight.intensity = 0;
			targetIntensity = weatherScript.initialIntensity;
		} else {
			ambientLight.intensity = 2f;
			targetIntensity = ambientIntesity;
		}
	}
	
	/// <summary>
	/// Leaving a RoadPiece ends the parking latch; leaving a Tunnel restores the light.
	/// </summary>
	void OnTriggerExit (Collider other) {
        string colliderTag = other.gameObject.tag;
		if(colliderTag == "RoadPiece"){
			parkingTriggered = false;
		} else if(colliderTag == "RandomizerActivator"){
			other.SendMessage("RandomizerRun");
				
		} else if(colliderTag == "Tunnel"){
			ExitTunnel();
		}
    }
	
	/// <summary>
	/// Snapshots the combo; if another overtake arrived during the wait, the combo differs and is
	/// left for that overtake's own timer.
	/// </summary>
	IEnumerator ClearCombo(){
		int oldCombo = overtakeCombo;
		yield return new WaitForSeconds(comboTimeSinceLast);
		if(overtakeCombo == oldCombo){
			overtakeCombo = 0;
		}
	}
	
	void FrontWheelRotate() { //speed of motorcycle wheels
	
		// The direction flips once the spin passes -2 or 2, so after decaying from the start speed
		// the wheel wobbles within roughly that band.
		if(wheelRotateSpeed<-2f && wheelRotateDirection==-1){
			wheelRotateDirection=1;
		} else if (wheelRotateSpeed>2f && wheelRotateDirection==1){
			wheelRotateDirection=-1;
		}

		// Steps are 0.3 times a random value above 3 and 0.04 times one below, so a fast wheel
		// slows sooner.
		if(wheelRotateSpeed>3f){
		wheelRotateSpeed += wheelRotateDirection*UnityEngine.Random.value * 0.3f;
		} else {
		wheelRotateSpeed += wheelRotateDirection*UnityEngine.Random.value * 0.04f;
		}
		
		
		// Turns by speed * 62.8 degrees per second, opposite in sign to the spin value.
		frontWheelTransform.Rotate(0f,0f, -wheelRotateSpeed * 31.4f * Time.deltaTime*2);
		
	}
	
	/// <summary>
	/// Blend shapes are 0 clutch, 1 brake and 2 throttle; weights are written only when they
	/// change.
	/// </summary>
	void HandsAnimation()
	{
		if(hands != null)
		{
		
		int previousTP =  visibleThrottlePosition;
		int previousBP = visibleBrakePosition;
		
		if(accelerating && visibleThrottlePosition < 100){
		visibleThrottlePosition += handsAnimationSpeed;
		} else if(!accelerating && visibleThrottlePosition > 0){
		visibleThrottlePosition -= handsAnimationSpeed;
		}
		
		// The brake lever closes only outside a wheelie, and it opens when not braking or when the
		// rider leans back.
		if(braking && visibleBrakePosition < 100 && !wheelie){
		visibleBrakePosition += handsAnimationSpeed*2;
		} else if(!braking || riderAngle>0f){
			if(visibleBrakePosition > 0){
			visibleBrakePosition -= handsAnimationSpeed;
			}
		} 
		
		// After a gear change the throttle hand dips by 40 once, but only if it is above 70.
		if(throttleFlick && visibleThrottlePosition > 70){
		visibleThrottlePosition -= 40;
		throttleFlick = false;
		}
		
		
		if(previousTP != visibleThrottlePosition){
		handsMeshRenderer.SetBlendShapeWeight(2, visibleThrottlePosition);
		}
		if(previousBP != visibleBrakePosition){
		handsMeshRenderer.SetBlendShapeWeight(1, visibleBrakePosition);
		}
		
		// Skipped while FullClutchAnim owns the clutch; otherwise the clutch is pulled toward 60
		// below 1 unit/s and released toward 100 when moving.
		if(!clutchAnimInProgress){
			
			if(speed < 1){
			
				if(visibleClutchPosition >=60){
				visibleClutchPosition-=5;
				handsMeshRenderer.SetBlendShapeWeight(0, visibleClutchPosition);
				}
			} else if(visibleClutchPosition <100) {
				visibleClutchPosition+=5;
				handsMeshRenderer.SetBlendShapeWeight(0, visibleClutchPosition);
			}
		}
		
		} else {
			CheckHands();	
		}
	}
	
	/// <summary>
	/// Pulls the clutch from 100 to 60 and lets it out to 90 in steps of 10, each 0.01 s apart;
	/// HandsAnimation then takes it back to 100 once the bike is moving.
	/// </summary>
	IEnumerator FullClutchAnim()
	{
		if(handsMeshRenderer)
		{
			clutchAnimInProgress = true;
			for(int an = 100;an>=60;an -=10){
				visibleClutchPosition = an;
				handsMeshRenderer.SetBlendShapeWeight(0, visibleClutchPosition);
				yield return new WaitForSeconds(0.01f);
			}
		
			for(int an = 60; an<100; an +=10){
				visibleClutchPosition = an;
				handsMeshRenderer.SetBlendShapeWeight(0, visibleClutchPosition);
				yield return new WaitForSeconds(0.01f);
			}
			clutchAnimInProgress = false;

		}
		yield return new WaitForSeconds(0.01f);
		
	}
	
	
	
	/// <summary>
	/// Opens the brake hand from 100 to 0 in 21 steps of 5.
	/// </summary>
	IEnumerator CloseHands(){
		if(hands == null){
			CheckHands();	
		}
		for (int an = 100;an>=0;an-=5){
			handsMeshRenderer.SetBlendShapeWeight(1, an);
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Adds the time since the previous frame to the current session while at or above 100 km/h;
	/// when speed drops, difficulty below 2 keeps only the longest session, and 2 and above adds it
	/// to the total.
	/// </summary>
	void HighSpeedAndWheelieCheck () {
		if(speed*3.6 >= 100f){
			highSpeed = true;
			if(!startTimeHighRecording){
				startTimeHighRecording = true;
				startTimeHigh = Time.time;
			}
			else {
				sessionRidenHigh += Time.time-startTimeHigh;
				startTimeHigh = Time.time;
			}
		}
		else if(highSpeed) {
			highSpeed = false;
			startTimeHighRecording = false;
			if(difficultyLevel<2){
				if(sessionRidenHigh > timeRidenHigh){
					timeRidenHigh = sessionRidenHigh;
				}
			}else{
				timeRidenHigh+= sessionRidenHigh;
			}
			sessionRidenHigh = 0f;
		}
		
		// The wheelie session ends only after the wheelie is over and the front is down below 1
		// degree.
		if (wheelie) {
			if(wheelieAngle > 70f){
				highWheelie = true;
			} else {
				highWheelie = false;				
			}
			if(!startTimeWheelieRecording){
				wheelieTiming = true;
				startTimeWheelieRecording = true;
				WheelieStartTime = Time.time;
			}
			else {
				sessionOnOneWHeel += Time.time-WheelieStartTime;
				WheelieStartTime = Time.time;
			}
		}
		else if(startTimeWheelieRecording && wheelieAngle < 1f) {
			wheelieTiming = false;
			startTimeWheelieRecording = false;
			if(difficultyLevel<2){
				if(sessionOnOneWHeel > timeOnOneWheel){
					timeOnOneWheel = sessionOnOneWHeel;
				}
			}else{
				timeOnOneWheel += sessionOnOneWHeel;
			}
			sessionOnOneWHeel = 0f;
		
		}		
	}
	
	/// <summary>
	/// Runs the frame in order: crash and tunnel upkeep, audio, distance and time, movement and
	/// height checks, input sampling, then pitch, steering, lean and camera.
	/// </summary>
	void Update () {
		if(!paused){
		if(instaCrash)
		{
			ohNoWeCrashed();
			instaCrash=false;
		}	
		motorcycleTransformPosition = motorcycleTransform.position;
		if(!tunnelLightSettled)
		{
			TunnelLight();
		}
		if(!playerCrash){
			if(tunnelSound!=tunnelSoundGain){
				tunnelSound = Mathf.Lerp(tunnelSound, tunnelSoundGain, Time.deltaTime*4f);
			}
			// Engine loudness falls from 1 at standstill to 0.3 at 160 km/h and above, plus up to
			// 0.3 in tunnels; 80 km/h outside gives 0.65.
			audioS.volume = 0.3f+0.7f*(1-Mathf.Clamp01(speed*3.6f/160f))+0.3f*tunnelSound;
			 HandsAnimation();
				
			 float moved = Vector3.Distance(motorcycleTransformPosition, lastposition);
			 distanceRiden += moved/1000;
			 lastposition = motorcycleTransformPosition;
			 timeRiden = Time.time - startTime;
			 
			 // Time trials end after 90 seconds; gameLevel is cleared in OutOfTime, so this fires
			 // once.
			 if(gameManagerSingleton.Instance.gameMode == "TimeTrial" && timeRiden >= 90 && gameManagerSingleton.Instance.gameLevel){
				OutOfTime();
			 }
				
				
			HighSpeedAndWheelieCheck();
				
			// Forward motion is speed per second times deltaTime, plus the one-frame stud bump.
			motorcycleTransform.Translate (0f,catsEyesBumpUp,speed * Time.deltaTime);
			catsEyesBumpUp = 0f;
			
			// && binds tighter than ||, so the bike is checked for rising above 0.6 everywhere,
			// and for sinking below 0.4 only on City Madness tracks.
			if(motorcycleTransformPosition.y > 0.6f || motorcycleTransformPosition.y < 0.4f && dontGoTooLow){
					
				if(	speed*3.6f < obstacleCrashThreshold ){
					speed = 0;
						if(reversing){
							reversing = false;
							canReverse = false;
						}
							motorcycleTransformPosition = new Vector3(
							motorcycleTransformPosition.x,
							0.5f,
							motorcycleTransformPosition.z
							);
						
					
				} else {
						if(dontGoTooLow){
					
						motorcycleTransform.position= new Vector3(
						motorcycleTransformPosition.x,
						0.75f,
						motorcycleTransformPosition.z
						);
						}
					Debug.Log	("we went too high Crash: " + motorcycleTransformPosition.y);
							ohNoWeCrashed();
				}
					
			} else if(motorcycleTransformPosition.y <0.3f){
				// Any track: below 0.3 the bike is put back at 0.5 and a lowside crash follows.
				Debug.Log("We went too low Crash" + motorcycleTransformPosition.y);
				lowside = true;
					
					motorcycleTransform.position = new Vector3(
						motorcycleTransformPosition.x,
						0.5f,
						motorcycleTransformPosition.z
						);
				ohNoWeCrashed();
			}
				
				
				
			// Samples steering input here so the pitch, steering and lean below use this frame's
			// value.
			TiltControl();
			
			//Wheelie and lean control
			if(wheelie){
				wheelieTrigger = 1;
			} else {
				wheelieTrigger=0;
				// Plays the landing sound once, pitched 0.5 at standstill up to 1 at top speed.
				if(wheelieToLand==true && wheelieAngle<1f){
					wheelieToLand=false;
					gameManagerSingleton.Instance.PlayAudioControlled(wheelieLandingEffect, 1f, 0.5f + speed*3.6f/topSpeed*0.5f);
				}
				
			}
			
			// The front wheel only spins while lifted, and its spin is reset on landing.
			if(wheelieAngle > 1){
				FrontWheelRotate();
			} else {
				wheelRotateSpeed =0;	
			}
			
			
			// The pitch block, including the wheelie pivot, runs only while a rider angle is
			// non-zero; StartWheelie sets riderAngle to -30 to start it.
			if(riderAngle !=0 ||riderViewAngle!=0){
			
			// The rider pitches one third as far as the bike: a 60 degree wheelie gives 20.
			float riderTargetAngle = wheelieAngle/3;
			
			if(wheelie){
			riderAngle = Mathf.Lerp(riderAngle, riderTargetAngle, Time.fixedDeltaTime*2);
			} else {
			riderAngle = Mathf.Lerp(riderAngle, riderTargetAngle, Time.fixedDeltaTime*6);
			}
			
			
			// WrapAngle turns a negative lift into its equivalent between 0 and 360 before
			// building the rotation.
			Quaternion quatWA = Quaternion.Euler(WrapAngle(-wheelieAngle), 0, 0);
			
			// Braking brings the front down three times faster.
			if(!braking){
					wheeliePivot.localRotation = Quaternion.Slerp(wheeliePivot.localRotation, quatWA, Time.fixedDeltaTime*smooth*2);
				} else {
					wheeliePivot.localRotation = Quaternion.Slerp(wheeliePivot.localRotation, quatWA, Time.fixedDeltaTime*smooth*6);
				}
			
			// Head roll follows tilt, clamped to ±12 degrees, and is zero outside a wheelie
			// because of wheelieTrigger.
			Quaternion quatRA = Quaternion.Euler(WrapAngle(riderAngle), 0, Mathf.Clamp(-(actualAcceleration.x * leanMultiplier*1.5f)*wheelieTrigger, -12,12));	
			
			cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, quatRA, Time.fixedDeltaTime*smooth*4);
			if(riderAngle <0f){
			riderViewAngle = 0f;
			} else {
			riderViewAngle = riderAngle;
			}
			
			// Eyes look down 20 degrees plus 1.5 times the rider's backward lean.
			Quaternion quatRVA = Quaternion.Euler(WrapAngle(20f+riderViewAngle*1.5f), ridersEyesTransform.localRotation.eulerAngles.y, ridersEyesTransform.localRotation.eulerAngles.z);
			ridersEyesTransform.localRotation = Quaternion.Slerp(ridersEyesTransform.localRotation, quatRVA, Time.fixedDeltaTime*4);
			}
				
			if(!reversing){
			if(speed < 3f){
					// Below 3 units/s, steering is scaled by speed / 3, so at 1.5 it is half
					// strength.
					targetY = actualAcceleration.x * steerMultiplier * sensitivity * Mathf.Clamp01(speed/3f);
				} else {
					//Thats a funny one: I wanted to make bike to be controllable only at lowspeeds but then what is the point of acceleration data then? and made it look like this!
					limitedAccelerationX = actualAcceleration.x;
					// On difficulty 1 and above, tilt is capped at ±0.7 times a factor that falls
					// with speed; at speed 75 it is ±0.35.
					float limiter = 1-Mathf.Clamp01(speed/150f);
					if(difficultyLevel>0){
					limitedAccelerationX = Mathf.Clamp(limitedAccelerationX, -0.7f*limiter, 0.7f*limiter);
					}
					if(wheelieAngle<0.05f){
						targetY = limitedAccelerationX * steerMultiplier * sensitivity;
					} else {
					targetY = limitedAccelerationX * steerMultiplier * sensitivity * 0.85f;
					}
				}
				
				
				
				
			
			// A new jolt picks a yaw within ±0.8 times catMultiplier times the bump and vibrates
			// for 20 to 79 ms; it is held for four frames and then cleared. With multiplier 50 and
			// bump 0.1 it reaches ±4 degrees.
			if(catsEyesTiltFrame >0){
			if(catsEyesTiltFrame == 1){
			catsEyesTilt = (-0.8f + UnityEngine.Random.value*1.6f)*catMultiplier*catsEyesBumpToTilt;
				Vibration.Vibrate((long)(20+ Mathf.FloorToInt(UnityEngine.Random.value*60)));
			}
			catsEyesBumpToTilt = 0f;
			catsEyesTiltFrame ++;
			if(catsEyesTiltFrame == 5){
			catsEyesTiltFrame = 0;	
			}
			} else {
				catsEyesTilt = 0f;
			}
			
			// Heading only eases toward the target above 1 unit/s.
			if(speed>1f){
				target = Quaternion.Euler (0, WrapAngle(yRotation + targetY + catsEyesTilt), 0);
				motorcycleTransform.rotation = Quaternion.Slerp (motorcycleTransform.rotation, target, Time.fixedDeltaTime * smooth *2);
				}
			} else {
						// Reversing ignores the speed limits and steers the opposite way at half
						// strength.
						targetY = actualAcceleration.x * steerMultiplier * sensitivity*reversingAngleMultiplier; //when reversing
						target = Quaternion.Euler (0, WrapAngle(yRotation + targetY + catsEyesTilt), 0);
						motorcycleTransform.rotation = Quaternion.Slerp (motorcycleTransform.rotation, target, Time.fixedDeltaTime * smooth * 2);
					}
				
				
			
			//otherwise targetY doesnt change and bike stays on the position even if player taps accelerator -> bike starts spinning to left ->  ...
			if(speed == 0){
			// At standstill the heading is resynced to the bike's real yaw; moving, it gains tilt
			// times sensitivity degrees per frame, e.g. 0.2 per frame at tilt 0.2.
			yRotation = motorcycleTransform.eulerAngles.y;
			} else {
			yRotation+= targetY/steerMultiplier;
			}			

			// Below 15 units/s lean scales up from 0; from 15 upward, outside a wheelie, it is 1 +
			// speed / 45, so speed 45 gives 2.
			float lean = 1f; //how much will the bike lean
			
			if(speed<15f){
				lean = speed/15f;
			} else if (!wheelie){
				lean += speed/45f;
				
			}
			
			
			// Lean angle is tilt times leanMultiplier times lean: tilt 0.2 at speed 45 gives 18
			// degrees.
			bikeLeanTarget = Quaternion.Euler(0, 0, -(actualAcceleration.x*leanMultiplier*lean));
			motorcycleBodyTransform.localRotation = Quaternion.Slerp(motorcycleBodyTransform.localRotation, bikeLeanTarget, Time.deltaTime * smooth);
			
			float finalSteeringAngle = 0f;
			float steeringAdjust = 1f;
			// 20 at standstill, 0 at speed 20 and -20 from speed 40, so the handlebar turns
			// against the tilt at speed.
			steeringAdjust = Mathf.Clamp(20f - speed, -20f, 20f);

			if(wheelie){
				// During a wheelie the bars turn with tilt and reach the ±12 degree limit at tilt
				// 0.1.
				finalSteeringAngle = Mathf.Clamp(maxSteeringAngle*actualAcceleration.x*10f, -maxSteeringAngle, maxSteeringAngle);
			steeringTarget = Quaternion.Euler(steeringTransform.localRotation.eulerAngles.x, finalSteeringAngle, steeringTransform.localRotation.eulerAngles.z);
			steeringTransform.localRotation = Quaternion.Slerp (steeringTransform.localRotation, steeringTarget, Time.deltaTime*4f);
			} else {
			finalSteeringAngle = steeringAdjust * actualAcceleration.x + catsEyesTilt/4f;
			steeringTarget = Quaternion.Euler(steeringTransform.localRotation.eulerAngles.x, finalSteeringAngle, steeringTransform.localRotation.eulerAngles.z);
			steeringTransform.localRotation = Quaternion.Slerp (steeringTransform.localRotation, steeringTarget, Time.deltaTime*8f);
			}

			
			
			if(!wheelie){
				if(!reversing){
				// The camera shifts sideways with tilt and moves lower and forward with the share
				// of top speed: at top speed it is 0.2 lower and 0.33 forward.
				activeCameraPosition = new Vector3(initialCameraPosition.x + 
					actualAcceleration.x/4f*Mathf.Clamp01(speed/5f), 
					initialCameraPosition.y-speed*3.6f/topSpeed/5,
					initialCameraPosition.z+speed*3.6f/topSpeed/3f);
				} else {
				// Reversing sways the head sideways between -0.1 and 0.1.
				activeCameraPosition = new Vector3(initialCameraPosition.x + (-reversingHeadBob/2+Mathf.PingPong(Time.time/3f, reversingHeadBob)), initialCameraPosition.y, initialCameraPosition.z);
				}
			} else {
				// In a wheelie the sideways shift is clamped to ±0.3, reached at tilt 0.05, and
				// the camera rises with speed.
				float actualX = actualAcceleration.x*6;
				if(actualX>headTilt){
					actualX = headTilt;	
				} else if (actualX<-headTilt){
					actualX = -headTilt;		
				}
				activeCameraPosition = new Vector3(
					initialCameraPosition.x + actualX*Mathf.Clamp01(speed/5f),
					initialCameraPosition.y+speed*3.6f/topSpeed/5,
					initialCameraPosition.z+speed*3.6f/topSpeed/10f);
			}
			

			cameraTransform.localPosition = Vector3.Slerp(cameraTransform.localPosition, activeCameraPosition, Time.deltaTime);	
			rainTransform.localPosition = new Vector3(rainTransform.localPosition.x,rainTransform.localPosition.y,rainZ+speed/6);
		} else if(!humanFatality) {
			
			// After a crash, except for one with a pedestrian, the handlebar flails toward random
			// angles within ±24 degrees.
			float finalSteeringAngle = maxSteeringAngle*2f*(-1f+UnityEngine.Random.value*2);
			steeringTarget = Quaternion.Euler(steeringTransform.localRotation.eulerAngles.x, finalSteeringAngle, steeringTransform.localRotation.eulerAngles.z);
			steeringTransform.localRotation = Quaternion.Slerp (steeringTransform.localRotation, steeringTarget, Time.deltaTime*4f);
			
		}
		}
	}

	/// <summary>
	/// Wraps only once, so -30 becomes 330 and 370 becomes 10; inputs from -360 to 720 end between
	/// 0 and 360.
	/// </summary>
	float WrapAngle(float angle){
		if(angle>360f){
			angle -= 360;
		} else if (angle <0){
			angle += 360;
		}
		
		return angle;
	}

	/// <summary>
	/// Score, touch steering and the engine run at the fixed rate, so their per-step amounts do not
	/// depend on frame rate.
	/// </summary>
	void FixedUpdate () {
		if(!playerCrash && !paused){
		
		// Bands add up: at 180 km/h (50 units/s) a step adds 1.25 + 0.625 + 0.42, about 2.29,
		// times the difficulty factor.
		if(speed*3.6f>50){
			score += (speed/40)*difficultyScoreMultiplier;
			if(speed*3.6f>100){
				score += (speed/80)*difficultyScoreMultiplier;
				if(speed*3.6f>160){
					score += (speed/120)*difficultyScoreMultiplier;
				}
			}	
		}
		
		if(wheelie){
			score += speed/70*difficultyScoreMultiplier;
		}

		if(steeringControlType == "TOUCH"){
			TouchDirectionControl();
		}
		engineControl ();
		}
		
	}
	
	/// <summary>
	/// TILT uses device tilt minus the baseline; SLIDE and TOUCH put the slider on x and keep the y
	/// tilt. Any other label leaves the input unchanged.
	/// </summary>
	void TiltControl(){
		
			if(steeringControlType == "TILT"){
				previousAcceleration = actualAcceleration;
				actualAcceleration = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
				actualAcceleration -= defaultAcceleration;
			} else if (steeringControlType == "SLIDE"){
				actualAcceleration = new Vector3(tiltSliderValue, Input.acceleration.y - defaultAcceleration.y, 0);
			} else if (steeringControlType == "TOUCH"){
				actualAcceleration = new Vector3(touchSliderValue, Input.acceleration.y - defaultAcceleration.y, 0);
			}
		}
		
		public void TouchLeftPress() {
			touchLeft = true;
			if (previousTouchDirection!="Left"){
			previousTouchDirection="Left";
			}
		}
		
		public void TouchRightPress() {
			touchRight = true;
			if (previousTouchDirection!="Right"){
			previousTouchDirection="Right";
			}
		}
		
		public void TouchLeftRelease() {
			touchLeft = false;
		}
		
		public void TouchRightRelease() {
			touchRight = false;
		}
		
		/// <summary>
		/// Left wins if both buttons are held. Pressing a side snaps an opposite value to 0, then
		/// steps toward ±0.7; on release it steps back to 0 from the last side pressed.
		/// </summary>
		public void TouchDirectionControl()
		{//if button pressed
			if(touchLeft) {
				if(touchSliderValue>0f){
					touchSliderValue = 0f;
				}
				touchSliderValue -= touchSteeringMultiplier;
				
				if(touchSliderValue<-0.7f){
					touchSliderValue = -0.7f;
				}
				
			} else if(touchRight) {
				if(touchSliderValue<0f){
					touchSliderValue = 0f;
				}
				touchSliderValue += touchSteeringMultiplier;
				if (touchSliderValue>0.7f){
					touchSliderValue = 0.7f;
				}
				
			} else if(touchSliderValue != 0f){ //dont do if not pressing anything and value = 0
				if(previousTouchDirection == "Left"){
					touchSliderValue+= touchSteeringMultiplier;
					if(touchSliderValue>0f){
					touchSliderValue=0f;
					}
				} else if(previousTouchDirection=="Right"){
					touchSliderValue-= touchSteeringMultiplier;
					if(touchSliderValue<0f){
					touchSliderValue=0f;
					}
				}
			} 			
			
		}
		
		//Is used to calculate all length of values that gasButton is pressed etc
		//it uses motorcycle velocity, engine revs, braking dive effect, throttle lift effect, wheelie state etc to calculate values that are passed to engine sound script to generate audio
		
		void engineControl () {
			
			// Throttle adds speed only up to top speed, with a gear bonus of 1.4, 1.25 and 1.1 in
			// gears 1 to 3.
			if(accelerating){
			lift = 1f;
			if (speed <= topSpeed/3.6f){
				if(currentGear==1){ //pretty funny but this way it looks better
					gearAccelerationMultiplier = 1.4f;
				} else if(currentGear==2){
					gearAccelerationMultiplier = 1.25f;
				} else if(currentGear==3){
					gearAccelerationMultiplier = 1.1f;
				}else{
					gearAccelerationMultiplier = 1f;	
				}
				if(!wheelie){
				// Gain shrinks as speed nears the top: acceleration 7 in gear 1 from standstill
				// gives 0.245 per step, and in gear 3 at half top speed about 0.068.
				speed += acceleration * 0.025f * gearAccelerationMultiplier*Mathf.Pow((1-(speed/(topSpeed/3.6f))), 1.5f);
				} else {
				// A wheelie with the brake held gets neither speed nor lift.
				if(!braking){
				speed += acceleration * 0.015f * gearAccelerationMultiplier*Mathf.Pow((1-(speed/(topSpeed/3.6f))), 1.5f); //much less acceleration during wheelie
				wheelieAngle += wheelieLiftpercentage;
					
				
					// Below half of top speed the front rises an extra 0.05 per step.
					if(speed*3.6f < topSpeed/2){
					wheelieAngle +=0.05f;
					}
					
				}
				}
			}
				
				
			} else if(speed>inertia) { //if bike is moving and gaspedal is not pushed, bike wants to stop -> decrease this speed by inertia
				// Coasting only subtracts while speed exceeds inertia, so it never pushes speed
				// below zero.
				speed -= inertia;
			}
			
			
			// Unless throttle and wheelie are both on, the wheelie angle drops by 1 per step, and
			// by 1.4 below two thirds of top speed.
			if(accelerating == false || wheelie == false){
			lift = 0f;
			if (wheelieAngle > 0f){
			
				wheelieAngle --;
				
				if(speed*3.6f < topSpeed/1.5f){
				wheelieAngle -= 0.4f;
				}
				
				}
				
			}	
			
			// In a wheelie, braking drops the lift 3 per step, sheds a fifth of brake power, and
			// 0.2 s later snaps the lift to 1 if still braking; otherwise full braking applies
			// above a third of top speed and 1/1.7 of it below.
			if(braking == true ){
				if(wheelieAngle > 0){
					wheelieAngle -= 3f;
					StartCoroutine(DropWheelieIfStillBraking());
					speed -= brakePower/5; //still falling to back wheel
				} else if (speed*3.6f >= topSpeed/3){
					speed -= brakePower;
					dive = 1f;

				} else if (speed >= 1){
					speed -= brakePower/1.7f;
					dive = 1.1f;
				} 
				
				// Speeds at or below 1 snap to a stop, which lets BrakePress start reversing.
				if (speed <= 1){
					speed = 0;
					dive = 0f;
				}	
				} else if (braking == false){
					dive = 0f;
				}
			
			// Negative speed left over from reversing fades to zero.
			if(speed<0f && reversing==false){
				speed = Mathf.Lerp(speed, 0f, Time.deltaTime*2);
			}
			
			// Holding the brake at standstill is the reversing state, which eases speed toward -1
			// unit/s (3.6 km/h backwards).
			if(braking == false && accelerating == false && reversing == true){
				speed = Mathf.Lerp(speed, -1f, Time.deltaTime);
			}
			
			
			// Over 80 degrees crashes; below the drop angle the wheelie ends and the decay above
			// lowers the front.
			if	(wheelie){
					if(wheelieAngle > 80f){
						ohNoWeCrashed();
					} else if(wheelieAngle < wheelieDropAngle){
					wheelie = false;
					}
			}
			
			if(wheelieAngle <0){
			wheelieAngle = 0f;
			}
			
			// Gear and revs are worked out after speed so they match this step's speed.
			EngineSound();
			
			// A gear change pitches the body down for this step and plays the throttle dip and
			// clutch pull.
			if(gearChanged){
				lift = -4f;
				throttleFlick = true;
				StartCoroutine(FullClutchAnim());
			}
			
			
			// Body roll is -5 times dive plus lift: -5 when braking fast, -5.5 when braking slow,
			// +1 on throttle and -4 on a gear change.
			Quaternion  motoDive = Quaternion.Euler(0,-90f, -5f*dive +1f*lift); //diving is calculated when braking, lifting calculated during acceleration
			moto.transform.localRotation = Quaternion.Slerp (moto.transform.localRotation, motoDive, Time.deltaTime * smooth);
		}
		
		/// <summary>
		/// Forces the lift down to 1 if the brake is still held 0.2 s later.
		/// </summary>
		IEnumerator DropWheelieIfStillBraking(){
			yield return new WaitForSeconds(0.2f);
			if(braking){
			wheelieAngle = 1f;
			}
		}
		
		/// <summary>
		/// Picks the gear, shows or hides the wheelie button, plays the gearbox sound on change,
		/// and maps revs to engine and intake pitch and volume.
		/// </summary>
		void EngineSound () {
			gearChanged = false;
			int initialGear = currentGear;
			float previousRevs = currentRevs;
		

			// The first gear whose top, i * gearRange + 20 km/h, exceeds the speed wins; with a
			// range of 38.3 that is gear 1 below 58 km/h and gear 2 up to about 97. Above all
			// gears the previous gear stays.
			for(int i = 1; i<gears+1;i++){
				if(i*gearRange+20> speed*3.6f){
					currentGear = i;
					break;
				}
			}
			
			// The button shows in gears 1 to 3, above 36 km/h, with revs below maxRevs - 1.5 *
			// minRevs, and with the front fully down; the button must exist in the scene when this
			// runs.
			if(wheeliesUnlocked || demoVersion){
				if(currentGear <4 && (speed>10f) && (currentRevs< maxRevs-minRevs*1.5f) && !wheelie && wheelieAngle == 0f){
					if(!wheelieButton.activeSelf){
						wheelieButton.SetActive(true);
					}
				} else if(wheelieButton.activeSelf){
					wheelieButton.SetActive(false);
				}
			}
			
			if(currentGear != initialGear){
				gearChanged = true;
				if(gearboxS.isActiveAndEnabled){
				gearboxS.Play();
				// Higher gears play the gearbox more quietly: gear 2 of 6 gives about 0.27.
				gearboxS.volume= 0.6f-(float)currentGear/gears;
				}
			}
			
			if(fullRevs){
			
			currentRevs = Mathf.Lerp(previousRevs, maxRevs*(speed*3.6f)/(gearRange * (currentGear+1)), Time.deltaTime*2);
			
			} else {
	
				// Revs are maxRevs times km/h over the width of one more gear than the current
				// one: 80 km/h in gear 2 with range 38.3 gives about 6960.
				currentRevs = maxRevs*(speed*3.6f)/(gearRange * (currentGear+1));
				
			}
			
			// Below 1.15 times minRevs (1380 for 1200), revs drift toward a random idle between
			// 0.7 and 1.5 times minRevs.
			if(currentRevs<minRevs*1.15f){
				currentRevs = Mathf.Lerp(previousRevs, minRevs*(0.7f + 0.8f*UnityEngine.Random.value), Time.deltaTime*0.5f);
			}
			
			// With an initial pitch of 0.5, 6960 revs plays at pitch about 3.48.
			audioS.pitch = initialEnginePitch*(currentRevs/1000f);
			intake.pitch = audioS.pitch * intakePitchRegulator;

			if(accelerating && intakeVolume < 1f)
			{
			intakeVolume +=0.08f;
			}
			if(!accelerating && intakeVolume > 0.6f)
			{
			intakeVolume -=0.03f;
			}

			// The intake follows engine loudness plus 0.2, scaled by the throttle ramp.
			intake.volume = intakeVolume*(audioS.volume+0.2f);

			
			// Starts the engine and intake loops on the first engine step only.
			if (soundDisabled == true){
				audioS.Play();
				intake.Play();
				soundDisabled = false;
			}
		}
		
		/// <summary>
		/// Pulls the clutch and pins the revs at maximum, then after 0.5 s lets EngineSound ease
		/// them down.
		/// </summary>
		IEnumerator ClutchTime(){
			StartCoroutine(FullClutchAnim());
			currentRevs = maxRevs;
			fullRevs = true;
			
			yield return new WaitForSeconds(0.5f);
			fullRevs = false;
		}	
		
		
	/// <summary>
	/// Ends a time trial: it adds the open sessions to the totals, pauses all audio, saves the
	/// run's stats under time-trial keys, flags a new best, and fades to the results scene.
	/// </summary>
	void OutOfTime()
	{
		timeOnOneWheel += sessionOnOneWHeel;
		timeRidenHigh += sessionRidenHigh;
		
		sessionRidenHigh = 0;
		sessionOnOneWHeel = 0;
		
		AudioListener.pause = true; //pause all sounds;	
		if(distanceRiden > topDistance){
			GamePlayerPrefs.SetFloat("TimeTrialTopDistance", distanceRiden);
			GamePlayerPrefs.SetInt(newTopDistanceKey, 1);
		}
		SaveDistance();
		GamePlayerPrefs.SetFloat("TimeTrialDistance", distanceRiden);
		GamePlayerPrefs.SetFloat(timeRidenKey, timeRiden);
		GamePlayerPrefs.SetFloat(timeRidenHighKey, timeRidenHigh);
		GamePlayerPrefs.SetFloat(timeOnOneWheelKey, timeOnOneWheel);
		
		GamePlayerPrefs.SetInt(overtakesKey, overtakes);
			GamePlayerPrefs.SetFloat("TimeTrialScore", score);
			if(GamePlayerPrefs.GetFloat("TimeTrialHighScore", 0f) < score){
				GamePlayerPrefs.SetFloat("TimeTrialHighScore", score);	
				GamePlayerPrefs.SetInt("NewHighScore", 1);
			} else {
				GamePlayerPrefs.SetInt("NewHighScore", 0);
			}
			
		gameManagerSingleton.Instance.gameLevel = false;
		StartCoroutine(DontWaitJustLoad("Hospital")); //start loading level and fadescript
	
	}
			
	/// <summary>
	/// Writes the total only when no backup exists or the new total is higher than the backup, so
	/// the stored total never falls; it rounds down to two decimals, e.g. 123.4567 becomes 123.45.
	/// </summary>
	public void SaveDistance () {
	
		if(!GamePlayerPrefs.HasKey("TotalDistanceBackup")
		|| GamePlayerPrefs.HasKey("TotalDistanceBackup")
		&& totalDistance+distanceRiden > GamePlayerPrefs.GetFloat("TotalDistanceBackup", 0f))
		{
		GamePlayerPrefs.SetFloat(totalDistanceKey, Mathf.FloorToInt((totalDistance+distanceRiden)*100f)/100f);
		GamePlayerPrefs.SetFloat("TotalDistanceBackup", Mathf.FloorToInt((totalDistance+distanceRiden)*100f)/100f);
		}
		
		MotoStatsScript.SaveDistance(distanceRiden);
	}
	
	/// <summary>
	/// Releases all GUI inputs and halves the time scale, then ends the run in Endless or plays a
	/// dummy crash and respawn in TimeTrial and FreeRide.
	/// </summary>
	void ohNoWeCrashed() {
		gui.AcceleratorRelease();
		gui.BrakeRelease();
		gui.TouchLeftRelease();
		gui.TouchRightRelease();	
		Time.timeScale = 0.5f;
		if(gameManagerSingleton.Instance.gameMode == "Endless"){

		playerCrash = true;
		shadow.SetActive(false);

		gGUI.SetActive(false);
		
			audioS.volume = 0f;
			intake.volume = 0f;
			
		// Crash force uses the larger of the bike's speed and the other car's, while
		// accidentSeverity records the bike's own speed in km/h.
		float crashSpeed = speed;
		if(otherCrashSpeed > speed){
			crashSpeed = otherCrashSpeed;
		}

			gameManagerSingleton.Instance.accidentSeverity = speed*3.6f;
			speed = 0f;
			
			
			
			// Unless a pedestrian was hit, the rider camera is hidden and the ragdoll is shown,
			// detached from the bike and given the rain effect.
			if(!humanFatality){
		
			motorcycleRigidbody.freezeRotation = false;
			motorcycleBodyTransform.GetChild(1).gameObject.SetActive(false);
				ragdoll.SetActive(true);
				rainTransform.localPosition = new Vector3(
				rainTransform.localPosition.x,
				rainTransform.localPosition.y,
				rainZ);
				rainTransform.parent = ragdoll.transform;
				ragdoll.transform.parent = null;
			handsMeshRenderer.enabled = false;
			
			// A normal crash throws the rider up at half the crash speed and forward at twice it;
			// a lowside only throws forward.
			if(!lowside){
				gameManagerSingleton.Instance.PlayCrashFull();
				if(gameManagerSingleton.Instance.crashVibration){
					Handheld.Vibrate();
				}
				ragdollRBChest.AddForce(0.5f-UnityEngine.Random.value, (crashSpeed)/2, crashSpeed*2, ForceMode.VelocityChange);

				motorcycleRigidbody.AddForce(0.5f-UnityEngine.Random.value, UnityEngine.Random.value*0.2f, crashSpeed, ForceMode.VelocityChange);
			} else {

				ragdollRBChest.AddForce(0.5f-UnityEngine.Random.value, 0, crashSpeed , ForceMode.VelocityChange);
			}
				motorcycleRigidbody.AddForce(0.5f-UnityEngine.Random.value, 0,crashSpeed , ForceMode.VelocityChange);
			}
				// Only difficulty 0 adds the open sessions here before saving.
				if(difficultyLevel == 0){
					timeOnOneWheel += sessionOnOneWHeel;
					timeRidenHigh += sessionRidenHigh;
					sessionRidenHigh = 0;
					sessionOnOneWHeel = 0;
				}
				
				if(distanceRiden > topDistance){
					GamePlayerPrefs.SetFloat(topDistanceKey, distanceRiden);
					GamePlayerPrefs.SetInt(newTopDistanceKey, 1);
				}
				
				SaveDistance();
				
				GamePlayerPrefs.SetFloat(distanceRidenKey, distanceRiden);
				GamePlayerPrefs.SetFloat(timeRidenKey, timeRiden);
				GamePlayerPrefs.SetFloat(timeRidenHighKey, timeRidenHigh);
				GamePlayerPrefs.SetFloat(timeOnOneWheelKey, timeOnOneWheel);
				GamePlayerPrefs.SetInt(overtakesKey, overtakes);
				
				GamePlayerPrefs.SetFloat("Score", score);
				// Two-way traffic keeps its own high score.
				if(!gameManagerSingleton.Instance.twoWay){
					if(GamePlayerPrefs.GetFloat("HighScore", 0f) < score){
					GamePlayerPrefs.SetFloat("HighScore", score);
					GamePlayerPrefs.SetInt("NewHighScore", 1);
					} else {
					GamePlayerPrefs.SetInt("NewHighScore", 0);
					}
				} else {
					if(GamePlayerPrefs.GetFloat("HighScore2way", 0f) < score){
					GamePlayerPrefs.SetFloat("HighScore2way", score);
					GamePlayerPrefs.SetInt("NewHighScore", 1);
					} else {
					GamePlayerPrefs.SetInt("NewHighScore", 0);
					}
				}
			
			if(humanFatality){
				StartCoroutine(WaitAndLoadRed());
			} else {
			StartCoroutine(WaitAndLoad("Hospital"));
			}
		} else if (gameManagerSingleton.Instance.gameMode == "TimeTrial" || gameManagerSingleton.Instance.gameMode == "FreeRide"){
			// Resets the wheelie and rider angles, hides the GUI and stops the engine before the
			// dummy crash.
			playerCrash = true;
			shadow.SetActive(false);
			wheelieToLand =false;
			riderAngle = 0f;
			wheelieAngle =0f;
			riderViewAngle =0f;
			gGUI.SetActive(false);
			accelerating = false;
			braking = false;
			//Hide all and play dummy effect;
			audioS.Stop();
			
			StartCoroutine(PlayDummyCrash());
					
			
			}
	
		
	}
	
	/// <summary>
	/// Swaps in the dummies: the clone bike takes the body's pose and the real body is hidden and
	/// reset, then the dummies are flung and the run resumes afterwards.
	/// </summary>
	IEnumerator PlayDummyCrash()
	{
		float oldSpeed = speed;
		if(otherCrashSpeed > speed){
			oldSpeed = otherCrashSpeed;
		}

		speed = 0f;
		AcceleratorRelease();
		BrakeRelease();
		GodMode=true;
		bikeDummy.transform.position = motorcycleBodyTransform.position;
		bikeDummy.transform.rotation = motorcycleBodyTransform.rotation;

					
		bikeDummySteeringTransform = bikeDummy.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0);
		// The clone's handlebar is set to a random angle within ±25 degrees.
		bikeDummySteeringTransform.localRotation = 
			Quaternion.Euler(
			bikeDummySteeringTransform.localRotation.eulerAngles.x, 
			-25f+50f*UnityEngine.Random.value, 
			bikeDummySteeringTransform.localRotation.eulerAngles.z);
		bikeDummy.SetActive(true);
		ragdollDummy.transform.position = ragdoll.transform.position;
		ragdollDummy.transform.rotation = ragdoll.transform.rotation;
			motorcycleBodyTransform.gameObject.SetActive(false);
		motorcycleBodyTransform.localRotation = Quaternion.Euler(0,0,0);
		wheeliePivot.localRotation = Quaternion.Euler(0,0,0);
		steeringTransform.localRotation = steeringOriginalRotation;
		activeCameraPosition = initialCameraPosition;
		cameraTransform.localPosition = initialCameraPosition;
		cameraTransform.localRotation = initialCameraRotation;
		ridersEyesTransform.localPosition = ridersEyesInitialTransformPosition;
		ridersEyesTransform.localRotation = ridersEyesInitialTransformRotation;
		
		riderAngle = 0;
		riderViewAngle = 0;
		
		currentRevs = 1100f;
		intakeVolume = initialIntakeVolume;
		// With a pedestrian hit the dummies stay still; otherwise forces follow the same rules as
		// an Endless crash.
		if(!humanFatality){
				bikeDummy.transform.GetChild(1).gameObject.SetActive(false);
				ragdollDummy.SetActive(true);
				ragdollDummy.transform.parent = null;
					if(!lowside){
					gameManagerSingleton.Instance.PlayCrashFull();
					if(gameManagerSingleton.Instance.crashVibration){
					Handheld.Vibrate();
					}
					ragdollDummyRBChest.AddForce(0.5f-UnityEngine.Random.value, oldSpeed/2, oldSpeed*2, ForceMode.VelocityChange);
					bikeDummy.rigidbody.AddForce(0.5f-UnityEngine.Random.value, UnityEngine.Random.value*0.2f, oldSpeed, ForceMode.VelocityChange);
					} else {
					ragdollDummyRBChest.AddForce(0.5f-UnityEngine.Random.value, 0, oldSpeed , ForceMode.VelocityChange);
					}
					bikeDummy.rigidbody.AddForce(0.5f-UnityEngine.Random.value, 0,oldSpeed , ForceMode.VelocityChange);

			}
		
		// WaitForSeconds uses scaled time, so at the halved time scale this lasts about 2 real
		// seconds.
		yield return new WaitForSeconds(1f);
		motorcycleBodyTransform.gameObject.SetActive(true);
		bikeDummy.SetActive(false);
		// The used ragdoll clone is replaced with a fresh one for the next crash.
		Destroy(ragdollDummy);
		CreateRagdollDummy();
		StartCoroutine(ResumeRun());
	}
	
	/// <summary>
	/// Moves the bike to child 3 of the active tile's child 0, clears nearby cars with the
	/// destroyer, then blinks the bike camera 12 times while crashes from cars are off.
	/// </summary>
	IEnumerator ResumeRun()
	{
		audioS.Play();
		intake.Play();
		activeTile = HighwayPathManager.Instance.activeTile;
		Transform respawn = activeTile.transform.GetChild(0).transform.GetChild(3).transform;
		motorcycleTransform.position = new Vector3( 
			respawn.position.x,
			respawn.position.y,
			respawn.position.z
		);
		motorcycleTransform.rotation = respawn.rotation;
		motorcycleTransformPosition = motorcycleTransform.position;
		lastposition = motorcycleTransformPosition;
		
		ActivateCarDestroyer();
		
		targetY = 0f;
		yRotation = motorcycleTransform.eulerAngles.y;
		shadow.SetActive(true);
		playerCrash = false;
		gGUI.SetActive(true);
		Time.timeScale = 1f;
		GodMode=true;
		
		float blinkInterval = 0.1f;
		// Each blink hides the bike camera for about 0.033 s and shows it for 0.108 to 0.2 s,
		// about 2.25 s in all.
		for (int i=0; i< 12; i++)
		{
			bikeCamera.SetActive(false);
			yield return new WaitForSeconds(blinkInterval/3);
			bikeCamera.SetActive(true);
			yield return new WaitForSeconds(blinkInterval+blinkInterval*(i+1)/12);
		}
		GodMode=false;
		rigidbody.isKinematic=false;
		DeActivateCarDestroyer();
	}

	void ActivateCarDestroyer(){
		
		respawnCarDestroyer.transform.position = motorcycleTransform.position;
		respawnCarDestroyer.transform.rotation = motorcycleTransform.rotation;
		respawnCarDestroyer.SetActive(true);
	}
	
	void DeActivateCarDestroyer(){
	
		respawnCarDestroyer.SetActive(false);
	}
	
	/// <summary>
	/// Resets the time scale before waiting, then fades red and loads the Hospital scene.
	/// </summary>
	IEnumerator WaitAndLoadRed () {
		Time.timeScale = 1f;
		yield return new WaitForSeconds(1f);
		fade.GetComponent<FadeScriptRed>().enabled = true;
		float fadeTime = fade.GetComponent<FadeScriptRed>().BeginFade(1);

		yield return new WaitForSeconds(fadeTime+0.5f);
		Application.LoadLevel("Hospital");
	}
		
	/// <summary>
	/// The 1.7 s wait runs at the halved time scale, about 3.4 real seconds; prefs are saved before
	/// the fade wait and scene load.
	/// </summary>
	IEnumerator WaitAndLoad (string level) {
		yield return new WaitForSeconds(1.7f);
		Time.timeScale = 1f;
		float fadeTime = fade.GetComponent<fadeScript>().BeginFade(1);
		GamePlayerPrefs.Save();
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel(level);
	}
	
	/// <summary>
	/// Same as WaitAndLoad but starts the fade at once.
	/// </summary>
	IEnumerator DontWaitJustLoad (string level) {
		float fadeTime = fade.GetComponent<fadeScript>().BeginFade(1);
		GamePlayerPrefs.Save();
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel(level);
	}
}
