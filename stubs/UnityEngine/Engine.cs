// Stand-in of the Unity engine: the frame loop, scenes, time, input, preferences and the platform,
// written from this project's callers. What a player would notice is printed, a line an effect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's part, for the host: scene builders, prefabs and frames.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroying = new List<Object> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static readonly HashSet<Animation> animations = new HashSet<Animation> ();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		internal static int hold, frameCount;
		internal static bool makingPrefab, inFrame;
		static string pendingScene;

		/// <summary>Registers the code that builds a scene under the name that scripts load.</summary>
		public static void Scene (string name, Action build) => scenes [name] = build;

		/// <summary>An object outside the scenes: it gets no messages and outlives loads.</summary>
		public static GameObject Prefab (string name, params Type[] components)
		{
			makingPrefab = true;
			try {
				return new GameObject (name, components);
			} finally {
				makingPrefab = false;
			}
		}

		/// <summary>One frame of dt seconds: Start, Update, FixedUpdate, coroutines and invokes, animations, LateUpdate, then destruction and a load.</summary>
		public static void Frame (float dt)
		{
			inFrame = true;
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour m in scripts)
				if (Runs (m) && !m.started) {
					m.started = true;
					Send (m, "Start");
				}
			Each (scripts, "Update");
			Each (scripts, "FixedUpdate");
			foreach (Coroutine c in coroutines.ToList ())
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove (c);
				else if (c.frame < frameCount && Time.time >= c.resumeAt && !c.Step ())
					coroutines.Remove (c);
			foreach (var call in invokes.Where (i => Time.time >= i.time).ToList ()) {
				invokes.Remove (call);
				if (call.owner)
					Send (call.owner, call.method);
			}
			foreach (Animation a in animations.ToList ())
				if (!a || !a.isPlaying)
					animations.Remove (a);
				else if (a.enabled && a.gameObject.activeInHierarchy)
					a.Advance (Time.deltaTime);
			foreach (AsyncOperation load in loads.ToList ()) {
				load.progress = Math.Min (1f, load.progress + dt);
				if (load.progress >= 1f) {
					load.isDone = true;
					pendingScene = load.scene;
				}
			}
			Each (scripts, "LateUpdate");
			foreach (Object o in destroying.ToList ())
				Kill (o);
			destroying.Clear ();
			Input.touches = Input.touches.Where (t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToArray ();
			inFrame = false;
			if (pendingScene != null)
				Load (pendingScene);
		}

		static bool Runs (MonoBehaviour m) => m && m.awoken && m.enabled && m.gameObject.activeInHierarchy;

		static void Each (List<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour m in scripts)
				if (Runs (m) && m.started)
					Send (m, message);
		}

		/// <summary>Calls the script's own method of that name and parameter count, private too, if it has one.</summary>
		internal static object Send (Component c, string name, params object[] args)
		{
			var key = (c.GetType (), name, args.Length);
			if (!methods.TryGetValue (key, out MethodInfo method)) {
				for (Type t = c.GetType (); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == args.Length);
				methods [key] = method;
			}
			return method?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>Awake for the components of an active object, and its children, that have not had it.</summary>
		internal static void Wake (GameObject g)
		{
			if (hold > 0 || g.prefab || !g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToList ())
				if (!c.awoken) {
					c.awoken = true;
					c.Wake ();
				}
			foreach (Transform child in g.transform.children.ToList ())
				Wake (child.gameObject);
		}

		static void Kill (Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToList ())
					Kill (child.gameObject);
				g.transform.parent?.children.Remove (g.transform);
				foreach (Component c in g.components.ToList ())
					Kill (c);
				objects.Remove (g);
			} else if (o is Component c) {
				c.gameObject.components.Remove (c);
				if (c is MonoBehaviour && c.awoken)
					Send (c, "OnDestroy");
			}
			o.destroyed = true;
		}

		internal static void LoadScene (string name)
		{
			if (!scenes.ContainsKey (name))
				throw new ArgumentException ("Scene '" + name + "' is not registered");
			pendingScene = name;
			if (!inFrame)
				Load (name);
		}

		/// <summary>Destroys the scene's objects, builds the named scene, then wakes its objects.</summary>
		static void Load (string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToList ())
				Kill (g);
			coroutines.Clear ();
			invokes.Clear ();
			loads.Clear ();
			hold++;
			try {
				scenes [name] ();
			} finally {
				hold--;
			}
			Print ("scene " + name + " loaded");
			foreach (GameObject g in objects.Where (g => g.transform.parent == null).ToList ())
				Wake (g);
		}

		internal static void Print (string line)
		{
			if (hold == 0)
				Console.WriteLine (line);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>Scales time and deltaTime; 0 freezes WaitForSeconds and Invoke.</summary>
		public static float timeScale = 1f;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static int GetInt (string key) => values.TryGetValue (key, out object v) && v is int i ? i : 0;
		public static void SetInt (string key, int value) => values [key] = value;
		public static float GetFloat (string key) => values.TryGetValue (key, out object v) && v is float f ? f : 0f;
		public static void SetFloat (string key, float value) => values [key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine ("log: " + message);
		public static void LogWarning (object message) => Console.WriteLine ("warning: " + message);
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		/// <summary>Set by the host.</summary>
		public static bool isMobilePlatform { get; set; }
		public static void OpenURL (string url) => Engine.Print ("url opened " + url);
	}

	public static class Handheld
	{
		public static void Vibrate () => Engine.Print ("vibration");
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
	}

	public static class Screen
	{
		public static int width => 1920;
	}

	public enum KeyCode { W = 119 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>State that the host sets: axes and keys held until changed, and the fingers on the screen.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		/// <summary>An ended or canceled touch is gone after the frame.</summary>
		public static Touch[] touches { get; set; } = new Touch[0];
		public static float GetAxis (string axisName) => axes.TryGetValue (axisName, out float v) ? v : 0f;
		public static bool GetKey (KeyCode key) => keys.Contains (key);
		public static void SetAxis (string axisName, float value) => axes [axisName] = value;
		public static void SetKey (KeyCode key, bool down)
		{
			if (down)
				keys.Add (key);
			else
				keys.Remove (key);
		}
	}

	/// <summary>A scene load that rises over about a second of frames.</summary>
	public class AsyncOperation
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, or at once between frames.</summary>
		public static void LoadScene (string sceneName) => Engine.LoadScene (sceneName);

		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			var load = new AsyncOperation { scene = sceneName };
			Engine.loads.Add (load);
			return load;
		}
	}
}
