// Stand-in for the Unity player that hosts the scripts: not the real engine. It keeps the scenes' objects,
// sends the MonoBehaviour messages (Awake, Start, Update, LateUpdate, OnMouse..., Invoke'd methods) and runs
// the player loop, one frame at a time, on a game clock that the host (example/ or a test) drives.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static string activeScene = "loader";
		internal static string pendingScene;
		internal static double time;
		internal static float deltaTime;
		internal static int frameCount;

		class Timer { public double due; public long order; public MonoBehaviour target; public string method; public Action action; }
		static readonly List<Timer> timers = new List<Timer>();
		static long timerOrder;
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<GameObject, string>> mouseMessages = new List<KeyValuePair<GameObject, string>>();
		static GameObject hovered;

		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly bool[] mouseHeld = new bool[3];
		internal static readonly bool[] mouseDown = new bool[3];
		internal static readonly bool[] mouseUp = new bool[3];
		internal static Vector3 mousePosition;
		internal static float wheel;

		/// <summary>What Debug.Log printed, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by the scripts' messages: Unity logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		internal static event Action OnReset;

		/// <summary>Ends every object, timer and input, and sets the clock and the settings back: a new player.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			foreach (MonoBehaviour b in behaviours) b.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			timers.Clear();
			toDestroy.Clear();
			mouseMessages.Clear();
			hovered = null;
			keysHeld.Clear();
			keysDown.Clear();
			for (int i = 0; i < 3; i++) { mouseHeld[i] = false; mouseDown[i] = false; mouseUp[i] = false; }
			mousePosition = Vector3.zero;
			wheel = 0;
			activeScene = "loader";
			pendingScene = null;
			time = 0;
			deltaTime = 0;
			frameCount = 0;
			Time.timeScale = 1;
			Log.Clear();
			Errors.Clear();
			QuitRequested = false;
			SceneManager.ResetStandIn();
			Application.ResetStandIn();
			Cursor.ResetStandIn();
			SystemInfo.ResetStandIn();
			if (OnReset != null) OnReset();
		}

		// ----- the player loop -----

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame (float dt = FrameTime)
		{
			deltaTime = dt * Time.timeScale;
			time += deltaTime;
			frameCount++;
			if (pendingScene != null) LoadPendingScene();

			KeyValuePair<GameObject, string>[] messages = mouseMessages.ToArray();
			mouseMessages.Clear();
			foreach (KeyValuePair<GameObject, string> m in messages)
				if (m.Key != null && m.Key.activeInHierarchy)
					foreach (Component c in m.Key.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Send(m.Value);

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.started && b.isActiveAndEnabled && !b.go.isAsset) { b.started = true; b.Send("Start"); }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) b.Send("Update");
			RunTimers();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) b.Send("LateUpdate");
			DestroyPending();

			keysDown.Clear();
			for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
			wheel = 0;
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void Run (float seconds)
		{
			double end = time + seconds - FrameTime / 2;
			while (time < end && !QuitRequested) Frame();
		}

		/// <summary>Calls action on the player loop once that much game time has passed (0: the next frame).</summary>
		public static void After (float seconds, Action action)
		{
			timers.Add(new Timer { due = time + seconds, order = timerOrder++, action = action });
		}

		static void RunTimers ()
		{
			while (true)
			{
				Timer next = null;
				foreach (Timer t in timers)
					if (t.due <= time + 1e-6 && (next == null || t.due < next.due || (t.due == next.due && t.order < next.order))) next = t;
				if (next == null) return;
				timers.Remove(next);
				if (next.action != null)
				{
					try { next.action(); }
					catch (Exception e) { Error(e); }
				}
				else if (!next.target.destroyed) next.target.Send(next.method);
			}
		}

		internal static void Schedule (MonoBehaviour target, string method, float delay)
		{
			timers.Add(new Timer { due = time + Math.Max(0f, delay), order = timerOrder++, target = target, method = method });
		}

		internal static void Cancel (MonoBehaviour target, string method)
		{
			timers.RemoveAll(t => t.target == (object)target && (method == null || t.method == method));
		}

		internal static bool IsScheduled (MonoBehaviour target, string method)
		{
			return timers.Exists(t => t.target == (object)target && t.method == method);
		}

		internal static void Error (Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("[exception] " + e);
		}

		// ----- the player's input -----

		/// <summary>Puts the mouse pointer at a screen position.</summary>
		public static void MouseAt (Vector3 screenPosition) { mousePosition = screenPosition; }

		/// <summary>A key pressed for one frame, or held down for some frames (by KeyCode).</summary>
		public static void Press (KeyCode key, int frames = 1)
		{
			keysDown.Add(key);
			keysHeld.Add(key);
			for (int i = 0; i < frames; i++) Frame();
			keysHeld.Remove(key);
		}

		/// <summary>A key pressed for one frame, by Unity's name ("left", "space", "escape", "enter"...).</summary>
		public static void Press (string keyName) { Press(Input.KeyFromName(keyName)); }

		/// <summary>A left click: the pointer rests on go for a frame, OnMouseDown in the next, OnMouseUp(AsButton) in the one after.
		/// go null clicks an empty place. Returns false (and sends nothing) when go has no enabled collider.</summary>
		public static bool Click (GameObject go)
		{
			if (go != null && !Clickable(go)) return false;
			Press(go, 0);
			Release(go, 0);
			return true;
		}

		/// <summary>The left button held on go for some seconds (OnMouseDrag each frame), then released.</summary>
		public static bool Hold (GameObject go, float seconds)
		{
			if (!Clickable(go)) return false;
			Press(go, 0);
			double end = time + seconds;
			while (time < end)
			{
				mouseMessages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseDrag"));
				Frame();
			}
			Release(go, 0);
			return true;
		}

		/// <summary>A right click where the pointer is.</summary>
		public static void RightClick ()
		{
			Press(null, 1);
			Release(null, 1);
		}

		/// <summary>The pointer moves onto go (OnMouseEnter; OnMouseExit for the one it left), or off everything (null).</summary>
		public static void Hover (GameObject go)
		{
			if (hovered != null && hovered != go) mouseMessages.Add(new KeyValuePair<GameObject, string>(hovered, "OnMouseExit"));
			if (go != null && go != hovered)
			{
				PointAt(go);
				mouseMessages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseEnter"));
			}
			hovered = go;
			Frame();
		}

		/// <summary>The mouse wheel turned for one frame (positive: up).</summary>
		public static void Wheel (float amount)
		{
			wheel = amount;
			Frame();
		}

		static bool Clickable (GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Collider2D collider = go.GetComponent<Collider2D>();
			return collider != null && collider.enabled;
		}

		static void PointAt (GameObject go)
		{
			if (Camera.main != null) mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		}

		static void Press (GameObject go, int button)
		{
			if (go != null)
			{
				PointAt(go);
				Frame();	// the pointer is over go a frame before the button goes down
				mouseMessages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseDown"));
			}
			mouseDown[button] = true;
			mouseHeld[button] = true;
			Frame();
		}

		static void Release (GameObject go, int button)
		{
			if (go != null)
			{
				mouseMessages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseUp"));
				mouseMessages.Add(new KeyValuePair<GameObject, string>(go, "OnMouseUpAsButton"));
			}
			mouseHeld[button] = false;
			mouseUp[button] = true;
			Frame();
		}

		// ----- objects and scenes -----

		/// <summary>Makes a prefab: an asset, outside every scene, with no messages, to be Instantiate'd.</summary>
		public static GameObject Prefab (string name) { return new GameObject(name, true); }

		internal static void Register (GameObject go) { objects.Add(go); }

		// A new component, its public string fields empty rather than null, as Unity's serializer makes them.
		internal static Component Create (Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, string.Empty);
			return c;
		}

		internal static void Awake (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			b.Send("Awake");
		}

		// Awakes what has not been awake in go and its children, once they are active.
		internal static void Wake (GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>
		/// This matches the whole name only; Unity's GameObject.Find also takes a path such as
		/// "a/b" and follows it down the hierarchy, which finds nothing here.
		/// </summary>
		internal static GameObject Find (string name)
		{
			foreach (GameObject go in objects)
				if (!go.isAsset && !go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static Object[] FindObjectsOfTypeAll (Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		internal static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			// The stub keeps the whole tree of a child object's root; Unity's DontDestroyOnLoad
			// works only on root objects and logs a warning for a child.
			go.transform.root.gameObject.sceneName = "DontDestroyOnLoad";
		}

		internal static Object Instantiate (Object original, Transform parent)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Wake(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = Create(c.GetType());
				cc.go = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour) behaviours.Add((MonoBehaviour)cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		// Copies a component's fields as Unity serializes them: references into the copied tree point to the copies.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			// Private fields are copied too, and lists and other non-array values are shared with
			// the original; Unity's Instantiate copies only serialized fields and gives the clone
			// its own copies of serialized lists.
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(MonoBehaviour) || f.IsInitOnly) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.ContainsKey(o)) return map[o];
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1)
					for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static void Destroy (Object obj, float delay)
		{
			if (obj == null) return;
			if (delay > 0) { After(delay, delegate { Destroy(obj, 0); }); return; }
			toDestroy.Add(obj);
		}

		static void DestroyPending ()
		{
			Object[] pending = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (Object o in pending) DestroyNow(o);
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				EndComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			EndTree(go);
		}

		static void EndTree (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) EndTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) EndComponent(c);
			go.destroyed = true;
			objects.Remove(go);
			if (go == hovered) hovered = null;
		}

		static void EndComponent (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.awoken && !b.destroyed) b.Send("OnDestroy");
				behaviours.Remove(b);
				Cancel(b, null);
			}
			c.destroyed = true;
		}

		static void LoadPendingScene ()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset && go.transform.parentTransform == null && go.sceneName != "DontDestroyOnLoad") EndTree(go);
			activeScene = name;
			SceneManager.RaiseSceneLoaded(name);
		}
	}
}
