/*
 * Test helper: starts the game as the host does (server setup, scene sn1 built by the host's scene
 * code, PlayerPrefs in a file of the test's own) and drives it with the host's typed commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	static string prefsFile;

	/// <summary>A first start: no saves, seeded randomness, the server reachable and as the host sets it up.</summary>
	public static void NewGame(int seed = 1)
	{
		prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("BACKTORY_FILE", Path.ChangeExtension(prefsFile, ".server.json"));
		Environment.SetEnvironmentVariable("BACKTORY_OFFLINE", null);
		PlayerPrefs.Reload();
		Start(seed);
	}

	/// <summary>A later start of the app: game time and the scene anew, PlayerPrefs and the server's data read from their files.</summary>
	public static void Restart(Action whileAway = null, int seed = 1)
	{
		Engine.Quit();
		PlayerPrefs.Reload();
		whileAway?.Invoke();
		Start(seed);
	}

	static void Start(int seed)
	{
		Debug.output = s => { };
		Device.output = s => { };
		Device.shown.Clear();
		Engine.errors.Clear();
		Engine.quitRequested = false;
		Input.SetMouse(Vector3.zero, false);
		UnityEngine.Random.InitState(seed);
		Time.Reset();
		Server.Setup();
		Scene.Register();
		Engine.LoadScene("sn1");
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines) Commands.Execute(line);
	}

	public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public static gameManager Game { get { return Get<gameManager>(); } }
	public static hamburgerManager Ham { get { return Get<hamburgerManager>(); } }

	public static bool Shows(string text) { return Commands.Screen().Contains(text); }

	/// <summary>The game's callbacks threw nothing (Unity would have logged it and gone on).</summary>
	public static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors.Select(e => e.ToString())));
	}
}

public static class Play
{
	/// <summary>A new game with the tutorial skipped (menu button 67), so the game saves from now on.</summary>
	public static void SkipTutorial()
	{
		World.NewGame();
		World.Do("wait 1", "call hamburgerManager.uiChange 25", "call hamburgerManager.uiChange 67", "wait 1");
	}

	/// <summary>The hire path: workers list tab, offers (-40), first offer, workshop, insurance, hire.</summary>
	public static void Hire(int workshop, int insure)
	{
		World.Do("call hamburgerManager.uiChange 3", "call hamburgerManager.uiChange 4", "call offerSlotManager.OnClick",
			"call gameManager.chooseWorkshop " + workshop, "call gameManager.chooseInsure " + insure, "call hamburgerManager.uiChange 6");
	}

	/// <summary>Sets the coins the way the game keeps them consistent with secureC.</summary>
	public static void SetCoins(int coins)
	{
		gameManager game = World.Game;
		game.resources[0] = coins;
		game.secureC = coins * 3 + 27;
	}
}

public static class Finger
{
	/// <summary>Where a world point shows on the screen (the stand-in camera's straight projection).</summary>
	public static string Tap(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 d = world - cam.transform.position;
		float x = UnityEngine.Screen.width / 2f + Vector3.Dot(d, cam.transform.right) / cam.unitsPerPixel;
		float y = UnityEngine.Screen.height / 2f + Vector3.Dot(d, cam.transform.up) / cam.unitsPerPixel;
		string at = ((int)x) + " " + ((int)y);
		World.Do("mouse " + at + " down", "wait 0.1", "mouse " + at + " up", "wait 0.1");
		return at;
	}
}
