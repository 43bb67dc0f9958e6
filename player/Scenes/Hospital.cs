/*
 * Builds the game-over scene. It makes a HospitalMenu canvas of HospitalScript buttons and a
 * Leaderboard canvas holding the run stats texts with their cash multipliers, a TV panel and the
 * share UI. A patient's script points at the leaderboard object, and the background chooser holds
 * two room shapes.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Hospital()
	{
		GameObject menu = Build.Canvas("HospitalMenu");
		HospitalScript hs = menu.AddComponent<HospitalScript>();
		hs.hospitalButtonsOriginalColor = Color.white;
		hs.hospitalButtonsDisabledColor = Color.gray;
		Text title = Build.Text("Title", menu, "Hospital");
		Build.Button("Restart", menu, "Restart").On(hs, "restartLevel");
		Build.Button("Main Menu", menu, "Main Menu").On(hs, "MainMenu");
		Build.Button("Showroom", menu, "Showroom").On(hs, "Showroom");
		// With no label and no listener, this button never appears in Show.
		Build.Button("Empty Button", menu);
		GameObject board = Build.Canvas("Leaderboard");
		Leaderboard lb = board.AddComponent<Leaderboard>();
		// The share button sits on the menu canvas but calls the Leaderboard on the other canvas.
		// Its label is named "Share Button Text" rather than "Text".
		Build.Text("Share Button Text", Build.Button("Share Button", menu).On(lb, "ShareRunResults").gameObject, "Share");

		lb.roomTitle = title;
		lb.distanceCreditMultiplier = 100; lb.avgSpeedCreditMultiplier = 10; lb.highSpeedCreditMultiplier = 5;
		lb.wheelieCreditMultiplier = 20; lb.overtakesCreditMultiplier = 25;
		GameObject stats = Build.Obj("Run Stats", board);
		// Obj adds no RectTransform, so one is added here by hand and offset 200 to the right.
		stats.AddComponent<RectTransform>().localPosition = new Vector3(200, 0, 0);
		lb.runStatsPanel = stats;
		Text T(string name) { return Build.Text(name, stats); }
		lb.scoreText = T("Score"); lb.highScoreText = T("High Score"); lb.newHighScoreText = T("New High Score");
		// Disabling the Text makes Visible reject it, so Show omits the line until the script
		// enables it.
		lb.newHighScoreText.text = "New High Score!"; lb.newHighScoreText.enabled = false;
		lb.DoubleCRText = T("Double Cash"); lb.DoubleCRText.text = "2x Cash";
		lb.distanceActualText = T("Distance"); lb.topDistanceTextActual = T("Top Distance"); lb.totalDistanceText = T("Total Distance");
		lb.distanceRecord = T("Distance Record"); lb.distanceRecord.text = "Record!";
		lb.avgSpeedTextActual = T("Average Speed"); lb.timeRidenHighTextActual = T("High Speed Time");
		lb.timeOnOneWHeelTextActual = T("Wheelie Time"); lb.overtakesActual = T("Overtakes");
		lb.DifficultyDesignation = T("Difficulty Designation");
		lb.distanceCredits = T("Distance Cash"); lb.avgSpeedCredits = T("Average Speed Cash"); lb.highSpeedCredits = T("High Speed Cash");
		lb.wheelieCredits = T("Wheelie Cash"); lb.overtakesCredits = T("Overtakes Cash"); lb.totalCredits = T("Total Cash");
		GameObject tv = Build.Obj("TV Panel", board);
		tv.AddComponent<RectTransform>().localPosition = new Vector3(-300, -200, 0);
		Build.Button("Watch", tv, "Watch").On(lb, "WatchTV");
		lb.tvPanel = tv;
		lb.everyPlayShare = Build.Obj("Everyplay Share", board);
		lb.everyPlayShare.AddComponent<RectTransform>();
		lb.thumbnail = Build.Image("Thumbnail", lb.everyPlayShare);
		Build.Button("Share Video", lb.everyPlayShare, "Share Video").On(lb, "EveryPlayShare");

		GameObject patient = Build.Obj("Patient");
		patient.AddComponent<SkinnedMeshRenderer>().sharedMesh = Build.Mesh("Patient", Vector3.one, 4);
		HospitalPatientScript ps = patient.AddComponent<HospitalPatientScript>();
		ps.Leaderboard = board;
		// Each support is a unit-size shape with its own white material and a box collider.
		ps.leftLegSupport = Build.Shape("Left Leg Support", patient);
		ps.rightLegSupport = Build.Shape("Right Leg Support", patient);

		GameOverBackGroundChooser bg = Build.Obj("GameOverBackGroundChooser").AddComponent<GameOverBackGroundChooser>();
		bg.hospital = Build.Shape("Hospital Room", bg.gameObject);
		bg.cityCafe = Build.Shape("City Cafe", bg.gameObject);

		Build.Obj("ScreenShotCode").AddComponent<DemoScript>();
	}
}
