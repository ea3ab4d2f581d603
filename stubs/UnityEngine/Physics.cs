// Stand-in for the UnityEngine API (Collider, SphereCollider, BoxCollider, Rigidbody): once a frame bodies move by their
// velocity and every pair of enabled colliders on active objects that starts to overlap gets OnTriggerEnter on both sides.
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
		public bool isTrigger;
		public Bounds bounds { get { return worldBounds(); } }
		internal Bounds box; // this frame's world bounds
		internal virtual Bounds worldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual float radius2() { return -1; } // squared world radius for spheres
	}

	public partial class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal float worldRadius() { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		internal override Bounds worldBounds() { float r = worldRadius() * 2; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); }
		internal override float radius2() { float r = worldRadius(); return r * r; }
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
		public float mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) {
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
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
			foreach (Component c in Engine.comps.ToArray()) {
				if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
				if (c is Rigidbody rb && !rb.isKinematic) rb.move(Time.deltaTime);
			}
			foreach (Component c in Engine.comps)
				if (c is Collider col && col.enabled && !c.destroyed && c.gameObject.activeInHierarchy) { col.box = col.worldBounds(); live.Add(col); }
			live.Sort((a, b) => a.box.min.x.CompareTo(b.box.min.x));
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
			float ra = a.radius2(), rb = b.radius2();
			if (ra >= 0 && rb >= 0) { float r = Mathf.Sqrt(ra) + Mathf.Sqrt(rb); return (a.box.center - b.box.center).sqrMagnitude < r * r; }
			if (ra >= 0) return inside(a.box.center, ra, b.box);
			if (rb >= 0) return inside(b.box.center, rb, a.box);
			return true;
		}
		static bool inside(Vector3 c, float r2, Bounds box) { Vector3 lo = box.min, hi = box.max; return (Vector3.Max(lo, Vector3.Min(c, hi)) - c).sqrMagnitude < r2; }

		static void enter(Collider self, Collider other) {
			GameObject g = self.gameObject;
			if (g.destroyed || !g.activeInHierarchy) return;
			var arg = new object[] { other };
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.kind.onTriggerEnter != null) mb.call(mb.kind.onTriggerEnter, arg);
		}
	}
}
