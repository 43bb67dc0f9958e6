/*
 * Drives the showroom scene end to end through simulated clicks, key presses and waits, then
 * checks saved preferences, on-screen text, stat bars and the spawned bike. Each test calls
 * ShowRoom, which wipes the game, lets a seed delegate write saved data before the player starts,
 * and opens the showroom from the main menu. Buying, selling, track unlocking, part reimbursement,
 * the rate prompt and back-key navigation are checked against prices and balances from that seed,
 * or from the 2,500 Cash the tests expect a fresh save to hold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowRoomTests
{
	static gameManagerSingleton GM { get { return gameManagerSingleton.Instance; } }
	/// <summary>
	/// The spawner is expected to hold only the current bike as its first child, so each read of
	/// Bike reflects the latest switch.
	/// </summary>
	static GameObject Bike { get { return Game.Find("motoSpawner").transform.GetChild(0).gameObject; } }
	/// <summary>
	/// A visible padlock renderer means the displayed bike is not owned.
	/// </summary>
	static bool Padlock { get { return Game.Find("Padlock").GetComponent<Renderer>().enabled; } }
	static float Bar(string name) { return Game.Find(name).GetComponent<Image>().fillAmount; }
	/// <summary>
	/// Fails the test if any host log line mentions an exception, even one that did not stop the
	/// scene.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.Contains("Exception")); }

	/// <summary>Starts the player on saved data (seed writes it), then opens the showroom from the menu's Day Run.</summary>
	static void ShowRoom(Action seed = null)
	{
		// Fresh must run before the seed so the seed's writes are not wiped, and the seed must run
		// before Player.Start so the game reads them on launch.
		Game.Fresh();
		seed?.Invoke();
		Player.Start(Game.DataPath);
		Host.Wait(6);
		Game.Run("click StartMenu DayRun", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
	}

	/// <summary>
	/// Ownership is keyed by the spawned instance name, hence the "(Clone)" suffix.
	/// </summary>
	static void Own(string bike) { GamePlayerPrefs.SetInt(bike + "(Clone)_Bike_Owned", 1); }

	[Fact]
	public void J13_ShowsTheSavedBikeWithItsColoursPartsStatsAndHints()
	{
		ShowRoom(() =>
		{
			// Index 1 is the Tourer; colours are written per slot and channel, so all twelve
			// floats are 0.25.
			GamePlayerPrefs.SetInt("SelectedMotorcycle", 1);
			Own("Tourer");
			GamePlayerPrefs.SetFloat("Tourer(Clone)_KmRiden", 3.5f);
			GamePlayerPrefs.SetInt("Tourer(Clone)_part_8", 2);
			foreach (string slot in new[] { "Main", "Sec", "Det", "Frm" })
				foreach (string c in new[] { "R", "G", "B" }) GamePlayerPrefs.SetFloat("Tourer(Clone)" + slot + "Color" + c, 0.25f);
		});
		NoExceptions();
		Assert.Equal("Tourer(Clone)", Bike.name);
		Assert.Equal(0.25f, GameObject.FindWithTag("mainColor").GetComponent<Renderer>().sharedMaterial.color.r);
		// part_8 = 2 should activate option 2 under part group 8 and hide the default option 0.
		Assert.True(Bike.transform.GetChild(0).GetChild(8).GetChild(2).gameObject.activeSelf);
		Assert.False(Bike.transform.GetChild(0).GetChild(8).GetChild(0).gameObject.activeSelf);
		Assert.False(Padlock);
		string shown = Player.Show();
		Assert.Contains("NameAndModel: Nordwind Tourer 650", shown);
		Assert.Contains("Odometer: 00003.5", shown);
		Assert.Contains("RunInValue: 11.5", shown);
		// Owned bikes show no price.
		Assert.DoesNotContain("BikePrice", shown);
		Assert.Equal(0.50f, Bar("Acceleration"), 3);
		Assert.Equal(0.55f, Bar("TopSpeedFinal"), 3);
		Assert.Equal(0.55f, Bar("Handling"), 3);
		Assert.Equal(0.50f, Bar("BrakingFinal"), 3);
		Game.Run("click ShowRoomMenu ShowHints");
		Assert.True(GM.hintCanvas.enabled);
	}

	[Fact]
	public void J13_AnUnownedBikeShowsTheRunInInMiles()
	{
		// No bike is owned here, so the run-in figure comes from an unowned bike and is shown in
		// miles.
		ShowRoom(() => GamePlayerPrefs.SetString("MeasuringUnits", "Mph"));
		Assert.Contains("RunInValue: 09.3", Player.Show());
	}

	[Fact]
	public void J13_NextAndPreviousWrapAtBothEndsAndSaveTheChoice()
	{
		ShowRoom();
		Assert.Equal("Roadster(Clone)", Bike.name);
		// Stepping back from index 0 wraps to index 2, and stepping forward from 2 wraps to 0;
		// each step saves the new index.
		Game.Run("click ShowRoomMenu PreviousMotorcycle", "frames 2");
		Assert.Equal("Racer(Clone)", Bike.name);
		Assert.Equal(2, GamePlayerPrefs.GetInt("SelectedMotorcycle"));
		Assert.Contains("BikePrice: 35,000 Cash", Player.Show());
		Game.Run("click ShowRoomMenu NextMotorcycle", "frames 2");
		Assert.Equal("Roadster(Clone)", Bike.name);
		Assert.Equal(0, GamePlayerPrefs.GetInt("SelectedMotorcycle"));
		// Switching must replace the old bike, not add one beside it.
		Assert.Equal(1, Game.Find("motoSpawner").transform.childCount);
		NoExceptions();
	}

	[Fact]
	public void J14_BuyTakesThePriceAndSellPaysItBack()
	{
		ShowRoom();
		Assert.True(Padlock);
		Game.Run("click ShowRoomMenu BuyThisMotorcycle");
		// Buy only asks; nothing is charged until Confirmed is clicked.
		Assert.Equal("Do you want to buy this motorcycle for 2,000 Cash?", GM.confirmText.text);
		Game.Run("click GameManager Confirmed", "frames 1");
		// 2,500 − 2,000 = 500 after buying the Roadster.
		Assert.Equal(500, GamePlayerPrefs.GetInt("Currency"));
		Assert.True(GamePlayerPrefs.HasKey("Roadster(Clone)_Bike_Owned"));
		Assert.False(Padlock);
		Assert.Null(Game.Find("Buy"));
		Assert.True(Game.Find("Sell").GetComponent<Button>().interactable);
		Assert.Contains("Text: Select Bike", Player.Show());
		// Selling pays the full 2,000 back (500 + 2,000 = 2,500) and removes the owned key rather
		// than zeroing it.
		Game.Run("click ShowRoomMenu SellThisMotorcycle", "frames 1");
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		Assert.False(GamePlayerPrefs.HasKey("Roadster(Clone)_Bike_Owned"));
		Assert.True(Padlock);
		Assert.NotNull(Game.Find("Buy"));
		Assert.False(Game.Find("Tune").GetComponent<Button>().interactable);
		NoExceptions();
	}

	[Fact]
	public void J14_ShortOfCashOffersCashAndTakesNothing()
	{
		ShowRoom();
		// Next moves to the Tourer; the shortfall of 9,500 on 2,500 Cash implies a 12,000 price.
		Game.Run("click ShowRoomMenu NextMotorcycle", "click ShowRoomMenu BuyThisMotorcycle", "click GameManager Confirmed", "wait 0.1");
		Assert.StartsWith("You need an extra 9,500 Cash to buy this motorcycle.", GM.confirmText.text);
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		Assert.False(GamePlayerPrefs.HasKey("Tourer(Clone)_Bike_Owned"));
		// Confirming the shortfall prompt tries the store for more cash, which the test host
		// cannot reach.
		Game.Run("click GameManager Confirmed");
		Assert.StartsWith("Store connection unavailable", gameManagerSingleton.SingleConfirmScreenText);
	}

	[Fact]
	public void J15_SelectOpensTheBuyPromptOrTrackSelectionAndBackReturns()
	{
		ShowRoom();
		Game.Run("click ShowRoomMenu SelectMotorcycle");
		Assert.Equal("Do you want to buy this motorcycle for 2,000 Cash?", GM.confirmText.text);
		Assert.Null(Game.Find("TrackSelection"));
		// After buying, Select stops prompting and opens track selection in place of the showroom
		// and stats canvases.
		Game.Run("click GameManager Confirmed", "frames 1", "click ShowRoomMenu SelectMotorcycle");
		Assert.Null(Game.Find("ShowRoomMenu"));
		Assert.Null(Game.Find("StatsCanvas"));
		Assert.Contains("Title: Game Mode", Player.Show());
		Game.Run("click TrackSelection CancelTrack", "wait 0.5");
		Assert.Null(Game.Find("TrackSelection"));
		Assert.NotNull(Game.Find("ShowRoomMenu"));
		NoExceptions();
	}

	[Fact]
	public void J16_TrackSelectionUnlocksAndLoadsTheChosenModeAndTrack()
	{
		ShowRoom(() =>
		{
			Own("Roadster");
			GamePlayerPrefs.SetInt("Currency", 40000);
			// The test expects the desert track to be owned with no padlock once the game starts
			// on this seeded save.
			GamePlayerPrefs.SetFloat("TotalDistance", 60);
			GamePlayerPrefs.SetFloat("HighScore", 1234.4f);
		});
		Game.Run("click ShowRoomMenu SelectMotorcycle");
		string shown = Player.Show();
		Assert.Contains("EndlessHighScore: 1234", shown);
		Assert.Contains("RainyCost: 30,000 Cash", shown);
		Assert.Null(Game.Find("PadlockDesert"));
		Assert.True(GamePlayerPrefs.HasKey("DesertTrackOwned"));
		Game.Run("click TrackSelection BuyRainyTrackClicked");
		Assert.Equal("Do you want to unlock this track for 30,000 Cash?", GM.confirmText.text);
		Game.Run("click GameManager Confirmed");
		// 40,000 − 30,000 = 10,000 after unlocking the rainy track.
		Assert.Equal(10000, GamePlayerPrefs.GetInt("Currency"));
		Assert.True(GamePlayerPrefs.HasKey("RainyTrackOwned"));
		Assert.Null(Game.Find("PadlockRainy"));
		Assert.NotNull(Game.Find("PadlockCity"));
		NoExceptions();
		Game.Run("click TrackSelection ModeEndlessTwoWay");
		Assert.Contains("Title: Select Track", Player.Show());
		// Endless two-way mode with the rainy track should load level 11 with rain and a 1.5 cash
		// multiplier, and save 11 as LevelPlayed.
		Game.Run("click TrackSelection RainySide", "wait 1.5");
		Assert.Equal("Country Plains two way", Application.loadedLevelName);
		Assert.Equal("Endless", GM.gameMode);
		Assert.True(GM.twoWay);
		Assert.True(GM.isRaining);
		Assert.Equal("Thunderstorm two way", GM.trackName);
		Assert.Equal(11, GM.trackLevelID);
		Assert.Equal(1.5f, GM.trackCashMultiplier);
		Assert.Equal(11, GamePlayerPrefs.GetInt("LevelPlayed"));
	}

	[Fact]
	public void J16_LockedTrackStaysLockedWhenShortOfCash()
	{
		ShowRoom(() => Own("Roadster"));
		Game.Run("click ShowRoomMenu SelectMotorcycle", "click TrackSelection BuyCityTrackClicked");
		// City needs 15,000: the shortfall of 12,500 on the default 2,500.
		Assert.StartsWith("You need an extra 12,500 Cash to unlock this track.", GM.confirmText.text);
		Game.Run("click GameManager Confirmed");
		Assert.StartsWith("Store connection unavailable", gameManagerSingleton.SingleConfirmScreenText);
		Assert.False(GamePlayerPrefs.HasKey("CityTrackOwned"));
		Assert.NotNull(Game.Find("PadlockCity"));
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
	}

	[Fact]
	public void J17_ChangedPartsAreReimbursedOnceInTheShowroom()
	{
		ShowRoom(() =>
		{
			// With VU seeded as 0.9, an owned, fitted part is refunded on entry: 1,000 + 900 =
			// 1,900, and the slot resets to part 0.
			GamePlayerPrefs.SetInt("FirstRunBackKeyPopUp", 1);
			GamePlayerPrefs.SetString("VU", "0.9");
			GamePlayerPrefs.SetInt("Currency", 1000);
			Own("Roadster");
			GamePlayerPrefs.SetInt("Roadster(Clone)_part_0", 1);
			GamePlayerPrefs.SetInt("Roadster(Clone)_part_0_1_Owned", 1);
			GamePlayerPrefs.SetString("Roadster(Clone)_part_0_1_Name", "OldBars");
		});
		NoExceptions();
		Assert.Equal(1900, GamePlayerPrefs.GetInt("Currency"));
		Assert.Contains("reimbursed 900 cash", GM.SingleConfirmScreenTxt.text);
		Assert.False(GamePlayerPrefs.HasKey("Roadster(Clone)_part_0_1_Owned"));
		Assert.Equal(0, GamePlayerPrefs.GetInt("Roadster(Clone)_part_0"));
		// Going back to the menu and in again must not refund a second time, so Currency stays
		// 1,900.
		Game.Run("key escape", "key escape", "wait 2", "click StartMenu DayRun", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Assert.Equal(1900, GamePlayerPrefs.GetInt("Currency"));
	}

	[Fact]
	public void J17_TheLastPartOfASlotIsCheckedToo()
	{
		ShowRoom(() =>
		{
			GamePlayerPrefs.SetString("VU", "0.9");
			GamePlayerPrefs.SetInt("Currency", 1000);
			Own("Roadster");
			// Same refund, but for the part at index 2 in slot 0, so a check that stopped before
			// the slot's last part would fail here.
			GamePlayerPrefs.SetInt("Roadster(Clone)_part_0", 2);
			GamePlayerPrefs.SetInt("Roadster(Clone)_part_0_2_Owned", 1);
			GamePlayerPrefs.SetString("Roadster(Clone)_part_0_2_Name", "OldBars");
		});
		Assert.Equal(1900, GamePlayerPrefs.GetInt("Currency"));
		Assert.False(GamePlayerPrefs.HasKey("Roadster(Clone)_part_0_2_Owned"));
		Assert.Equal(0, GamePlayerPrefs.GetInt("Roadster(Clone)_part_0"));
	}

	[Fact]
	public void J10_RatePromptAtTheTenthPlayAsksOnce()
	{
		// Ten plays triggers the prompt; confirming opens the store page, sets hasRated and bumps
		// timesPlayed to 11.
		ShowRoom(() => GamePlayerPrefs.SetInt("timesPlayed", 10));
		Assert.True(GM.confirmScreen.enabled);
		Assert.StartsWith("Would you like to rate us", GM.confirmText.text);
		Game.Run("click GameManager Confirmed");
		Assert.Contains(Host.Log, l => l.StartsWith("OpenURL: market://details"));
		Assert.Equal(1, GamePlayerPrefs.GetInt("hasRated"));
		Assert.Equal(11, GamePlayerPrefs.GetInt("timesPlayed"));
		// On the next visit hasRated should keep the prompt closed.
		Game.Run("key escape", "wait 2", "click StartMenu DayRun", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		Assert.False(GM.confirmScreen.enabled);
	}

	[Fact]
	public void J3_BackKeyLeavesTrackPanelsThenTheShowroom()
	{
		ShowRoom(() => Own("Roadster"));
		// Escape after choosing a mode returns to the Game Mode panel and clears modeSelected
		// instead of leaving track selection.
		Game.Run("key escape", "click ShowRoomMenu SelectMotorcycle", "click TrackSelection ModeEndless", "key escape");
		Assert.Contains("Title: Game Mode", Player.Show());
		Assert.False(Game.Find("TrackSelection").GetComponent<trackSelect>().modeSelected);
		// A further escape closes track selection and restores the showroom menu; one more leaves
		// to the main menu.
		Game.Run("key escape", "wait 0.5");
		Assert.Null(Game.Find("TrackSelection"));
		Assert.NotNull(Game.Find("ShowRoomMenu"));
		Game.Run("key escape", "wait 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoExceptions();
	}

	[Fact]
	public void ShowListsTheClickOfEachButtonThatAPressReaches()
	{
		ShowRoom();
		string shown = Player.Show();
		// Buttons hidden or covered at this point must not be listed.
		Assert.DoesNotContain("Button Sell:", shown);
		Assert.DoesNotContain("Button ConfirmYes:", shown);
		// Skips the 13 characters of "\nButton Buy: " and runs the rest of that line as a command,
		// proving the listed click reaches the Buy button.
		Game.Run(shown.Substring(shown.IndexOf("\nButton Buy: ") + 13).Split('\n')[0]);
		Assert.Equal("Do you want to buy this motorcycle for 2,000 Cash?", GM.confirmText.text);
	}
}
