// Stand-in for the Unity engine's frame loop, time, input, levels and saved values. It runs the
// scripts; the example (or a test) registers the scene builder, sets the input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static string[] levels = { };
		public static Action<string> builder = name => { };
		public static List<string> log = new();
		internal static List<GameObject> objects = new(), doomed = new();
		internal static List<Routine> routines = new();
		internal static string next;
		static int frame;

		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; public int frame; }

		public static void Log(string line) { log.Add(line); Console.WriteLine(line); }

		internal static List<T> All<T>() => objects.SelectMany(o => o.comps).OfType<T>().ToList();

		static void Each(string method) {
			foreach (var b in All<MonoBehaviour>()) if (b.started && b.enabled) Call(b, method);
		}

		// Calls a behaviour's public method of that name, if it has one; one that returns IEnumerator runs as a coroutine.
		internal static void Call(Component c, string method, object arg = null) {
			var m = c is MonoBehaviour ? c.GetType().GetMethod(method) : null;
			if (m == null) return;
			var p = m.GetParameters();
			var r = m.Invoke(c, p.Length == 0 ? null : new[] { arg is IConvertible ? Convert.ChangeType(arg, p[0].ParameterType) : arg });
			if (r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
		}

		// Runs the body to its next yield; WaitForSeconds counts scaled time, anything else waits a frame.
		internal static void Resume(Routine r) {
			if (!r.body.MoveNext()) return;
			r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = frame;
			if (!routines.Contains(r)) routines.Add(r);
		}

		// Clears the scene and has the registered builder make the level.
		public static void Load(string name) {
			foreach (var o in objects) o.dead = true;
			objects.Clear();
			routines.Clear();
			Physics.touching.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = Array.IndexOf(levels, name);
			Log("level " + name);
			builder(name);
		}

		public static void Step() {
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			var fresh = All<MonoBehaviour>().Where(b => !b.started).ToList();
			foreach (var b in fresh) { b.started = true; Call(b, "Main"); }
			foreach (var b in fresh) Call(b, "Start");
			Physics.Step();
			Each("Update");
			foreach (var r in routines.ToList())
				if (!r.owner || r.frame < frame && Time.time >= r.until - 1e-4f) { routines.Remove(r); if (r.owner) Resume(r); }
			foreach (var a in All<Animation>()) a.Advance();
			Each("LateUpdate");
			foreach (var c in All<Camera>()) c.gameObject.SendMessage("OnPreCull");
			Each("OnGUI");
			foreach (var g in doomed.ToList()) Kill(g);
			doomed.Clear();
			if (next != null) { var n = next; next = null; Load(n); }
			Input.mouseDown = false;
			Input.keys.Clear();
		}

		static void Kill(GameObject g) {
			if (g.dead) return;
			g.dead = true;
			objects.Remove(g);
			Log("destroyed " + g.name);
			foreach (var c in g.transform.children) Kill(c.gameObject);
		}
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Input {
		public static Vector3 mousePosition, acceleration;
		public static bool mouseDown;
		public static HashSet<string> keys = new();
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKeyDown(string name) => keys.Contains(name);
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		public static void LoadLevel(int index) => Engine.next = Engine.levels[index];
		public static void LoadLevel(string name) => Engine.next = name;
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
	}

	public static class Screen {
		public static int width = 960, height = 640;
	}
}
