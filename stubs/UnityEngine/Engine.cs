/*
 * Stand-in for the Unity engine's player loop: the world of objects, Awake/OnEnable/Start/Update
 * found by name, coroutines with WaitForSeconds, deferred Destroy, scene loading and quitting. One
 * call of Engine.Step runs one frame of game time. The host program and the tests drive it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Exceptions thrown by the game's callbacks; Unity logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool loading;
		public static bool quitRequested;
		public static string sceneName = "";
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;

		/// <summary>Clears the world and builds the scene registered under that name, then wakes it.</summary>
		public static void LoadScene(string name)
		{
			// Unity calls OnDisable and OnDestroy on the scripts of the scene it unloads. This
			// stub only marks each old object and component as destroyed and runs no callback.
			foreach (GameObject g in objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			coroutines.Clear();
			timers.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			sceneName = name;
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList())
				if (g.activeInHierarchy) Activate(g);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Takes an object and its children out of the scene: a prefab that Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform child in g.transform.children) MakePrefab(child.gameObject);
			return g;
		}

		/// <summary>Runs one frame: physics, Start, Update, coroutines, timers, then pending destroys.</summary>
		public static void Step()
		{
			// Physics steps once per frame here, and Step calls no FixedUpdate or LateUpdate.
			// Unity runs FixedUpdate at its own fixed rate and LateUpdate after every Update.
			Time.Advance();
			Physics2D.Step(FrameTime);
			NavMeshAgent.StepAll(FrameTime);
			List<MonoBehaviour> scripts = Live();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && Alive(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in scripts)
				if (mb.started && Alive(mb)) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToList()) if (Ready(co)) Advance(co);
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<double, Action> t in timers.Where(t => t.Key <= Time.exactTime + 1e-6).ToList())
			{
				timers.Remove(t);
				t.Value();
			}
			FlushDestroy();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !quitRequested; i++) Step();
		}

		/// <summary>What closing the app does: OnApplicationQuit on every script, then PlayerPrefs saved.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>Runs the action at the end of the next frame, as an answer from the network arrives.</summary>
		public static void LaterFrame(Action action) { Later(FrameTime / 2, action); }

		internal static void Later(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<double, Action>(Time.exactTime + seconds, action));
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
			return list;
		}

		static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.selfActive)
					foreach (GameObject d in Subtree(child.gameObject)) yield return d;
		}

		internal static void Activate(GameObject g)
		{
			foreach (GameObject d in Subtree(g).ToList())
				foreach (Component c in d.components.ToList()) Wake(c);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (GameObject d in Subtree(g).ToList())
				foreach (Component c in d.components.ToList())
					if (c is MonoBehaviour mb)
					{
						if (mb.enabled && mb.awakened) Call(mb, "OnDisable");
						StopCoroutines(mb);
					}
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awakened) { c.awakened = true; c.Awaken(); if (c is MonoBehaviour) Call(c, "Awake"); }
			if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static MethodInfo Method(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name if the script has one; an exception is logged, as Unity does.</summary>
		public static void Call(Component target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name, args.Length);
			if (m == null) return;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.done) return false;
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
			if (co.waitingOn != null && !co.waitingOn.done) return false;
			return Time.frameCount > co.frame && Time.exactTime + 1e-6 >= co.resumeAt;
		}

		static void Advance(Coroutine co)
		{
			co.waitingOn = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				co.frame = Time.frameCount;
				co.resumeAt = 0;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is WaitForSeconds w) co.resumeAt = Time.exactTime + w.seconds;
				else if (current is Coroutine other) co.waitingOn = other;
				return;
			}
			co.done = true;
		}

		static void FlushDestroy()
		{
			List<Object> queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				if (o.destroyed) continue;
				if (o is GameObject g) DestroyObject(g);
				else if (o is Component c && !(c is Transform))
				{
					// Unity also calls OnDestroy on a script that is destroyed on its own. This
					// stub calls only OnDisable before removing the script from its object.
					if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
		}

		static void DestroyObject(GameObject g)
		{
			if (g.activeInHierarchy) Deactivate(g);
			foreach (Transform child in g.transform.children.ToList()) DestroyObject(child.gameObject);
			// Unity calls OnDestroy only on scripts whose object was active at some point. Here
			// every script on the object gets it, even one that was never awakened.
			foreach (Component c in g.components) { if (c is MonoBehaviour mb) Call(mb, "OnDestroy"); c.destroyed = true; }
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			g.destroyed = true;
			objects.Remove(g);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int frame;
		internal double resumeAt;
		internal Coroutine waitingOn;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static double exactTime;
		public static float time { get { return (float)exactTime; } }
		/// <summary>
		/// Fixed at 1/60 s because each Step moves time by exactly one frame. In Unity, deltaTime
		/// is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; exactTime = frameCount * (double)Engine.FrameTime; }
		/// <summary>Starts game time again, as a new start of the app does.</summary>
		public static void Reset() { frameCount = 0; exactTime = 0; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host prints it, tests may keep it quiet.</summary>
		public static Action<string> output = s => Console.Error.WriteLine(s);
		public static bool developerConsoleVisible;
		public static void Log(object message) { output("[log] " + message); }
		public static void LogError(object message) { output("[error] " + message); }
	}

	/// <summary>What the device would show: the host prints these lines.</summary>
	public static class Device
	{
		public static readonly List<string> shown = new List<string>();
		public static Action<string> output = s => Console.WriteLine(s);
		public static void Show(string line) { shown.Add(line); output(line); }
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Engine.Step ignores this value and always runs frames of 1/60 s. Unity paces its frames
		/// by it.
		/// </summary>
		public static int targetFrameRate;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static void OpenURL(string url) { Device.Show("[open url] " + url); }
		/// <summary>
		/// Unity quits the player and calls OnApplicationQuit on the scripts. This stub only shows
		/// a line and sets the flag that stops Engine.Run; the callbacks come from Engine.Quit
		/// instead.
		/// </summary>
		public static void Quit() { Device.Show("[quit]"); Engine.quitRequested = true; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int sleepTimeout;
		/// <summary>
		/// Fixed sizes, where Unity reports the real screen or window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class SystemInfo { public static string deviceUniqueIdentifier = "host-device"; }

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Device.Show("[movie] " + path + " (" + mode + ")");
		}
	}

	public static class JsonUtility
	{
		static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return System.Text.Json.JsonSerializer.Deserialize<T>(json, options); }
	}

	/// <summary>PlayerPrefs kept in the file that the environment variable PLAYERPREFS_FILE names
	/// (default playerprefs.json in the working folder), so a second start reads what the first saved.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, System.Text.Json.JsonElement> values;
		internal static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

		static Dictionary<string, System.Text.Json.JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, System.Text.Json.JsonElement>();
					if (System.IO.File.Exists(FilePath))
						values = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, System.Text.Json.JsonElement>>(System.IO.File.ReadAllText(FilePath));
				}
				return values;
			}
		}

		static void Put(string key, object value) { Values[key] = System.Text.Json.JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.Number ? v.GetSingle() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values)); }
		/// <summary>Forgets what is in memory, so the next read loads the file again (a new start).</summary>
		public static void Reload() { values = null; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
