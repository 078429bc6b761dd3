// Stand-in for Google Play Games for Unity (namespaces GooglePlayGames, GooglePlayGames.BasicApi): not the real
// plugin; PlayGamesPlatform.Activate keeps and prints that it was called. Signing in and achievements are
// UnityEngine.Social's part (stubs/Social.cs).
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform()
		{
			Host.OnReset += () => StandInActivated = false;
		}

		// Test hook: whether Activate was called.
		public static bool StandInActivated { get; private set; }

		public static void Activate()
		{
			StandInActivated = true;
			Console.WriteLine("[google play games] activated");
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// Holds the namespace GooglePlayGames.BasicApi, which the game imports.
	public enum StandInSignInState { SignedOut, SignedIn }
}
