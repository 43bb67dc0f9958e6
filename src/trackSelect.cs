/*
 * Drives a two-step menu: a mode panel, then a track panel. Each panel is a RectTransform that
 * Update eases toward a target position every frame. Awake fills the high-score labels, places
 * both panels off screen, shows track prices, grants the desert track once the stored total
 * distance passes 50, and sets the padlocks from the ownership keys. Picking a mode writes
 * gameMode and twoWay to gameManagerSingleton and slides the track panel in. Picking a track then
 * uses twoWay to choose a scene index, records the track settings, and loads that scene after a
 * fade. Track purchases first open a confirmation dialog; the Buy methods then deduct the cost and
 * store ownership.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class trackSelect : MonoBehaviour {

	public Text title;

	public RectTransform TrackSelectTransform;
	public RectTransform ModeSelectTransform;

	/// <summary>
	/// True while the track panel is showing; ModeSelect clears it and ModeSelected sets it.
	/// </summary>
	public bool modeSelected;

	public Text endlessHighScore;
	public Text endlessTwoWayHighScore;
	public Text timeTrialHighScore;
	public Text freeRideHighScore;

	//padlocks
	private string levelPlayedKey = "LevelPlayed";

	public GameObject PadlockCityTrack;
	public Text CityTrackCostText;

	public GameObject PadlockRainyTrack;
	public Text RainyTrackCostText;

	public GameObject PadlockDesertTrack;
	
	/// <summary>
	/// Read once in Awake and reused in the desert purchase messages; it is not refreshed while
	/// this menu stays open.
	/// </summary>
	private float totalDistance;
	
	private Vector2 modeOn;
	/// <summary>
	/// Although public, this is overwritten by PanelSetup in Awake, so a value set in the inspector
	/// does not last.
	/// </summary>
	public Vector2 modeOff;
	private Vector2 trackSOn;
	private Vector2 trackSOff;

	/// <summary>
	/// Positions that Update eases the panels toward; they are set by the On/Off helpers and by
	/// ModeSelected.
	/// </summary>
	public Vector2 trackTarget;

	public Vector2 modeTarget;

	void Awake() {
		endlessHighScore.text = GamePlayerPrefs.GetFloat("HighScore", 0).ToString("0");

		endlessTwoWayHighScore.text = GamePlayerPrefs.GetFloat("HighScore2way", 0).ToString("0");
		timeTrialHighScore.text = GamePlayerPrefs.GetFloat("TimeTrialHighScore", 0).ToString("0");

		// Free ride has no stored score, so a dash is shown instead.
		freeRideHighScore.text = "-";

		// PanelSetup must run here, before OnEnable calls ModeSelect, because ModeSelect copies
		// modeOn and trackSOff into the targets. Unity calls Awake before OnEnable on the same
		// component.
		PanelSetup();

		CityTrackCostText.text = gameManagerSingleton.Instance.CurrencyToString(gameManagerSingleton.Instance.trackCostCity);
		RainyTrackCostText.text = gameManagerSingleton.Instance.CurrencyToString(gameManagerSingleton.Instance.trackCostRainy);

		totalDistance = GamePlayerPrefs.GetFloat("TotalDistance", 0);

		// The test is strictly greater, so a total of exactly 50 does not unlock. The key is
		// written before CheckPadlocks below, so the desert padlock is already hidden this frame.
		if (totalDistance > 50) {
			GamePlayerPrefs.SetInt("DesertTrackOwned", 1);
		}

		CheckPadlocks();
	}

	void CheckPadlocks() {
		// Ownership is only the presence of the key. The stored value is never read, so any value,
		// even 0, removes the padlock.
		PadlockCityTrack.SetActive(!GamePlayerPrefs.HasKey("CityTrackOwned"));
		PadlockRainyTrack.SetActive(!GamePlayerPrefs.HasKey("RainyTrackOwned"));
		PadlockDesertTrack.SetActive (!GamePlayerPrefs.HasKey("DesertTrackOwned"));
	}

	public void BuyDesertTrackClicked() {
		int trackCost = gameManagerSingleton.Instance.trackCostDesert;
		int specificCurrency = GamePlayerPrefs.GetInt("Currency", 0);

		// An exact balance is enough to buy. The message also gives the distance left to a free
		// unlock; for example, with totalDistance 32 it reads 18 km.
		if (trackCost <= specificCurrency) {
			string trackCostFormatted = gameManagerSingleton.Instance.CurrencyToString(trackCost);
			gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to unlock this track for " + trackCostFormatted + "? \n \n  You can ride " + (50f - totalDistance) + " km and unlock it for free",
			                                                      "ConfirmUnlockDesertTrack");

		} else {
			// The shortfall is cost minus balance: a cost of 5000 with a balance of 3200 shows an
			// extra 1800. The second argument differs per branch and is passed as a string to
			// DualConfirmScreenEnable.
			gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + gameManagerSingleton.Instance.CurrencyToString(trackCost - specificCurrency) + ", or ride " + (50f - totalDistance) + " km to unlock this track." +
			                                                      " \n \n Do you want to buy some cash now?",
			                                                      "currencyScreenEnable");
		}
	}

	public void BuyCityTrackClicked() {
		int trackCost = gameManagerSingleton.Instance.trackCostCity;
		int specificCurrency = GamePlayerPrefs.GetInt("Currency", 0);
		
		if (trackCost <= specificCurrency) {
			string trackCostFormatted = gameManagerSingleton.Instance.CurrencyToString(trackCost);
			gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to unlock this track for " + trackCostFormatted + "?",
			                                                      "ConfirmUnlockCityTrack");
			
		} else {
			gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + gameManagerSingleton.Instance.CurrencyToString(trackCost - specificCurrency) + " to unlock this track." +
			                                                      " \n \n Do you want to buy some cash now?",
			                                                      "currencyScreenEnable");
		}
	}

	public void BuyRainyTrackClicked() {
		int trackCost = gameManagerSingleton.Instance.trackCostRainy;
		int specificCurrency = GamePlayerPrefs.GetInt("Currency", 0);
		
		if (trackCost <= specificCurrency) {
			string trackCostFormatted = gameManagerSingleton.Instance.CurrencyToString(trackCost);
			gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to unlock this track for " + trackCostFormatted + "?",
			                                                      "ConfirmUnlockRainyTrack");
			
		} else {
			gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + gameManagerSingleton.Instance.CurrencyToString(trackCost - specificCurrency) + " to unlock this track." +
			                                                      " \n \n Do you want to buy some cash now?",
			                                                      "currencyScreenEnable");
		}
	}
	/// <summary>
	/// Deducts the cost through the game manager, writes the ownership key, then refreshes the
	/// padlocks, which now find that key.
	/// </summary>
	public void BuyDesertTrack() {
		gameManagerSingleton.Instance.CurrencyTake(gameManagerSingleton.Instance.trackCostDesert);
		GamePlayerPrefs.SetInt("DesertTrackOwned", 1);
		CheckPadlocks();
	}

	public void BuyCityTrack() {
		gameManagerSingleton.Instance.CurrencyTake(gameManagerSingleton.Instance.trackCostCity);
		GamePlayerPrefs.SetInt("CityTrackOwned", 1);
		CheckPadlocks();
	}

	public void BuyRainyTrack() {
		gameManagerSingleton.Instance.CurrencyTake(gameManagerSingleton.Instance.trackCostRainy);
		GamePlayerPrefs.SetInt("RainyTrackOwned", 1);
		CheckPadlocks();
	}

	void OnEnable() {
		// Each time the menu is enabled, it returns to the mode step and the track panel slides
		// away.
		ModeSelect();
	}

	void PanelSetup(){
		modeOn = new Vector2(0, 0);
		// The off position is 1000 units below where the panel was placed in the scene; the on
		// position is the anchor origin. The panel is snapped off at once so that it can later
		// slide in.
		modeOff = new Vector2(ModeSelectTransform.anchoredPosition.x, ModeSelectTransform.anchoredPosition.y - 1000);
		ModeSelectTransform.anchoredPosition = modeOff;

		trackSOn = new Vector2(0, 0);
		trackSOff = new Vector2(TrackSelectTransform.anchoredPosition.x, TrackSelectTransform.anchoredPosition.y - 1000);
		TrackSelectTransform.anchoredPosition = trackSOff;
	}
	public void ModeSelect ()
	{
		TrackSelectOff();
		ModeSelectOn();
		title.text = "Game Mode";

		modeSelected = false;

	}

	void TrackSelectOff () {
		trackTarget = trackSOff;
	}

	void TrackSelectOn () {
		trackTarget = trackSOn;
	}

	void ModeSelectOn () {
		modeTarget = modeOn;
	}
	void ModeSelectOff () {
		modeTarget = modeOff;
	}

	void LerpToButton (float pos) {
	}

	void Update() {
		// Lerp by deltaTime*4 covers a share of the remaining distance each frame, so the panels
		// slow as they arrive. At 60 fps, t is about 0.067, or roughly 6.7% per frame.
		// Vector2.Lerp clamps t at 1, so a very long frame snaps a panel straight to its target.
		TrackSelectTransform.anchoredPosition = Vector2.Lerp(TrackSelectTransform.anchoredPosition, trackTarget, Time.deltaTime * 4);
		ModeSelectTransform.anchoredPosition = Vector2.Lerp(ModeSelectTransform.anchoredPosition, modeTarget, Time.deltaTime * 4);
	}
	
	public void ModeEndless ()
	{
		gameManagerSingleton.Instance.gameMode = "Endless";
		gameManagerSingleton.Instance.twoWay = false;
		ModeSelected();

	}

	public void ModeEndlessTwoWay ()
	{
		gameManagerSingleton.Instance.gameMode = "Endless";
		gameManagerSingleton.Instance.twoWay = true;
		ModeSelected();
	}

	public void ModeTimeTrial ()
	{
		gameManagerSingleton.Instance.gameMode = "TimeTrial";
		// Time trial and free ride choose the direction at random, and that choice later decides
		// which scene the track methods load.
		gameManagerSingleton.Instance.twoWay = RandomTrue();
		ModeSelected();
	}

	public void ModeFreeRide ()
	{
		gameManagerSingleton.Instance.gameMode = "FreeRide";
		gameManagerSingleton.Instance.twoWay = RandomTrue();
		ModeSelected();
	}

	bool RandomTrue() {
		// Random.value lies in [0, 1], so this returns true about half the time.
		if (Random.value > 0.5f) {
			return true;
		}
		return false;
	}

	void ModeSelected() {
		// Sets the targets directly rather than through the On/Off helpers; the result is the
		// same.
		trackTarget = trackSOn;
		modeTarget = modeOff;
		title.text = "Select Track";

		modeSelected = true;
	}

	public void TrackCountrySide()
	{
		//levelSelect
		if (gameManagerSingleton.Instance.twoWay == false) {
			// One-way loads scene 3 and two-way loads scene 11. The scene index is also stored
			// under the LevelPlayed key and on the game manager.
			GamePlayerPrefs.SetInt(levelPlayedKey, 3);
			gameManagerSingleton.Instance.trackLevelID = 3;
			gameManagerSingleton.Instance.isRaining = false;
			gameManagerSingleton.Instance.trackCashMultiplier = 1f;
			gameManagerSingleton.Instance.trackName = "Country Plains";
			StartCoroutine(WaitAndLoad(3));
		} else {
			GamePlayerPrefs.SetInt(levelPlayedKey, 11);
			gameManagerSingleton.Instance.trackLevelID = 11;
			gameManagerSingleton.Instance.isRaining = false;
			gameManagerSingleton.Instance.trackCashMultiplier = 1f;
			gameManagerSingleton.Instance.trackName = "Country Plains two way";
			StartCoroutine(WaitAndLoad(11));
		}
	}

	public void TrackCity()
	{
		//levelSelect
		if (gameManagerSingleton.Instance.twoWay == false) {
			GamePlayerPrefs.SetInt(levelPlayedKey, 14);
			gameManagerSingleton.Instance.trackLevelID = 14;
			gameManagerSingleton.Instance.isRaining = false;
			// The city track pays 1.2 times the cash of the tracks set to 1.
			gameManagerSingleton.Instance.trackCashMultiplier = 1.2f;
			gameManagerSingleton.Instance.trackName = "City Madness";
			StartCoroutine(WaitAndLoad(14));
		} else {
			GamePlayerPrefs.SetInt(levelPlayedKey, 12);
			gameManagerSingleton.Instance.trackLevelID = 12;
			gameManagerSingleton.Instance.isRaining = false;
			gameManagerSingleton.Instance.trackCashMultiplier = 1.2f;
			gameManagerSingleton.Instance.trackName = "City Madness two way";
			StartCoroutine(WaitAndLoad(12));
		}
	}

	public void TrackDesert()
	{
		//levelSelect
		if (gameManagerSingleton.Instance.twoWay == false) {
			GamePlayerPrefs.SetInt(levelPlayedKey, 6);
			gameManagerSingleton.Instance.trackLevelID = 6;
			gameManagerSingleton.Instance.isRaining = false;
			gameManagerSingleton.Instance.trackCashMultiplier = 1f;
			gameManagerSingleton.Instance.trackName = "Death Valley";
			StartCoroutine(WaitAndLoad(6));
		} else {
			GamePlayerPrefs.SetInt(levelPlayedKey, 7);
			gameManagerSingleton.Instance.trackLevelID = 7;
			gameManagerSingleton.Instance.isRaining = false;
			gameManagerSingleton.Instance.trackCashMultiplier = 1f;
			gameManagerSingleton.Instance.trackName = "Death Valley two way";
			StartCoroutine(WaitAndLoad(7));
		}
	}

	/// <summary>
	/// Uses the same scenes, 3 and 11, as TrackCountrySide; only isRaining, the 1.5 cash multiplier
	/// and the track name tell the two apart.
	/// </summary>
	public void RainySide()
	{
		//levelSelect
		if (gameManagerSingleton.Instance.twoWay == false) {
			GamePlayerPrefs.SetInt(levelPlayedKey, 3);
			gameManagerSingleton.Instance.trackLevelID = 3;
			gameManagerSingleton.Instance.isRaining = true;
			gameManagerSingleton.Instance.trackCashMultiplier = 1.5f;
			gameManagerSingleton.Instance.trackName = "Thunderstorm";
			StartCoroutine(WaitAndLoad(3));
		} else {
			GamePlayerPrefs.SetInt(levelPlayedKey, 11);
			gameManagerSingleton.Instance.trackLevelID = 11;
			gameManagerSingleton.Instance.isRaining = true;
			gameManagerSingleton.Instance.trackCashMultiplier = 1.5f;
			gameManagerSingleton.Instance.trackName = "Thunderstorm two way";
			StartCoroutine(WaitAndLoad(11));
		}
	}

	IEnumerator CancelTrack()
	{
		// Hides the mode panel and waits 0.15 seconds before handing over to the showroom
		// selection.
		modeTarget = modeOff;
		yield return new WaitForSeconds(0.15f);
		gameManagerSingleton.Instance.OpenShowroomSelection();
	}

	IEnumerator WaitAndLoad(int level) {
		// Every track method in this class passes a level other than 2, so gameLevel is set true
		// for all of them.
		if (level != 2) {
			gameManagerSingleton.Instance.gameLevel = true;
		}
		// Needs an object named FPSandFadeContainer carrying a fadeScript in the scene. The value
		// BeginFade returns is used as the wait before loading.
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		// Saves before the scene changes so that the LevelPlayed value and any purchases are
		// written to storage.
		GamePlayerPrefs.Save();
		Application.LoadLevel(level);
	}
}
