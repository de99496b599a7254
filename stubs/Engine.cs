// Plain stand-in of the Unity engine's player loop (not Unity): frames, messages, coroutines, destroys and
// scene loads, with the small host-facing API that example/ and the tests use (Engine), and the static
// services the scripts call: Time, Input, Screen, Camera, Application, SceneManager, Resources, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool buildingPrefab, building;
		internal static int frameCount;
		static string pendingScene;
		static double fixedTime;

		/// <summary>Forgets every object, scene, resource and time: a fresh engine (tests start with it).</summary>
		public static void Reset()
		{
			foreach (var go in objects)
				foreach (var o in go.components.Append<Object>(go)) o.destroyed = true;
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); resources.Clear(); scenes.Clear();
			pendingScene = null; fixedTime = 0; frameCount = 0;
			Time.timeScale = 1; Time.time = 0;
			Application.loadedLevelName = null;
			Input.Clear();
			PlayerPrefs.values = null;
			Physics2D.touching.Clear();
		}

		public static void RegisterScene(string name, int buildIndex, Action build) { scenes.Add((name, buildIndex, build)); }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		/// <summary>Builds a prefab: the objects that build makes stay outside the scene.</summary>
		public static GameObject MakePrefab(Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = false; }
		}

		internal static void RequestLoad(string name) { pendingScene = name; }
		internal static void RequestLoad(int index) { pendingScene = scenes.First(s => s.index == index).name; }

		/// <summary>Loads a scene now: destroys what no DontDestroyOnLoad keeps, builds, then Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			var scene = scenes.First(s => s.name == name);
			foreach (var go in objects.ToArray())
				if (!Root(go).keep) DestroyNow(go);
			Application.loadedLevelName = name;
			building = true;
			try { scene.build(); } finally { building = false; }
			foreach (var go in objects.ToArray()) Refresh(go, false);
		}

		public static void LoadScene(int buildIndex) { LoadScene(scenes.First(s => s.index == buildIndex).name); }

		/// <summary>Runs one frame of 0.02 s real time.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var mb in Scripts())
				if (mb.isOn && !mb.started) { mb.started = true; Call(mb, "Start", null); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (var mb in Scripts()) if (mb.isOn && mb.started) Call(mb, "FixedUpdate", null);
				Physics2D.Step();
			}
			// Only Start, FixedUpdate and Update are sent in a frame; unlike Unity, no LateUpdate
			// is sent.
			foreach (var mb in Scripts()) if (mb.isOn && mb.started) Call(mb, "Update", null);
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.steppedFrame == frameCount) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (Time.time >= co.resumeAt - 1e-4) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !c.destroyed)
				{
					c.gameObject.components.Remove(c);
					if (c is MonoBehaviour mb) Retire(mb);
					c.destroyed = true;
				}
			}
			Input.Clear();
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>Destroys every object, as quitting does, so OnDestroy runs.</summary>
		public static void Quit()
		{
			// Objects are destroyed without OnApplicationQuit first, which Unity sends before
			// quitting.
			foreach (var go in objects.ToArray()) DestroyNow(go);
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
		}

		static GameObject Root(GameObject go)
		{
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return go;
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Retire(mb);
			go.destroyed = true;
			foreach (var c in go.components) c.destroyed = true;
			go.transform.parentTransform?.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void Retire(MonoBehaviour mb)
		{
			if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable", null); }
			if (mb.awoken) Call(mb, "OnDestroy", null);
		}

		/// <summary>Sends Awake, OnEnable and OnDisable that a change of active or enabled state calls for, down the hierarchy.</summary>
		internal static void Refresh(GameObject go, bool children = true)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Refresh(mb);
			if (children)
				foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			var go = mb.gameObject;
			if (building || go.prefab || mb.destroyed) return;
			if (go.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			bool on = go.activeInHierarchy && mb.enabled;
			if (on != mb.isOn)
			{
				mb.isOn = on;
				Call(mb, on ? "OnEnable" : "OnDisable", null);
			}
			if (!go.activeInHierarchy)
				foreach (var co in coroutines) if (co.owner == mb) co.done = true;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[(type, name, args)] = found;
		}

		/// <summary>Calls a script message by name, private too; an exception is logged and the frame goes on.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			var method = FindMethod(mb.GetType(), name, 0);
			object[] args = null;
			if (arg != null || method == null)
			{
				var one = FindMethod(mb.GetType(), name, 1);
				if (one != null) { method = one; args = new[] { arg }; }
			}
			if (method == null) return false;
			try { method.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		/// <summary>Gives a mouse click at a screen point, seen for the next frame.</summary>
		public static void Click(Vector3 screenPoint) { Input.mousePosition = screenPoint; Input.mouseDown = true; }

		/// <summary>Gives a key press, seen for the next frame.</summary>
		public static void Key(KeyCode key) { Input.keys.Add(key); }

		public static IEnumerable<GameObject> Objects { get { return objects; } }
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, time;
		/// <summary>
		/// Both steps are fixed at 0.02 s and read-only here; in Unity fixedDeltaTime can be set
		/// and unscaledDeltaTime is the measured time of the last frame.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledDeltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 can read as pressed; Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		internal static void Clear() { mouseDown = false; keys.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 x 720 screen; Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Gives whatever Camera FindObjectOfType returns, with no MainCamera tag check, unlike
		/// Unity.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public static class Application
	{
		public static string persistentDataPath = "PersistentData";
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
	}

	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			return Engine.resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static int GetInt(string key, int defaultValue)
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
						values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
			}
			return values.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			GetInt(key, 0);
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			// Each SetInt rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim()); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}
