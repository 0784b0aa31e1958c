// Stand-in for Unity's player loop (Unity itself is not rebuilt). The host registers a builder for
// each scene name, then runs frames of 0.02 s: Start before a script's first update, FixedUpdate,
// a 2D physics step (bodies move by their velocity; circle colliders that overlap a body's send
// OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D), Update, the destroys that are due, and
// the level that Application.LoadLevel asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static string pendingLevel;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Every object alive, shown or hidden, for the host to look at.</summary>
		public static IEnumerable<GameObject> Objects => objects;

		/// <summary>Empties the scene, the input and the clock, and reads PlayerPrefs from the given file.</summary>
		public static void Reset(string prefsFile) {
			objects.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pendingLevel = null;
			Application.loadedLevelName = "";
			Time.time = 0;
			Input.acceleration = Vector3.zero;
			Input.touches = new Touch[0];
			Input.mousePressed = Input.mouseHeld = Input.mouseReleased = false;
			Input.horizontal = 0;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			PlayerPrefs.Open(prefsFile);
		}

		public static void Frame() {
			Time.deltaTime = step;
			Time.time += step;
			List<MonoBehaviour> fresh;
			while ((fresh = All<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			Run("FixedUpdate");
			Physics();
			Run("Update");
			foreach (var entry in destroyQueue.Where(e => e.time <= Time.time).ToList()) {
				destroyQueue.Remove(entry);
				if (entry.obj is GameObject go) Remove(go);
				else if (entry.obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Remove(go);
				Application.loadedLevelName = level;
				scenes[level]();
			}
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<T> All<T>() where T : Behaviour {
			return objects.SelectMany(o => o.components.OfType<T>()).Where(Live).ToList();
		}

		static void Run(string method) {
			foreach (MonoBehaviour b in All<MonoBehaviour>()) {
				if (b.started && Live(b)) Call(b, method, null);
			}
		}

		static void Physics() {
			List<CircleCollider2D> colliders = All<CircleCollider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList()) {
				body.transform.position += (Vector3)body.velocity * step;
				foreach (CircleCollider2D a in colliders.Where(c => c.gameObject == body.gameObject)) {
					foreach (CircleCollider2D b in colliders.Where(c => c.gameObject != body.gameObject && Overlap(a, c))) now.Add((a, b));
				}
			}
			foreach (var pair in now) Trigger(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2)) Trigger(pair, "OnTriggerExit2D");
			touching = now;
		}

		static float Radius(CircleCollider2D c) {
			float scale = 1;
			for (Transform t = c.transform; t != null; t = t.parent) scale *= t.localScale.x;
			return c.radius * scale;
		}

		static bool Overlap(CircleCollider2D a, CircleCollider2D b) {
			Vector3 d = a.transform.position - b.transform.position;
			float r = Radius(a) + Radius(b);
			return d.x * d.x + d.y * d.y < r * r;
		}

		static void Trigger((Collider2D a, Collider2D b) pair, string message) {
			pair.a.SendMessage(message, pair.b);
			pair.b.SendMessage(message, pair.a);
		}

		static void Remove(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
			go.SendMessage("OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		/// <summary>Calls a script's method by name, private ones too, with the argument where it takes one.</summary>
		internal static void Call(MonoBehaviour b, string method, object arg) {
			if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m)) {
				methods[(b.GetType(), method)] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
