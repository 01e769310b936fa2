// Stand-in for the engine's scripting API (UnityEngine), not the engine: only the members that
// the game's scripts and the example call, written from those callers. No renderer, no physics:
// a raycast looks for box colliders under a screen point, sounds and screenshots are printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode
	{
		None, Space, Escape,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return o is not null && !o.m_destroyed; }

		public static Object Instantiate(Object original)
		{
			GameObject copy = Engine.Copy((GameObject)original, null);
			Engine.AwakeAll(copy);
			return copy;
		}

		public static void Destroy(Object o)
		{
			// This stub removes the object at once, unlike Unity, which only destroys it after the
			// current Update loop.
			if (o is GameObject go)
			{
				Engine.Remove(go);
			}
			else if (o is Component c)
			{
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
			}
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.m_keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_inScene;
		internal bool m_keep;
		private readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.gameObject = this;
			m_components.Add(m_transform);
			Engine.AddRoot(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_transform.parent;
				return m_active && !m_destroyed && (p != null ? p.gameObject.activeInHierarchy : m_inScene);
			}
		}

		public void SetActive(bool value) { m_active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				Engine.Call(mb, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null,
			SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>Active objects only, at any depth.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null,
			SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		internal Component CopyTo(GameObject target)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = target;
			if (c is MonoBehaviour mb)
			{
				mb.m_started = false;
			}
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	public class Transform : Component
	{
		private Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			else
			{
				Engine.RemoveRoot(gameObject);
			}
			m_parent = p;
			if (p != null)
			{
				p.m_children.Add(this);
			}
			else
			{
				Engine.AddRoot(gameObject);
			}
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 d = value - m_parent.position, s = m_parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A direct child by name, or null.</summary>
		public Transform FindChild(string name)
		{
			// A name with a slash finds nothing in this stub, unlike Unity's FindChild, which
			// follows it as a path.
			return m_children.Find(t => t.name == name);
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The first active camera of the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.ActiveObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>A screen point is a world x, y; the ray looks into the scene along z.</summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -1000f), Vector3.forward); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class BoxCollider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public class SpriteRenderer : Component
	{
		public int sortingOrder;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// The body is empty, so no state is played, unlike Unity, which switches the Animator to
		/// the named state.
		/// </summary>
		public void Play(string stateName) { }
	}

	public static class Physics
	{
		/// <summary>The nearest active, enabled box collider whose box holds the ray's x, y.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			// The direction and the origin's z are ignored here, so a box anywhere along z can be
			// hit. Unity hits only colliders ahead of the origin along the direction.
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.ActiveObjects())
			{
				foreach (Component c in go.m_components)
				{
					if (c is BoxCollider box && box.enabled)
					{
						Vector3 p = go.transform.position, s = Vector3.Scale(box.size, go.transform.lossyScale);
						if (Math.Abs(origin.x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(origin.y - p.y) <= Math.Abs(s.y) / 2
							&& p.z < nearest)
						{
							nearest = p.z;
							hit.transform = go.transform;
						}
					}
				}
			}
			return hit.transform != null;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static bool GetKeyDown(KeyCode key) { return Engine.s_keys.Contains(key); }
		/// <summary>
		/// This returns true only in the frame the key goes down, since the keys are cleared after
		/// each frame. In Unity, GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Engine.s_keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return Engine.s_mouseButtons.Contains(button); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A registered prefab, else Resources/path.txt beside the program, else null.</summary>
		public static Object Load(string path)
		{
			if (Engine.s_prefabs.TryGetValue(path, out GameObject prefab))
			{
				return prefab;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application
	{
		private static string s_dataPath = Environment.GetEnvironmentVariable("SUDOKU_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sudoku");

		public static string loadedLevelName { get { return Engine.s_level; } }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = value; }
		}

		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
		/// <summary>
		/// This only sets the flag that the host's loops check, whereas a built Unity player
		/// closes.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
		/// <summary>
		/// The stub only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[browser] open " + url); }

		/// <summary>The renderer stand-in writes an empty placeholder file.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, new byte[0]);
			Console.WriteLine("[renderer] screenshot " + filename);
		}
	}

	public static class Random
	{
		private static readonly System.Random s_random = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public static class GL
	{
		/// <summary>
		/// This does nothing, unlike Unity, which clears the current render target.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain settable fields starting at 1024 x 768, whereas Unity's are read-only
		/// and report the real screen.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen { get; set; }

		/// <summary>A fixed list, as a display would report it.</summary>
		public static Resolution[] resolutions
		{
			get
			{
				int[] sizes = { 800, 600, 1024, 768, 1280, 720, 1280, 1024, 1600, 900, 1920, 1080 };
				Resolution[] res = new Resolution[sizes.Length / 2];
				for (int i = 0; i < res.Length; i++)
				{
					res[i] = new Resolution { width = sizes[i * 2], height = sizes[i * 2 + 1] };
				}
				return res;
			}
		}

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
			Console.WriteLine("[screen] " + w + " x " + h + (full ? ", full screen" : ", window"));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		private float m_volume = 1f;
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public float volume
		{
			get { return m_volume; }
			set { m_volume = Math.Clamp(value, 0f, 1f); }
		}

		/// <summary>
		/// The clip never ends here: isPlaying stays true until Stop. In Unity it turns false when
		/// a non-looping clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// The stub only prints the clip's name, while Unity plays the clip through a temporary
			// AudioSource at the given position.
			Console.WriteLine("[audio] play " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
