// Test helpers: a new player for each test, booted through the example's loader scene.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>A new player: the loader scene built and run until the main menu has loaded.</summary>
	public static void Boot (Action settings = null, string dataPath = null)
	{
		// Reset first, so no state of an earlier test reaches this boot.
		Host.Reset();
		Application.persistentDataPath = dataPath ?? NewDataPath();
		if (settings != null) settings();
		Loader.Boot();
		Host.Run(0.1f);
	}

	public static string NewDataPath ()
	{
		// A fresh folder per call keeps each test's saves and options apart. A test passes the
		// same path to boot again on the same disc.
		return Path.Combine(Path.GetTempPath(), "odysseus-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>Finds an object by name among all, inactive ones too.</summary>
	public static GameObject Find (string name)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfTypeAll(typeof(GameObject)))
			if (o.name == name) return (GameObject)o;
		return null;
	}
}
