// Stand-in for Crosstales RT-Voice (namespaces Crosstales, Crosstales.RTVoice, Crosstales.RTVoice.Model): not the
// real asset; a speech device on this machine that prints what it says ("[speech] ...", what a blind player
// hears) and keeps it in a list. A speech lasts its text's length at StandInCharsPerSecond times the rate, on
// the player loop's clock; OnSpeakComplete is raised when it is over, never inside Speak. A new Speak replaces
// the pending speech, and Silence cuts it short; neither raises OnSpeakComplete for the speech cut off.
using System;
using System.Collections.Generic;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Crosstales
{
	// Holds the namespace Crosstales, which the game imports.
	public static class RTVoiceStandIn
	{
	}
}

namespace Crosstales.RTVoice.Model
{
	public class Voice
	{
		public Voice(string name, string culture)
		{
			Name = name;
			Culture = culture;
		}

		public string Name { get; }
		public string Culture { get; }

		public override string ToString() { return Name + " (" + Culture + ")"; }
	}
}

namespace Crosstales.RTVoice
{
	public static class Speaker
	{
		// Characters spoken per second at rate 1.
		public const float StandInCharsPerSecond = 15f;

		static readonly Voice english = new Voice("English stand-in voice", "en");
		static readonly Voice russian = new Voice("Russian stand-in voice", "ru");
		static readonly List<string> spoken = new List<string>();
		static string pending;
		static int lastId;

		static Speaker()
		{
			Host.OnReset += () => {
				OnSpeakComplete = null;
				spoken.Clear();
				pending = null;
				lastId = 0;
			};
		}

		// The sender is the id Speak returned.
		public static event Action<object> OnSpeakComplete;

		// Test hooks: every text spoken, in order, and whether a speech is still going on.
		public static IReadOnlyList<string> StandInSpoken { get { return spoken; } }
		public static bool StandInIsSpeaking { get { return pending != null; } }

		/// <summary>
		/// The stub ignores source, voice and speakImmediately; RT-Voice speaks with the given
		/// voice through the given AudioSource.
		/// </summary>
		public static string Speak(string text, AudioSource source, Voice voice, bool speakImmediately, float rate)
		{
			text = text ?? "";
			string id = "speech" + (++lastId);
			spoken.Add(text);
			Console.WriteLine("[speech] " + text);
			pending = id;
			float seconds = text.Length / (StandInCharsPerSecond * (rate > 0f ? rate : 1f));
			Host.After(seconds, () => {
				if (pending != id)
					return;
				pending = null;
				OnSpeakComplete?.Invoke(id);
			});
			return id;
		}

		public static Voice VoiceForCulture(string culture)
		{
			switch (culture == null ? null : culture.Trim().ToUpperInvariant()) {
				case "EN": return english;
				case "RU": return russian;
				default: return null;
			}
		}

		public static void Silence()
		{
			if (pending != null)
				Console.WriteLine("[speech] (silenced)");
			pending = null;
		}
	}
}
