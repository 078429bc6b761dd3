// Stand-in for Steamworks.NET (namespace Steamworks) and its SteamManager component: not the real SDK; a Steam
// client on this machine. It is initialized while a SteamManager component is awake and not destroyed;
// SetAchievement keeps achievements in memory, and StoreStats raises UserAchievementStored_t (on the next frame,
// as Steam's callbacks come from the player loop) through every Callback<UserAchievementStored_t> created.
// No Steam app runs here, so the game id it reports is 0.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		static readonly List<Callback<T>> created = new List<Callback<T>>();
		readonly DispatchDelegate func;

		static Callback()
		{
			Host.OnReset += () => created.Clear();
		}

		Callback(DispatchDelegate func) { this.func = func; }

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>(func);
			created.Add(callback);
			return callback;
		}

		internal static void Raise(T param)
		{
			foreach (Callback<T> callback in created.ToArray())
				callback.func?.Invoke(param);
		}
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct CGameID
	{
		readonly ulong id;

		public CGameID(ulong id) { this.id = id; }

		public static explicit operator ulong(CGameID that) { return that.id; }
	}

	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return SteamManager.Initialized ? Environment.UserName : "";
		}
	}

	public static class SteamUtils
	{
		// No Steam app runs here: its id is 0, the game id the callbacks report.
		public static ulong GetAppID() { return 0; }
	}

	public static class SteamUserStats
	{
		static readonly List<string> achievements = new List<string>();
		static readonly List<string> unstored = new List<string>();

		static SteamUserStats()
		{
			Host.OnReset += () => {
				achievements.Clear();
				unstored.Clear();
			};
		}

		// Test hook: the achievements set, in the order they were first set.
		public static IReadOnlyList<string> StandInAchievements { get { return achievements; } }

		public static bool RequestCurrentStats()
		{
			return SteamManager.Initialized;
		}

		/// <summary>
		/// Any non-empty name is accepted and kept here, unlike Steam, which returns false for an
		/// achievement the app does not define.
		/// </summary>
		public static bool SetAchievement(string pchName)
		{
			if (!SteamManager.Initialized || string.IsNullOrEmpty(pchName))
				return false;
			if (!achievements.Contains(pchName)) {
				achievements.Add(pchName);
				unstored.Add(pchName);
				Console.WriteLine("[steam] achievement set: " + pchName);
			}
			return true;
		}

		public static bool StoreStats()
		{
			if (!SteamManager.Initialized)
				return false;
			// Only UserAchievementStored_t is raised here, unlike Steam's StoreStats, which also
			// raises UserStatsStored_t.
			string[] stored = unstored.ToArray();
			unstored.Clear();
			if (stored.Length > 0) {
				Host.After(0f, () => {
					foreach (string name in stored)
						Callback<UserAchievementStored_t>.Raise(new UserAchievementStored_t { m_nGameID = 0, m_rgchAchievementName = name });
				});
			}
			return true;
		}
	}
}

public class SteamManager : MonoBehaviour
{
	static readonly HashSet<SteamManager> awake = new HashSet<SteamManager>();

	static SteamManager()
	{
		Host.OnReset += () => awake.Clear();
	}

	public static bool Initialized { get { return awake.Count > 0; } }

	private void Awake()
	{
		if (awake.Add(this))
			Console.WriteLine("[steam] client stand-in initialized");
	}

	private void OnDestroy()
	{
		awake.Remove(this);
	}
}
