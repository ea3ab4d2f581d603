// Stand-in for the UnityEngine API (Transform): parent/children hierarchy, local and world pose, paths, enumeration.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable {
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		internal Transform() {}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position {
			get { return parentRef is null ? lp : parentRef.TransformPoint(lp); }
			set { lp = parentRef is null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentRef is null ? lr : parentRef.rotation * lr; }
			set { lr = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation, so a rotated parent with
		/// non-uniform scale gives a different result from Unity's lossyScale, which takes the
		/// rotation into account.
		/// </summary>
		public Vector3 lossyScale { get { return parentRef is null ? ls : Vector3.Scale(parentRef.lossyScale, ls); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentRef; } set { setParent(value); } }
		public Transform root { get { Transform t = this; while (!(t.parentRef is null)) t = t.parentRef; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; !(t is null); t = t.parentRef) if (ReferenceEquals(t, p)) return true; return false; }

		// Keeps the world pose; moving under an inactive (or out of one) parent sends the activation messages.
		void setParent(Transform p) {
			if (ReferenceEquals(p, parentRef)) return;
			if (!(p is null) && p.IsChildOf(this)) { Debug.LogError("Cannot make " + name + " a child of its own descendant"); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			parentRef?.children.Remove(this);
			parentRef = p;
			p?.children.Add(this);
			position = wp; rotation = wr;
			if (!(p is null)) { Vector3 s = p.lossyScale; ws = new Vector3(div(ws.x, s.x), div(ws.y, s.y), div(ws.z, s.z)); }
			ls = ws;
			if (!(p is null) && p.gameObject.prefab && !gameObject.prefab) Engine.makePrefab(gameObject);
			else if (was != gameObject.activeInHierarchy) Engine.activeChanged(gameObject, !was);
		}
		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public Transform Find(string name) { return find(name.Split('/'), 0); }
		public Transform FindChild(string name) { return Find(name); }
		Transform find(string[] parts, int i) {
			if (i == parts.Length) return this;
			foreach (Transform c in children) if (c.name == parts[i]) { Transform r = c.find(parts, i + 1); if (!(r is null)) return r; }
			return null;
		}

		public Vector3 TransformPoint(Vector3 p) { Vector3 v = lp + lr * Vector3.Scale(ls, p); return parentRef is null ? v : parentRef.TransformPoint(v); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (!(parentRef is null)) p = parentRef.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(div(v.x, ls.x), div(v.y, ls.y), div(v.z, ls.z));
		}

		public void Translate(Vector3 v, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? rotation * v : v; }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
