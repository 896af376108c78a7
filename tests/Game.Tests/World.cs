// Test helper: a fresh engine world with the host's scenes and a save folder of its own.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	public static void Fresh()
	{
		Engine.Reset();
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
}
