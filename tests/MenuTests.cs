/*
 * Tests for the menus. Each test drives the game through GameTest's helpers: it taps buttons by
 * name, swipes the plane box, waits simulated seconds and presses Back. It then checks
 * GUIManager's current screen and panels, the music, the ad that CBBinding reports as showing, the
 * Play Games state and PlayerPrefs. Every test starts from a freshly loaded scene with empty
 * PlayerPrefs. Calling Load again restarts the app on the kept PlayerPrefs, which lets a test
 * check what survives a restart.
 */
using Chartboost;
using GooglePlayGames;
using UnityEngine;
using static GUIManager;

public class MenuTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithMusicSignsInAndShowsTheInterstitialAfterThreeSeconds()
	{
		Assert.Equal(MainGUI.MainMenu, gui.currentUI);
		Assert.True(gui.mainMenu.activeSelf);
		Assert.False(gui.selectMenu.activeSelf);
		Assert.True(gui.charAnim.enabled);
		Assert.Equal("MainMenu", Music);
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
		// The two waits bracket the three-second mark: after 2.8 s no ad is showing yet, and after
		// 0.3 s more (3.1 s) the interstitial is.
		Wait(2.8f);
		Assert.Null(CBBinding.showing);
		Wait(0.3f);
		Assert.Equal("interstitial", CBBinding.showing);
	}

	[Fact]
	public void ResumingFromTheBackgroundSignsInAgain()
	{
		// The platform signed in at start is replaced by a fresh one, so only a sign-in on resume
		// can make the user authenticated again.
		PlayGamesPlatform.Instance = new PlayGamesPlatform();
		Host.Suspend(true);
		Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
		Host.Suspend(false);
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
	}

	[Fact]
	public void MainMenuShowsMoreAppsAndTheLeaderboard()
	{
		// The leaderboard is checked by what it writes to the console, so Console.Out is swapped
		// for a StringWriter; finally restores the real console even if a tap throws, so later
		// tests are not left writing into this one's buffer.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Tap("moreApps", "leaderboard");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("more apps", CBBinding.showing);
		Assert.Contains("Play Games: leaderboard", output.ToString());
	}

	[Fact]
	public void SettingsSwitchMusicAndEffectsAndKeepThemAfterARestart()
	{
		Tap("settings");
		Assert.Equal(MainGUI.Settings, gui.currentUI);
		Assert.Equal("Settings", Music);
		Wait(2.3f);
		Assert.Equal("interstitial", CBBinding.showing);
		// Tapping both toggles turns music and effects off: the music becomes "none" and both
		// buttons show the off image.
		Tap("sound", "soundFX");
		Assert.Equal("none", Music);
		Assert.Same(gui.offImage, gui.sound.texture);
		Assert.Same(gui.offImage, gui.soundFX.texture);
		Tap("setBack");
		Assert.Equal(MainGUI.MainMenu, gui.currentUI);
		Assert.Equal("none", Music);

		// Restarting on the kept PlayerPrefs shows that both switches were stored, and turning
		// sound back on brings the Settings music back.
		Load();
		Assert.False(AudioManager.instance.canPlaySound);
		Assert.False(AudioManager.instance.canPlayFX);
		Assert.Equal("none", Music);
		Tap("settings", "sound");
		Assert.Equal("Settings", Music);
	}

	[Fact]
	public void SelectSwipesThroughThePlanesAndALockedOneOpensTheAlert()
	{
		Tap("play");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.Equal("BULLETS ONLY", gui.descriptionText.text);
		Scene.Swipe(1);
		Wait(0.2f);
		// After 0.2 s the text may still be changing, but both the first and the second
		// description begin with "BULL", so the check holds either way; the full text and the
		// stored plane 1 are checked after the second wait.
		Assert.StartsWith("BULL", gui.descriptionText.text);
		Wait(0.8f);
		Assert.Equal("BULLETS AND LIMITED MISSILES", gui.descriptionText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("plane"));
		Scene.Swipe(1);
		Wait(1);
		Assert.Equal("UNLIMITED BULLETS AND MISSILES", gui.descriptionText.text);
		Assert.Equal(2, PlayerPrefs.GetInt("plane"));
		// A short swipe that hardly moves the box still goes one plane back.
		Scene.Swipe(-1, 2);
		Wait(1);
		Assert.Equal(1, PlayerPrefs.GetInt("plane"));
		Scene.Swipe(1);
		Wait(1);

		// Plane 2 is still locked, so Play opens the plane alert with its price instead of
		// starting the game.
		Tap("SPlay");
		Assert.Equal(MainGUI.PlaneAlert, gui.currentUI);
		Assert.Equal("Unlock FOR $1.99 ?", gui.textPrice.text);
		Tap("useButton");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.False(gui.planeAlert.activeSelf);

		// Two back swipes from plane 2 reach plane 0, the one that needs no unlock.
		Scene.Swipe(-1);
		Scene.Swipe(-1);
		Wait(0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("plane"));
		Tap("SBack");
		Assert.Equal(MainGUI.MainMenu, gui.currentUI);
		Assert.False(gui.selectMenu.activeSelf);
	}

	[Fact]
	public void TheUnpaidStoreRefusesAndNoGoesBackToTheSelectScreen()
	{
		Tap("play", "unlock1");
		Assert.Equal(MainGUI.PurchaseMenu, gui.currentUI);
		Assert.Equal("FOR $0.99 ?", gui.priceText.text);
		// Yes on the unpaid store leaves the purchase menu open and the fighter still locked.
		Tap("yes");
		Assert.Equal(MainGUI.PurchaseMenu, gui.currentUI);
		Assert.False(gui.hasFighter);
		Tap("no");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.False(gui.purchaseMenu.activeSelf);
		Assert.Same(gui.fighterLocked, gui.fighterPlane.texture);
	}

	[Fact]
	public void APaidPurchaseUnlocksTheFighterAndRestoreHandsItBack()
	{
		// With the store paying, yes unlocks the fighter, reports its achievement and returns to
		// the select screen.
		SmartIAP.current.pays = true;
		Tap("play");
		Scene.Swipe(1);
		Tap("unlock1", "yes");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.False(gui.purchaseMenu.activeSelf);
		Assert.Same(gui.fighterUnlocked, gui.fighterPlane.texture);
		Assert.Equal(200, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_FIGHTER_ID"]);
		Tap("SPlay");
		Wait(1.1f);
		Assert.Equal(JetFighter.Fighter, gui.player.fighter);
		Assert.Equal("20", gui.missileCountText.text);

		// Clearing PlayerPrefs and restarting drops the stored unlock, but the store service keeps
		// its state across Load, so restore can hand the fighter back.
		PlayerPrefs.DeleteAll();
		Load();
		Tap("play");
		Assert.Same(gui.fighterLocked, gui.fighterPlane.texture);
		Tap("restoreButton");
		Assert.True(gui.hasFighter);
		Assert.Same(gui.fighterUnlocked, gui.fighterPlane.texture);
	}

	[Fact]
	public void ThePlaneAlertUnlocksTheBomberOnceThePurchaseIsPaid()
	{
		SmartIAP.current.pays = true;
		Tap("play");
		Scene.Swipe(1);
		Scene.Swipe(1);
		// Play on the locked bomber opens the alert, and its unlock button buys the bomber and
		// stores "Bomber" as 1.
		Tap("SPlay", "unlock2Button");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.False(gui.planeAlert.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Bomber"));
		Assert.Same(gui.bomber, gui.bomberPlane.texture);
	}

	[Fact]
	public void BackClosesAShownAdElseQuits()
	{
		// Waiting 3.1 s lets the interstitial show, so the first Back only closes it and the
		// second one quits.
		Wait(3.1f);
		Back();
		Assert.Null(CBBinding.showing);
		Assert.False(Host.quit);
		Back();
		Assert.True(Host.quit);
	}
}
