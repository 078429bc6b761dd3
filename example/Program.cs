// The start: does Unity's part and no more. It builds the loader scene, then runs the player loop: the game
// boots to the main menu and plays a minute of game time (or until the game quits), printing its log.
using System;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		Loader.Boot();
		Host.Run(61f);
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", game time: " + engine.Instance.gameTime + " min, errors: " + Host.Errors.Count);
		return Host.Errors.Count == 0 ? 0 : 1;
	}
}
