// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): not the real engine. Objects live in the host's scenes (Host.cs); a destroyed object compares
// equal to null, as Unity's do; Instantiate copies a GameObject with its children and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }

		public static Object Instantiate (Object original) { return Host.Instantiate(original, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Host.Instantiate(original, null);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f) { Host.Destroy(obj, t); }
		public static void DestroyObject (Object obj, float t = 0f) { Host.Destroy(obj, t); }
		public static void DontDestroyOnLoad (Object target) { Host.DontDestroyOnLoad(target); }
		public static Object[] FindObjectsOfTypeAll (Type type) { return Host.FindObjectsOfTypeAll(type); }

		/// <summary>The first active, enabled component of that type in the scenes (none: null).</summary>
		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (Object o in Host.FindObjectsOfTypeAll(typeof(T)))
			{
				Behaviour b = o as Behaviour;
				Component c = o as Component;
				if (c != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy && (b == null || b.enabled)) return (T)o;
			}
			return null;
		}

		public override string ToString () { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal string sceneName;
		Transform ownTransform;

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) : this(name, false) { }

		internal GameObject (string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			sceneName = Host.activeScene;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			Host.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (active == value) return;
			active = value;
			// Deactivating calls nothing here, where Unity sends OnDisable to the object's enabled
			// behaviours.
			if (value) Host.Wake(this);
		}

		public static GameObject Find (string name) { return Host.Find(name); }

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) found.Add((T)(object)c);
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren (GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach (Transform child in go.transform.children.ToArray())
				CollectInChildren(child.gameObject, type, includeInactive, found);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = Host.Create(type);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			if (activeInHierarchy && !isAsset) Host.Awake(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }

		/// <summary>Calls methodName(value) on every MonoBehaviour of this object that has it, as Unity does.</summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in go.components.ToArray())
				for (Type t = c.GetType(); c is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new Type[] { value.GetType() }, null);
					// A name that no behaviour declares with that exact parameter type is silently
					// passed over, whereas Unity's SendMessage by default reports an error when
					// nothing receives it.
					if (m == null) continue;
					try { m.Invoke(c, new object[] { value }); }
					catch (TargetInvocationException e) { Host.Error(e.InnerException); }
					break;
				}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			// The flag is only stored, so turning a behaviour on or off sends no OnEnable or
			// OnDisable here, as Unity would.
			set { isEnabled = value; }
		}
		public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy && !destroyed; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke (string methodName, float time) { Host.Schedule(this, methodName, time); }
		public void CancelInvoke () { Host.Cancel(this, null); }
		public void CancelInvoke (string methodName) { Host.Cancel(this, methodName); }
		public bool IsInvoking (string methodName) { return Host.IsScheduled(this, methodName); }

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Sends a message (Awake, Start, Update, OnMouseDown, an Invoke's method...) as Unity does: by name, any access.
		internal bool Send (string message)
		{
			string key = GetType().FullName + ":" + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return false;
			try { m.Invoke(this, null); }
			catch (TargetInvocationException e) { Host.Error(e.InnerException); }
			return true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 scale = Vector3.one;
		Vector3 euler;

		public Vector3 position
		{
			// Only the parent's position is added, not its rotation or scale, unlike Unity: a
			// child at local (1, 0, 0) under a parent at (10, 0, 0) with scale 2 is at (11, 0, 0)
			// here and at (12, 0, 0) in Unity.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		// as Unity reports them: each angle in 0..360
		public Vector3 eulerAngles { get { return euler; } set { euler = new Vector3(Angle(value.x), Angle(value.y), Angle(value.z)); } }
		/// <summary>
		/// Local and world angles are one value here, with no parent rotation added as Unity adds
		/// it.
		/// </summary>
		public Vector3 localEulerAngles { get { return euler; } set { eulerAngles = value; } }
		public Quaternion rotation { get { return Quaternion.Euler(euler.x, euler.y, euler.z); } set { eulerAngles = value.eulerAngles; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parentTransform != null)
			{
				go.sceneName = root.go.sceneName;
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (newParent != null && newParent.go.isAsset) go.isAsset = true;
			if (worldPositionStays) position = world;
			if (go.activeInHierarchy) Host.Wake(go);
		}

		public Transform GetChild (int index) { return children[index]; }

		public Transform Find (string childName)
		{
			// Only a direct child's exact name matches, so a path such as "a/b", which Unity's
			// Transform.Find follows down the hierarchy, finds nothing here.
			foreach (Transform child in children)
				if (child.name == childName) return child;
			return null;
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) { eulerAngles = euler + new Vector3(xAngle, yAngle, zAngle); }

		static float Angle (float a) { a %= 360f; return a < 0 ? a + 360f : a; }

		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
	}
}
