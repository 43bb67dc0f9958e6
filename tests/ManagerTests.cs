/*
 * Drives the game manager singleton through a host that runs scripted input commands (clicks,
 * keys, sliders, toggles, waits) and then checks its canvases, saved preferences and the host log.
 * Tests start from Game.Boot, which leaves a welcome dialog open that many of them close first.
 * Restart starts the player again on the same data folder, so values written in one run can be
 * read back in the next. The store tests raise StoreEvents directly instead of buying anything.
 * One test reads the game's own source files to match each confirm action to a method.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The game manager's persistent screens: options, credits, dialogs, cash, free cash, store, music, reset and the back key.</summary>
public class ManagerTests
{
	/// <summary>
	/// Read on each access, so it follows whatever Instance holds, including after Restart.
	/// </summary>
	static gameManagerSingleton GM { get { return gameManagerSingleton.Instance; } }

	/// <summary>
	/// Builds a host command from the manager's object name, with spaces turned into underscores,
	/// then the method and an optional argument. For example, on an object named "Game Manager",
	/// Click("ChangeSteeringType") sends "click Game_Manager ChangeSteeringType".
	/// </summary>
	static void Click(string method, object arg = null) { Game.Run("click " + GM.name.Replace(' ', '_') + " " + method + (arg == null ? "" : " " + arg)); }

	/// <summary>
	/// Escape stands in for the device back key throughout these tests.
	/// </summary>
	static void Back() { Game.Run("key Escape"); }

	/// <summary>
	/// True when any logged line contains the fragment; used for effects that leave no state
	/// behind, such as opened links and modals.
	/// </summary>
	static bool Logged(string part) { return Host.Log.Any(l => l.Contains(part)); }

	/// <summary>
	/// Looks for "Exception:" in the log, so an error the game only logs still fails the test.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.Contains("Exception:")); }

	/// <summary>From the menu: Day Run, buy the first bike in the showroom, then Tune.</summary>
	static void ToTuning()
	{
		// Confirmed accepts the purchase raised by BuyThisMotorcycle, and Escape is sent before
		// Tune. Each wait gives a scene load time to finish before the Garage scene is checked.
		Game.Run("click StartMenu DayRun", "wait 2", "click ShowRoomMenu BuyThisMotorcycle", "click GameManager Confirmed", "key Escape", "click ShowRoomMenu Tune", "wait 2");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	/// <summary>A new start of the player on the same data folder.</summary>
	static void Restart()
	{
		// The data path is captured first and passed both to the reset and to the new start, so
		// the second run reads the preferences the first one wrote.
		string path = Game.DataPath;
		Host.Reset(path, typeof(gameManagerSingleton).Assembly, typeof(Player).Assembly);
		Player.Start(path);
		// Six seconds lets the boot finish before callers assert on the manager.
		Host.Wait(6);
	}

	[Fact]
	public void OptionsActAtOnceAreSavedOnCloseAndReadBackAfterARestart()
	{
		Game.Boot();
		// Volumes, the music stop and the sfx flag take effect at once while the screen is open.
		// The steering choice is in preferences once the screen has closed. Every value is checked
		// again after a restart.
		Game.Run("click StartMenu Options");
		Assert.True(GM.optionsScreen.enabled);
		Game.Run("slider " + GM.musicSlider.name + " 0.6", "slider " + GM.sfxSlider.name + " 0.4", "frames 1");
		Assert.Equal(0.6f, gameManagerSingleton.music.volume);
		Assert.Equal(0.4f, GM.gameAudioVolume);
		Game.Run("toggle " + GM.sfxToggle.name + " off", "toggle " + GM.musicToggle.name + " off", "frames 1");
		Assert.False(gameManagerSingleton.music.isPlaying);
		Assert.True(GM.sfxDisabled);
		// Two presses of the steering button land on TOUCH; a single units press switches to Mph.
		Click("ChangeSteeringType");
		Click("ChangeSteeringType");
		Assert.Equal("TOUCH", GM.SteeringInputButtonText.text);
		Click("ChangeUnitTrype");
		Assert.Equal("Mph", GM.measuringUnitsText.text);
		// Two difficulty presses reach EXTREME, which after the restart also shows as
		// hardcoreScoring being true.
		Click("ChangeDifficultyLevel");
		Click("ChangeDifficultyLevel");
		Assert.Equal("EXTREME", GM.difficultyLevelText.text);
		Game.Run("toggle " + GM.allowRec.name + " on", "toggle " + GM.vibrationToggle.name + " off");
		Click("OptionsScreenDisable");
		Assert.False(GM.optionsScreen.enabled);
		Assert.Equal("TOUCH", GamePlayerPrefs.GetString("SteeringControlType"));
		// After the restart each label and flag is rebuilt from saved data, including the music
		// slider position and the recording and vibration toggles.
		Restart();
		Assert.Equal("TOUCH", GM.SteeringInputButtonText.text);
		Assert.Equal("Mph", GM.measuringUnitsText.text);
		Assert.Equal("EXTREME", GM.difficultyLevelText.text);
		Assert.True(GM.hardcoreScoring);
		Assert.True(gameManagerSingleton.musicDisabled);
		Assert.False(gameManagerSingleton.music.isPlaying);
		Assert.Equal(0.6f, GM.musicSlider.value);
		Assert.True(GM.sfxDisabled);
		Assert.Equal(0.4f, GM.gameAudioVolume);
		Assert.True(GM.allowEveryplayRecordings);
		Assert.False(GM.crashVibration);
		NoExceptions();
	}

	[Fact]
	public void CreditsShowTwoCardsThenRollAndCloseByThemselves()
	{
		Game.Boot();
		Game.Run("click StartMenu Credits");
		creditsScript credits = GM.creditsScreen.GetComponent<creditsScript>();
		Assert.True(GM.creditsScreen.enabled);
		Assert.True(credits.firstCard.activeSelf);
		// The cards change on a timer. The second card is up by 2.1 s, the rolling card 2 s later,
		// and rolling has begun after a further 2.1 s. Within the next 60 s the screen closes
		// itself and rolling is reset.
		Game.Run("wait 2.1");
		Assert.True(credits.secondCard.activeSelf);
		Assert.False(credits.firstCard.activeSelf);
		Game.Run("wait 2");
		Assert.True(credits.rollingCard.activeSelf);
		Game.Run("wait 2.1");
		Assert.True(credits.rolling);
		Game.Run("wait 60");
		Assert.False(GM.creditsScreen.enabled);
		Assert.False(credits.rolling);
		NoExceptions();
	}

	[Fact]
	public void SingleMessageClosesAndConfirmYesRunsTheNamedMethod()
	{
		Game.Boot();
		// The boot leaves a welcome message open in the single-button dialog.
		Assert.True(GM.SingleConfirmScreen.enabled);
		Assert.StartsWith("Welcome!", GM.SingleConfirmScreenTxt.text);
		Click("SingleConfirmDisable");
		Game.Run("frames 1");
		Assert.False(GM.SingleConfirmScreen.enabled);
		// DualConfirmScreenEnable takes the text and the name of a manager method. Cancelling runs
		// nothing, so hasRated stays unset.
		GM.DualConfirmScreenEnable("Rate us?", "OnRateButtonClick");
		Click("DualConfirmScreenDisable");
		Assert.False(GM.confirmScreen.enabled);
		Assert.False(GamePlayerPrefs.HasKey("hasRated"));
		GM.DualConfirmScreenEnable("Rate us?", "OnRateButtonClick");
		Assert.Equal("Rate us?", GM.confirmText.text);
		// Confirmed runs the named method: OnRateButtonClick saves hasRated as 1 and opens a store
		// link, which the host logs.
		Click("Confirmed");
		Assert.False(GM.confirmScreen.enabled);
		Assert.Equal(1, GamePlayerPrefs.GetInt("hasRated"));
		Assert.True(Logged("OpenURL: market://"));
		// The same path with ConfirmExitGame makes the host record a quit request.
		GM.DualConfirmScreenEnable("Quit?", "ConfirmExitGame");
		Click("Confirmed");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void EveryConfirmActionTheCodePassesHasItsMethod()
	{
		// The src folder is four levels above the test binary folder. Directory.GetFiles with no
		// search option reads only that folder's own .cs files, which are joined into one string.
		string src = Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "../../../../src"));
		string code = string.Join("\n", Directory.GetFiles(src, "*.cs").Select(File.ReadAllText));
		// Captures the last argument of each DualConfirmScreenEnable call when it is a string
		// literal of word characters. The [^;]* part lets the text argument hold commas or
		// concatenation as long as no semicolon appears. For example,
		// DualConfirmScreenEnable("Quit?", "ConfirmExitGame"); yields ConfirmExitGame. A call that
		// passes a variable is not matched.
		List<string> actions = Regex.Matches(code, @"DualConfirmScreenEnable\s*\([^;]*,\s*""(\w+)""\s*\)\s*;").Select(m => m.Groups[1].Value).Distinct().ToList();
		// Requiring at least ten distinct actions keeps the test from passing when the pattern
		// matches nothing.
		Assert.True(actions.Count >= 10);
		// Instance members of any visibility count, because the confirm path shown above runs a
		// method named by a string. The action name is the failure message.
		foreach (string a in actions)
			Assert.True(typeof(gameManagerSingleton).GetMethod(a, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null, a);
	}

	[Fact]
	public void HintsWrapBothWaysAndTheInfoCanvasesClose()
	{
		Game.Boot();
		string[] hints = GM.loadingText;
		Assert.True(hints.Length >= 2);
		Click("SingleConfirmDisable");
		Game.Run("click StartMenu Options");
		Click("DifficultyLevelsCanvasEnable");
		Assert.True(GM.DifficultyLevelsCanvas.enabled);
		Click("DifficultyLevelsCanvasDisable");
		Assert.False(GM.DifficultyLevelsCanvas.enabled);
		Click("OptionsScreenDisable");
		// ShowHints opens on the last entry of loadingText.
		Game.Run("click StartMenu DayRun", "wait 2", "click ShowRoomMenu ShowHints");
		Assert.True(GM.hintCanvas.enabled);
		Assert.Equal(hints[hints.Length - 1], GM.hintText.text);
		// NextHint steps to the lower index and wraps from 0 to the last; PreviousHint does the
		// reverse. With three hints: shown index 2, two Next presses give 1 then 0, one more gives
		// 2, and Previous returns to 0.
		for (int i = 0; i < hints.Length - 1; i++) Click("NextHint");
		Assert.Equal(hints[0], GM.hintText.text);
		Click("NextHint");
		Assert.Equal(hints[hints.Length - 1], GM.hintText.text);
		Click("PreviousHint");
		Assert.Equal(hints[0], GM.hintText.text);
		Click("HintsCanvasDisable");
		Assert.False(GM.hintCanvas.enabled);
		// Reopened, the hint canvas is closed by the back key without leaving the ShowRoom scene.
		Game.Run("click ShowRoomMenu ShowHints");
		Assert.True(GM.hintCanvas.enabled);
		Back();
		Assert.False(GM.hintCanvas.enabled);
		Assert.Equal("ShowRoom", Application.loadedLevelName);
	}

	[Fact]
	public void CashIsGivenTakenSavedAndShownOutsideTheMenu()
	{
		Game.Boot();
		// A fresh data folder starts with 2500 cash.
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		// The manager's cash bar is hidden in the main menu and active in other scenes such as
		// avatar configuration.
		Assert.False(GM.gameManagerScreen.activeSelf);
		Game.Run("click GameManager SingleConfirmDisable", "click StartMenu CustomizeAvatar", "wait 3");
		Assert.Equal("AvatarConfiguration", Application.loadedLevelName);
		Assert.True(GM.gameManagerScreen.activeInHierarchy);
		Assert.Equal("2,500", GM.currencyText.text);
		// CurrencyTake refuses an amount above the balance and changes nothing. Taking exactly the
		// balance succeeds and saves 0.
		Assert.False(GM.CurrencyTake(2501));
		Assert.Equal(2500, gameManagerSingleton.currency);
		Assert.True(GM.CurrencyTake(2500));
		Assert.Equal(0, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal("0", GM.currencyText.text);
		// Starting from 0, the alpha-tester reward leaves 197500 cash, stores the given distance
		// as TotalDistance and marks VU as AlphaTest.
		GM.AlphaTestersRewarder(120.5f);
		Assert.Equal(197500, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal(120.5f, GamePlayerPrefs.GetFloat("TotalDistance"));
		Assert.Equal("AlphaTest", GamePlayerPrefs.GetString("VU"));
		Assert.Equal("197,500", GM.currencyText.text);
		Assert.False(GamePlayerPrefs.HasKey("DoubleCR"));
		Game.Run("key escape", "wait 2");
		// DoubleCR reads 1 once the garage is reached. GiveCR on the tuning menu then adds 10000,
		// and the label matches the plain formatter's output for the new balance.
		ToTuning();
		Assert.Equal(1, GamePlayerPrefs.GetInt("DoubleCR"));
		int cash = gameManagerSingleton.currency;
		Game.Run("click TuningMenu GiveCR");
		Assert.Equal(cash + 10000, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal(GM.CurrencyToStringNoText(cash + 10000), GM.currencyText.text);
		NoExceptions();
	}

	[Fact]
	public void CurrencyFormatsBelowAThousandBelowAMillionAndAbove()
	{
		Game.Boot();
		// Amounts are grouped by thousands with commas: 999 stays bare, 2500 gives 2,500 and
		// 1500000 gives 1,500,000. CurrencyToString appends " Cash".
		Assert.Equal("999", GM.CurrencyToStringNoText(999));
		Assert.Equal("2,500", GM.CurrencyToStringNoText(2500));
		Assert.Equal("1,500,000", GM.CurrencyToStringNoText(1500000));
		Assert.Equal("999 Cash", GM.CurrencyToString(999));
		Assert.Equal("2,500 Cash", GM.CurrencyToString(2500));
		Assert.Equal("1,500,000 Cash", GM.CurrencyToString(1500000));
	}

	[Fact]
	public void FacebookAndTwitterPayOnceTwoSecondsLaterAndGreyTheirButtons()
	{
		Game.Boot();
		Click("SingleConfirmDisable");
		Game.Run("click StartMenu DayRun", "wait 2");
		Click("FreeCurrencyScreenEnable");
		Assert.True(GM.freeCurrencyScreen.enabled);
		// The repeated press of the first social button adds nothing. Both buttons turn
		// non-interactable at once, and together they pay 2000, which arrives between 1.9 s and
		// 2.1 s after the presses along with a message.
		Click("Facebook");
		Click("Twitter");
		Click("Facebook");
		Assert.True(Logged("OpenURL: https://www.facebook.com/"));
		Assert.True(Logged("OpenURL: https://twitter.com/"));
		Assert.False(GM.facebookButton.interactable);
		Assert.False(GM.twitterButton.interactable);
		Game.Run("wait 1.9");
		Assert.Equal(2500, gameManagerSingleton.currency);
		Game.Run("wait 0.2");
		Assert.Equal(4500, GamePlayerPrefs.GetInt("Currency"));
		Assert.True(GM.SingleConfirmScreen.enabled);
		Click("FreeCurrencyScreenDisable");
		Assert.False(GM.freeCurrencyScreen.enabled);
		// The greyed state is saved and still holds after a restart.
		Restart();
		Assert.False(GM.facebookButton.interactable);
		Assert.False(GM.twitterButton.interactable);
		NoExceptions();
	}

	[Fact]
	public void WatchVideoPays500ThroughTheAdAndGreysTheButtonsOnlyWhileItShows()
	{
		Game.Boot();
		Click("SingleConfirmDisable");
		Game.Run("click StartMenu DayRun", "wait 2");
		Click("FreeCurrencyScreenEnable");
		Assert.True(GM.videoButton.interactable);
		// The ad is paid within one frame: 500 is added, a message is shown, and the video and
		// freebie buttons are disabled. Both buttons come back on the following frame.
		Click("WatchVideo");
		Game.Run("frames 1");
		Assert.False(GM.videoButton.interactable);
		Assert.False(GM.freebieButton.interactable);
		Assert.Equal(3000, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal("500 Cash have been added to your balance", GM.SingleConfirmScreenTxt.text);
		Game.Run("frames 1");
		Assert.True(GM.videoButton.interactable);
		Assert.True(GM.freebieButton.interactable);
		// The mediation test suite is only visible through the log.
		Click("LetsCheckOurMediation");
		Assert.True(Logged("mediation test suite"));
		NoExceptions();
	}

	[Fact]
	public void EveryplayStartAndStopRecordAndOpenTheShareModal()
	{
		Game.Boot();
		// EVStart and EVStop set the manager's isRecording flag and the recording library's state
		// together; stopping also opens the sharing modal.
		Click("EVStart");
		Assert.True(GM.isRecording && Everyplay.IsRecording());
		Click("EVStop");
		Assert.False(GM.isRecording || Everyplay.IsRecording());
		Assert.True(Logged("sharing modal"));
	}

	[Fact]
	public void TheFreeCashGatewayShowsOnAFewLoads()
	{
		Game.Boot();
		int shown = 0;
		// Each of 400 immediate scene loads may show the free-cash gateway. The test expects it on
		// at least 1 and at most 60 of them, so it appears on some loads but not on most.
		for (int i = 0; i < 400; i++)
		{
			Host.LoadNow(10);
			if (GM.freeCurrencyGateway.activeSelf) shown++;
		}
		Assert.InRange(shown, 1, 60);
	}

	[Fact]
	public void WithoutAStoreTheCashScreenSaysUnavailableAndNeitherBuyingNorAStoreHandlerPays()
	{
		Game.Boot();
		Click("SingleConfirmDisable");
		Game.Run("click StartMenu DayRun", "wait 2");
		// Before any market refresh, opening the cash screen fails and the single dialog reports
		// the store as unavailable.
		Click("currencyScreenEnable");
		Game.Run("frames 1");
		Assert.False(GM.currencyScreen.enabled);
		Assert.StartsWith("Store connection unavailable", GM.SingleConfirmScreenTxt.text);
		Click("SingleConfirmDisable");
		// An empty refresh is enough for the cash screen to open.
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem>());
		Click("currencyScreenEnable");
		Assert.True(GM.currencyScreen.enabled);
		// Each buy button requests its matching product id from the store inventory, in array
		// order.
		string[] buys = { "Buy40KCash", "Buy80KCash", "Buy300KCash", "Buy650KCash", "DoubleCR" };
		string[] ids = { "40k_cash_id", "80k_cash_id", "300k_cash_id", "650k_cash_id", "double_cash_id" };
		for (int i = 0; i < buys.Length; i++)
		{
			Click(buys[i]);
			Assert.Equal(ids[i], StoreInventory.LastRequestedItemId);
		}
		// Clicking the reward handlers as plain buttons pays nothing and sets neither DoubleCR nor
		// freePurchaces; cash arrives only through store events.
		foreach (string handler in new[] { "Give40kCR", "DoubleCRPurchaced", "onMarketRefund", "AlphaTestersRewarder" }) Click(handler);
		Game.Run("frames 5");
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		Assert.False(GamePlayerPrefs.HasKey("DoubleCR"));
		Assert.False(GM.freePurchaces);
	}

	[Fact]
	public void MarketRefreshPurchasesAndRefundAreHandled()
	{
		Game.Boot();
		Click("SingleConfirmDisable");
		// A refresh copies each listed item's price into its label.
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem> { new MarketItem("40k_cash_id", "$0.99"), new MarketItem("double_cash_id", "$1.99"), new MarketItem("650k_cash_id", "$9.99") });
		Assert.Equal("$0.99", GM.fortyKCostText.text);
		Assert.Equal("$1.99", GM.doubleCashCostText.text);
		Assert.Equal("$9.99", GM.sixFiftyHundrentKCostText.text);
		Game.Run("click StartMenu DayRun", "wait 2");
		Click("currencyScreenEnable");
		Assert.True(GM.currencyScreen.enabled);
		// Four purchase events add 40000, 80000, 300000 and 650000 to the starting 2500, 1072500
		// in all. They also close the cash screen, and the message shows the last amount grouped
		// with a dot.
		StoreEvents.OnMarketPurchase(CafeRacerAssets.fortyKGood, "", null);
		StoreEvents.OnMarketPurchase(CafeRacerAssets.eightyKGood, "", null);
		StoreEvents.OnMarketPurchase(CafeRacerAssets.threeHunKGood, "", null);
		StoreEvents.OnMarketPurchase(CafeRacerAssets.sixFiftyKGood, "", null);
		Game.Run("frames 1");
		Assert.False(GM.currencyScreen.enabled);
		Assert.Equal(2500 + 40000 + 80000 + 300000 + 650000, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal("650.000 Cash have been added to your balance", GM.SingleConfirmScreenTxt.text);
		// The double-cash purchase saves DoubleCR, shows the owned badge, and disables and hides
		// the buy controls.
		StoreEvents.OnMarketPurchase(CafeRacerAssets.DOUBLE_CR, "", null);
		Assert.Equal(1, GamePlayerPrefs.GetInt("DoubleCR"));
		Assert.True(GM.hasDoubleCR.enabled);
		Assert.False(GM.doubleCRButton.interactable);
		Assert.False(GM.doubleCRPurchaceButton.activeSelf);
		StoreInventory.GiveItem("double_cash_id", 1);
		// A refund deletes the DoubleCR key, brings the inventory balance to 0 and restores the
		// buy controls.
		StoreEvents.OnMarketRefund(CafeRacerAssets.DOUBLE_CR);
		Assert.False(GamePlayerPrefs.HasKey("DoubleCR"));
		Assert.Equal(0, StoreInventory.GetItemBalance("double_cash_id"));
		Assert.True(GM.doubleCRButton.interactable);
		Assert.True(GM.doubleCRPurchaceButton.activeSelf);
		// With the item back in inventory, a refresh, even an empty one, sets DoubleCR from the
		// balance.
		StoreInventory.GiveItem("double_cash_id", 1);
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem>());
		Assert.Equal(1, GamePlayerPrefs.GetInt("DoubleCR"));
		NoExceptions();
	}

	[Fact]
	public void MenuMusicPlaysAndFollowsTheOptions()
	{
		Game.Boot();
		AudioSource music = gameManagerSingleton.music;
		Assert.True(music.isPlaying);
		// A manual stop lasts one frame: the manager restarts the music with one of its
		// musicClips.
		music.Stop();
		Game.Run("frames 1");
		Assert.True(music.isPlaying);
		Assert.Contains(music.clip, GM.musicClips);
		// With music toggled off it stays stopped across later frames.
		Game.Run("click StartMenu Options", "toggle " + GM.musicToggle.name + " off", "frames 1");
		Assert.False(music.isPlaying);
		Game.Run("frames 30");
		Assert.False(music.isPlaying);
		Game.Run("toggle " + GM.musicToggle.name + " on", "slider MusicSlider 0.3", "frames 1");
		Assert.True(music.isPlaying);
		// Entering a race fades the music out. After 1.2 s the volume is below the 0.3 slider
		// value; by 10 s the track is stopped with the volume back at 0.3, and it stays stopped in
		// the level.
		Game.Run("click GameManager OptionsScreenDisable", "click GameManager SingleConfirmDisable", "click StartMenu DayRun", "wait 2",
			"click ShowRoomMenu BuyThisMotorcycle", "click GameManager Confirmed", "key Escape", "click ShowRoomMenu SelectMotorcycle",
			"click TrackSelection ModeEndless", "click TrackSelection TrackCountrySide", "wait 1.2");
		Assert.True(GM.gameLevel);
		Assert.True(music.volume < 0.3f);
		Game.Run("wait 10");
		Assert.False(music.isPlaying);
		Assert.Equal(0.3f, music.volume);
		Game.Run("frames 30");
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void ResetThrowsByDesignIsLoggedAndWipesNothing()
	{
		Game.Boot();
		Game.Run("click StartMenu Options");
		// ResetGame ends in a logged DeleteAll exception. No quit is requested, and the currency
		// and the first-run key survive.
		Click("ResetGame");
		Game.Run("frames 2");
		Assert.True(Logged("Exception: DeleteAll is not possible with this version"));
		Assert.False(Host.QuitRequested);
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		Assert.True(GamePlayerPrefs.HasKey("FirstRunBackKeyPopUp"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Click("OptionsScreenDisable");
		ToTuning();
		int cash = gameManagerSingleton.currency;
		Game.Run("click TuningMenu ResetGame", "frames 2");
		// A second match shows that the tuning menu's reset meets the same logged exception, again
		// leaving cash and scene as they were.
		Assert.Equal(2, Host.Log.Count(l => l.Contains("Exception: DeleteAll is not possible")));
		Assert.False(Host.QuitRequested);
		Assert.Equal(cash, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void TheBackKeyClosesPopUpsInTheCodesOrder()
	{
		Game.Boot();
		// Opens every screen the back key handles: credits, options, cash, a purchase confirm,
		// difficulty info, hints and the VU canvas, with the welcome dialog still up.
		Game.Run("click StartMenu Credits", "click StartMenu Options", "click StartMenu DayRun", "wait 2");
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem>());
		Click("currencyScreenEnable");
		Game.Run("click ShowRoomMenu BuyThisMotorcycle");
		Click("DifficultyLevelsCanvasEnable");
		Game.Run("click ShowRoomMenu ShowHints");
		GM.VUCanvasEnable();
		Game.Run("frames 1");
		// Listed in the order the back key closes them, first closed first.
		System.Func<bool>[] open = {
			() => GM.SingleConfirmScreen.enabled, () => GM.vUCanvas.enabled, () => GM.hintCanvas.enabled,
			() => GM.DifficultyLevelsCanvas.enabled, () => GM.confirmScreen.enabled, () => GM.currencyScreen.enabled,
			() => GM.optionsScreen.enabled, () => GM.creditsScreen.enabled };
		for (int i = 0; i < open.Length; i++)
		{
			// Before press i, every screen from i on is still open, so each press closes exactly
			// one screen: the first one still open in this list.
			Assert.True(open.Skip(i).All(f => f()), "before press " + i);
			Back();
			Assert.False(open[i](), "press " + i);
		}
		// The free-cash screen also closes on back, and the scene stays ShowRoom.
		Click("FreeCurrencyScreenEnable");
		Back();
		Assert.False(GM.freeCurrencyScreen.enabled);
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		NoExceptions();
	}
}
