// Stand-in for the Unity engine's runtime: screen, time, saved prefs, level loading, resources and
// touch input, and the Engine class through which the host plays the engine: it loads a scene,
// steps frames and delivers physics messages. Nothing is drawn or simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 800, height = 480;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float timeScale = 1;
		internal static double now, sinceLoad;
		public static float time { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLoad; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>For the host: every saved key with its int, float or string value.</summary>
		public static readonly SortedDictionary<string, object> all = new SortedDictionary<string, object>();

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static int GetInt(string key) { object v; return all.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return all.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { all[key] = value; }
		public static void SetString(string key, string value) { all[key] = value; }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		/// <summary>For the host: set once Quit is called.</summary>
		public static bool hasQuit;
		internal static string next;

		/// <summary>The level is loaded after the current frame.</summary>
		public static void LoadLevel(string name) { next = name; }
		public static void Quit() { hasQuit = true; }
	}

	public static class Resources
	{
		/// <summary>For the host: makes the asset stored at a path, or null where nothing is.</summary>
		public static Func<string, Object> source;
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset)) loaded[path] = asset = source(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 acceleration;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static float fogDensity;
		public static Color fogColor, ambientLight;
	}

	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> roots = new List<GameObject>();
		/// <summary>Adds a level's objects to roots; a level that has no scene adds none.</summary>
		public static Action<string> build;

		/// <summary>Clears all that the engine keeps between scenes, as at the application's start.</summary>
		public static void Reset()
		{
			roots.Clear();
			Application.loadedLevelName = "";
			GUI.Begin(null);
			PlayerPrefs.all.Clear();
			Resources.loaded.Clear();
			Time.now = 0;
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
			Application.hasQuit = false;
			Application.next = null;
		}

		/// <summary>Loads a level: a new scene with its own render settings, its scripts awake.</summary>
		public static void Load(string level)
		{
			roots.Clear();
			Application.loadedLevelName = level;
			Time.sinceLoad = 0;
			RenderSettings.skybox = null;
			RenderSettings.fogDensity = 0;
			RenderSettings.fogColor = RenderSettings.ambientLight = default(Color);
			build(level);
			foreach (Component c in Scripts()) Awake(c);
		}

		/// <summary>One frame: the tap, if any, at screen pixel x, y from the top-left, seen by Input and GUI.</summary>
		public static void Frame(Vector2? tap)
		{
			Input.touches = tap == null ? new Touch[0] : new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(tap.Value.x, Screen.height - tap.Value.y) } };
			GUI.Begin(tap);
			foreach (Component c in Scripts()) Awake(c);
			foreach (Component c in Scripts()) if (!c.started) { c.started = true; Call(c, "Start"); }
			if (Time.timeScale != 0) foreach (Component c in Scripts()) Call(c, "FixedUpdate");
			foreach (Component c in Scripts()) Call(c, "Update");
			foreach (Component c in Scripts()) Call(c, "OnGUI");
			Time.now += Step * Time.timeScale;
			Time.sinceLoad += Step * Time.timeScale;
			Input.touches = new Touch[0];
			if (Application.next != null)
			{
				string level = Application.next;
				Application.next = null;
				Load(level);
			}
		}

		/// <summary>Delivers a physics message (OnTriggerEnter, OnCollisionEnter, ...) to an object's scripts.</summary>
		public static void Send(GameObject to, string message, object argument)
		{
			foreach (Component c in to.components.ToArray()) if (c is MonoBehaviour) Call(c, message, argument);
		}

		public static IEnumerable<GameObject> Walk(GameObject root, bool activeOnly)
		{
			if (activeOnly && !root.activeSelf) yield break;
			yield return root;
			foreach (GameObject child in root.children.ToArray())
				foreach (GameObject go in Walk(child, activeOnly)) yield return go;
		}

		/// <summary>The components of type T in the loaded scene.</summary>
		public static List<T> All<T>(bool activeOnly)
		{
			return roots.ToArray().SelectMany(r => Walk(r, activeOnly)).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || !(c is MonoBehaviour)) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		static List<MonoBehaviour> Scripts() { return All<MonoBehaviour>(true); }

		static void Call(Component c, string method, params object[] args)
		{
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
