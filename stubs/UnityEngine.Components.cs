// Stand-in for Unity's built-in components and assets (Camera, Renderer, SpriteRenderer, colliders, Animator,
// AudioSource, TextMesh, TextAsset, Texture2D, UI.InputField): not the real engine. Nothing is drawn or heard;
// they hold their values, and the camera maps screen and world points as an orthographic camera does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
					if (!go.isAsset && !go.destroyed && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float unitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - pixelWidth / 2f) * unitsPerPixel, c.y + (position.y - pixelHeight / 2f) * unitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / unitsPerPixel + pixelWidth / 2f, (position.y - c.y) / unitsPerPixel + pixelHeight / 2f, position.z - c.z);
		}
	}

	public class Renderer : Component
	{
		/// <summary>Stand-in: the size drawn at scale 1 (nothing is drawn; bounds come from it).</summary>
		public Vector3 size = new Vector3(1, 1, 0);
		public bool enabled = true;
		public int sortingOrder;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), size.z * Math.Abs(s.z)));
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX;
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Stand-in: the collider's size at scale 1, around the object's position.</summary>
		public Vector2 size = new Vector2(1, 1);

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D { }

	public sealed class PolygonCollider2D : Collider2D { }

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal int hash;

		public int shortNameHash { get { return hash; } }
		public bool IsName (string name) { return Animator.StringToHash(name) == hash; }
	}

	public sealed class Animator : Behaviour
	{
		int stateHash;
		public RuntimeAnimatorController runtimeAnimatorController;

		/// <summary>Stand-in: the name of the state playing ("" before any), for a reader.</summary>
		public string stateName { get { string n; return names.TryGetValue(stateHash, out n) ? n : string.Empty; } }

		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			stateHash = StringToHash(stateName);
		}

		public void Play (int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			stateHash = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.hash = stateHash;
			return info;
		}

		/// <summary>A fixed hash (FNV-1a of the name): the same every run, as saves keep it.</summary>
		public static int StringToHash (string name)
		{
			uint h = 2166136261;
			foreach (char ch in name) { h ^= ch; h *= 16777619; }
			names[(int)h] = name;
			return (int)h;
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool bypassReverbZones;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset (string text) { content = text; }
		public string text { get { return content; } }
	}

	public class Texture2D : Object
	{
		public Texture2D (int width, int height) { }
	}
}

namespace UnityEngine.UI
{
	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}
}
