// Stand-in for the Facebook SDK for Unity (namespaces Facebook, Facebook.Unity): not the real SDK; nothing is
// sent anywhere. FB keeps and prints what it is told (init, app activations, purchases) for a test to read.
// Init answers on the next frame, as the SDK answers later; it never hides the game (no Facebook UI here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	// A purchase logged with FB.LogPurchase.
	public sealed class FacebookPurchase
	{
		public FacebookPurchase(float amount, string currency, Dictionary<string, object> parameters)
		{
			Amount = amount;
			Currency = currency;
			Parameters = parameters;
		}

		public float Amount { get; }
		public string Currency { get; }
		public IReadOnlyDictionary<string, object> Parameters { get; }

		public override string ToString() { return Amount + " " + Currency + " " + string.Join(", ", Parameters); }
	}
}

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isGameShown);

	public static class FB
	{
		static readonly List<string> calls = new List<string>();
		static readonly List<FacebookPurchase> purchases = new List<FacebookPurchase>();

		static FB()
		{
			Host.OnReset += () => {
				IsInitialized = false;
				calls.Clear();
				purchases.Clear();
			};
		}

		public static bool IsInitialized { get; private set; }

		// Test hooks: what it was told, in order ("init", "activate", "purchase ..."), and the purchases logged.
		public static IReadOnlyList<string> StandInCalls { get { return calls; } }
		public static IReadOnlyList<FacebookPurchase> StandInPurchases { get { return purchases; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			Record("init");
			Host.After(0f, () => {
				IsInitialized = true;
				onInitComplete?.Invoke();
			});
		}

		public static void ActivateApp()
		{
			if (!IsInitialized) {
				Console.WriteLine("[facebook] ActivateApp before Init: ignored");
				return;
			}
			Record("activate");
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			if (!IsInitialized) {
				Console.WriteLine("[facebook] LogPurchase before Init: ignored");
				return;
			}
			FacebookPurchase purchase = new FacebookPurchase(logPurchase, currency,
				parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters));
			purchases.Add(purchase);
			Record("purchase " + purchase);
		}

		static void Record(string call)
		{
			calls.Add(call);
			Console.WriteLine("[facebook] " + call);
		}
	}
}
