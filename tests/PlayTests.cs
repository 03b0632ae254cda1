/*
 * Tests for play itself: ground scrolling and distance, enemy spawns per level, firing and
 * missiles, damage and lives, game over, level-ups, pausing, changing plane and fades. Each test
 * starts the game through GameTest's helpers and advances simulated time. CountSpawns and
 * LoseAllLives keep frames running while they watch the game. Some tests set fields such as score,
 * missileCount or PlayerPrefs directly to reach a state quickly, and then check the screen, the
 * texts, the music and what was reported to Play Games.
 */
using GooglePlayGames;
using UnityEngine;
using static GUIManager;

public class PlayTests : GameTest
{
	[Fact]
	public void PlayScrollsTheGroundCountsDistanceAndSendsEnemiesAtTheLevelInterval()
	{
		// The ground's z is taken before play, so a smaller z afterwards shows that the ground
		// moved back as the plane flew.
		float ground = game.platformTwo.position.z;
		Tap("play", "SPlay");
		// Level 0 waits 4 or 5 s: the game starts after the 1 s fade, so 12 s see three.
		Assert.Equal(3, CountSpawns(12));
		Assert.True(game.platformTwo.position.z < ground);
		// After these twelve seconds the distance is between 54 and 56, and the text on screen
		// shows the same number.
		Assert.InRange(game.distance, 54, 56);
		Assert.Equal(game.distance.ToString(), game.textDistance.text);
		// Enemies that pass the plane stop without points.
		Assert.Single(InFlight);
		Assert.Equal(0, game.score);
	}

	[Fact]
	public void FireShootsAPairAtMostEvery015SecondsAndAKillBurnsThenBlastsForTenPoints()
	{
		StartGame();
		Assert.False(gui.missile.enabled);
		Tap("fire", "fire");
		// Two taps at once give only two player bullets, one pair, because the second tap comes
		// within 0.15 s of the first.
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Count(b => b.enabled && !b.isEnemyBullet));
		Enemy target = InFlight.Single();
		// The enemy first burns, which is seen when its blastEffect is set, then further hits
		// disable it for ten points and a pooled blast plays.
		FireUntil(() => target.blastEffect);
		Assert.Equal("SmallExplosion", target.blastEffect.name);
		FireUntil(() => !target.enabled);
		Assert.Equal(10, game.score);
		Assert.Equal("10", game.textScore.text);
		Assert.Contains(enemies.listBlast, blast => blast.isPlaying && blast.gameObject.activeSelf);
	}

	[Fact]
	public void TheFightersMissilesAreCountedDownHitTheEnemyAndDimAtZero()
	{
		// Setting both keys and restarting starts with the fighter unlocked and selected, as after
		// a purchase.
		PlayerPrefs.SetInt("Fighter", 1);
		PlayerPrefs.SetInt("plane", 1);
		Load();
		StartGame();
		Assert.Equal("20", gui.missileCountText.text);
		Enemy target = InFlight.Single();
		Tap("missile");
		Assert.Equal("19", gui.missileCountText.text);
		Wait(2);
		Assert.False(target.enabled);
		Assert.Equal(10, game.score);

		// Forcing the count to 1 makes the next missile the last one; the loop waits up to 6 s, in
		// 0.1 s steps, for an enemy to be flying.
		gui.missileCount = 1;
		for (float time = Time.time; InFlight.Length == 0 && Time.time < time + 6;) Wait(0.1f);
		Tap("missile");
		Assert.Equal(0, gui.missileCount);
		Assert.Equal(0.2f, gui.missile.color.a);
		Assert.False(gui.missileCountText.enabled);
	}

	[Fact]
	public void EnemyFireCostsThePlanesAmountBurnsAtTenAndAtZeroTheCountdownBringsItBack()
	{
		StartGame();
		// With the flying enemies stopped, the test's gunner, 30 units ahead of the plane, is the
		// only thing that fires, so health falls by F16A hits alone.
		foreach (Enemy enemy in InFlight) enemy.Stop();
		Transform gunner = new GameObject("gunner").transform;
		gunner.position = gui.player.transform.position + new Vector3(0, 0, 30);
		enemies.FireBulletAtPos(gunner, JetFighter.F16A);
		Wait(0.15f);
		Assert.Equal(92, game.health);
		// Each hit costs 8: 100 gives 92, and the loop then goes 84, 76 … 12, 4, stopping at 4
		// because 4 is not above 10. At that level the crash alert plays and a SmallExplosion
		// hangs on the plane.
		while (game.health > 10)
		{
			enemies.FireBulletAtPos(gunner, JetFighter.F16A);
			Wait(0.15f);
		}
		Assert.Equal(4, game.health);
		Assert.Equal("CrashAlert", LastEffect);
		Assert.NotNull(gui.player.transform.FindChild("SmallExplosion"));

		// The next hit takes health below zero: the text shows 0, the plane hides, and after the
		// restore screen it comes back with 100 health and two lives.
		enemies.FireBulletAtPos(gunner, JetFighter.F16A);
		Wait(0.15f);
		Assert.Equal("0", game.textHealth.text);
		Assert.False(gui.player.gameObject.activeSelf);
		Assert.Equal("JetCrash", LastEffect);
		Wait(1);
		Assert.Equal(MainGUI.RestoreMenu, gui.currentUI);
		Wait(2.2f);
		Assert.Equal(MainGUI.GameMenu, gui.currentUI);
		Assert.True(gui.player.gameObject.activeSelf);
		Assert.Equal(100, game.health);
		Assert.Equal("2", game.textLife.text);
		Assert.Equal("JetFLying", Music);
	}

	[Fact]
	public void AfterTheLastLifeTheGameOverScreenShowsAndTheScoreReachesTheLeaderboard()
	{
		StartGame();
		// Setting the score to 40 directly makes the value that reaches the leaderboard known;
		// overTime counts this first game over.
		game.score = 40;
		LoseAllLives();
		Assert.True(gui.overMenu.activeSelf);
		Assert.Equal(40, PlayGamesPlatform.Instance.scores["LEADERBOARD_HIGHSCORE_ID"]);
		Assert.Equal(1, PlayerPrefs.GetInt("overTime"));
		Assert.Equal("MainMenu", Music);
		Tap("main_menu");
		Assert.Equal(MainGUI.MainMenu, gui.currentUI);
		Assert.False(gui.overMenu.activeSelf);
		Assert.Empty(InFlight);
	}

	[Fact]
	public void PlayAgainStartsOneGameWithEnemiesAtTheLevelInterval()
	{
		StartGame();
		LoseAllLives();
		Tap("play_again");
		Assert.Equal(MainGUI.GameMenu, gui.currentUI);
		Assert.Equal("3", game.textLife.text);
		Assert.Equal("100", game.textHealth.text);
		Assert.Single(InFlight);
		// The next two come 4 or 5 s apart.
		Assert.Equal(2, CountSpawns(10.9f));
	}

	[Fact]
	public void MoreLivesFromTheGameOverScreenBringThePlaneBack()
	{
		// With the store paying, no first returns to the game-over screen; yes then brings three
		// lives back through the restore screen.
		SmartIAP.current.pays = true;
		StartGame();
		LoseAllLives();
		Tap("getMoreLives");
		Assert.Equal("More Lives", gui.planeText.text);
		Tap("no");
		Assert.Equal(MainGUI.GameOver, gui.currentUI);
		Assert.False(gui.purchaseMenu.activeSelf);
		Tap("getMoreLives", "yes");
		Assert.Equal(MainGUI.RestoreMenu, gui.currentUI);
		Wait(2.2f);
		Assert.Equal(MainGUI.GameMenu, gui.currentUI);
		Assert.True(gui.player.gameObject.activeSelf);
		Assert.Equal("3", game.textLife.text);
		Assert.False(game.gamePaused);
	}

	[Fact]
	public void LevelsShowTheCongratsScreenSpeedUpAndReportAchievements()
	{
		StartGame();
		// 290 is one ten-point kill short of 300, so the next kill brings the congrats screen; it
		// pauses the game and sets the enemy speed to 115.
		game.score = 290;
		FireUntil(() => gui.currentUI == MainGUI.CongratsMenu);
		Assert.Same(gui.congratsImages[0], gui.levelCounter.texture);
		Assert.Equal(115, game.enemySpeed);
		Assert.True(game.gamePaused);
		Assert.Equal(200, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_LEVEL_1_ID"]);
		Tap("continueButton");
		Assert.Equal(MainGUI.GameMenu, gui.currentUI);
		Assert.False(game.gamePaused);
		Assert.Equal("JetFLying", Music);

		// 990 plus one kill reaches 1000, which reports the veteran achievement without a congrats
		// screen.
		game.score = 990;
		FireUntil(() => game.score == 1000);
		Assert.Equal(200, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_VETERAN_ID"]);
		Assert.Equal(MainGUI.GameMenu, gui.currentUI);
	}

	[Fact]
	public void PauseHoldsPlayAndMusicResumeGoesOnAndQuitGoesToTheMainMenu()
	{
		StartGame();
		Tap("pause");
		Assert.Equal(MainGUI.Pause, gui.currentUI);
		Assert.Equal("none", Music);
		// Distance and the enemy's position are noted so that a second of pause can be shown to
		// change neither.
		int distance = game.distance;
		Vector3 enemy = InFlight.Single().transform.position;
		Wait(1);
		Assert.Equal(distance, game.distance);
		Assert.Equal(enemy, InFlight.Single().transform.position);
		Tap("Resume");
		Assert.Equal("JetFLying", Music);
		// Resuming starts the spawns anew, and the wait from before the pause sends no more.
		Assert.Equal(2, CountSpawns(10.9f));
		Assert.True(game.distance > distance);

		// Quit from pause returns to the main menu with its music and clears the enemies.
		Tap("pause", "Quit");
		Assert.Equal(MainGUI.MainMenu, gui.currentUI);
		Assert.Equal("MainMenu", Music);
		Assert.Empty(InFlight);
	}

	[Fact]
	public void ChangingPlaneMidGameGoesOnWithTheNewPlane()
	{
		// The bomber is unlocked through PlayerPrefs; from the pause screen the select screen
		// opens with its back button disabled.
		PlayerPrefs.SetInt("Bomber", 1);
		Load();
		StartGame();
		Tap("pause", "changePlane");
		Assert.Equal(MainGUI.SelectPlane, gui.currentUI);
		Assert.False(gui.SBack.enabled);
		Scene.Swipe(1);
		Scene.Swipe(1);
		Tap("SPlay");
		Wait(1.1f);
		Assert.Equal(JetFighter.Bomber, gui.player.fighter);
		Assert.False(game.gamePaused);
		// The bomber plays with a missile count of 10000 and its count text hidden.
		Assert.Equal(10000, gui.missileCount);
		Assert.False(gui.missileCountText.enabled);
	}

	[Fact]
	public void AFadeReplacesOneStillRunningAndFinishesOnce()
	{
		int finished = 0;
		// The two callbacks add 1 and 10, so the total tells which fades finished: 10 means only
		// the second one, and it stays 10 one second later, so it finishes just once.
		Fade.StartAlphaFade(Color.black, true, 1, 0.2f, () => finished += 1);
		Fade.StartAlphaFade(Color.black, false, 1, 0.2f, () => finished += 10);
		Wait(1.3f);
		Assert.Equal(10, finished);
		Wait(1);
		Assert.Equal(10, finished);
	}
}
