/*
 * Runs one traffic car. Each frame, Update drives it forward at carCurrentSpeed with a sideways
 * sway, turns it around a turn center, or slides it between lanes. Trigger callbacks feed it
 * state: road pieces touched, turn entry and exit, the car ahead (braking or coasting), and the
 * bike's RoadSpawner zone (horn and slowing down). A repeating CheckDistanceFromPlayer uses the
 * distance to the motorcycle to handle despawning, culling, random lane changes, audio and mesh
 * LOD. ClearCars resets the car after a short delay. It then either pools and deactivates the car
 * or puts it back at its starting pose. Awake depends on a fixed child-index layout under the car.
 */
using UnityEngine;
using System.Collections;

public class carControlScript : MonoBehaviour {

	private int difficultyLevel; // 0 - Easy, 1 - Medium, 2 - Hard

	public bool gameLevel; // Whether it's a Highway Path Level or not.

	public bool canChangeLane = true;
	/// <summary>
	/// Guard so only one ReallyClearCars runs at a time. It is set true when that coroutine starts
	/// and false just before the car is pooled or reset.
	/// </summary>
	private bool clearingCars;
	private int   turnID; // The Highway Path tile ID for the turn tile that the car is currently preparing for / turning on. Used for making sure they it ok for the car to start straightening itself once it reaches the middle of the turn.
	public  bool  rightWay; // Whether the other-way traffic will come from the right or the left (as viewed in the editor). 
	/// <summary>
	/// Total time spent in turns. Update subtracts it from Time.time, so the sway phase resumes
	/// where it froze instead of jumping ahead.
	/// </summary>
	private float pausedTime;
	/// <summary>
	/// Recorded only when a turn starts while no turn is active. Overlapping turn triggers
	/// therefore don't restart the timing.
	/// </summary>
	private float startPausedTime;

	public bool twoWay; // A copy of the highway manager's twoWay setting.

	private Transform carVisualTransform;
	private Transform carBodyTransform;
	private Vector3   carBodyOriginalLocalPos;
	/// <summary>
	/// Random 0..1 scale for the vertical bob. CarBodyMovement halves it while braking,
	/// accelerating, changing lanes or turning.
	/// </summary>
	private float     carBob;
	/// <summary>
	/// Current sideways sway offset, from -carSway/2 to +carSway/2. Update moves the car only by
	/// the change since the previous frame.
	/// </summary>
	public  float     carBodyPingPong;
	private float     previousCarBodyPingPong;
	private float     newPosX;
	public  float     carVisualRotation;
	private Quaternion carQuaternion;
	private Quaternion carVisualQuaternion;
	private Transform driversEyesTransform;
	private Quaternion driversEyesInitial;
	public bool braking;
	public bool coasting;
	public bool accelerating;
	private MeshFilter carMesh;
	/// <summary>
	/// Set from the mesh bounds' Y size. It sets the lane-checker depth and the follow distances
	/// that other cars compute from it.
	/// </summary>
	private float     carLength;
	public float      carWidth;
	
	private Vector3 localOffset;
	
	public  string     carInFrontName;
	/// <summary>
	/// Half of the two cars' combined lengths, squared, e.g. lengths 4.5 and 5.5 give 25.
	/// </summary>
	public  float      popDistance;
	public  float      carDistanceFromFront;
	/// <summary>
	/// Set in Awake to (3 + random)^2, so it lies between 9 and 16.
	/// </summary>
	public  float      minDistanceFromFront;
	public  float      carBaseSpeed;
	public  float      carSpeedRange;
	private float      carRandomSpeed;
	public  float      carCurrentSpeed;
	public  float      carInitialSpeed;
	public  float      carInFrontSpeed;
	public  float      brakeTargetSpeed;
	private float      carInFrontLength;
	public  float      bikePopDistance = 800f;
	
	/// <summary>
	/// Accelerate adds half of this per call, so the default 0.05 raises speed by 0.025 per frame.
	/// </summary>
	public  float      accelerationPower = 0.05f;
	
	private float      carSway;
	/// <summary>
	/// Replaced in Start by (4 - carWidth) / 2, e.g. width 2 gives a sway range of 1.
	/// </summary>
	public  float      maxCarSway = 1f;
	private float      swayDuration;
	private GameObject carInFront;
	private Vector3    carInFrontTransformPosition;
	
	public  GameObject carManagerScript;
	
	public  Renderer rend;
	
	public  float baseCarPitch;
	
	public  bool turnStraightening;
	
	public  bool turningRight;
	public  bool turningLeft;
	public  bool turning;
	
	public  bool laneChange;
	public  bool laneOccupied;
	/// <summary>
	/// Frame counter so that CheckLane runs on every second frame of a lane change.
	/// </summary>
	public  int  laneCheckEnum;
	/// <summary>
	/// Fractional lane position while a change is in progress. lane holds the last finished lane
	/// and newlane holds the target.
	/// </summary>
	public  float currentChanginglane;
	public  float lane;
	public  float newlane;
	

	
	private Transform turnExit;
	private Transform turnExitRotation;
	
	private Transform carTransform;
	private Vector3   carTransformPosition;
	private string carName;
	private Transform   motorcycleTransform;
	
	public  Vector3 turnCenter;
	public  float distanceFromTurnCenter;
	
	public  int   roadcolliders;
	public  int   roadTileID;
	public  float timeSpawned;
	private AudioSource audioS;
	public  float motoSpeed;
	public  float carDistanceFromPlayer;
	
	public  Mesh[] body;
	public  int selectedBodyLOD;
	private MeshFilter bodyMesh;
	
	public  Mesh[]     wheels;
	public  bool       variableWheels;
	public  int        selectedWheels;

	private bool inControl        = true;
	
	public  bool propWheels;
	
	public  Renderer rearLights;
	private Renderer leftBlinker;
	private Renderer rightBlinker;

	private float blink;
	private float blinkTime;
	
	private AudioSource horn;
	
	private bool honked;
	
	private GameObject propWheelsGameObject;
	private GameObject activeWheelsGameObject;
	private GameObject shadowGameObject;
	private GameObject randomizerGameObject;
	private GameObject mirrorFlipContainer;
	
	private carControlScript otherCarControlScript;
	private MotorycleInputScript motoInputScript;

	private GameObject laneChecker;
	private GameObject laneCheckerContainer;
	private Transform laneCheckerTransform;
	private Vector3   checkPos = Vector3.zero;
	
	private bool bodyMovementActivated = true;

	/// <summary>
	/// Per-frame sideways nudge toward a straightener's center. It is cleared on exit, and random
	/// lane changes wait until it is zero.
	/// </summary>
	private float corrector;

	private bool willBlink = true; // If its difficulty level is Normal (1) then it'll only use blinkers 85% of the time, if it's Hard (2), 65% of the time.

	private Vector3 initialCarPositionForDemoLevels; // Not the best way to reset our demo cars, but they are outdated levels anyway.
	private Quaternion initialCarRotationForDemoLevels;
	private float initialLaneForDemoLevels;
	
	void Awake() {
		// All cars share one container for their lane checkers. If the scene has none, it is built
		// from the singleton's prefab.
		laneCheckerContainer = GameObject.Find("LaneCheckerContainer");
		if (laneCheckerContainer == null) {
			laneCheckerContainer = Instantiate(gameManagerSingleton.Instance.laneCheckerContainer) as GameObject;
			laneCheckerContainer.name = "LaneCheckerContainer";
		}
		
		currentChanginglane      = lane;
		initialLaneForDemoLevels = lane;
		
		carTransform              = transform;
		carTransformPosition      = carTransform.position;
		// Expected children: child 0 is the visual (its child 0 is the body), child 1 the driver's
		// eyes, child 2 the horn.
		carVisualTransform        = carTransform.GetChild(0);
		carBodyTransform          = carVisualTransform.GetChild(0);
		carBodyOriginalLocalPos   = carBodyTransform.localPosition;
		carQuaternion             = carBodyTransform.localRotation;
		carVisualQuaternion       = carVisualTransform.localRotation;
		driversEyesTransform      = carTransform.GetChild(1);
		driversEyesInitial        = driversEyesTransform.localRotation;
		initialCarPositionForDemoLevels    = carTransformPosition;
		initialCarRotationForDemoLevels    = carTransform.rotation;
		
		carMesh    = carBodyTransform.GetChild(0).transform.gameObject.GetComponent<MeshFilter>();
		carLength  = carMesh.mesh.bounds.size.y;
		carWidth   = carMesh.mesh.bounds.size.x;

		// Each car gets its own lane checker, scaled to the car's width and 1.5 times its length.
		// The checker is linked back to this car and stays inactive until a lane is checked.
		laneChecker          = Instantiate(gameManagerSingleton.Instance.laneChecker) as GameObject;
		laneChecker.name     = this.gameObject.name + " LaneChecker";
		laneCheckerTransform = laneChecker.transform;
		laneCheckerTransform.parent = laneCheckerContainer.transform;
		laneCheckerTransform.localScale = new Vector3(carWidth, 0.5f, carLength * 1.5f);
		laneChecker.GetComponent<LaneCheckerScript>().carParent = this.gameObject;
		laneChecker.SetActive(false);
		
		// Awake expects an object named MotorcycleControlPrefab in the scene. Its transform and
		// input script are read later for distance and speed.
		GameObject motorcycleControlPrefab = GameObject.Find("MotorcycleControlPrefab");
		motorcycleTransform = motorcycleControlPrefab.transform;
		motoInputScript     = motorcycleControlPrefab.GetComponent<MotorycleInputScript>();
		
		rend = carBodyTransform.GetChild(0).transform.GetComponent<Renderer>();
		
		bodyMesh = carBodyTransform.GetChild(0).transform.GetComponent<MeshFilter>();
		
		// Under visual child 0: child 1 holds the prop wheels, child 2 the active wheels, child 3
		// the shadow and child 4 the mirror container.
		propWheelsGameObject   = carTransform.GetChild(0).GetChild(1).transform.gameObject;
		activeWheelsGameObject = carTransform.GetChild(0).GetChild(2).transform.gameObject;
		
		// The body mesh's children 0 to 3 are the left blinker, right blinker, rear lights and
		// randomizer object.
		leftBlinker            = carBodyTransform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>();
		rightBlinker           = carBodyTransform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Renderer>();
		rearLights             = carBodyTransform.GetChild(0).transform.GetChild(2).gameObject.GetComponent<Renderer>();
		
		randomizerGameObject = carBodyTransform.GetChild(0).transform.GetChild(3).gameObject;
		
		shadowGameObject = carTransform.GetChild(0).GetChild(3).gameObject;
		
		horn = carTransform.GetChild(2).gameObject.GetComponent<AudioSource>();
		
		mirrorFlipContainer = carTransform.GetChild(0).GetChild(4).gameObject;
		
		// Random.Range with int arguments excludes the upper bound, so any index into wheels is
		// valid.
		selectedWheels = Random.Range(0, wheels.Length);
		
		audioS = GetComponent<AudioSource>();
		
		rearLights.enabled = false;
		
		minDistanceFromFront = Mathf.Pow(3f + Random.value, 2);
	}
	
	void OnEnable() {
		roadcolliders = 0;
		roadTileID    = 0;
		// The period is randomized between 0.4 and 0.6 s, so pooled cars spread their distance
		// checks over different frames.
		InvokeRepeating("CheckDistanceFromPlayer", 0f, 0.4f + Random.value * 0.2f);
		timeSpawned = Time.time;
	}

	System.Collections.IEnumerator IncreaseSpeedIfOtherWay() {
		// I'm trying to make them go faster since they can be spawned over the first car of the traffic and the traffic spawning will be closer.
		yield return new WaitForSeconds(0.1f);
		if (!rightWay) {
			carInitialSpeed += 8f;
		}
	}

	void OnDisable() {
		// Stops the repeating distance check, so it isn't doubled when the car is re-enabled. It
		// also cancels pending delayed checks.
		CancelInvoke();
		StopAllCoroutines();
	}

	void SetColor ()
	{
		// The int Random.Range excludes Length, so the index always falls inside carMaterials.
		int randomColor = Random.Range(0, gameManagerSingleton.Instance.carMaterials.Length);
		rend.material = gameManagerSingleton.Instance.carMaterials[randomColor];
	}
	
	/// <summary>
	/// Gives only materials named "car body (Instance)" a random opaque tint.
	/// </summary>
	void SetColorOld() {
		foreach(Material mat in rend.materials) {
			if (mat.name == "car body (Instance)") {
				mat.color = new Color(Random.value, Random.value, Random.value, 1f);
			}
		}
	}
	
	void Start() {

		difficultyLevel = gameManagerSingleton.Instance.difficultyLevel;

		carName = transform.gameObject.name;

		SetColor();
		
		// Cruise speed is base plus a random share of the range, e.g. base 20, range 10 and random
		// 0.5 give 25.
		carInitialSpeed = carBaseSpeed + carSpeedRange * Random.value;
		carCurrentSpeed = carInitialSpeed;
		
		maxCarSway = (4f - carWidth) / 2f;
		carSway    = maxCarSway;
		
		// A full sway cycle takes 2 to 4 seconds per car.
		swayDuration = 2f + Random.value * 2f;
		
		carBob = Random.value;
		
		// Random phase offset of 0 to 0.4, shared by the blinker timing and the bob.
		blinkTime = Random.value * 0.4f;
		
		if (gameManagerSingleton.Instance.gameLevel) {
			gameLevel    = true;
			canChangeLane = true;
			
			// Squared reach of the active tiles, e.g. 5 tiles give 1800^2 = 3,240,000.
			bikePopDistance = Mathf.Pow(HighwayPathManager.Instance.totalActiveTiles * 300 + 300, 2);
			twoWay          = HighwayPathManager.Instance.twoWay;
		} else {
			// Outside highway levels the engine volume is halved. Lane changes are switched off in
			// the ShowRoom, Garage and PhotoStudio scenes.
			audioS.volume /= 2f;
			gameLevel = false;
			if (Application.loadedLevelName == "ShowRoom" || Application.loadedLevelName == "Garage" || Application.loadedLevelName == "PhotoStudio") {
				canChangeLane = false;
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		
		string otherTag = other.gameObject.tag;
		
		if (otherTag == "RoadPiece") {
			// Counts overlapping road pieces and remembers the last one entered. OnTriggerExit
			// uses the count to decide when the car has left the road.
			roadcolliders++;
			roadTileID = other.GetInstanceID();
			StartCoroutine(DelayedIDCheck());
		}
		else if (otherTag == "TurnRight") {
			// Tile ID of the turn. Only a TurnOut trigger from the same tile can end this turn.
			turnID = other.gameObject.transform.root.GetComponent<HighwayPathScript>().tileID;

			turningRight = true;
			turningLeft  = false;
			if (!turning) startPausedTime = Time.time;
			turning      = true;
			turnCenter   = other.gameObject.transform.parent.transform.position;
			// This radius converts linear speed into the angular rate used by RotateAround in
			// Update.
			distanceFromTurnCenter = Vector3.Distance(carTransformPosition, turnCenter);

			// The eyes yaw 1.5 degrees into wide turns (radius over 300) and 3 degrees into
			// tighter ones. The left-turn values 358.5 and 357 are the same angles mirrored.
			if (distanceFromTurnCenter > 300f) {
				driversEyesTransform.localRotation = Quaternion.Euler(0f, 1.5f, 0f);
			} else {
				driversEyesTransform.localRotation = Quaternion.Euler(0f, 3f, 0f);
			}
		}
		else if (otherTag == "TurnLeft") {
			turnID = other.gameObject.transform.root.GetComponent<HighwayPathScript>().tileID;

			turningRight = false;
			turningLeft  = true;
			if (!turning) startPausedTime = Time.time;
			turning      = true;
			turnCenter   = other.gameObject.transform.parent.transform.position;
			distanceFromTurnCenter = Vector3.Distance(carTransformPosition, turnCenter);
			if (distanceFromTurnCenter > 300f) {
				driversEyesTransform.localRotation = Quaternion.Euler(0, 358.5f, 0);
			} else {
				driversEyesTransform.localRotation = Quaternion.Euler(0, 357, 0);
			}
		}
		else if (otherTag == "TurnOut" && (turningLeft || turningRight) && (turnID == other.gameObject.transform.root.GetComponent<HighwayPathScript>().tileID)) {

			// Runs only for the TurnOut of the tile whose turn the car is on. The eyes reset and
			// straightening begins.
			driversEyesTransform.localRotation = driversEyesInitial;

			// After 0.05 s this coroutine ends the turn only if no new turn trigger has set a
			// direction in the meantime.
			StartCoroutine(CheckIfStillTurning());
			turningRight = false;
			turningLeft = false;
			turnStraightening = true;
		}
		else if (otherTag == "car") {
			carInFront                      = other.gameObject;
			carInFrontName                  = carInFront.name;
			carInFrontTransformPosition     = carInFront.transform.position;
			carDistanceFromFront            = ExtensionMethods.SqrDistanceXZ(carInFrontTransformPosition, carTransformPosition);
			otherCarControlScript           = carInFront.GetComponent<carControlScript>();
			carInFrontSpeed                 = otherCarControlScript.carCurrentSpeed;
			carInFrontLength                = otherCarControlScript.carLength;
			// Same squared half-length sum as described at the field, recomputed for this front
			// car.
			popDistance                     = Mathf.Pow((carLength + carInFrontLength) / 2f, 2);

			// Only traffic going the same direction counts. The car brakes to 1 below the front
			// car when that car is within (popDistance + minDistanceFromFront)^2 and slower than
			// both this car's current and cruise speed.
			if (otherCarControlScript.rightWay == rightWay) {
				float popDis                = popDistance + minDistanceFromFront;
				popDis *= popDis;
				if (carDistanceFromFront < popDis && carInFrontSpeed < carCurrentSpeed && carInFrontSpeed < carInitialSpeed) {
					brakeTargetSpeed = carInFrontSpeed - 1f;
					Brake();
				}
			}
		}
	}
	
	IEnumerator CheckIfStillTurning() {

		yield return new WaitForSeconds(0.05f);

		if (!turningLeft && !turningRight) {
			turning = false;
			// Adds the turn's duration to pausedTime, e.g. a turn from 10 s to 14 s adds 4, so the
			// sway phase continues from where it stopped.
			pausedTime += Time.time - startPausedTime;
		}
	}

	void OnTriggerStay (Collider other) {

		string otherTag = other.gameObject.tag;
		
		if (otherTag == "straightener" && !laneChange) {
			
			// The straightener's position in the car's local space, so x is its sideways offset
			// from the car.
			Vector3 relativePos = carTransform.InverseTransformPoint(other.transform.position);
			
			// Moves from 0 toward the offset plus last frame's sway by at most speed/30 per
			// second. At speed 30 and 0.02 s frames, that is 0.02 per frame.
			corrector = Mathf.MoveTowards(0, relativePos.x + previousCarBodyPingPong, carCurrentSpeed / 30 * Time.deltaTime);
		}
		else if (otherTag == "car" && other.GetComponent<carControlScript>().rightWay == rightWay) {
			
			carDistanceFromFront = ExtensionMethods.SqrDistanceXZ(other.transform.position, carTransformPosition);

			// Components and lengths are fetched again only when the car ahead changes. Its speed
			// is refreshed every frame.
			if (carInFrontName != other.gameObject.name) {
				carInFront = other.gameObject;
				otherCarControlScript = carInFront.GetComponent<carControlScript>();
				carInFrontLength      = otherCarControlScript.carLength;
				popDistance           = Mathf.Pow((carLength + carInFrontLength) / 2f, 2);
				carInFrontName        = carInFront.name;
				carInFrontTransformPosition     = carInFront.transform.position;
			}
			carInFrontSpeed = otherCarControlScript.carCurrentSpeed;

			float popDis = popDistance + minDistanceFromFront;
			popDis *= popDis;
			if (carDistanceFromFront < popDis && carInFrontSpeed < carCurrentSpeed && carInFrontSpeed < carInitialSpeed) {
				brakeTargetSpeed = carInFrontSpeed - 1f;
			}
			
			// Brakes when the target or the front car's speed is at or below this car's speed. If
			// the front car's name matches this car's own, it coasts instead.
			if (brakeTargetSpeed <= carCurrentSpeed || carInFrontSpeed <= carCurrentSpeed) {
				if (carInFrontName != carName) {
					Brake();
				} else {
					Coast();
				}
			}
			else {
				Coast();
			}
			
			// The cars go really slow in 2-way highways since they're waaay too close. This threshold prevents that.
			if (carDistanceFromFront < popDistance - popDistance / 4f && lane == otherCarControlScript.lane) {
				// Example: popDistance 25 recycles this car when closer than 18.75 in the same
				// lane.
				ClearCars();
			}
		}
		else if (otherTag == "RoadSpawner") {
			
			motoSpeed = motoInputScript.speed;
			
			// If the motorcycle's speed is slower than the difficulty level speed (important for when playing with one hand or aiming downwards during a turn) the car slows down to just 1 unit slower than it.
			if (motoSpeed < carCurrentSpeed) {
				
				// The horn sound is only played LSOC once when the bike hit something in front of the car but braked before bumping it.
				if (!honked) {
					// The horn gets a random pitch from 0.5 to 1.3. Leaving the RoadSpawner
					// trigger resets honked so it can sound again.
					horn.pitch = 0.5f + 0.8f * Random.value;
					horn.Play();
					honked = true;
				}
				
				// && binds tighter than ||. Easy matches the bike's speed above 5, Normal above
				// 10, and Hard never slows here.
				if (difficultyLevel == 0 && motoSpeed > 5f || difficultyLevel == 1 && motoSpeed > 10f) {
					carCurrentSpeed = motoSpeed - 1f;
				}
			}
		}
		else if (otherTag == "TurnOut" && turnStraightening) {
			// Eases the car toward the TurnOut's heading at 3.6 times the frame time.
			carTransform.rotation = Quaternion.Slerp(carTransform.rotation, other.gameObject.transform.rotation, Time.deltaTime * 3.6f);
		}
	}
	
	// For some reason some cars get lost and don't go away. The ones that are spawns further are the problems so I made this.
	IEnumerator DelayedIDCheck () {
		yield return new WaitForSeconds(10f);
		// Recycles the car if roadTileID is still 0 ten seconds after entering a road piece.
		if (roadTileID == 0) {
			ClearCars();
		}
	}

	IEnumerator ExitDelayedColliderCheck (int lastActiveTile) {
		yield return new WaitForSeconds(5f);
		// After 5 s, recycles the car if it still touches fewer than two road pieces and hasn't
		// entered a newer tile.
		if (roadcolliders < 2 && roadTileID == lastActiveTile) {
			ClearCars();
		}
	}
	
	void OnTriggerExit (Collider other) {
		string otherTag = other.gameObject.tag;
		if (otherTag == "straightener") {
			corrector = 0f;
		}
		else if (otherTag == "RoadPiece") {
			
			roadcolliders--;
			
			// With no road left under a car that had a tile, it is recycled at once. Fewer than
			// two pieces gets a delayed check. The activeInHierarchy test avoids starting a
			// coroutine on an inactive object.
			if (roadcolliders == 0 && roadTileID != 0) {
				ClearCars();
			} else if (roadcolliders < 2 && gameObject.activeInHierarchy) {
				StartCoroutine(ExitDelayedColliderCheck(roadTileID));
			}
		}
		else if (other.gameObject.tag == "TurnOut" && turnStraightening) {
			// Snaps exactly to the exit heading, so no leftover error from the Slerp remains.
			carTransform.rotation = other.gameObject.transform.rotation;
			turnStraightening = false;
		}
		else if (otherTag == "car") {
			// Leaving any car trigger clears the front-car state, even if that car wasn't the one
			// tracked.
			NoCarInFront();
		}
		else if (other.gameObject.tag == "RoadSpawner" && honked) {
			honked = false;
		}
	}
	
	void NoCarInFront () {
		coasting = false;
		braking  = false;
		// Setting the front speed to this car's cruise speed makes the braking comparisons see no
		// slower car ahead.
		carInFrontSpeed = carInitialSpeed;
		carInFrontName  = string.Empty;
		carInFront = null;
	}
	
	void Brake () {

		if (brakeTargetSpeed < carCurrentSpeed) {

			// Since I'm making the rear lights blink randomly on near cars, I also wanna make them Blink on braking.
			if (carCurrentSpeed - brakeTargetSpeed > 1.5f) {
				StartCoroutine(ActivateRearLights());
				braking = true;
			}

			
			// A front car faster than cruise speed only caps this car at cruise speed. Otherwise
			// the speed snaps straight to the front car's, e.g. current 25 with front 18 gives 18.
			if (carInFrontSpeed > carInitialSpeed) {
				if (brakeTargetSpeed > carInitialSpeed) {
					brakeTargetSpeed = carInitialSpeed;
				}
				if (carCurrentSpeed > carInitialSpeed) {
					carCurrentSpeed = carInitialSpeed;
				}
			}
			else {
				brakeTargetSpeed = carInFrontSpeed;
				carCurrentSpeed  = carInFrontSpeed;
			}

			braking = false;

			// Compares the squared distance with the sum itself, not its square. Since
			// minDistanceFromFront is at least 9, this zone is tighter than the trigger checks,
			// and it drops the car to 0.3 below the front car.
			if (carDistanceFromFront < popDistance + minDistanceFromFront) {
				brakeTargetSpeed = carInFrontSpeed - 0.3f;
				carCurrentSpeed  = brakeTargetSpeed;
			}

			// A car forced below speed 2 is recycled instead of crawling.
			if (carCurrentSpeed < 2f) {
				ClearCars();
			}
		}
	}

	IEnumerator ActivateRearLights () {
		// If the lights are already on, nothing happens, so overlapping calls don't cut a flash
		// short. Each flash lasts 0.3 to 0.6 s.
		if (!rearLights.enabled) {
		
			rearLights.enabled = true;
			
			yield return new WaitForSeconds(0.3f + Random.value * 0.3f);
			
			rearLights.enabled = false;
		}
	}
	
	void Accelerate () {
		if (carCurrentSpeed < carInitialSpeed) {
			// The step is per call and not scaled by Time.deltaTime. Climbing from 18 to 24
			// therefore takes 240 calls from Update.
			carCurrentSpeed += accelerationPower / 2f;
			braking    = false;
			accelerating = true;
			coasting = false;
		}
	}
	
	/// <summary>
	/// Sets flags only and leaves the speed alone. Update skips Accelerate while coasting is true.
	/// </summary>
	void Coast () {
		accelerating = false;
		braking      = false;
		coasting     = true;
	}
	
	void WillUseBlinkers() {
		
		// Rolled again before each lane change attempt. Any difficulty value other than the three
		// listed gives false.
		if (difficultyLevel == (int) GameMainTypes.DifficultyLevel.Easy 
			|| difficultyLevel == (int) GameMainTypes.DifficultyLevel.Normal && Random.value < 0.85f
			|| difficultyLevel == (int) GameMainTypes.DifficultyLevel.Hard && Random.value < 0.65f) {
			
			willBlink = true;
		}
		else {
			willBlink = false;
		}
		
	}
	
	void ChangeLane () {
		// One-way roads use lanes -1, 0 and 1: the outer lanes move to 0, and 0 picks a side at
		// random. Two-way roads toggle to 0 from 1 and to 1 from anything else.
		if (!twoWay) {
			if (lane == -1f || lane == 1f) {
				newlane = 0f;
			}
			else {
				newlane = Random.value > 0.5f ? 1f : -1f;
			}		
		}
		else {
			if (lane == 1f) {
				newlane = 0f;
			}
			else {
				newlane = 1f;
			}
		}
		
		currentChanginglane = lane;
		laneChange = true;
		
		// Places the lane checker at the target. If laneOccupied is already set, the change is
		// dropped at once.
		CheckLane();
		if (laneOccupied) {
			laneChange = false;
			laneOccupied = false;
		}
	}

	/// <summary>
	/// Same lane choice and check as ChangeLane.
	/// </summary>
	void ChangeLaneOld () {
		if (!twoWay) {
			if (lane == -1f || lane == 1f) {
				newlane = 0f;
			}
			else {
				newlane = Random.value > 0.5f ? 1f : -1f;
			}		
		}
		else {
			if (lane == 1f) {
				newlane = 0f;
			}
			else {
				newlane = 1f;
			}
		}
		
		currentChanginglane = lane;
		laneChange = true;

		CheckLane();
		if (laneOccupied) {
			laneChange = false;
			laneOccupied = false;
		}
	}

	void CheckLane () {
		
		// Offset is 4.5 per lane of difference, e.g. moving from 0 to 1 checks 4.5 to the car's
		// right in its own orientation.
		float xOffset = (newlane - currentChanginglane) * 4.5f;
		localOffset   = new Vector3(xOffset, 0f, 0f);
		
		checkPos      = carTransformPosition + carTransform.rotation * localOffset;
		// The checker sits at height 1 and is switched on only if it isn't already active.
		laneCheckerTransform.position = new Vector3(checkPos.x, 1, checkPos.z);
		laneCheckerTransform.rotation = carTransform.localRotation;
		if (!laneChecker.activeSelf) {
			laneChecker.SetActive(true);
		}
	}
	
	/// <summary>
	/// Probes the target lane with three 0.2-radius spheres: at the side, then 0.3 up at the front
	/// half-length, then at the rear. Each later probe runs only if the earlier ones found nothing.
	/// </summary>
	void CheckLaneOld () {

		float xOffset = (newlane - currentChanginglane) * 4.5f;
		localOffset   = new Vector3(xOffset, 0f, 0f);

		checkPos  = carTransformPosition + carTransform.rotation * localOffset;
		
		Collider[] carsLeft = Physics.OverlapSphere(checkPos, 0.2f);
		
		for (int i = 0; i < carsLeft.Length; i++) {
			// Another car's collider blocks the lane, and so does the bike's RoadSpawner below
			// Hard difficulty.
			if (carsLeft[i].tag == "car" && carsLeft[i].transform.root.gameObject != gameObject || carsLeft[i].tag == "RoadSpawner" && difficultyLevel < 2) {
				laneOccupied = true;
			}
		}
		
		if (!laneOccupied) {
			localOffset  = new Vector3(xOffset, 0.3f, carLength / 2f);
			checkPos   = carTransformPosition + carTransform.rotation * localOffset;
			
			Collider[] carsLeft2 = Physics.OverlapSphere(checkPos, 0.2f);
			
			for (int i = 0; i < carsLeft2.Length; i++) {
				if (carsLeft2[i].tag == "car" && carsLeft2[i].transform.root.gameObject != gameObject || carsLeft2[i].tag == "RoadSpawner" && difficultyLevel < 2) {
					laneOccupied = true;
				}
			}
		}
		
		if (!laneOccupied) {
			localOffset = new Vector3(xOffset, 0.3f, -(carLength / 2f));
			checkPos  = carTransformPosition + carTransform.rotation * localOffset;
			
			Collider[] carsLeft3 = Physics.OverlapSphere(checkPos, 0.2f);
			
			for (int i = 0; i < carsLeft3.Length; i++) {
				if (carsLeft3[i].tag == "car" && carsLeft3[i].transform.root.gameObject != gameObject || carsLeft3[i].tag == "RoadSpawner" && difficultyLevel < 2) {
					laneOccupied = true;
				}
			}
		}
	}
	
	void Blinkers () {
		// PingPong at 1.8 speed gives a cycle of about 1.1 s, lit in the upper half. Update
		// switches both blinkers off each frame, which makes them flash.
		blink = Mathf.PingPong(Time.time * 1.8f + blinkTime, 1f);
		
		if (blink > 0.5f) {
			// A negative lane difference lights the left blinker; otherwise the right one.
			if (newlane - currentChanginglane < 0) {
				leftBlinker.enabled  = true;
			}
			else {
				rightBlinker.enabled = true;
			}
		}
	}
	
	void LaneChanged () {
		laneChange = false;
		// Commits the target lane and parks the checker until the next change.
		lane = newlane;
		laneChecker.SetActive(false);
	}

	
	void CheckDistanceFromPlayer () {

		// The values are squared distances in the XZ plane, e.g. 90000 is 300 squared.
		carDistanceFromPlayer = ExtensionMethods.SqrDistanceXZ(carTransformPosition, motorcycleTransform.position);
		
		// Beyond about 1095 the car is recycled. Rendering goes off above 100000 (about 316) and
		// back on below 90000 (300), and the gap between them stops it flickering.
		if (carDistanceFromPlayer > 1200000f) {
			ClearCars();
		}
		else if (carDistanceFromPlayer > 100000f && rend.enabled) {
			rend.enabled = false;
			randomizerGameObject.SetActive(false);
		}
		else if (carDistanceFromPlayer < 90000f && !rend.enabled) {
			rend.enabled = true;
			randomizerGameObject.SetActive(true);
		}
		
		// Within 120 of the bike, or in any non-highway scene, each check has a 3.5% chance to try
		// a lane change. Body motion also runs only in this range.
		if (carDistanceFromPlayer < 120f * 120f || !gameLevel) {
			
			if (canChangeLane && !laneChange && Random.value < 0.035f && corrector == 0f) {
				WillUseBlinkers();
				ChangeLane();
			}
			if (!bodyMovementActivated) {
				bodyMovementActivated = true;
			}
		} else {
			if (bodyMovementActivated) {
				bodyMovementActivated = false;
			}
		}
		
		
		// Audio stops beyond 60 (3600) and restarts below 3480. The gap stops it toggling on the
		// boundary.
		if (carDistanceFromPlayer > 60f * 60f && audioS.isPlaying) {
			audioS.Stop();
		} else if (carDistanceFromPlayer < 3480f && !audioS.isPlaying && audioS.isActiveAndEnabled) {
			audioS.Play();
		}

		// LOD 0 below 2900, or within 150 after a crash. LOD 1 is from 3000 to 29500 and LOD 2
		// above 30500. In the gaps the car keeps its level. Only LOD 0 shows the shadow and active
		// wheels.
		if ((carDistanceFromPlayer < 2900f && selectedBodyLOD != 0) || (carDistanceFromPlayer < 150f * 150f && motoInputScript.playerCrash)) {
			propWheels = false;
			selectedBodyLOD = 0;
			shadowGameObject.SetActive(true);
			carMesh.mesh = body[selectedBodyLOD];
			if (!activeWheelsGameObject.activeSelf) {
				activeWheelsGameObject.SetActive(true);
			}
		} else if (carDistanceFromPlayer > 3000f && carDistanceFromPlayer < 29500f && selectedBodyLOD != 1) {
			propWheels = true;
			selectedBodyLOD = 1;
			shadowGameObject.SetActive(false);
			carMesh.mesh = body[selectedBodyLOD];
			if (activeWheelsGameObject.activeSelf) {
				activeWheelsGameObject.SetActive(false);
			}
		} else if (carDistanceFromPlayer > 30500f && selectedBodyLOD != 2) {
			propWheels = true;
			selectedBodyLOD = 2;
			carMesh.mesh = body[selectedBodyLOD];
			if (activeWheelsGameObject.activeSelf) {
				activeWheelsGameObject.SetActive(false);
			}
		}
	}
	
	void Update() {
		
		// The whole car freezes while the bike's input is paused. The cached position is refreshed
		// first because triggers and checks read it.
		if(!motoInputScript.paused) {
			carTransformPosition = carTransform.position;
			
			// Pitch rises with speed over the top possible speed, e.g. base 0.8, speed 25 and max
			// 30 give about 1.63.
			audioS.pitch = baseCarPitch + carCurrentSpeed / (carBaseSpeed + carSpeedRange);
			
			if (inControl) {
				// Drops stale front-car state when coasting with no name, or when the tracked car
				// has been deactivated.
				if ((carInFrontName == string.Empty && coasting) || (carInFront != null && !carInFront.activeSelf)) {
					NoCarInFront();
				}
			
				if (bodyMovementActivated) {
					CarBodyMovement();
				}
			
				if (leftBlinker.enabled) {
					leftBlinker.enabled = false;
				}
				if (rightBlinker.enabled) {
					rightBlinker.enabled = false;
				}
			
				if (!coasting && carCurrentSpeed < carInitialSpeed) {
					Accelerate();
				} else {
					accelerating = false;
				}
			
				// Caps the speed at cruise after braking logic or bike matching may have changed
				// it.
				if (carCurrentSpeed > carInitialSpeed) {
					carCurrentSpeed = carInitialSpeed;
				}
			
				if (laneChange && willBlink) {
					Blinkers();
				}
			
				if (!turningLeft && !turningRight) {
					previousCarBodyPingPong = carBodyPingPong;
					// Smoothed ping-pong sway centered on zero. The translate uses the change
					// since last frame plus corrector, so the sway moves the car without pulling
					// it off its path.
					if (!turning) carBodyPingPong = Mathf.SmoothStep(0f, carSway, Mathf.PingPong((Time.time - pausedTime)/swayDuration, 1f)) - carSway / 2f;
					newPosX                 = carBodyPingPong - previousCarBodyPingPong + corrector;
					carTransform.Translate(newPosX, 0f, carCurrentSpeed * Time.deltaTime);
				}
				else if (turningRight) {
					// Degrees per second are speed × 58 / radius, e.g. speed 30 at radius 290
					// gives 6 degrees per second. Left turns use the negative.
					carTransform.RotateAround(turnCenter, Vector3.up, Time.deltaTime * (carCurrentSpeed * 58f) / distanceFromTurnCenter);
				}
				else if (turningLeft) {
					
					carTransform.RotateAround(turnCenter, Vector3.up, -Time.deltaTime * (carCurrentSpeed * 58f) / distanceFromTurnCenter);
				}
			
				if (laneChange) {

					if (laneCheckEnum == 1) {
						CheckLane();
						laneCheckEnum = 0;
					} else {
						laneCheckEnum ++;
					}

					// If the target lane is taken, the target goes back to the starting lane and
					// the car slides back.
					if(laneOccupied) {
						newlane = lane;
						laneOccupied = false;
					}

					// Moves speed/50 lanes per second and 4 units per lane, e.g. speed 25 finishes
					// a change in 2 s. MoveTowards lands exactly on newlane, so the equality check
					// below ends it.
					float nextChangingLane = Mathf.MoveTowards(currentChanginglane, newlane, carCurrentSpeed / 50 * Time.deltaTime);
					carTransform.Translate((nextChangingLane - currentChanginglane) * 4f, 0, 0);
					currentChanginglane = nextChangingLane;
					if (currentChanginglane == newlane) {
						LaneChanged();
					}
				}
			}
		}
	}
	
	void CarBodyMovement() {

		float pitch = 0f;
		float roll = 0f;
		
		float visualYaw  = 0f;
		
		float bob   = carBob;
	
		// Braking (lights on) pitches the body 2 degrees and accelerating pitches it -1. Both
		// halve the bob.
		if (rearLights.enabled) {
			pitch  = 1f;
			bob =  carBob / 2;
		}
		else if (accelerating) {
			pitch  = -0.5f;
			bob = carBob / 2;
		}
	
		if (laneChange) {
			if (lane - newlane == -1f) {
				// Roll during a lane change grows with the speed ratio, with a sign that depends
				// on direction.
				roll = -1 * (carCurrentSpeed / carInitialSpeed);
				bob = carBob / 2;
			}
			else if (lane - newlane == 1f) {
				roll = 1 * (carCurrentSpeed / carInitialSpeed);
				bob = carBob / 2;
			}
	
			// Yaws the visual toward the target lane, 4.5 degrees per lane still to cover.
			visualYaw = (newlane - currentChanginglane) * 4.5f;
		}

		if (!turningLeft && !turningRight && !turning) {
			if (previousCarBodyPingPong > carBodyPingPong) {
				// While going straight, adds a yaw that follows the sway. A shorter swayDuration
				// gives a stronger yaw.
				visualYaw -= (4 / swayDuration) * (carSway / 2 - carBodyPingPong);
			}
			else {
				visualYaw += (4 / swayDuration) * (carBodyPingPong - carSway / 2);
			}
		}
		else if (turningLeft) {
			roll += -2 * (carCurrentSpeed / carInitialSpeed);
			
			bob = carBob / 2;
		}
		else if (turningRight) {
			roll += 2 * (carCurrentSpeed / carInitialSpeed);
			
			bob = carBob / 2;
		}
	
		// Bob offset is ±0.1 × bob, timed from blinkTime so cars don't bob in sync.
		Vector3 localPos  = new Vector3(carBodyOriginalLocalPos.x, carBodyOriginalLocalPos.y + 0.2f * bob * (-0.5f + Mathf.PingPong(Time.time + blinkTime * 2f, 1f)), carBodyOriginalLocalPos.z);
		carBodyTransform.localPosition = Vector3.Slerp(carBodyTransform.localPosition, localPos, Time.deltaTime);
	
	
		Quaternion targetRotation = Quaternion.Euler(carQuaternion.eulerAngles.x + pitch*2, WrapAngle(carQuaternion.eulerAngles.y), carQuaternion.eulerAngles.z + roll);
		// Each frame eases toward the target pose, so pitch and roll change smoothly instead of
		// snapping.
		carBodyTransform.localRotation = Quaternion.Slerp(carBodyTransform.localRotation, targetRotation, Time.deltaTime * 2f);
	
	
		Quaternion visualRotation = Quaternion.Euler(carVisualQuaternion.eulerAngles.x, WrapAngle(carVisualQuaternion.eulerAngles.y + visualYaw), carVisualQuaternion.eulerAngles.z);
		carVisualTransform.localRotation = Quaternion.Slerp(carVisualTransform.localRotation, visualRotation, Time.deltaTime);
	}
	
	/// <summary>
	/// Wraps once: angles from -360 to 720 come into 0..360, and exactly 360 stays as 360.
	/// </summary>
	float WrapAngle (float angle) {
		if (angle > 360f) {
			angle -= 360f;
		}
		else if (angle < 0f) {
			angle += 360f;
		}
		return angle;
	}
	
	void ClearCars () {
		// Ignored while a clear is already pending or once the object is inactive.
		if (!clearingCars && gameObject.activeSelf) {
			StartCoroutine(ReallyClearCars());
		}
	}

	IEnumerator ReallyClearCars () {

		clearingCars = true;

		// Random delay of up to 0.2 s, so cars cleared together don't all reset on the same frame.
		yield return new WaitForSeconds(Random.value * 0.2f);

		laneChecker.SetActive(false);

		turningLeft    = false;
		turningRight   = false;
		turning        = false;
		driversEyesTransform.localRotation = driversEyesInitial;
		laneChange     = false;
		braking        = false;
		coasting       = false;
		rearLights.enabled    = false;
		accelerating   = false;
		corrector      = 0f;
		
		
		inControl      = true;
		
		roadcolliders  = 0;
		roadTileID     = 0;
		
		SetColor();
		
		carInitialSpeed   = carBaseSpeed + carSpeedRange * Random.value;
		carCurrentSpeed   = carInitialSpeed;
		
		carInFrontSpeed   = carInitialSpeed;
		brakeTargetSpeed  = carInitialSpeed;
		
		carDistanceFromPlayer = 0f;

		carBodyPingPong       = 0f;

		propWheels        = true;
		
		
		// A recycled car starts at the far LOD, with prop wheels and no shadow.
		// CheckDistanceFromPlayer raises the detail later. bodyMesh and carMesh refer to the same
		// MeshFilter.
		selectedBodyLOD = 2;
		bodyMesh.mesh   = body[selectedBodyLOD];
		activeWheelsGameObject.SetActive(false);
		
		rend.enabled = true;

		if (shadowGameObject.activeSelf) shadowGameObject.SetActive(false);
		
		mirrorFlipContainer.SetActive(true);
		
		if (gameLevel) {
			// Game levels push the car into the manager's Cars pool and deactivate it. Cars with
			// rightWay false also ask the manager to respawn an other-way car.
			HighwayPathManager.Instance.Cars.Push(this.gameObject);
			// Reset before deactivation, so a pooled car that is enabled again can be cleared
			// again.
			clearingCars = false;
			gameObject.SetActive(false);
			if (!rightWay) {
				HighwayPathManager.Instance.RespawnOtherWayCar();
			}
		}
		else {
			clearingCars = false;
			// In other scenes the car restarts from the pose and lane saved in Awake.
			carTransform.position = initialCarPositionForDemoLevels;
			carTransformPosition  = carTransform.position;
			carTransform.rotation = initialCarRotationForDemoLevels;
			lane                  = initialLaneForDemoLevels;
		}
	}

}
