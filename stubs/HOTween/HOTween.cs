// Stand-in for the HOTween tween library (Holoville.HOTween): HOTween.To, TweenParms, Tweener, the
// enums and callbacks the scripts use. Tweens set a field or property of their target by reflection,
// advanced once a frame by a hidden MonoBehaviour that HOTween creates and keeps across scenes.
// The scripts name the plug-ins with and without their namespaces, so those are imported globally.
global using Holoville.HOTween.Plugins;
global using Holoville.HOTween.Plugins.Core;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween {
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutExpo, EaseInBack, EaseOutBack, EaseInBounce, EaseInOutBounce }
	public enum LoopType { Restart, Yoyo, YoyoInverse, Incremental }
	public enum PathType { Linear, Curved }
	[Flags] public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
	public enum UpdateType { Update, TimeScaleIndependentUpdate }
	public enum TweenType { To }

	public class TweenEvent {
		public readonly Tweener tween;
		public readonly object[] parms;
		internal TweenEvent(Tweener tween, object[] parms) { this.tween = tween; this.parms = parms; }
	}

	public class TweenParms {
		internal readonly List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay, timeScale = 1;
		internal bool speedBased, paused, autoKill = true;
		internal UpdateType updateType;
		internal Delegate onComplete, onStep, onUpdate;
		internal object[] completeParms;

		public TweenParms Prop(string name, ABSTweenPlugin plugin) { props.Add(new KeyValuePair<string, ABSTweenPlugin>(name, plugin)); return this; }
		// A plain end value gets the plug-in of its type.
		public TweenParms Prop(string name, object endValue, bool isRelative = false) {
			ABSTweenPlugin p = endValue is Vector3 v3 ? new PlugVector3(v3, isRelative) : endValue is Vector2 v2 ? new PlugVector2(v2, isRelative)
				: endValue is Color c ? new PlugColor(c, isRelative) : endValue is IConvertible ? new PlugFloat(Convert.ToSingle(endValue), isRelative)
				: throw new ArgumentException("HOTween: no plug-in for a " + endValue?.GetType().Name + " value of " + name);
			return Prop(name, p);
		}
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Loops(int count, LoopType type = LoopType.Restart) { loops = count < 0 ? -1 : Math.Max(1, count); loopType = type; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms SpeedBased() { speedBased = true; return this; }
		public TweenParms TimeScale(float scale) { timeScale = scale; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
		public TweenParms Pause() { paused = true; return this; }
		public TweenParms AutoKill(bool kill) { autoKill = kill; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; completeParms = null; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms f, params object[] parms) {
			onComplete = f; completeParms = parms != null && parms.Length > 0 ? parms : null; return this;
		}
		public TweenParms OnStepComplete(TweenDelegate.TweenCallback f) { onStep = f; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = f; return this; }
	}

	public class Tweener {
		// A field or property of the target, found on its class or a base class.
		sealed class Member {
			FieldInfo f; PropertyInfo p; readonly object obj; readonly Type type;
			internal Member(object obj, string name) {
				this.obj = obj;
				const BindingFlags B = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = obj.GetType(); t != null && f == null && p == null; t = t.BaseType) {
					p = t.GetProperty(name, B);
					if (p == null) f = t.GetField(name, B);
				}
				if (f == null && p == null) throw new ArgumentException("HOTween: " + obj.GetType().Name + " has no field or property " + name);
				type = f != null ? f.FieldType : p.PropertyType;
			}
			internal object Get() { return f != null ? f.GetValue(obj) : p.GetValue(obj); }
			internal void Set(object v) {
				if (type.IsPrimitive && v.GetType() != type) v = Convert.ChangeType(v, type);
				if (f != null) f.SetValue(obj, v); else p.SetValue(obj, v);
			}
		}

		public float timeScale;
		bool isPaused, isComplete;
		public bool destroyed { get; private set; }
		internal readonly object target;
		TweenParms parms;
		Member[] members;
		float duration, length, elapsed, delayLeft;
		int steps, version;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms) { this.target = target; Set(duration, parms); }

		void Set(float duration, TweenParms parms) {
			if (target == null) throw new ArgumentNullException("target", "HOTween: tween target is null");
			var m = new Member[parms.props.Count];
			for (int i = 0; i < m.Length; i++) m[i] = new Member(target, parms.props[i].Key);
			this.parms = parms; members = m; this.duration = duration;
			timeScale = parms.timeScale; isPaused = parms.paused;
			isComplete = destroyed = started = false;
			elapsed = 0; steps = 0; delayLeft = parms.delay; version++;
		}

		public void Pause() { isPaused = true; }
		public void Play() { isPaused = false; }
		public void Kill() { destroyed = true; version++; HOTween.tweens.Remove(this); }
		// Rewinds to the start values and plays again from the beginning (delay included).
		public void Restart() {
			if (destroyed) return;
			elapsed = 0; steps = 0; delayLeft = parms.delay; isComplete = isPaused = false; version++;
			if (started) Apply(0, 0);
		}
		// Reuses this tweener with new settings on the same target; start values are taken anew.
		public void ResetAndChangeParms(TweenType tweenType, float newDuration, TweenParms newParms) {
			Set(newDuration, newParms);
			HOTween.Register(this);
		}

		internal void Tick() {
			if (destroyed) return;
			if (target is UnityEngine.Object o && o == null) { Kill(); return; }
			if (isPaused || isComplete) return;
			Step(parms.updateType == UpdateType.TimeScaleIndependentUpdate ? Engine.unscaledDeltaTime : Time.deltaTime);
		}

		void Step(float dt) {
			dt *= timeScale;
			if (delayLeft > 0) {
				delayLeft -= dt;
				if (delayLeft > 0) return;
				dt = -delayLeft; delayLeft = 0;
			}
			int v = version;
			if (!started) {
				started = true;
				float dist = 0;
				for (int i = 0; i < members.Length; i++) {
					ABSTweenPlugin p = parms.props[i].Value;
					p.Startup(target, members[i].Get());
					dist = Math.Max(dist, p.Distance);
				}
				length = parms.speedBased ? (duration > 0 ? dist / duration : 0) : duration;
			}
			elapsed += dt;
			int loops = parms.loops, k;
			bool done = loops > 0 && (length <= 0 || elapsed >= loops * length);
			if (done) k = loops - 1;
			else if (length <= 0) { Apply(0, 1); return; }	// endless loops of no length: hold the end
			else k = (int)(elapsed / length);
			Apply(k, done ? 1 : elapsed / length - k);
			if (!Fire(parms.onUpdate, null, v)) return;
			for (int n = done ? loops : k; steps < n; ) {
				steps++;
				if (!Fire(parms.onStep, null, v)) return;
			}
			if (!done) return;
			isComplete = true;
			try { Fire(parms.onComplete, parms.completeParms, v); }
			finally { if (parms.autoKill && v == version) Kill(); }
		}

		// Sets every property for loop k at fraction f of that loop.
		void Apply(int k, float f) {
			LoopType lt = parms.loopType;
			bool back = (lt == LoopType.Yoyo || lt == LoopType.YoyoInverse) && (k & 1) == 1;
			int inc = lt == LoopType.Incremental ? k : 0;
			for (int i = 0; i < members.Length; i++) {
				ABSTweenPlugin p = parms.props[i].Value;
				EaseType e = p.ease ?? parms.ease;
				float t = !back ? EaseEquations.Ease(e, f) : lt == LoopType.Yoyo ? EaseEquations.Ease(e, 1 - f) : 1 - EaseEquations.Ease(e, f);
				members[i].Set(p.Value(members[i].Get(), t, inc));
				p.Applied(t, back);
			}
		}

		// Runs a callback; false when it killed, restarted or reset this tweener.
		bool Fire(Delegate d, object[] args, int v) {
			if (d is TweenDelegate.TweenCallback c) c();
			else if (d is TweenDelegate.TweenCallbackWParms w) w(new TweenEvent(this, args));
			return v == version;
		}
	}

	public static class HOTween {
		public static bool showPathGizmos;
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;

		public static Tweener To(object target, float duration, TweenParms parms) {
			var t = new Tweener(target, duration, parms);
			Register(t);
			return t;
		}

		internal static void Register(Tweener t) {
			if (runner == null) {
				// First use, or the engine dropped the runner (and with it the world its tweens ran in).
				foreach (Tweener old in tweens.ToArray()) if (old != t) old.Kill();
				var go = new GameObject("HOTween");
				runner = go.AddComponent<HOTweenRunner>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			if (!tweens.Contains(t)) tweens.Add(t);
		}
	}
}

namespace Holoville.HOTween.Core {
	public static class TweenDelegate {
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	// The hidden updater: advances every tween once a frame; the first exception from a callback is
	// thrown again once all tweens have moved.
	internal sealed class HOTweenRunner : MonoBehaviour {
		void Update() {
			ExceptionDispatchInfo first = null;
			foreach (Tweener t in HOTween.tweens.ToArray())
				try { t.Tick(); } catch (Exception e) { first = first ?? ExceptionDispatchInfo.Capture(e); }
			first?.Throw();
		}
	}
}
