// Stand-in for the UnityEngine API (Component, Behaviour, MonoBehaviour, coroutines and yield instructions):
// messages found by reflection, coroutines and Invoke run by the Engine loop (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public partial class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		internal override string getName() { return gameObject.name; }
		internal override void setName(string v) { gameObject.name = v; }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public partial class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && !destroyed && gameObject.activeInHierarchy) mb.call(value ? mb.kind.onEnable : mb.kind.onDisable);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		Kind _kind;
		internal Kind kind { get { return _kind ?? (_kind = Kind.of(GetType())); } }

		// Runs a message; an IEnumerator result becomes a coroutine; exceptions are reported and swallowed.
		internal void call(MethodInfo m, object[] args = null) {
			if (m == null) return;
			// Any message that returns an IEnumerator runs as a coroutine in this stub, Update
			// included, while Unity reports an error when Update is written as a coroutine.
			try { if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) StartCoroutine(e); }
			catch (Exception ex) { Engine.fail(ex); }
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startRoutine(this, routine, null, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = kind.pick(methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.startRoutine(this, null, m, m.GetParameters().Length == 0 ? null : new[] { value ?? Kind.zero(m.GetParameters()[0].ParameterType) });
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.routines) if (ReferenceEquals(c.owner, this) && c.name == methodName) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		/// <summary>
		/// This stub accepts any repeat rate, 0 included, which is what Invoke passes to it, while
		/// Unity's InvokeRepeating rejects a rate at or near zero.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			MethodInfo m = kind.find(methodName, 0);
			if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else Engine.invokes.Add(new Invocation { owner = this, name = methodName, method = m, time = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { foreach (Invocation i in Engine.invokes) if (ReferenceEquals(i.owner, this) && i.name == methodName) i.done = true; }
		public static void print(object message) { Debug.Log(message); }
	}

	sealed class Invocation { internal MonoBehaviour owner; internal string name; internal MethodInfo method; internal float time, rate; internal bool done; }

	// The message methods of one MonoBehaviour type (non-public and inherited ones too), looked up once.
	sealed class Kind {
		static readonly Dictionary<Type, Kind> all = new Dictionary<Type, Kind>();
		readonly Type type;
		readonly Dictionary<string, MethodInfo[]> named = new Dictionary<string, MethodInfo[]>();
		internal readonly MethodInfo awake, onEnable, onDisable, start, update, lateUpdate, fixedUpdate, onTriggerEnter, onDestroy;
		internal readonly bool ticks;

		internal static Kind of(Type t) { if (!all.TryGetValue(t, out Kind k)) all[t] = k = new Kind(t); return k; }
		Kind(Type t) {
			type = t;
			awake = find("Awake", 0); onEnable = find("OnEnable", 0); onDisable = find("OnDisable", 0); onDestroy = find("OnDestroy", 0);
			start = find("Start", 0); update = find("Update", 0); lateUpdate = find("LateUpdate", 0); fixedUpdate = find("FixedUpdate", 0);
			onTriggerEnter = find("OnTriggerEnter", 1);
			ticks = start != null || update != null || lateUpdate != null || fixedUpdate != null;
		}
		MethodInfo[] methods(string name) {
			if (named.TryGetValue(name, out MethodInfo[] r)) return r;
			var l = new List<MethodInfo>();
			for (Type b = type; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) l.Add(m);
			return named[name] = l.ToArray();
		}
		internal MethodInfo find(string name, int argc) {
			foreach (MethodInfo m in methods(name)) if (m.GetParameters().Length == argc) return m;
			return null;
		}
		// With a value: a one-parameter overload that takes it, else one without; without: one without, else one with.
		internal MethodInfo pick(string name, object value) {
			MethodInfo none = find(name, 0);
			foreach (MethodInfo m in methods(name))
				if (m.GetParameters().Length == 1 && (value == null ? none == null : m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) return m;
			return none;
		}
		internal static object zero(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
	}

	public partial class YieldInstruction {}
	public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed partial class WaitForEndOfFrame : YieldInstruction {}
	public sealed partial class WaitForFixedUpdate : YieldInstruction {}
	public sealed partial class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator body;
		internal bool done;
		internal Engine.Wait wait;
		internal float until;
		internal int frame, phase;
		internal List<Coroutine> waiters;
		internal Coroutine() {}
	}
}
