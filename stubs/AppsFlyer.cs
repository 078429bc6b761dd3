// Stand-in for the AppsFlyer SDK for Unity (global class AppsFlyer): not the real SDK; nothing is sent anywhere.
// It keeps and prints what it is told (key, app id, init, events) for a test to read.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public sealed class StandInEvent
	{
		internal StandInEvent(string name, Dictionary<string, string> values)
		{
			Name = name;
			Values = values;
		}

		public string Name { get; }
		public IReadOnlyDictionary<string, string> Values { get; }
	}

	static readonly List<StandInEvent> events = new List<StandInEvent>();

	static AppsFlyer()
	{
		Host.OnReset += () => {
			StandInKey = null;
			StandInAppId = null;
			StandInInitialized = false;
			events.Clear();
		};
	}

	// Test hooks: what it was told.
	public static string StandInKey { get; private set; }
	public static string StandInAppId { get; private set; }
	public static bool StandInInitialized { get; private set; }
	public static IReadOnlyList<StandInEvent> StandInEvents { get { return events; } }

	public static void setAppsFlyerKey(string key)
	{
		StandInKey = key;
		Console.WriteLine("[appsflyer] key " + key);
	}

	public static void setAppID(string appleAppId)
	{
		StandInAppId = appleAppId;
		Console.WriteLine("[appsflyer] app id " + appleAppId);
	}

	public static void init(string key, string callbackObject)
	{
		StandInKey = key;
		StandInInitialized = true;
		Console.WriteLine("[appsflyer] init, callbacks to " + callbackObject);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Dictionary<string, string> values = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
		events.Add(new StandInEvent(eventName, values));
		Console.WriteLine("[appsflyer] event " + eventName + ": " + string.Join(", ", values));
	}
}
