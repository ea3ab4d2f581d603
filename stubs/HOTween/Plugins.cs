// Stand-in for the HOTween tween library (Holoville.HOTween plug-ins): each plug-in takes the start
// value when its tween starts and gives the value at an eased fraction t (plus whole laps for
// incremental loops); the path plug-in moves along linear or Catmull-Rom curved paths at an even
// speed and can orient its transform along the path or towards a point.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core {
	public abstract class ABSTweenPlugin {
		internal readonly bool rel;
		internal readonly EaseType? ease;	// overrides the tween's ease when set
		internal ABSTweenPlugin(bool isRelative, EaseType? easeType = null) { rel = isRelative; ease = easeType; }
		internal abstract void Startup(object target, object start);
		// The change from start to end, for speed-based durations.
		internal abstract float Distance { get; }
		internal abstract object Value(object current, float t, int laps);
		internal virtual void Applied(float t, bool back) {}
	}

	public class PlugFloat : ABSTweenPlugin {
		readonly float end; float s, c;
		public PlugFloat(float endValue, bool isRelative = false) : base(isRelative) { end = endValue; }
		internal PlugFloat(float endValue, EaseType? easeType, bool isRelative) : base(isRelative, easeType) { end = endValue; }
		internal override void Startup(object target, object start) { s = Convert.ToSingle(start); c = rel ? end : end - s; }
		internal override float Distance => Math.Abs(c);
		internal override object Value(object current, float t, int laps) { return s + c * (t + laps); }
	}

	// Like PlugFloat, rounded to whole numbers.
	public class PlugInt : PlugFloat {
		public PlugInt(float endValue, bool isRelative = false) : base(endValue, null, isRelative) {}
		public PlugInt(float endValue, EaseType easeType, bool isRelative = false) : base(endValue, easeType, isRelative) {}
		internal override object Value(object current, float t, int laps) { return (float)Math.Round((float)base.Value(current, t, laps)); }
	}

	public class PlugVector2 : ABSTweenPlugin {
		readonly Vector2 end; Vector2 s, c;
		public PlugVector2(Vector2 endValue, bool isRelative = false) : base(isRelative) { end = endValue; }
		internal override void Startup(object target, object start) { s = (Vector2)start; c = rel ? end : new Vector2(end.x - s.x, end.y - s.y); }
		internal override float Distance => (float)Math.Sqrt(c.x * c.x + c.y * c.y);
		internal override object Value(object current, float t, int laps) { float k = t + laps; return new Vector2(s.x + c.x * k, s.y + c.y * k); }
	}

	public class PlugVector3 : ABSTweenPlugin {
		readonly Vector3 end; Vector3 s, c;
		public PlugVector3(Vector3 endValue, bool isRelative = false) : base(isRelative) { end = endValue; }
		public PlugVector3(Vector3 endValue, EaseType easeType, bool isRelative = false) : base(isRelative, easeType) { end = endValue; }
		internal override void Startup(object target, object start) { s = (Vector3)start; c = rel ? end : end - s; }
		internal override float Distance => c.magnitude;
		internal override object Value(object current, float t, int laps) { return s + c * (t + laps); }
	}

	public class PlugColor : ABSTweenPlugin {
		readonly Color end; Color s; float[] c;
		public PlugColor(Color endValue, bool isRelative = false) : base(isRelative) { end = endValue; }
		internal override void Startup(object target, object start) {
			s = (Color)start;
			c = rel ? new[] { end.r, end.g, end.b, end.a } : new[] { end.r - s.r, end.g - s.g, end.b - s.b, end.a - s.a };
		}
		internal override float Distance => (float)Math.Sqrt(c[0] * c[0] + c[1] * c[1] + c[2] * c[2] + c[3] * c[3]);
		internal override object Value(object current, float t, int laps) {
			float k = t + laps;
			return new Color(s.r + c[0] * k, s.g + c[1] * k, s.b + c[2] * k, s.a + c[3] * k);
		}
	}

	// Tweens a rotation by its Euler angles: a relative end adds to them, an absolute one is
	// reached by the shorter way round on each axis.
	public class PlugQuaternion : ABSTweenPlugin {
		readonly Vector3 end; Vector3 s, c;
		public PlugQuaternion(Vector3 endEulerAngles, bool isRelative = false) : base(isRelative) { end = endEulerAngles; }
		internal override void Startup(object target, object start) {
			s = ((Quaternion)start).eulerAngles;
			c = rel ? end : new Vector3(Turn(s.x, end.x), Turn(s.y, end.y), Turn(s.z, end.z));
		}
		static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }
		internal override float Distance => c.magnitude;
		internal override object Value(object current, float t, int laps) { return Quaternion.Euler(s + c * (t + laps)); }
	}
}

namespace Holoville.HOTween.Plugins {
	// One axis of a Vector3; the other two keep whatever value they have.
	public abstract class PlugVector3Axis : ABSTweenPlugin {
		readonly int axis; readonly float end; float s, c;
		internal PlugVector3Axis(int axis, float endValue, bool isRelative) : base(isRelative) { this.axis = axis; end = endValue; }
		internal override void Startup(object target, object start) {
			Vector3 v = (Vector3)start;
			s = axis == 0 ? v.x : axis == 1 ? v.y : v.z;
			c = rel ? end : end - s;
		}
		internal override float Distance => Math.Abs(c);
		internal override object Value(object current, float t, int laps) {
			Vector3 v = (Vector3)current;
			float x = s + c * (t + laps);
			if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x;
			return v;
		}
	}
	public class PlugVector3X : PlugVector3Axis { public PlugVector3X(float endValue, bool isRelative = false) : base(0, endValue, isRelative) {} }
	public class PlugVector3Y : PlugVector3Axis { public PlugVector3Y(float endValue, bool isRelative = false) : base(1, endValue, isRelative) {} }
	public class PlugVector3Z : PlugVector3Axis { public PlugVector3Z(float endValue, bool isRelative = false) : base(2, endValue, isRelative) {} }

	// Moves through the given points (relative ones are offsets from the start value), at an even
	// speed along the whole path.
	public class PlugVector3Path : ABSTweenPlugin {
		const int Samples = 16;	// straight pieces per curved segment
		readonly Vector3[] points; readonly PathType type;
		bool orient; Transform lookTrans; Vector3? lookPos; Axis locked;
		Transform trans; Vector3[] poly; float[] dist;

		public PlugVector3Path(Vector3[] path, PathType pathType = PathType.Curved) : this(path, false, pathType) {}
		public PlugVector3Path(Vector3[] path, bool isRelative, PathType pathType = PathType.Curved) : base(isRelative) {
			points = (Vector3[])path.Clone(); type = pathType;
		}
		public PlugVector3Path OrientToPath(bool orientToPath = true) { orient = orientToPath; lookTrans = null; lookPos = null; return this; }
		public PlugVector3Path LookAt(Transform target) { lookTrans = target; lookPos = null; orient = false; return this; }
		public PlugVector3Path LookAt(Vector3 position) { lookPos = position; lookTrans = null; orient = false; return this; }
		// The locked axes of the position keep the target's own value.
		public PlugVector3Path LockPosition(Axis lockAxis) { locked = lockAxis; return this; }

		internal override void Startup(object target, object start) {
			trans = target as Transform ?? (target as Component)?.transform;
			Vector3 off = rel ? (Vector3)start : Vector3.zero;
			int n = points.Length;
			var p = new Vector3[n];
			for (int i = 0; i < n; i++) p[i] = points[i] + off;
			var l = new List<Vector3>();
			if (n == 0) l.Add((Vector3)start);
			else if (type == PathType.Linear || n < 3) l.AddRange(p);
			else {
				for (int i = 0; i < n - 1; i++)
					for (int k = 0; k < Samples; k++)
						l.Add(CatmullRom(p[Math.Max(i - 1, 0)], p[i], p[i + 1], p[Math.Min(i + 2, n - 1)], k / (float)Samples));
				l.Add(p[n - 1]);
			}
			poly = l.ToArray();
			dist = new float[poly.Length];
			for (int i = 1; i < poly.Length; i++) dist[i] = dist[i - 1] + (poly[i] - poly[i - 1]).magnitude;
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
			float t2 = t * t, t3 = t2 * t;
			return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * t2 + (p1 * 3 - p0 - p2 * 3 + p3) * t3) * 0.5f;
		}

		// The point at fraction t of the path's length.
		Vector3 PointAt(float t) {
			int last = poly.Length - 1;
			float d = Math.Clamp(t, 0, 1) * dist[last];
			int i = Array.BinarySearch(dist, d);
			if (i < 0) i = ~i - 1;
			if (i >= last) return poly[last];
			float seg = dist[i + 1] - dist[i];
			return seg > 0 ? poly[i] + (poly[i + 1] - poly[i]) * ((d - dist[i]) / seg) : poly[i];
		}

		Vector3 Lock(Vector3 p, Vector3 keep) {
			if ((locked & Axis.X) != 0) p.x = keep.x;
			if ((locked & Axis.Y) != 0) p.y = keep.y;
			if ((locked & Axis.Z) != 0) p.z = keep.z;
			return p;
		}

		internal override float Distance => dist[dist.Length - 1];
		internal override object Value(object current, float t, int laps) {
			return Lock(PointAt(t) + (poly[poly.Length - 1] - poly[0]) * laps, (Vector3)current);
		}

		internal override void Applied(float t, bool back) {
			if (trans == null) return;
			if (lookTrans != null) trans.LookAt(lookTrans.position);
			else if (lookPos.HasValue) trans.LookAt(lookPos.Value);
			else if (orient) {
				Vector3 d = Lock(PointAt(t + 0.001f) - PointAt(t - 0.001f), Vector3.zero);
				if (d.sqrMagnitude > 1e-10f) trans.LookAt(trans.position + (back ? -d : d));
			}
		}
	}
}
