// Stand-in for the UnityEngine API (GameObject): components, activation (Awake/OnEnable/OnDisable), Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed partial class GameObject : Object {
		/// <summary>
		/// Keeps each object's components and own active flag, and derives activeInHierarchy by
		/// walking up the parents. It hands activation changes and new MonoBehaviours to Engine,
		/// which decides when Awake, OnEnable and OnDisable run. Find searches Engine's shared
		/// object list in creation order.
		/// </summary>
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, prefab, keep; // activeSelf, asset made by Engine.makePrefab, DontDestroyOnLoad root
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)attach(new Transform());
		}

		internal Component attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (!prefab) Engine.comps.Add(c);
			return c;
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; !(t is null); t = t.parentRef) if (!t.gameObject.self) return false;
				return !destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) {
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Engine.activeChanged(this, !was);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb && !prefab && activeInHierarchy) Engine.wake(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (Component c in components) if (c is T t) r.Add(t); return r.ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var r = new List<Component>(); collect(typeof(T), includeInactive, r);
			return r.ConvertAll(c => (T)(object)c).ToArray();
		}
		void collect(Type type, bool inactive, List<Component> r) {
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) r.Add(c);
			foreach (Transform t in transform.children) t.gameObject.collect(type, inactive, r);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SendMessage(string methodName) {
			bool got = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray()) {
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					MethodInfo m = mb.kind.pick(methodName, null);
					if (m == null) continue;
					got = true;
					mb.call(m, m.GetParameters().Length == 0 ? null : new[] { Kind.zero(m.GetParameters()[0].ParameterType) });
				}
			if (!got) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active live objects only; "a/b" names an object "b" whose parent is "a"; a leading '/' anchors at a root.
		public static GameObject Find(string name) {
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				Transform t = g.transform; int i = parts.Length - 1;
				for (; i >= 0 && !(t is null) && t.name == parts[i]; i--) t = t.parentRef;
				if (i < 0 && (!rooted || t is null)) return g;
			}
			return null;
		}
	}
}
