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

	/// <summary>A first start: no saves, seeded randomness, the server as the host sets it up.</summary>
	public static void NewGame(int seed = 1)
	{
		prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		PlayerPrefs.Reload();
		Start(seed);
	}

	/// <summary>A later start of the app: game time and the scene anew, PlayerPrefs read from the file.</summary>
	public static void Restart(int seed = 1)
	{
		Engine.Quit();
		PlayerPrefs.Reload();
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
