// Stand-in for Unity's player services (Time, Input, KeyCode, SceneManager, Application, Screen, SystemInfo,
// Cursor, Resources, Debug): not the real engine. Their values come from the host's player loop (Host.cs)
// and from settings that the host or a test sets; Resources reads the text files under Resources/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static int frameCount { get { return Host.frameCount; } }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Plus, Minus,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadPlus, KeypadMinus, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift, RightControl, LeftControl
	}

	public static class Input
	{
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
			{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
			{ "space", KeyCode.Space }, { "escape", KeyCode.Escape }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter },
			{ "backspace", KeyCode.Backspace }, { "tab", KeyCode.Tab }, { "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl },
			{ "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "+", KeyCode.Plus }, { "-", KeyCode.Minus },
			{ "[+]", KeyCode.KeypadPlus }, { "[-]", KeyCode.KeypadMinus }
		};

		internal static KeyCode KeyFromName (string name)
		{
			KeyCode key;
			if (names.TryGetValue(name, out key)) return key;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			if (Enum.TryParse(name, true, out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static Vector2 mouseScrollDelta { get { return new Vector2(0, Host.wheel); } }

		public static bool GetMouseButton (int button) { return Host.mouseHeld[button]; }
		public static bool GetMouseButtonDown (int button) { return Host.mouseDown[button]; }
		public static bool GetMouseButtonUp (int button) { return Host.mouseUp[button]; }

		public static bool GetKeyDown (KeyCode key) { return Host.keysDown.Contains(key); }
		public static bool GetKeyDown (string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKey (KeyCode key) { return Host.keysHeld.Contains(key); }
		public static bool GetKey (string name) { return GetKey(KeyFromName(name)); }

		public static float GetAxis (string axisName)
		{
			// Every other axis gives 0 here, even while keys are held, unlike Unity, which reads
			// axes from the project's input settings.
			if (axisName == "Mouse ScrollWheel") return Host.wheel;
			return 0f;
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Russian, Unknown }

	public static class Application
	{
		/// <summary>
		/// Settable here, where Unity's platform is read-only.
		/// </summary>
		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static string persistentDataPath { get; set; }
		public static string bundleIdentifier { get; set; }
		public static int targetFrameRate { get; set; }
		/// <summary>The addresses OpenURL was asked to open, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		static Application () { ResetStandIn(); }

		internal static void ResetStandIn ()
		{
			platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : (OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer);
			string language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			systemLanguage = language == "ru" ? SystemLanguage.Russian : (language == "en" ? SystemLanguage.English : SystemLanguage.Unknown);
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			persistentDataPath = Path.Combine(home, ".config", "unity3d", "OdysseusKosmos");
			bundleIdentifier = string.Empty;
			targetFrameRate = -1;
			OpenedURLs.Clear();
		}

		public static void OpenURL (string url)
		{
			// The address is recorded and printed, and nothing is opened, whereas Unity's OpenURL
			// opens it.
			OpenedURLs.Add(url);
			Console.WriteLine("[open url] " + url);
		}

		/// <summary>
		/// Only a flag for the host is raised, whereas Unity shuts the player down.
		/// </summary>
		public static void Quit () { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		static string id;

		/// <summary>A fixed id of this machine (from /etc/machine-id where there is one); a test may set another.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
					if (id == string.Empty) id = Environment.MachineName;
				}
				return id;
			}
			set { id = value; }
		}

		internal static void ResetStandIn () { id = null; }
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		/// <summary>The cursor texture last set.</summary>
		public static Texture2D current { get; private set; }

		/// <summary>
		/// The hotspot and cursor mode are ignored, and only the texture is kept.
		/// </summary>
		public static void SetCursor (Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }

		internal static void ResetStandIn () { current = null; }
	}

	public static class Resources
	{
		/// <summary>The folder of the game's Resources (copied beside the program).</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		// A text file under Resources/ comes back as a TextAsset; art is not shipped and comes back as null.
		public static Object Load (string path)
		{
			string folder = Path.Combine(root, Path.GetDirectoryName(path));
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
				{
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			return null;
		}

		/// <summary>
		/// Does nothing here, whereas Unity unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets () { }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Host.Log.Add(text);
			Console.WriteLine(text);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		string sceneName;
		internal Scene (string name) { sceneName = name; }
		public string name { get { return sceneName; } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Raised when a scene has loaded: the host builds its objects then.</summary>
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// As in Unity, the scene loads in the next frame: the old scene's objects end then, persistent ones stay.
		public static void LoadScene (string sceneName) { Host.pendingScene = sceneName; }

		public static Scene GetActiveScene () { return new Scene(Host.activeScene); }

		internal static void RaiseSceneLoaded (string name)
		{
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try { handler(new Scene(name), LoadSceneMode.Single); }
				catch (Exception e) { Host.Error(e); }
			}
		}

		internal static void ResetStandIn () { sceneLoaded = null; }
	}
}
