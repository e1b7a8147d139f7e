// The menus, played through the host as a user taps them on an 800x480 screen.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each new Host starts from fresh static state, so the separate runs within one test share
/// nothing; the assembly attribute above keeps tests from running in parallel over that static
/// state.
/// </summary>
public class MenuTests
{
	static Host Play(params string[] lines)
	{
		var host = new Host();
		foreach (string line in lines) host.Run(line);
		return host;
	}

	/// <summary>
	/// Looks only at what the last frame drew.
	/// </summary>
	static bool Drawn(string text) { return GUI.drawn.Any(d => d.text == text); }

	[Fact]
	public void MainMenuCareerAndOptionsLoadTheirLevels()
	{
		Play("load mainMenu", "wait 0.02");
		mainMenuScript menu = Engine.All<mainMenuScript>(false)[0];
		// The centred background spans the whole 800x480 screen: its inset starts at -400,-240
		// from the viewport middle.
		Assert.Equal(new Rect(-400, -240, 800, 480), menu.mainTexture.pixelInset);
		Assert.False(menu.loadingEffect.activeSelf);
		// The tap comes on the first frame after loading, and the career path clears a stale
		// isFreeRide to 0.
		Play("pref isFreeRide 1", "load mainMenu", "tap 650 250");
		Assert.Equal(0, PlayerPrefs.GetInt("isFreeRide"));
		Assert.Equal("garage", Application.loadedLevelName);
		Host host = Play("load mainMenu", "wait 0.02");
		menu = Engine.All<mainMenuScript>(false)[0];
		host.Run("tap 650 430");
		Assert.Equal("options", Application.loadedLevelName);
		Assert.True(menu.loadingEffect.activeSelf);
	}

	[Fact]
	public void FreerideNeedsTheLastTrack()
	{
		// Before the last track is saved, the freeride tap shows a message instead of setting
		// isFreeRide.
		Host host = Play("load mainMenu", "tap 650 340", "wait 0.1");
		Assert.True(Drawn("Open all tracks to unlock this mode"));
		Assert.False(PlayerPrefs.HasKey("isFreeRide"));
		host.Run("tap 300 200");
		host.Run("wait 0.1");
		Assert.False(Drawn("Open all tracks to unlock this mode"));
		// With track19 saved, even as 0, the same tap sets isFreeRide and loads the garage.
		host.Run("pref track19 0");
		host.Run("tap 650 340");
		Assert.Equal(1, PlayerPrefs.GetInt("isFreeRide"));
		Assert.Equal("garage", Application.loadedLevelName);
	}

	[Fact]
	public void ExitShowsThePreloadedInterstitialAndQuits()
	{
		Play("load mainMenu", "wait 0.02", "tap 760 40");
		// The interstitial is loaded when the menu starts and shown on exit, before Quit.
		Assert.Equal(new[] { "load True", "show" }, AdmobAd.Instance().asked);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void ModesMenuStoresTheRaceIndex()
	{
		Play("load modesMenu", "tap 50 420");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Play("load modesMenu", "tap 700 100");
		Assert.Equal(0, PlayerPrefs.GetInt("raceIndex"));
		Assert.Equal("garage", Application.loadedLevelName);
		Play("load modesMenu", "tap 700 280");
		Assert.Equal(1, PlayerPrefs.GetInt("raceIndex"));
		Host host = Play("load modesMenu", "tap 700 420", "wait 0.02");
		// A button with empty text is recorded under its style's name, which Scenes sets to the
		// field's name.
		Assert.True(Drawn("buttonIsComingSoon"));
		host.Run("tap 400 240");
		host.Run("wait 0.02");
		Assert.False(Drawn("buttonIsComingSoon"));
		Assert.Equal("modesMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ChampionshipDialogBlocksTheOtherButtons()
	{
		Host host = Play("load championship", "tap 200 210");
		champMainScript champ = Engine.All<champMainScript>(false)[0];
		Assert.NotEqual(0, champ.buttonYes.pixelInset.width);
		Assert.NotEqual(0, champ.newChampSplash.pixelInset.width);
		// While the dialog is up, taps on the garage and main-menu buttons change nothing.
		host.Run("tap 200 290");
		host.Run("tap 100 445");
		Assert.Equal("championship", Application.loadedLevelName);
		host.Run("tap 550 330");
		Assert.Equal(0, champ.buttonNo.pixelInset.width);
		host.Run("tap 200 210");
		host.Run("tap 250 330");
		// Starting over saves a zero score and progress and division c before leaving for
		// selectDivision.
		Assert.Equal(0, PlayerPrefs.all["playerScore"]);
		Assert.Equal(0, PlayerPrefs.all["playerRaceProgress"]);
		Assert.Equal("c", PlayerPrefs.all["division"]);
		Assert.Equal("selectDivision", Application.loadedLevelName);
		Play("load championship", "tap 200 290");
		Assert.Equal("garage", Application.loadedLevelName);
		Play("load championship", "tap 100 445");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}
}
