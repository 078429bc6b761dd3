// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser) as the Google Play
// Games plugin serves it: not the real service; a sign-in on this machine. Authenticate answers false (on the
// next frame) unless a test's own call has said the player signed in (Social.StandInSignedIn); ReportProgress
// keeps and prints the achievement and calls back true; ShowAchievementsUI prints (there is no UI).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class StandInLocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				bool signedIn = StandInSignedIn;
				Console.WriteLine("[social] sign-in: " + (signedIn ? "signed in" : "not signed in"));
				Host.After(0f, () => callback?.Invoke(signedIn));
			}
		}

		static readonly ILocalUser user = new StandInLocalUser();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		static Social()
		{
			Host.OnReset += () => {
				StandInSignedIn = false;
				StandInAchievementsShown = 0;
				achievements.Clear();
			};
		}

		// Test hooks: set StandInSignedIn to say the player signs in; the achievements reported
		// (id -> progress); how many times the achievements UI was asked for.
		public static bool StandInSignedIn { get; set; }
		public static IReadOnlyDictionary<string, double> StandInAchievements { get { return achievements; } }
		public static int StandInAchievementsShown { get; private set; }

		public static ILocalUser localUser { get { return user; } }

		public static void ShowAchievementsUI()
		{
			StandInAchievementsShown++;
			Console.WriteLine("[social] achievements UI");
		}

		/// <summary>
		/// This always calls back true and keeps any id; the real service calls back false when a
		/// report fails.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			Console.WriteLine("[social] achievement " + achievementID + ": " + progress);
			Host.After(0f, () => callback?.Invoke(true));
		}
	}
}
