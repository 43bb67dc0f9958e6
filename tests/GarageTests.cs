/*
 * Exercises the garage's tuning, parts customizer and paint shop through their scene buttons. Open
 * boots, closes the welcome, buys the first showroom bike and enters one garage section; the
 * helpers then read the bike as the first child of motoSpawner and read cash straight from the
 * Currency preference. Prices are recomputed in the test from the bike's stat percentages or part
 * info and compared with the shown CostText and with the drop in cash, and preferences keyed by
 * the bike's key fields confirm what was saved. Dialogs opened by the garage are answered through
 * the manager's Confirmed button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
	static gameManagerSingleton GM { get { return gameManagerSingleton.Instance; } }
	/// <summary>
	/// Looked up on each access, so after a scene load it finds the spawner and bike of the new
	/// scene.
	/// </summary>
	static MotoSpawner Spawner { get { return Game.Find("motoSpawner").GetComponent<MotoSpawner>(); } }
	static motoStatsScript Bike { get { return Spawner.transform.GetChild(0).GetComponent<motoStatsScript>(); } }
	/// <summary>
	/// Default 0 so a missing key reads as no cash.
	/// </summary>
	static int Cash { get { return GamePlayerPrefs.GetInt("Currency", 0); } }
	static string Txt(string name) { return Game.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// The summed percentages are the base that the tuning prices below are scaled from.
	/// </summary>
	static int Sum(motoStatsScript b) { return b.accelPercentage + b.topSpdPercentage + b.sensPercentage + b.brksPercentage; }
	/// <summary>
	/// The shared material colour is what the paint tests compare, both in the paint shop and after
	/// returning to the showroom.
	/// </summary>
	static Color Paint(GameObject cube) { return cube.renderer.sharedMaterial.color; }

	/// <summary>Boots, closes the welcome, buys the first bike in the showroom and presses Tune, Customize or Paintshop.</summary>
	static void Open(string button)
	{
		Game.Boot();
		Game.Run("key Escape", "click StartMenu DayRun", "wait 2", "click ShowRoomMenu BuyThisMotorcycle", "click GameManager Confirmed",
			"key Escape", "click ShowRoomMenu " + button, "wait 2");
	}

	/// <summary>Holds the mouse on the colour chart: (100, 570) is its blue quarter, (400, 270) its green one.</summary>
	static void Pick(int x, int y) { Game.Run("mouse " + x + " " + y + " down", "frames 1", "mouse " + x + " " + y + " up", "frames 1"); }

	/// <summary>
	/// Uses the manager's current object name and gives the dialog one frame to act.
	/// </summary>
	static void Confirm() { Game.Run("click " + GM.name + " Confirmed", "frames 1"); }

	[Fact]
	public void TuningUpgradesTheEngineAndResets()
	{
		Open("Tune");
		Game.Run("click TuningMenu GiveCR");
		// After GiveCR the balance is expected to be exactly 10500, enough for the upgrade below.
		Assert.Equal(10500, Cash);
		motoStatsScript b = Bike;
		// Price of the first stage: 250 plus three times the summed percentages, so a sum of 200
		// would cost 850.
		int price = 250 + Sum(b) * 3, cash = Cash;
		float top = b.motoFinalTopSpeed;
		Assert.Equal("Stock", Txt("StageText"));
		Assert.Equal(GM.CurrencyToString(price), Txt("CostText"));
		Game.Run("click TuningMenu UpgradeSelectedCategory", "frames 1");
		Assert.Equal(cash - price, Cash);
		Assert.Equal(1, GamePlayerPrefs.GetInt(b.motoSpeedUpgradeKey, 0));
		Assert.Equal("Stage 1", Txt("StageText"));
		Assert.True(b.motoFinalTopSpeed > top);
		// Resetting brings the upgrade key back to 0 and the top speed back to its exact stock
		// value.
		Game.Run("click TuningMenu ResetSelectedStats", "frames 1");
		Assert.Equal(0, GamePlayerPrefs.GetInt(b.motoSpeedUpgradeKey, 0));
		Assert.Equal(top, b.motoFinalTopSpeed);
		Assert.Empty(Host.Log.FindAll(l => l.Contains("Exception")));
	}

	[Fact]
	public void ExactCashBuysTheStageUpToMaxedOut()
	{
		Open("Tune");
		motoStatsScript b = Bike;
		GamePlayerPrefs.SetInt(b.motoBrakesUpgradeKey, 3);
		Game.Run("click TuningMenu categorySelectBrakes");
		// With brakes already at stage 3 the factor is multiplied by the stage being bought, 4: a
		// sum of 200 would cost 250 + 2400 = 2650.
		int price = 250 + Sum(b) * 3 * 4;
		Assert.Equal(GM.CurrencyToString(price), Txt("CostText"));
		// Cash is cut to exactly the price and the category reselected so the cost text is
		// redrawn; greenC marks the price as affordable with nothing to spare.
		GM.CurrencyTake(Cash);
		GM.CurrencyGive(price);
		Game.Run("click TuningMenu categorySelectBrakes");
		Assert.Equal(Game.Find("TuningMenu").GetComponent<upgraderScript>().greenC, Game.Find("CostText").GetComponent<Text>().color);
		Game.Run("click TuningMenu UpgradeSelectedCategory", "frames 1");
		Assert.Equal(0, Cash);
		Assert.Equal(4, GamePlayerPrefs.GetInt(b.motoBrakesUpgradeKey, 0));
		// At stage 5 the upgrade is refused: the label reads Maxed Out and neither cash nor the
		// stage key changes.
		GamePlayerPrefs.SetInt(b.motoBrakesUpgradeKey, 5);
		GM.CurrencyGive(100000);
		Game.Run("click TuningMenu categorySelectBrakes", "click TuningMenu UpgradeSelectedCategory");
		Assert.Equal("Maxed Out", Txt("CostText"));
		Assert.Equal(100000, Cash);
		Assert.Equal(5, GamePlayerPrefs.GetInt(b.motoBrakesUpgradeKey, 0));
	}

	[Fact]
	public void CustomizingBuysAPartThatTheShowroomShows()
	{
		Open("Customize");
		GM.CurrencyGive(100000);
		Game.Run("click CustomizerMenu BodyworkCustomizerSelect", "click CustomizerMenu CustomizeSelectSeat", "frames 1");
		motoStatsScript b = Bike;
		// Child 7 of the bike's first child is the seat slot; each of its children is one seat
		// part, and child 0 is the one active when nothing else is chosen.
		Transform seat = b.transform.GetChild(0).GetChild(7);
		// Previous at the first part disables the left arrow; pressing Next childCount times runs
		// past the end, and the index must stop at the last part with the right arrow disabled.
		Game.Run("click CustomizerMenu PreviousCustomPart", "frames 1");
		Assert.False(Game.Find("LeftArrow").GetComponent<Button>().interactable);
		for (int i = 0; i < seat.childCount; i++) Game.Run("click CustomizerMenu NextCustomPart");
		Game.Run("frames 1");
		Assert.Equal(seat.childCount - 1, b.selectedCustomPart);
		Assert.False(Game.Find("RightArrow").GetComponent<Button>().interactable);
		// Reselecting the seat starts again at part 0, so one Next shows part 1 for purchase.
		Game.Run("click CustomizerMenu CustomizeSelectSeat", "frames 1", "click CustomizerMenu NextCustomPart", "frames 1");
		int price = seat.GetChild(1).GetComponent<BikePartInfo>().partPrice, cash = Cash;
		Assert.Equal(GM.CurrencyToString(price), Txt("CostText"));
		Game.Run("click CustomizerMenu BuySelectedPart", "frames 1");
		Assert.Equal(cash - price, Cash);
		// The bought index is saved under motoPartsKey plus the slot number 7, and the part's
		// object name under the 7_1_Name key.
		Assert.Equal(1, GamePlayerPrefs.GetInt(b.motoPartsKey + "7", 0));
		Assert.Equal(seat.GetChild(1).name, GamePlayerPrefs.GetString(b.motoPartsKey + "7_1_Name", ""));
		Assert.Equal("Owned", Txt("CostText"));
		Game.Run("click CustomizerMenu PreviousCustomPart", "frames 1");
		Assert.NotNull(Game.Find("SelectButton"));
		Game.Run("click CustomizerMenu SelectSelectedPart", "frames 1");
		// Reading with a default of 1 proves the key really holds 0 after part 0 was selected.
		Assert.Equal(0, GamePlayerPrefs.GetInt(b.motoPartsKey + "7", 1));
		// Part 1 is selected again before leaving, and the showroom's newly spawned bike must show
		// it.
		Game.Run("click CustomizerMenu NextCustomPart", "frames 1", "click CustomizerMenu SelectSelectedPart", "click GarageMenu ShowRoom", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Assert.True(Bike.transform.GetChild(0).GetChild(7).GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void PartShortOfCashOffersCashAndLeavingTheCategoryReverts()
	{
		Open("Customize");
		// With no cash the purchase opens the confirm screen with an offer of cash and writes no
		// Owned key; the previewed part stays shown until another category is chosen, which brings
		// part 0 back.
		GM.CurrencyTake(Cash);
		Game.Run("click CustomizerMenu BodyworkCustomizerSelect", "click CustomizerMenu CustomizeSelectSeat", "click CustomizerMenu NextCustomPart",
			"frames 1", "click CustomizerMenu BuySelectedPart");
		Transform seat = Bike.transform.GetChild(0).GetChild(7);
		Assert.StartsWith("You need an extra", GM.confirmText.text);
		Assert.True(GM.confirmScreen.enabled);
		Assert.False(GamePlayerPrefs.HasKey(Bike.motoPartsKey + "7_1_Owned"));
		Assert.True(seat.GetChild(1).gameObject.activeSelf);
		Game.Run("click CustomizerMenu CustomizeSelectTank");
		Assert.True(seat.GetChild(0).gameObject.activeSelf);
		Assert.False(seat.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void LeavingTheCustomizerBeforeAnyCategoryKeepsTheSavedParts()
	{
		Open("Customize");
		// Leaving before any category is chosen must not throw and keeps the stock seat, child 0,
		// active in the showroom.
		Game.Run("click GarageMenu ShowRoom", "wait 3");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
		Assert.True(Bike.transform.GetChild(0).GetChild(7).GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void BackKeyReturnsToTheCustomizerMainMenuThenTheShowroom()
	{
		Open("Customize");
		// The first escape goes from the cockpit selector back to the customizer's main selector
		// inside Garage; the second leaves for the showroom.
		Game.Run("click CustomizerMenu CockpitCustomizerSelect", "key Escape");
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.NotNull(Game.Find("MainSelector"));
		Assert.Null(Game.Find("CockpitSelector"));
		Game.Run("key Escape", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
	}

	[Fact]
	public void PaintFromTheChartConfirmedIsPaidSavedAndShown()
	{
		Open("Paintshop");
		MotoSpawner sp = Spawner;
		// The price starts at 0 and becomes 300 once the main slot is painted blue.
		Assert.Equal("Cost: 0", Txt("PaintjobPrice"));
		Pick(100, 570);
		Assert.Equal(Color.blue, Paint(sp.mainCube));
		Assert.Equal("Cost: 300", Txt("PaintjobPrice"));
		int cash = Cash;
		string name = sp.selectedmotorcycleName;
		// CallConfirmPaint only opens the manager's dialog; cash is taken and the blue channel
		// saved under the bike name plus MainColorB after Confirm.
		Game.Run("click motoSpawner CallConfirmPaint");
		Confirm();
		Assert.Equal(cash - 300, Cash);
		Assert.Equal(1f, GamePlayerPrefs.GetFloat(name + "MainColorB", 0));
		Game.Run("wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Color shown = Paint(Spawner.mainCube);
		// Channels are compared one by one on the cube of the bike spawned in the showroom.
		Assert.True(shown.b == 1 && shown.r == 0 && shown.g == 0);
	}

	[Fact]
	public void PaintPriceCountsOnlyTheChangedSlots()
	{
		Open("Paintshop");
		Game.Run("click colorpickercontainer SecondaryColorSelector");
		Pick(400, 270);
		// Changing only the secondary slot costs 200; once all four slots differ from the bike's
		// colours the total is 1,100.
		Assert.Equal("Cost: 200", Txt("PaintjobPrice"));
		foreach (string s in new[] { "Main", "Detail", "Frame" })
		{
			Game.Run("click colorpickercontainer " + s + "ColorSelector");
			Pick(400, 270);
		}
		Assert.Equal("Cost: 1,100", Txt("PaintjobPrice"));
	}

	[Fact]
	public void CopyAndPresetsAskThenApply()
	{
		Open("Paintshop");
		MotoSpawner sp = Spawner;
		Pick(100, 570);
		// Copying the main colour to the frame waits on the confirm screen, so the frame cube
		// stays unchanged until Confirm.
		Game.Run("click colorpickercontainer FrameColorSelector", "click colorpickercontainer CallTargetMainCol");
		Assert.True(GM.confirmScreen.enabled);
		Assert.NotEqual(Color.blue, Paint(sp.frmCube));
		Confirm();
		Assert.Equal(Color.blue, Paint(sp.frmCube));
		Game.Run("click colorpickercontainer PresetPanelToggle", "click colorpickercontainer PresetSaveSelect", "click colorpickercontainer CallSavePresetColor 1");
		// Saving preset 1 also waits for Confirm; before it the blue channel reads as the default
		// 0.
		Assert.Equal(0f, GamePlayerPrefs.GetFloat("PresetColor1B", 0));
		Confirm();
		Assert.Equal(1f, GamePlayerPrefs.GetFloat("PresetColor1B", 0));
		// Loading preset 1 into the detail slot applies at once, with no dialog.
		Game.Run("click colorpickercontainer DetailColorSelector", "click colorpickercontainer PresetLoadSelect", "click colorpickercontainer CallLoadPresetColor 1");
		Assert.Equal(Color.blue, Paint(sp.detCube));
	}

	[Fact]
	public void PaintShortOfCashOffersCashAndCancelRestores()
	{
		Open("Paintshop");
		MotoSpawner sp = Spawner;
		Color main = sp.mainCol;
		// Leaving 100 cash makes the 300 main paint short by exactly 200, the amount the dialog
		// names; nothing is taken or saved, and Cancel after closing the dialog restores the
		// previous main colour.
		GM.CurrencyTake(Cash - 100);
		Pick(100, 570);
		Game.Run("click motoSpawner CallConfirmPaint");
		Confirm();
		Assert.Equal(100, Cash);
		Assert.True(GM.confirmScreen.enabled);
		Assert.StartsWith("You need an extra 200 Cash", GM.confirmText.text);
		Assert.False(GamePlayerPrefs.HasKey(sp.selectedmotorcycleName + "MainColorB"));
		Game.Run("click " + GM.name + " DualConfirmScreenDisable", "click motoSpawner Cancel");
		Assert.Equal(main, Paint(sp.mainCube));
		Game.Run("wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
	}

	[Fact]
	public void TwoColourMenuSavesAndReturnsToTheGarage()
	{
		Open("Paintshop");
		Pick(100, 570);
		// This confirm saves under the TestMotoName key and returns to Garage, not to the
		// showroom.
		Game.Run("click PaintShopMenu Confirm", "wait 2");
		Assert.Equal(1f, GamePlayerPrefs.GetFloat("TestMotoNameMainColorB", 0));
		Assert.Equal("Garage", Application.loadedLevelName);
	}
}
