// Stand-in for the UnityEngine API (Collider, SphereCollider, BoxCollider, Rigidbody): once a frame bodies move by their
// velocity and every pair of enabled colliders on active objects that starts to overlap gets OnTriggerEnter on both sides
// (on each collider's object and on the object of the Rigidbody it is attached to, when that is another one).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags] public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public partial class Collider : Component {
		[field: SerializeField] public bool enabled { get; set; } = true;
		// The Rigidbody on this object or the nearest parent: its object gets this collider's trigger messages too.
		public Rigidbody attachedRigidbody {
			get { for (Transform t = transform; !(t is null); t = t.parentRef) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal Bounds box; // this frame's world bounds
		internal float rad = -1, x0; // this frame's world radius (spheres) and left edge
		internal virtual Bounds worldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public partial class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds worldBounds() {
			Vector3 s = transform.lossyScale;
			rad = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(rad * 2, rad * 2, rad * 2));
		}
	}

	public partial class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds worldBounds() {
			var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return b;
		}
	}

	public partial class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.deltaTime : force;
		}
		internal void move(float dt) {
			int f = (int)constraints;
			Vector3 v = velocity, w = angularVelocity;
			for (int i = 0; i < 3; i++) { if ((f & 2 << i) != 0) v[i] = 0; if ((f & 16 << i) != 0) w[i] = 0; }
			velocity = v; angularVelocity = w;
			transform.position += v * dt;
			if (w != Vector3.zero) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public static partial class Physics {
		internal static HashSet<long> pairs = new HashSet<long>();

		internal static void step() {
			var live = new List<Collider>();
			var bodies = new List<Rigidbody>();
			foreach (Component c in Engine.comps)
				if ((c is Collider col && col.enabled || c is Rigidbody) && !c.destroyed && c.gameObject.activeInHierarchy) {
					if (c is Rigidbody rb) bodies.Add(rb); else live.Add((Collider)c);
				}
			foreach (Rigidbody rb in bodies) if (!rb.isKinematic) rb.move(Time.deltaTime);
			foreach (Collider col in live) { col.box = col.worldBounds(); col.x0 = col.box.min.x; }
			live.Sort((a, b) => a.x0.CompareTo(b.x0));
			var now = new HashSet<long>();
			var begun = new List<Collider>();
			for (int i = 0; i < live.Count; i++) {
				Collider a = live[i];
				float right = a.box.max.x;
				for (int j = i + 1; j < live.Count && live[j].box.min.x <= right; j++) {
					Collider b = live[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !touch(a, b)) continue;
					long key = a.GetInstanceID() < b.GetInstanceID() ? (long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID() : (long)b.GetInstanceID() << 32 | (uint)a.GetInstanceID();
					now.Add(key);
					if (!pairs.Contains(key)) { begun.Add(a); begun.Add(b); }
				}
			}
			pairs = now;
			for (int i = 0; i < begun.Count; i += 2) { enter(begun[i], begun[i + 1]); enter(begun[i + 1], begun[i]); }
		}

		static bool touch(Collider a, Collider b) {
			if (!a.box.Intersects(b.box)) return false;
			if (a.rad >= 0 && b.rad >= 0) { float r = a.rad + b.rad; return (a.box.center - b.box.center).sqrMagnitude < r * r; }
			if (a.rad >= 0) return inside(a.box.center, a.rad, b);
			return b.rad < 0 || inside(b.box.center, b.rad, a);
		}
		// A sphere at c of radius r against a box: a BoxCollider in its own frame, so a turned one covers no more than itself.
		static bool inside(Vector3 c, float r, Collider box) {
			if (box is BoxCollider b) {
				Vector3 p = b.transform.InverseTransformPoint(c) - b.center, h = b.size * 0.5f;
				return (b.transform.TransformPoint(b.center + Vector3.Max(-h, Vector3.Min(p, h))) - c).sqrMagnitude < r * r;
			}
			return (Vector3.Max(box.box.min, Vector3.Min(c, box.box.max)) - c).sqrMagnitude < r * r;
		}

		static void enter(Collider self, Collider other) {
			send(self.gameObject, other);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) send(rb.gameObject, other);
		}
		static void send(GameObject g, Collider other) {
			if (g.destroyed || !g.activeInHierarchy) return;
			var arg = new object[] { other };
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.kind.onTriggerEnter != null) mb.call(mb.kind.onTriggerEnter, arg);
		}
	}
}
