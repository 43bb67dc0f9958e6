/*
 * Builds the end-of-run results screen. Start reads the run's saved stats from GamePlayerPrefs,
 * derives the average speed, and formats distances and times in the chosen units. It then computes
 * five credit awards scaled by difficulty and a double-cash flag, pays each through the game
 * manager, and consumes the one-shot record flags. Next it places the stats and ad panels
 * off-screen and starts WaitAndStart, which waits out the injury pop-ups, enables the hospital
 * buttons and sets canStart. From then on Update slides the panels in and shows the record
 * markers, while StopEveryPlay and ShowEveryPlay finish any recording and show the share panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour {

	public Text roomTitle;
	public Image thumbnail;
	public Sprite testSprite;

	public bool canStart;
	public GameObject everyPlayShare;

	DemoScript demoScript;
	bool adStripPoppedUpOnceAlready = false;

	HospitalScript hospitalScript;


	//difficulty bonuses
	private int difficultyLevel;
	/// <summary>
	/// Overwritten in Start: 1.2 on difficulty 2, 0.9 on difficulty 1, and 0.6 otherwise.
	/// </summary>
	private float difficultyMultiplier = 1;

	//scores
	public Text scoreText;
	public Text highScoreText;
	public Text newHighScoreText;
	private string topDistanceKey = "TopDistance";
	private string distanceRidenKey = "DistanceRiden";
	private string totalDistanceKey = "TotalDistance";
	private string newTopDistanceKey = "NewTopDistance";
	private string timeRidenKey = "TimeRiden";
	private string timeRidenHighKey = "TimeRidenHigh";
	public string timeOnOneWheelKey = "WheelieTime";
	private string topAvgSpeedKey = "TopAvgSpeed";
	private string overtakesKey = "Overtakes";

	public int newHighScore;
	/// <summary>
	/// Set to 2 when a "DoubleCR" key exists and 1 otherwise. It scales the payments and the total,
	/// but not the per-stat texts.
	/// </summary>
	int CRMultiplier;
	
	//double crashcash variables
	public bool DoubleCR;
	public Text DoubleCRText;
	
	
	//top distance
	public float topDistance;
	public Text topDistanceTextActual;
	
	//distance
	public float distanceRiden;
	
	public Text distanceActualText;
	
	//total distance
	public float totalDistance;
	public Text totalDistanceText;
	
	//new top Distance
	public int newTopDistance;
	
	bool highDistance;
	bool highScore;
	
	//time spent
	public float timeRiden;
	
	//high speed time
	public float timeRidenHigh;
	public Text timeRidenHighTextActual;
	
	//wheelie time
	public float timeOnOneWheel;
	
	public Text timeOnOneWHeelTextActual;
	
	//average speed
	public float avgSpeed;
	public Text avgSpeedTextActual;
	
	public float topAvgSpeed;
	
	//overtakes
	public int overtakes;
	public Text overtakesActual;
	
	//ad panel
	public GameObject tvPanel;
	
	//record Text
	public Text distanceRecord;
	
	//credits
	//distance
	public Text distanceCredits;
	/// <summary>
	/// The credit multipliers are set in the inspector. Credits always use kilometres, whatever the
	/// display units.
	/// </summary>
	public float distanceCreditMultiplier;
	private float trackCreditmultiplier;
	private int distanceCreditValue;
	
	//avgSpeed
	public Text avgSpeedCredits;
	public float avgSpeedCreditMultiplier;
	private int avgSpeedCreditValue;
	
	//highSpeed
	public Text highSpeedCredits;
	public float highSpeedCreditMultiplier;
	private int highSpeedCreditValue;
	
	//wheelie
	public Text wheelieCredits;
	public float wheelieCreditMultiplier;
	private int wheelieCreditValue;
	
	//overtakes
	public Text overtakesCredits;
	public float overtakesCreditMultiplier;
	private int overtakesCreditValue;
	
	//total
	public Text totalCredits;
	private int totalCreditsValue;
	
	//temp times
	private int minutes;
	private int seconds;
	
	//difficulty
	public Text DifficultyDesignation;

	//adpanel
	private Vector3 targetTVPanelPosition;
	private float initialTVPanelSpot;
	private Vector3 tvPanelInit;
	
	//runstats panel
	public GameObject runStatsPanel;
	private Vector3 targetRunStatsPosition;
	private float initialRunStatTransformSpot;
	private Vector3 runStatsInit;
	
	private string units;
	/// <summary>
	/// 1 for kilometres and 0.621371 for miles; it is applied only to displayed text.
	/// </summary>
	private float unitMultiplier;

	/// <summary>
	/// Set by HospitalPatientScript to the number of injuries. In Endless mode each injury adds 0.8
	/// s before the results appear.
	/// </summary>
	public int crashPopUpDelay = 0;
	public int brokenHands = 0;
	public int brokenLegs = 0;


	// Use this for initialization
	void Start () {
		demoScript = GameObject.Find("ScreenShotCode").GetComponent<DemoScript>();
		hospitalScript = GameObject.Find("HospitalMenu").GetComponent<HospitalScript>();

		//difficulty Bonus
		difficultyLevel = gameManagerSingleton.Instance.difficultyLevel;
		
		if (difficultyLevel == 2){
			difficultyMultiplier = 1.2f;
		} else if (difficultyLevel == 1){
			difficultyMultiplier = 0.9f;
		} else {
			difficultyMultiplier = 0.6f;
		}
		
		DifficultyDesignation.text = gameManagerSingleton.Instance.difficultyLevelString;

		// The share panel stays hidden until ShowEveryPlay runs.
		everyPlayShare.SetActive (false);

		//check units
		System.GC.Collect();
		units = gameManagerSingleton.Instance.measuringUnitsText.text;
		
		//GameManager access
		trackCreditmultiplier = gameManagerSingleton.Instance.trackCashMultiplier;
		
		// Endless and time trial runs keep separate score and distance keys, and two-way Endless
		// also has its own high score key.
		if (gameManagerSingleton.Instance.gameMode == "Endless"){
			scoreText.text = "Score:" + Mathf.FloorToInt(GamePlayerPrefs.GetFloat("Score", 0)).ToString("#,0");
			if (gameManagerSingleton.Instance.twoWay == false){
				highScoreText.text = GamePlayerPrefs.GetFloat("HighScore", 0).ToString("0");
			} else {
				highScoreText.text = GamePlayerPrefs.GetFloat("HighScore2way", 0).ToString("0");
			}
			topDistance = GamePlayerPrefs.GetFloat(topDistanceKey,0);
			distanceRiden = GamePlayerPrefs.GetFloat(distanceRidenKey);
		} else {
			roomTitle.text = "Time Trial";
			scoreText.text = "Score:" + GamePlayerPrefs.GetFloat("TimeTrialScore", 0).ToString("0");
			highScoreText.text = GamePlayerPrefs.GetFloat("TimeTrialHighScore", 0).ToString("0");
			topDistance = GamePlayerPrefs.GetFloat("TimeTrialTopDistance",0);
			distanceRiden = GamePlayerPrefs.GetFloat("TimeTrialDistance");
		}
		
		newHighScore = GamePlayerPrefs.GetInt("NewHighScore",0);
		
		newTopDistance = GamePlayerPrefs.GetInt(newTopDistanceKey,0);

		totalDistance= GamePlayerPrefs.GetFloat(totalDistanceKey);
		
		
		//time spend calculations
		timeRiden = GamePlayerPrefs.GetFloat(timeRidenKey);
		// The average speed below works out to 3600 × distance / time; for example, 5 km in 150 s
		// gives 120 Km/h.
		topAvgSpeed = GamePlayerPrefs.GetFloat(topAvgSpeedKey);
		// The average speed formula divides by timeRiden; a zero riding time gives a speed of zero.
		avgSpeed = timeRiden > 0 ? (36 / timeRiden * 100 * distanceRiden) : 0;


		////////////////////////////////////////////////////////
		
		//unit checks on the stats boards and calc credits
		if (units == "Km/h"){
			// Any units text other than exactly "Km/h" falls through to miles. Stored values stay
			// in km and only the text is converted, so 10 km shows as "6.21 Miles".
			unitMultiplier = 1.0f;
			distanceActualText.text = distanceRiden.ToString("0.00 Km");
			topDistanceTextActual.text = topDistance.ToString("0.00 Km");
			avgSpeedTextActual.text = avgSpeed.ToString("0.0 Km/h");
			totalDistanceText.text = totalDistance.ToString("0.00 Km");
		} else {
			unitMultiplier = 0.621371f;
			distanceActualText.text = (distanceRiden * unitMultiplier).ToString("0.00 Miles");
			topDistanceTextActual.text = (topDistance * unitMultiplier).ToString("0.00 Miles");
			avgSpeedTextActual.text = (avgSpeed * unitMultiplier).ToString("0.0 Mph");
			totalDistanceText.text = (totalDistance * unitMultiplier).ToString("0.00 Miles");
		}
		
		overtakes = GamePlayerPrefs.GetInt(overtakesKey);
		timeRidenHigh = GamePlayerPrefs.GetFloat(timeRidenHighKey);
		// For example, 125 s gives 2 minutes and 5 seconds, shown as "02:05"; fractions of a
		// second are dropped.
		minutes = Mathf.FloorToInt(timeRidenHigh/60.0f);
		seconds = Mathf.FloorToInt(timeRidenHigh - minutes *60);
		timeRidenHighTextActual.text = string.Format("{0:00}:{1:00}",minutes,seconds);		
		//overtakes
		overtakesActual.text = overtakes + string.Empty;
		
		timeOnOneWheel = GamePlayerPrefs.GetFloat(timeOnOneWheelKey);
		minutes = Mathf.FloorToInt(timeOnOneWheel/60.0f);
		seconds = Mathf.FloorToInt(timeOnOneWheel - minutes *60);
		timeOnOneWHeelTextActual.text = string.Format("{0:00}:{1:00}",minutes,seconds);
		
		//check for crashcash 
		if (GamePlayerPrefs.HasKey("DoubleCR")){
			DoubleCR = true;
			CRMultiplier = 2;
		} else {
			DoubleCR = false;
			CRMultiplier = 1;
		}
		
		//toggle display double crashcash
		DoubleCRText.enabled = DoubleCR;
		
		//time to calculate credits
		//distance
		distanceCreditValue = Mathf.FloorToInt(distanceRiden * distanceCreditMultiplier * trackCreditmultiplier * difficultyMultiplier);
		// For example, 12.7 km × multiplier 10 × track 1 × difficulty 0.9 = 114.3, floored to 114.
		// With double cash, 228 is paid but 114 is shown.
		distanceCredits.text = gameManagerSingleton.Instance.CurrencyToString(distanceCreditValue);
		gameManagerSingleton.Instance.CurrencyGive(CRMultiplier * distanceCreditValue);
		
		//highSpeed
		highSpeedCreditValue = Mathf.FloorToInt(timeRidenHigh * highSpeedCreditMultiplier * difficultyMultiplier);
		highSpeedCredits.text = gameManagerSingleton.Instance.CurrencyToString(highSpeedCreditValue);
		gameManagerSingleton.Instance.CurrencyGive(CRMultiplier * highSpeedCreditValue);

		//wheelie time
		wheelieCreditValue = Mathf.FloorToInt(timeOnOneWheel * wheelieCreditMultiplier * difficultyMultiplier);
		wheelieCredits.text = gameManagerSingleton.Instance.CurrencyToString(wheelieCreditValue);
		gameManagerSingleton.Instance.CurrencyGive(CRMultiplier * wheelieCreditValue);

		//avgSpeed
		if (avgSpeed >=100 ){
			// Average speed earns credits only from 100 Km/h up and scales with high-speed time.
			// For example, 120 km/h, 30 s, multiplier 4 and difficulty 1 give floor(1.2 × 30 × 2)
			// = 72.
			avgSpeedCreditValue = Mathf.FloorToInt(avgSpeed / 100 * timeRidenHigh * (avgSpeedCreditMultiplier/2) * difficultyMultiplier);
		} else {
			avgSpeedCreditValue = 0;
		}
		avgSpeedCredits.text = gameManagerSingleton.Instance.CurrencyToString(avgSpeedCreditValue);
		gameManagerSingleton.Instance.CurrencyGive(CRMultiplier * avgSpeedCreditValue);
		
		//overtakes
		overtakesCreditValue = Mathf.FloorToInt(overtakes * overtakesCreditMultiplier * difficultyMultiplier);
		overtakesCredits.text = gameManagerSingleton.Instance.CurrencyToString(overtakesCreditValue);
		gameManagerSingleton.Instance.CurrencyGive(CRMultiplier * overtakesCreditValue);

		//total
		totalCreditsValue = CRMultiplier *( avgSpeedCreditValue + distanceCreditValue + highSpeedCreditValue + overtakesCreditValue + wheelieCreditValue);
		// The total equals the sum of the five payments already given, so it matches what was
		// credited.
		totalCredits.text = totalCreditsValue.ToString("#,0");
		
		//high distance and high score flags
		if (newTopDistance ==1		){
			// The record flags are cleared and saved at once, so a record marker shows on this
			// screen and not on later visits.
			GamePlayerPrefs.SetInt(newTopDistanceKey,0);
			highDistance = true;
			GamePlayerPrefs.Save();
		}
		
		if (newHighScore ==1 ){
			GamePlayerPrefs.SetInt("NewHighScore",0);
			highScore = true;
			GamePlayerPrefs.Save();
		}
		

		//toggle record dsplay off by default
		distanceRecord.enabled = false;
		
		//check if ad strip needs to be displayed
		CheckTVButton();
		
		//runstats panel
		RunStatsPanelSetup();
		
		//delay panels and enable buttons
		StartCoroutine(WaitAndStart());
	}


	public void ShareRunResults() {
		ScreenshotManager.SaveScreenshot("CafeRacerRun", "Cafe Racer Photos", "jpg", new Rect ());
	}

	/// <summary>
	/// crashPopUpDelay is read only after the first wait, so HospitalPatientScript.Start has set it
	/// by then. For example, two injuries give 1.2 + 1.6 = 2.8 s.
	/// </summary>
	IEnumerator WaitAndStart() {
		if (gameManagerSingleton.Instance.gameMode == "Endless"){
			yield return new WaitForSeconds(1.2f);
			yield return new WaitForSeconds (0.8f * crashPopUpDelay);
		} else {
			yield return new WaitForSeconds (0.2f);
		}

		// StopEveryPlay runs on its own and does not delay canStart.
		StartCoroutine(StopEveryPlay());

		if (hospitalScript.buttonsDisabled == true) {
			hospitalScript.EnableHospitalButtons ();
		}

		canStart = true;
	}

	/// <summary>
	/// 2.5 s after the buttons open, the share button is enabled whether or not anything was
	/// recorded. Metadata is attached only when a recording is stopped.
	/// </summary>
	IEnumerator StopEveryPlay() {
		yield return new WaitForSeconds (2.5f);
		hospitalScript.EnableShareButton ();

		// Stop Recording
		if (Everyplay.IsRecordingSupported()) {
			if (Everyplay.IsRecording()) {
				Everyplay.StopRecording();
				
				Everyplay.SetMetadata("versionKey", gameManagerSingleton.Instance.gameVersion);
				Everyplay.SetMetadata("distanceRiden", distanceActualText.text);
				// The score uses the same key choice as Start: "Score" for Endless and
				// "TimeTrialScore" otherwise.
				Everyplay.SetMetadata("score", Mathf.FloorToInt(GamePlayerPrefs.GetFloat(gameManagerSingleton.Instance.gameMode == "Endless" ? "Score" : "TimeTrialScore", 0)).ToString("#,0"));
				Everyplay.SetMetadata("trackName", gameManagerSingleton.Instance.trackName);
				Everyplay.SetMetadata("gameMode", gameManagerSingleton.Instance.gameMode);
				Everyplay.SetMetadata("difficulty", gameManagerSingleton.Instance.difficultyLevelString);

				StartCoroutine(ShowEveryPlay());
			}
		}
	}

	IEnumerator ShowEveryPlay () {
		yield return new WaitForSeconds (0.4f);
		thumbnail.sprite = gameManagerSingleton.Instance.SendEveryplayThumbnail ();
		everyPlayShare.SetActive(true);
	}

	public void EveryPlayShare () {
		Everyplay.ShowSharingModal();
	}

	void Update () {			
		// Nothing animates until WaitAndStart sets canStart.
		if(canStart == true){
			RunStatPanelMove();
			
			//move ad strip in if an ad is available
			if (Heyzap.HZIncentivizedAd.IsAvailable()) {
				TVButtonMove();
			}
			
			//toggle display new high distance marker
			distanceRecord.enabled = highDistance;
			
			//toggle display none high new score marker
			newHighScoreText.enabled = highScore;
			
		}
	}
	
	//runstatpanel stuff
	
	private void RunStatsPanelSetup (){
		//RunStatsPanelSetup
		targetRunStatsPosition = runStatsPanel.GetComponent<RectTransform>().localPosition;
		
		// The stats panel starts 1000 units right of its layout position, which becomes the target
		// it slides back to.
		initialRunStatTransformSpot = targetRunStatsPosition.x + 1000;
		
		runStatsInit  = new Vector3(initialRunStatTransformSpot, targetRunStatsPosition.y, targetRunStatsPosition.z);
		
		runStatsPanel.GetComponent<RectTransform>().localPosition = runStatsInit;
	}
	
	private void RunStatPanelMove (){
		// Lerping by deltaTime × 2 closes that fraction of the remaining gap each frame, about
		// 3.3% at 60 fps. The panel therefore eases in and approaches the target with no fixed end
		// time.
		runStatsPanel.GetComponent<RectTransform>().localPosition = Vector3.Lerp(runStatsPanel.GetComponent<RectTransform>().localPosition, targetRunStatsPosition, Time.deltaTime * 2f);
	}	
	
	//TVSection
	void CheckTVButton() {
		// The strip pops up at most once per Leaderboard, starting 1000 units left of its layout
		// position.
		if (Heyzap.HZIncentivizedAd.IsAvailable() && adStripPoppedUpOnceAlready == false ) {
			adStripPoppedUpOnceAlready = true;
			tvPanel.SetActive(true);
			
			//tv button smooth move section
			targetTVPanelPosition = tvPanel.GetComponent<RectTransform>().localPosition;
			
			initialTVPanelSpot = targetTVPanelPosition.x-1000;
			
			tvPanelInit  = new Vector3(initialTVPanelSpot, targetTVPanelPosition.y, targetTVPanelPosition.z);
			
			tvPanel.GetComponent<RectTransform>().localPosition = tvPanelInit;
			
		} else {
			tvPanel.SetActive(false);
		}
	}
	
	private void TVButtonMove (){
		tvPanel.GetComponent<RectTransform>().localPosition = Vector3.Lerp(tvPanel.GetComponent<RectTransform>().localPosition, targetTVPanelPosition, Time.deltaTime * 2f);
	}	
	
	public void WatchTV(){
		
	
		// Calling CheckTVButton again after the once-only flag is set always takes the else branch
		// and hides the strip.
		gameManagerSingleton.Instance.WatchVideo();
		
		//disable tv button
		CheckTVButton();
	}
}
