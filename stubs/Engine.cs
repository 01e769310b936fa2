// Stand-in for the engine's player loop (not the engine): the host registers scenes and prefabs,
// feeds input and runs frames; each frame calls Start, Update and OnPostRender as the scripts
// expect, and a level asked for with Application.LoadLevel is loaded at the frame's end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> s_roots = new List<GameObject>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		internal static readonly HashSet<int> s_mouseButtons = new HashSet<int>();
		internal static string s_level = string.Empty;
		internal static string s_pendingLevel;

		public static Vector3 mousePosition;
		public static float deltaTime = 1f / 16f;
		public static bool quitRequested;

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>Takes the object out of the scene; Resources.Load(name) returns it.</summary>
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			RemoveRoot(prefab);
			s_prefabs[name] = prefab;
		}

		/// <summary>Keys and mouse buttons that go down (and are held) during the next frame.</summary>
		public static void Press(IEnumerable<KeyCode> keys, int mouseButton = -1)
		{
			s_keys.UnionWith(keys);
			if (mouseButton >= 0)
			{
				s_mouseButtons.Add(mouseButton);
			}
		}

		/// <summary>Runs one frame; true when a level was loaded at its end.</summary>
		public static bool Frame()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_started && IsLive(mb))
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_started && IsLive(mb))
				{
					Call(mb, "Update");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (IsLive(mb) && mb.GetComponent<Camera>() != null)
				{
					Call(mb, "OnPostRender");
				}
			}
			s_keys.Clear();
			s_mouseButtons.Clear();

			string level = s_pendingLevel;
			if (level == null)
			{
				return false;
			}
			s_pendingLevel = null;
			foreach (GameObject go in s_roots.ToArray())
			{
				if (!go.m_keep)
				{
					Remove(go);
				}
			}
			if (!s_scenes.TryGetValue(level, out Action build))
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded");
				return false;
			}
			s_level = level;
			build();
			return true;
		}

		/// <summary>Sends OnApplicationQuit, as the engine does when the application ends.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				Call(mb, "OnApplicationQuit");
			}
		}

		/// <summary>Every active object of the scene, depth first.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			Stack<Transform> open = new Stack<Transform>();
			for (int i = s_roots.Count - 1; i >= 0; i--)
			{
				open.Push(s_roots[i].transform);
			}
			while (open.Count > 0)
			{
				Transform t = open.Pop();
				if (!t.gameObject.m_active)
				{
					continue;
				}
				yield return t.gameObject;
				for (int i = t.m_children.Count - 1; i >= 0; i--)
				{
					open.Push(t.m_children[i]);
				}
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool IsLive(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Calls the named method, private ones included, with the value when it takes one; false
		/// when there is none. An exception is printed, as the engine's console would, and the frame
		/// goes on.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string name, object value = null)
		{
			Type type = mb.GetType();
			if (!s_methods.TryGetValue((type, name), out MethodInfo m))
			{
				m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				s_methods[(type, name)] = m;
			}
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("[error] " + e.InnerException);
			}
			return true;
		}

		internal static void AddRoot(GameObject go)
		{
			s_roots.Add(go);
			go.m_inScene = true;
		}

		internal static void RemoveRoot(GameObject go)
		{
			s_roots.Remove(go);
			go.m_inScene = false;
		}

		internal static void Remove(GameObject go)
		{
			go.transform.SetParent(null);
			RemoveRoot(go);
			go.m_destroyed = true;
		}

		/// <summary>A deep copy: the object, its components and its children.</summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.m_active = original.m_active;
			if (parent != null)
			{
				copy.transform.SetParent(parent);
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.m_components)
			{
				if (!(c is Transform))
				{
					copy.m_components.Add(c.CopyTo(copy));
				}
			}
			foreach (Transform child in original.transform.m_children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		internal static void AwakeAll(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray())
			{
				Call(mb, "Awake");
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				AwakeAll(child.gameObject);
			}
		}
	}
}
