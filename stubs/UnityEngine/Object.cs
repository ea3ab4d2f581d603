// Stand-in for the UnityEngine API (Object): names, null-equality of destroyed objects, Instantiate (a hierarchy clone
// the way Unity serialization copies it), Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public partial class Object {
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string _name = "";
		public string name { get { return getName(); } set { setName(value); } }
		internal virtual string getName() { return _name; }
		internal virtual void setName(string v) { _name = v; }
		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		internal static bool dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool da = dead(a), db = dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !dead(o); }

		public static Object Instantiate(Object original) { return Cloner.instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.instantiate(original, position, rotation); }
		/// <summary>
		/// A shallow member-wise copy, so arrays, lists and other referenced objects stay shared
		/// with the original, whereas Unity's Instantiate of a non-GameObject asset copies its
		/// serialized data.
		/// </summary>
		internal Object copyAsset() { Object o = (Object)MemberwiseClone(); o.id = ++lastId; o._name = _name + "(Clone)"; return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!dead(obj)) Engine.doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.kill(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the whole root even when given a child, while Unity only accepts root objects
			// or their components and otherwise logs a warning without keeping anything.
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type) {
			var r = new List<Object>();
			if (type == typeof(GameObject)) { foreach (GameObject g in Engine.objects) if (!g.destroyed && g.activeInHierarchy) r.Add(g); }
			else foreach (Component c in Engine.comps) if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) r.Add(c);
			return r.ToArray();
		}
	}

	// Copies a GameObject hierarchy: fresh components (constructors run), then the serialized fields copied over.
	static class Cloner {
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> kinds = new Dictionary<Type, bool>();

		internal static Object instantiate(Object original, Vector3? pos, Quaternion? rot) {
			if (Object.dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) return original.copyAsset();
			var map = new Dictionary<Object, Object>();
			GameObject root = copyTree(go, null, map);
			foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) copyFields(c, pair.Value, map, 0);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = pos ?? go.transform.position;
			root.transform.localRotation = rot ?? go.transform.rotation;
			if (root.activeInHierarchy) Engine.activeChanged(root, true);
			return map[original];
		}

		static GameObject copyTree(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(o.name) { layer = o.layer, self = o.self };
			Transform t = g.transform, ot = o.transform;
			map[o] = g; map[ot] = t;
			t.localPosition = ot.localPosition; t.localRotation = ot.localRotation; t.localScale = ot.localScale;
			if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
			foreach (Component c in o.components) if (!(c is Transform)) map[c] = g.attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in ot.children) copyTree(child.gameObject, t, map);
			return g;
		}

		static FieldInfo[] serialized(Type type) {
			if (fields.TryGetValue(type, out FieldInfo[] r)) return r;
			var l = new List<FieldInfo>();
			for (Type b = type; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(All))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && serializable(f.FieldType)) l.Add(f);
			return fields[type] = l.ToArray();
		}

		static bool serializable(Type t) {
			if (kinds.TryGetValue(t, out bool r)) return r;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) r = true;
			else if (t.IsValueType) r = t.Namespace == "UnityEngine";
			else if (t.IsArray) r = t.GetArrayRank() == 1 && !isList(t.GetElementType()) && serializable(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = !isList(t.GetGenericArguments()[0]) && serializable(t.GetGenericArguments()[0]);
			else r = t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
			return kinds[t] = r;
		}
		static bool isList(Type t) { return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static void copyFields(object from, object to, Dictionary<Object, Object> map, int depth) {
			foreach (FieldInfo f in serialized(from.GetType())) f.SetValue(to, convert(f.GetValue(from), map, depth));
		}

		static object convert(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(convert(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(convert(e, map, depth));
				return n;
			}
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return v;
			if (depth >= 7) return null;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			copyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
