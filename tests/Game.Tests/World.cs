// Test helper: a fresh engine world with the host's scenes and a save folder of its own.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	/// <summary>
	/// Tests share static engine and game state, which is why the assembly-wide setting runs them
	/// one at a time.
	/// </summary>
	public static void Fresh()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(8); // each test sees the same random draws
		// A new GUID folder for each world keeps one test's save files from being read by another.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "forma8-tests-" + Guid.NewGuid().ToString("N"));
		Scenes.RegisterAll();
	}

	/// <summary>A fresh world past FirstLoader: the persistent LanleLiaManager with empty save data.</summary>
	public static void Booted()
	{
		Fresh();
		Engine.LoadFirst("FirstLoader");
		Engine.Step(3);
	}

	/// <summary>A new game in slot 1 with the level loaded and the player initialised at its spawn point.</summary>
	public static PlayerController InLevel(string level = "1_0", int spawn = 1)
	{
		Booted();
		SaveClass.StartGame(1);
		// Saved before LoadLevel, so they are in place when the level starts.
		SaveClass.SetString("Level", level);
		SaveClass.SetInt("SpawnPoint", spawn);
		Application.LoadLevel(level);
		Engine.Step(3);
		return Player;
	}

	public static PlayerController Player { get { return (PlayerController)GameObject.Find("Player").GetComponent("PlayerController"); } }
}
