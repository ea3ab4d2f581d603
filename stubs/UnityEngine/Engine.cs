// Stand-in for the UnityEngine player loop (Engine: stand-in-only API for the host and tests) and for Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static partial class Engine {
		/// <summary>
		/// Drives a whole frame from one host call. step advances Time and latches Input. It then
		/// runs FixedUpdate, physics, Start, Update, Invoke calls, LateUpdate and timed destroys,
		/// in that order, resuming coroutines after each matching phase. Finally it loads any
		/// pending level and drops destroyed entries from the shared lists.
		/// </summary>
		public static string dataPath = Path.Combine(Path.GetTempPath(), "unityengine-standin");
		public static Action<int> buildScene;
		public static string[] scenes = new string[0];
		public static Action<string> log = Console.WriteLine;
		public static List<Exception> errors = new List<Exception>();
		public static bool quitRequested;
		public static float unscaledDeltaTime;

		internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Nested }
		internal static readonly List<GameObject> objects = new List<GameObject>(); // live scene objects, creation order
		internal static readonly List<Component> comps = new List<Component>();     // their components
		internal static readonly List<MonoBehaviour> ticking = new List<MonoBehaviour>(); // awoken ones with Start/Update/LateUpdate/FixedUpdate
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		internal static int pendingLevel = -1;
		static int building, phase;
		static bool dirty; // something was destroyed since the last compact

		internal static void say(string line) { log?.Invoke(line); }
		internal static void fail(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors?.Add(e);
			string[] stack = (e.StackTrace ?? "").Split('\n');
			say("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack.Take(4)).TrimEnd());
		}

		public static void step(float dt) {
			unscaledDeltaTime = dt;
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Input.frame();
			// FixedUpdate runs exactly once per step whatever dt is, unlike Unity, which runs it
			// zero or more times per frame on a fixed timestep.
			foreach (MonoBehaviour mb in ticking.ToArray()) if (mb.started && runs(mb)) mb.call(mb.kind.fixedUpdate);
			Physics.step();
			resume(Wait.Fixed);
			foreach (MonoBehaviour mb in ticking.ToArray()) if (!mb.started && runs(mb)) { mb.started = true; mb.call(mb.kind.start); }
			foreach (MonoBehaviour mb in ticking.ToArray()) if (mb.started && runs(mb)) mb.call(mb.kind.update);
			resume(Wait.Frame);
			foreach (Invocation i in invokes.ToArray()) {
				if (i.done || Object.dead(i.owner)) { i.done = true; continue; }
				if (Time.time < i.time) continue;
				if (i.rate > 0) i.time += i.rate; else i.done = true;
				i.owner.call(i.method);
			}
			foreach (MonoBehaviour mb in ticking.ToArray()) if (mb.started && runs(mb)) mb.call(mb.kind.lateUpdate);
			resume(Wait.EndOfFrame);
			foreach (var d in doomed.ToArray()) if (d.Value <= Time.time) { doomed.Remove(d); kill(d.Key); }
			if (pendingLevel >= 0) loadLevel(pendingLevel);
			compact();
		}
		static bool runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		public static void loadLevel(int index) {
			pendingLevel = -1;
			foreach (GameObject g in roots()) if (!g.keep) kill(g);
			compact();
			Application.loadedLevel = index;
			if (buildScene != null) build(() => buildScene(index));
		}

		public static void reset() {
			foreach (GameObject g in roots()) kill(g);
			objects.Clear(); comps.Clear(); ticking.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); pendingWake.Clear();
			Physics.pairs.Clear(); Input.reset(); errors?.Clear();
			pendingLevel = -1; building = 0; quitRequested = false; unscaledDeltaTime = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			Application.loadedLevel = 0;
		}

		public static void makePrefab(GameObject go) {
			mark(go);
			objects.RemoveAll(g => g.prefab); comps.RemoveAll(c => c.gameObject.prefab); ticking.RemoveAll(c => c.gameObject.prefab);
		}
		static void mark(GameObject g) { g.prefab = true; foreach (Transform t in g.transform.children) mark(t.gameObject); }

		public static List<GameObject> roots() { return objects.FindAll(g => !g.destroyed && g.transform.parentRef is null); }
		public static void pressKey(KeyCode k) { Input.queued.Add(k); }
		public static void finger(bool down, Vector2 screenPos) { Input.want = down; Input.tapped |= down; Input.pos = screenPos; }

		public static void build(Action make) {
			building++;
			try { make(); }
			finally {
				if (--building == 0) {
					MonoBehaviour[] list = pendingWake.ToArray();
					pendingWake.Clear();
					foreach (MonoBehaviour mb in list) if (!mb.awoken && !mb.destroyed && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy) wake(mb);
				}
			}
		}

		internal static void wake(MonoBehaviour mb) {
			if (building > 0) { pendingWake.Add(mb); return; }
			mb.awoken = true;
			if (mb.kind.ticks) ticking.Add(mb);
			mb.call(mb.kind.awake);
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.call(mb.kind.onEnable);
		}

		// g just became active (on) or inactive in the hierarchy: its behaviours and those of its self-active children.
		internal static void activeChanged(GameObject g, bool on) {
			if (g.prefab) return;
			foreach (Component c in g.components.ToArray()) {
				if (g.activeInHierarchy != on) return;
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (on) { if (!mb.awoken) wake(mb); else if (mb.enabled) mb.call(mb.kind.onEnable); }
				else {
					if (mb.awoken && mb.enabled) mb.call(mb.kind.onDisable);
					foreach (Coroutine r in routines) if (ReferenceEquals(r.owner, mb)) r.done = true;
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.self && g.activeInHierarchy == on) activeChanged(t.gameObject, on);
		}

		// Immediate destruction: OnDisable (if it was active) and OnDestroy, children with their parent.
		internal static void kill(Object o) {
			if (Object.dead(o)) return;
			dirty = true;
			if (o is GameObject g) {
				bool act = g.activeInHierarchy;
				g.transform.parentRef?.children.Remove(g.transform);
				killTree(g, act);
			} else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) { killComp(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}
		static void killTree(GameObject g, bool act) {
			foreach (Component c in g.components.ToArray()) killComp(c, act);
			g.destroyed = true;
			foreach (Transform t in g.transform.children.ToArray()) killTree(t.gameObject, act && t.gameObject.self);
		}
		static void killComp(Component c, bool act) {
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken) { if (act && mb.enabled) mb.call(mb.kind.onDisable); mb.call(mb.kind.onDestroy); }
			c.destroyed = true;
		}
		static void compact() {
			routines.RemoveAll(r => r.done); invokes.RemoveAll(i => i.done);
			if (!dirty) return;
			dirty = false;
			objects.RemoveAll(g => g.destroyed); comps.RemoveAll(c => c.destroyed); ticking.RemoveAll(c => c.destroyed);
		}

		internal static Coroutine startRoutine(MonoBehaviour mb, IEnumerator body, MethodInfo m, object[] args) {
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			if (m != null)
				try { body = (IEnumerator)m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
				catch (Exception e) { fail(e); }
			if (body == null) return null;
			var c = new Coroutine { owner = mb, name = m?.Name, body = body };
			routines.Add(c);
			advance(c);
			return c;
		}

		// Runs a coroutine up to its next yield and files it under what it waits for.
		static void advance(Coroutine c) {
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			c.frame = Time.frameCount; c.phase = phase;
			bool more = false;
			try { more = c.body.MoveNext(); } catch (Exception e) { fail(e); }
			if (c.done) return;
			if (!more) {
				c.done = true;
				if (c.waiters != null) foreach (Coroutine w in c.waiters) advance(w);
				return;
			}
			object y = c.body.Current;
			c.wait = Wait.Frame;
			if (y is WaitForSeconds s) { c.wait = Wait.Seconds; c.until = Time.time + s.seconds; }
			else if (y is WaitForEndOfFrame) c.wait = Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate) c.wait = Wait.Fixed;
			else if (y is Coroutine n && !n.done) { c.wait = Wait.Nested; (n.waiters ?? (n.waiters = new List<Coroutine>())).Add(c); }
		}

		static void resume(Wait kind) {
			phase++;
			foreach (Coroutine c in routines.ToArray()) {
				if (c.done || c.phase == phase) continue;
				bool due = kind == Wait.EndOfFrame ? c.wait == Wait.EndOfFrame
					: c.frame < Time.frameCount && (c.wait == kind || kind == Wait.Frame && c.wait == Wait.Seconds && Time.time >= c.until);
				if (due) advance(c);
			}
		}
	}

	public static partial class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Stored but never read, so deltaTime is not capped by it, unlike Unity, where it caps
		/// Time.deltaTime.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 1 / 3f;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only these two keys exist in this stub; their values match Unity's KeyCode for them.
	/// </summary>
	public enum KeyCode {
		Escape = 27, Space = 32
	}

	public partial struct Touch {
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// One finger that is mouse button 0, "Fire1" and touch 0 at once; keys pressed for one frame. Set through Engine.
	public static partial class Input {
		internal static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static bool want, tapped;
		internal static Vector2 pos;
		static bool held, pressed, released;
		static Touch touch;

		internal static void frame() {
			down = queued; queued = new HashSet<KeyCode>();
			bool now = want || tapped && !held; // a press and lift between two frames still shows one frame down
			tapped = false;
			pressed = now && !held; released = !now && held;
			if (now) touch = new Touch { position = pos, deltaPosition = pressed ? Vector2.zero : pos - touch.position,
				phase = pressed ? TouchPhase.Began : pos != touch.position ? TouchPhase.Moved : TouchPhase.Stationary };
			else if (released) touch = new Touch { position = pos, deltaPosition = pos - touch.position, phase = TouchPhase.Ended };
			touch.deltaTime = Engine.unscaledDeltaTime;
			held = now;
		}
		internal static void reset() { queued.Clear(); down.Clear(); want = tapped = held = pressed = released = false; pos = Vector2.zero; touch = new Touch(); }

		public static Vector3 mousePosition { get { return pos; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only button 0 can ever be held here, whereas Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
		/// <summary>
		/// Any name but "Fire1" gives false here, unlike Unity, which throws an ArgumentException
		/// for a button name not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && pressed; }
		public static bool GetButtonUp(string name) { return name == "Fire1" && released; }
		public static int touchCount { get { return held || released ? 1 : 0; } }
		public static Touch GetTouch(int index) {
			if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			return touch;
		}
	}
}
