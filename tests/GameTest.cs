using Chartboost;
using GooglePlayGames;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the start program's scene on empty PlayerPrefs and fresh services, and fails on
/// anything the game's scripts threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static GameManager game { get { return GameManager.instance; } }
	protected static GUIManager gui { get { return GUIManager.instance; } }
	protected static EnemyManager enemies { get { return EnemyManager.instance; } }

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		PlayGamesPlatform.Instance = new PlayGamesPlatform();
		SmartIAP.current = new SmartIAP();
		CBBinding.showing = null;
		Load();
	}

	public void Dispose() { Assert.Empty(Host.errors); }

	/// <summary>Starts the app anew on the PlayerPrefs that are kept; the services keep their state, as on a device.</summary>
	protected static void Load()
	{
		Random.seed = 1;
		Scene.Build();
		Host.Load();
		Host.Frame();
	}

	protected static void Wait(float seconds) { Host.Run(seconds); }
	protected static void Tap(params string[] buttons) { foreach (string button in buttons) Scene.Tap(button); }

	protected static void Back()
	{
		Input.keysUp.Add(KeyCode.Escape);
		Host.Frame();
	}

	/// <summary>Play, then Play on the select screen; the fade then starts the game.</summary>
	protected static void StartGame()
	{
		Tap("play", "SPlay");
		Wait(1.1f);
	}

	protected static string Music { get { return Scene.Music; } }

	protected static string LastEffect { get { return Object.FindObjectsOfType<AudioSource>().Single(s => !s.loop).lastOneShot.name; } }

	protected static Enemy[] InFlight { get { return Object.FindObjectsOfType<Enemy>().Where(e => e.enabled).ToArray(); } }

	/// <summary>Counts the enemies sent out over that time, keeping the plane out of harm meanwhile.</summary>
	protected static int CountSpawns(float seconds)
	{
		int spawns = 0;
		HashSet<Enemy> flying = new HashSet<Enemy>(InFlight);
		for (int frame = 0; frame < seconds / Host.FrameTime; frame++)
		{
			if (gui.player) gui.player.candetectCollision = false;
			Host.Frame();
			spawns += InFlight.Count(e => !flying.Contains(e));
			flying = new HashSet<Enemy>(InFlight);
		}
		return spawns;
	}

	/// <summary>Taps fire as fast as it shoots until the condition holds, for ten seconds at most.</summary>
	protected static void FireUntil(Func<bool> condition)
	{
		for (float time = Time.time; !condition() && Time.time < time + 10;)
		{
			Tap("fire");
			Wait(0.12f);
		}
		Assert.True(condition());
	}

	/// <summary>Leaves the plane to the enemies until the game-over screen shows.</summary>
	protected static void LoseAllLives()
	{
		for (float time = Time.time; gui.currentUI != GUIManager.MainGUI.GameOver && Time.time < time + 90;) Wait(0.5f);
		Assert.Equal(GUIManager.MainGUI.GameOver, gui.currentUI);
	}
}
