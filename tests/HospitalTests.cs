/*
 * Checks the results screen shown after a crash or at the end of a Time Trial. Ride sets the
 * manager's track fields and the preference keys of one run, loads scene index 8 directly and
 * returns its Leaderboard after two frames, so each test sees exactly the run it wrote; passing
 * boot false lets a test change options or cash first. The tests then read texts by object name,
 * trace each cash line from the seeded values, and advance Host time to follow the timed unlocking
 * of buttons and markers.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HospitalTests
{
	static gameManagerSingleton GM { get { return gameManagerSingleton.Instance; } }
	static Text T(string name) { return Game.Find(name).GetComponent<Text>(); }
	static bool Unlocked(string button) { return Game.Find(button).GetComponent<Button>().interactable; }
	static int Cash { get { return GamePlayerPrefs.GetInt("Currency"); } }

	// Track selection's values, then the keys a crash (or the Time Trial's end) saves, then the load the race does.
	static Leaderboard Ride(string mode = "Endless", float km = 5, float time = 150, float high = 135.7f, float wheelie = 20, int overtakes = 4, float severity = 0, bool boot = true)
	{
		if (boot) Game.Boot();
		GM.gameMode = mode; GM.twoWay = false; GM.trackLevelID = 14; GM.trackName = "City Madness"; GM.trackCashMultiplier = 1.2f;
		GM.accidentSeverity = severity;
		// Endless and TimeTrial keep distance, top distance, score and high score under separate
		// keys.
		GamePlayerPrefs.SetFloat(mode == "Endless" ? "DistanceRiden" : "TimeTrialDistance", km);
		GamePlayerPrefs.SetFloat(mode == "Endless" ? "TopDistance" : "TimeTrialTopDistance", km);
		GamePlayerPrefs.SetInt("NewTopDistance", 1);
		GamePlayerPrefs.SetFloat("TotalDistance", 42.5f);
		GamePlayerPrefs.SetFloat("TimeRiden", time);
		GamePlayerPrefs.SetFloat("TimeRidenHigh", high);
		GamePlayerPrefs.SetFloat("WheelieTime", wheelie);
		GamePlayerPrefs.SetInt("Overtakes", overtakes);
		GamePlayerPrefs.SetFloat(mode == "Endless" ? "Score" : "TimeTrialScore", 12345.6f);
		GamePlayerPrefs.SetFloat(mode == "Endless" ? "HighScore" : "TimeTrialHighScore", 12345.6f);
		GamePlayerPrefs.SetInt("NewHighScore", 1);
		Application.LoadLevel(8);
		Host.Frames(2);
		Assert.Equal("Hospital", Application.loadedLevelName);
		return Object.FindObjectOfType<Leaderboard>();
	}

	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.Contains("Exception")); }

	[Fact]
	public void EndlessCrashShowsTheSavedRunGrantsItsCashOnceAndUnlocksTheButtons()
	{
		Game.Boot();
		int before = Cash;
		Ride(boot: false);
		// 12345.6 is shown floored with grouping in Score but rounded to 12346 as High Score.
		Assert.Equal("Score:12,345", T("Score").text);
		Assert.Equal("12346", T("High Score").text);
		Assert.Equal("5.00 Km", T("Distance").text);
		Assert.Equal("5.00 Km", T("Top Distance").text);
		Assert.Equal("42.50 Km", T("Total Distance").text);
		// 5 km in 150 s is 120 km/h; 135.7 s of high speed shows as 02:15.
		Assert.Equal("120.0 Km/h", T("Average Speed").text);
		Assert.Equal("02:15", T("High Speed Time").text);
		Assert.Equal("00:20", T("Wheelie Time").text);
		Assert.Equal("4", T("Overtakes").text);
		Assert.Equal("TODDLER", T("Difficulty Designation").text);
		Assert.Equal("Hospital", T("Title").text);
		Assert.False(T("Double Cash").enabled);
		Assert.True(Game.Find("Hospital Room") != null && Game.Find("City Cafe") == null);
		// Record flags are cleared at once; the markers show with the board.
		Assert.Equal(0, GamePlayerPrefs.GetInt("NewTopDistance"));
		Assert.Equal(0, GamePlayerPrefs.GetInt("NewHighScore"));
		Assert.False(T("Distance Record").enabled);
		// The grant is read back from the saved cash, and the same amount must appear as Total
		// Cash and in the static currency field.
		int granted = Cash - before;
		Assert.True(granted > 0);
		Assert.Equal(granted.ToString("#,#"), T("Total Cash").text);
		Assert.Equal(before + granted, gameManagerSingleton.currency);
		// Severity 0: no hand breaks.
		SkinnedMeshRenderer patient = Object.FindObjectOfType<SkinnedMeshRenderer>();
		Assert.Equal(0, patient.GetBlendShapeWeight(0) + patient.GetBlendShapeWeight(1));
		Assert.False(Unlocked("Restart") || Unlocked("Main Menu") || Unlocked("Showroom") || Unlocked("Share Button"));
		Assert.Equal(Color.gray, T("Share Button Text").color);
		int legs = Object.FindObjectOfType<Leaderboard>().brokenLegs;
		// The board unlocks after 1.2 s plus 0.8 s for each broken leg; the extra 0.1 s clears the
		// boundary.
		Host.Wait(1.2f + 0.8f * legs + 0.1f);
		Assert.True(Unlocked("Restart") && Unlocked("Main Menu") && Unlocked("Showroom"));
		Assert.False(Unlocked("Share Button") || Unlocked("Empty Button"));
		Assert.True(T("Distance Record").enabled && T("New High Score").enabled);
		// Share unlocks 2.5 s after the other buttons, its text turning from gray to white.
		Host.Wait(2.5f);
		Assert.True(Unlocked("Share Button"));
		Assert.Equal(Color.white, T("Share Button Text").color);
		Game.Run("click Leaderboard ShareRunResults");
		// Sharing writes exactly one CafeRacerRun jpg into the Cafe Racer Photos folder under the
		// data path.
		string[] shots = Directory.GetFiles(Path.Combine(Game.DataPath, "Cafe Racer Photos"), "CafeRacerRun_*.jpg");
		Assert.Single(shots);
		Host.Wait(3);
		// Three more seconds leave cash unchanged, so the run's cash was granted only once.
		Assert.Equal(before + granted, Cash);
		NoExceptions();
	}

	[Fact]
	public void TheNewHighScoreMarkerIsHiddenUntilTheBoardShows()
	{
		Ride();
		Assert.False(T("New High Score").enabled);
	}

	[Fact]
	public void AHardCrashBreaksEveryLimbAndHoldsTheBoardForEachInjury()
	{
		Leaderboard lb = Ride(severity: 1000);
		SkinnedMeshRenderer patient = Object.FindObjectOfType<SkinnedMeshRenderer>();
		for (int i = 0; i < 4; i++) Assert.Equal(100, patient.GetBlendShapeWeight(i));
		Assert.True(Game.Find("Left Leg Support") != null && Game.Find("Right Leg Support") != null);
		Assert.Equal(2, lb.brokenHands);
		Assert.Equal(2, lb.brokenLegs);
		// Four injuries at 0.8 s after the 1.2 s base give 4.4 s, so at 4.2 s Restart is still
		// locked and by 4.5 s it is open.
		Host.Wait(1.2f + 3.2f - 0.2f);
		Assert.False(Unlocked("Restart"));
		Host.Wait(0.3f);
		Assert.True(Unlocked("Restart"));
	}

	[Fact]
	public void RecordingStopsAtTheResultsWithItsMetadataAndTheShareModalOpens()
	{
		Game.Boot();
		Everyplay.StartRecording();
		Ride(boot: false);
		// Waiting past the share unlock ends the recording and fills its metadata from the run;
		// the share modal appears half a second later.
		Host.Wait(1.2f + 0.8f * Object.FindObjectOfType<Leaderboard>().brokenLegs + 2.5f + 0.1f);
		Assert.False(Everyplay.IsRecording());
		Assert.Equal("5.00 Km", Everyplay.Metadata["distanceRiden"]);
		Assert.Equal("12,345", Everyplay.Metadata["score"]);
		Assert.Equal("City Madness", Everyplay.Metadata["trackName"]);
		Assert.Equal("Endless", Everyplay.Metadata["gameMode"]);
		Assert.Equal("TODDLER", Everyplay.Metadata["difficulty"]);
		Assert.Equal(GM.gameVersion, Everyplay.Metadata["versionKey"]);
		Assert.Null(Game.Find("Everyplay Share"));
		Host.Wait(0.5f);
		Assert.NotNull(Game.Find("Everyplay Share"));
		Assert.Same(GM.everyplaySprite, Game.Find("Thumbnail").GetComponent<Image>().sprite);
		Game.Run("click Leaderboard EveryPlayShare");
		Assert.Contains(Host.Log, l => l.Contains("sharing modal"));
	}

	[Fact]
	public void TheTvStripSlidesInWhenAnAdIsReadyAndWatchPays()
	{
		Ride();
		GameObject tv = Game.Find("TV Panel");
		// The TV strip starts at x -1300 and must have moved past -400 within five seconds.
		Assert.Equal(-1300, tv.transform.localPosition.x, 1);
		Host.Wait(5);
		Assert.True(tv.transform.localPosition.x > -400);
		int before = Cash;
		Game.Run("click Leaderboard WatchTV", "frames 2");
		Assert.Equal(before + 500, Cash);
		Assert.Null(Game.Find("TV Panel"));
	}

	[Theory]
	[InlineData("restartLevel", "City Madness")]
	[InlineData("MainMenu", "MainMenu")]
	[InlineData("Showroom", "ShowRoom")]
	public void TheButtonsLoadTheirScene(string method, string scene)
	{
		Ride();
		Host.Wait(3);
		Game.Run("click HospitalMenu " + method, "wait 1.1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void TheBackKeyReturnsToTheMainMenu()
	{
		Ride();
		Game.Run("key Escape", "wait 1.1"); // the first closes the first run's welcome pop-up
		Assert.Equal("Hospital", Application.loadedLevelName);
		Game.Run("key Escape", "wait 1.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EachCreditLineIsItsFormulaAndDoubleCashDoublesTheGrant(bool doubleCash)
	{
		Game.Boot();
		if (doubleCash) GamePlayerPrefs.SetInt("DoubleCR", 1);
		int before = Cash;
		Ride(boot: false);
		int k = doubleCash ? 2 : 1;
		// Difficulty factor 0.6 for TODDLER; avg works out to 120, the same km/h shown on the
		// board.
		float d = 0.6f, avg = 36 / 150f * 100 * 5;
		// With these seeds the lines are 360, 407, 240, 488 and 60, a total of 1555, doubled to
		// 3110 with DoubleCR.
		int[] lines = { Mathf.FloorToInt(5 * 100f * 1.2f * d), Mathf.FloorToInt(135.7f * 5f * d), Mathf.FloorToInt(20 * 20f * d),
			Mathf.FloorToInt(avg / 100 * 135.7f * (10f / 2) * d), Mathf.FloorToInt(4 * 25f * d) };
		string[] texts = { "Distance Cash", "High Speed Cash", "Wheelie Cash", "Average Speed Cash", "Overtakes Cash" };
		for (int i = 0; i < 5; i++) Assert.Equal(GM.CurrencyToString(lines[i]), T(texts[i]).text);
		Assert.Equal(doubleCash, T("Double Cash").enabled);
		Assert.Equal((k * lines.Sum()).ToString("#,#"), T("Total Cash").text);
		Assert.Equal(before + k * lines.Sum(), Cash);
	}

	[Theory]
	[InlineData(200, 0)]
	[InlineData(150, 488)]
	public void TheAverageSpeedCreditNeedsAtLeast100(float time, int credit)
	{
		Ride(time: time);
		// At 200 s the average is 90 km/h, under 100, so the average-speed line pays 0; at 150 s
		// it pays 488.
		Assert.Equal(time == 200 ? "90.0 Km/h" : "120.0 Km/h", T("Average Speed").text);
		Assert.Equal(GM.CurrencyToString(credit), T("Average Speed Cash").text);
	}

	[Theory]
	[InlineData(0, "TODDLER", 0.6f)]
	[InlineData(1, "NORMAL", 0.9f)]
	[InlineData(2, "EXTREME", 1.2f)]
	public void DifficultyMultipliesTheCash(int presses, string label, float multiplier)
	{
		Game.Boot();
		Game.Run("click StartMenu Options");
		// Each press moves one difficulty step; 40 overtakes at 25 each give 600, 900 or 1200 by
		// the factor.
		for (int i = 0; i < presses; i++) Game.Run("click GameManager ChangeDifficultyLevel");
		Game.Run("click GameManager OptionsScreenDisable");
		Ride(overtakes: 40, boot: false);
		Assert.Equal(label, T("Difficulty Designation").text);
		Assert.Equal(GM.CurrencyToString(Mathf.FloorToInt(40 * 25f * multiplier)), T("Overtakes Cash").text);
	}

	[Fact]
	public void MilesAreShownWhenTheUnitsAreMph()
	{
		Game.Boot();
		Game.Run("click StartMenu Options", "click GameManager ChangeUnitTrype", "click GameManager OptionsScreenDisable");
		Ride(boot: false);
		// 5 km, 42.5 km and 120 km/h convert to 3.11 miles, 26.41 miles and 74.6 mph.
		Assert.Equal("3.11 Miles", T("Distance").text);
		Assert.Equal("26.41 Miles", T("Total Distance").text);
		Assert.Equal("74.6 Mph", T("Average Speed").text);
	}

	[Fact]
	public void ATimeTrialEndShowsTheCafeAndTheTimeTrialKeys()
	{
		Ride("TimeTrial", km: 3);
		Assert.Equal("Time Trial", T("Title").text);
		// In Time Trial the score is shown rounded and ungrouped, the cafe replaces the hospital
		// room, and Restart unlocks within 0.3 s.
		Assert.Equal("Score:12346", T("Score").text);
		Assert.Equal("3.00 Km", T("Distance").text);
		Assert.True(Game.Find("City Cafe") != null && Game.Find("Hospital Room") == null);
		Host.Wait(0.3f);
		Assert.True(Unlocked("Restart"));
	}
}
