/*
 * Each test starts a new session with Game.Boot, or with Game.Fresh when preferences must be
 * seeded before Player.Start, then drives the player through Game.Run and checks scene names,
 * saved preferences, the manager's screens and the host log. NoExceptions scans the whole host log
 * for the word Exception, so calling it late in a test also covers every step before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Read again on each access, so every assertion sees whichever manager instance is current at
	/// that moment.
	/// </summary>
	static gameManagerSingleton GM { get { return gameManagerSingleton.Instance; } }

	static void NoExceptions() { Assert.DoesNotContain(Host.Log, l => l.Contains("Exception")); }

	[Fact]
	public void J1_FirstStartReachesTheMenuWithTheWelcomeAndStartingCash()
	{
		Game.Boot();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoExceptions();
		// The leading newline makes the match start at a line break in the text that Player.Show
		// returns.
		Assert.Contains("\nBundle ID: 1.0", Player.Show());
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Currency"));
		Assert.Equal("1.0", GamePlayerPrefs.GetString("VU"));
		Assert.True(GM.SingleConfirmScreen.enabled);
		Assert.StartsWith("Welcome!", GM.SingleConfirmScreenTxt.text);
		Assert.False(GM.vUCanvas.enabled);
		Assert.Equal(10, GM.Npcs.Count);
		Assert.Equal(10, GM.ParkedCars.Count);
	}

	[Fact]
	public void J1_StartWithAnotherSavedVersionShowsTheVersionUpdate()
	{
		// Fresh without Boot lets the test write FirstRunBackKeyPopUp, an older VU and 700 cash
		// before the player starts, so the version-update canvas is expected in place of the
		// welcome pop-up.
		Game.Fresh();
		GamePlayerPrefs.SetInt("FirstRunBackKeyPopUp", 1);
		GamePlayerPrefs.SetString("VU", "0.9");
		GamePlayerPrefs.SetInt("Currency", 700);
		Player.Start(Game.DataPath);
		Host.Wait(6);
		NoExceptions();
		Assert.True(GM.vUCanvas.enabled);
		Assert.False(GM.SingleConfirmScreen.enabled);
		Assert.StartsWith("1.0\n", GM.vUText.text);
		// The stored version is rewritten to 1.0 while the saved 700 cash survives the update.
		Assert.Equal("1.0", GamePlayerPrefs.GetString("VU"));
		Assert.Equal(700, gameManagerSingleton.currency);
		Game.Run("key escape");
		Assert.False(GM.vUCanvas.enabled);
	}

	[Fact]
	public void J1_LoadingPrimeAgainKeepsOneManagerAndItsPools()
	{
		Game.Boot();
		gameManagerSingleton gm = GM;
		// After Prime is loaded again and one frame runs, only one object named GameManager may
		// exist.
		Game.Run("key escape", "load Prime", "frames 1");
		Assert.Single(Host.AllObjects(), g => g.name == "GameManager");
		Game.Run("wait 6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Same instance as before the reload, and still ten of each pooled object, so nothing was
		// duplicated.
		Assert.Same(gm, GM);
		Assert.Equal(10, Host.AllObjects().Count(g => g.name.StartsWith("npc_")));
		Assert.Equal(10, Host.AllObjects().Count(g => g.name.StartsWith("ParkedCar_")));
		NoExceptions();
	}

	[Fact]
	public void J2_MenuButtons()
	{
		Game.Boot();
		Assert.Null(Game.Find("Quick Test"));
		// The welcome pop-up is closed first, and each screen is closed before the next menu
		// button is pressed.
		Game.Run("click GameManager SingleConfirmDisable", "click StartMenu Options");
		Assert.True(GM.optionsScreen.enabled);
		Game.Run("click GameManager OptionsScreenDisable", "click StartMenu Credits");
		Assert.True(GM.creditsScreen.enabled);
		Game.Run("click GameManager CreditsScreenDisable", "click StartMenu ExitPress");
		menuscript menu = Game.Find("StartMenu").GetComponent<menuscript>();
		Assert.True(menu.quitMenu.enabled);
		Game.Run("click StartMenu NoPress");
		Assert.False(menu.quitMenu.enabled);
		NoExceptions();
		Game.Run("click StartMenu CustomizeAvatar", "wait 2");
		Assert.Equal("AvatarConfiguration", Application.loadedLevelName);
		Game.Run("key escape", "wait 2", "click StartMenu DayRun", "wait 2");
		Assert.Equal("ShowRoom", Application.loadedLevelName);
		// SayCheese reaches MotoPartsTest after a single frame, while the other scene changes are
		// given two seconds.
		Game.Run("key escape", "wait 2", "click GameManager SayCheese", "frames 1");
		Assert.Equal("MotoPartsTest", Application.loadedLevelName);
		Game.Run("key escape", "wait 2", "key escape", "wait 2", "click StartMenu ExitPress", "click StartMenu ExitGame");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void J3_BackKeyInTheMenuClosesThePopUpThenAsksThenQuits()
	{
		Game.Boot();
		menuscript menu = Game.Find("StartMenu").GetComponent<menuscript>();
		// Back-key order on the menu: the first escape only closes the welcome pop-up, the second
		// opens the quit prompt, the third quits.
		Game.Run("key escape");
		Assert.False(GM.SingleConfirmScreen.enabled);
		Assert.False(menu.quitMenu.enabled);
		Game.Run("key escape");
		Assert.True(menu.quitMenu.enabled);
		Assert.False(Host.QuitRequested);
		Game.Run("key escape");
		Assert.True(Host.QuitRequested);
		NoExceptions();
	}

	[Fact]
	public void J30_AvatarSceneOpensFromTheMenuAndTheBackKeyReturns()
	{
		Game.Boot();
		Game.Run("click GameManager SingleConfirmDisable", "click StartMenu CustomizeAvatar", "wait 2");
		Assert.Equal("AvatarConfiguration", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<PlayerAvatarScript>());
		Game.Run("key escape", "wait 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("\nBundle ID: 1.0", Player.Show());
		NoExceptions();
	}
}
