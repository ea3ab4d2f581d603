// Builds scene objects and prefabs as the engine's scene files would, from the classes' own fields:
// each serialized reference field left empty gets a blank placeholder of its declared type (a child
// named after the field, or a prefab asset for what the code instantiates), arrays a few, paths a few
// points on screen, and the numbers a prefab would hold one plain constant each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Builder {
	public const int arrayLength = 4;

	// One constant per kind of number, the same for every object.
	static readonly Dictionary<string, float> numbers = new Dictionary<string, float> {
		{ "speed", 200 }, { "distance", 900 }, { "damage", 1 }, { "startHealth", 30 }, { "bossHealth", 30 }, { "radius", 100 },
	};

	// Placeholders of these kinds are instantiated by the code, so they are prefab assets.
	static readonly Type[] prefabKinds = { typeof(Projectile), typeof(Coin), typeof(Explosion), typeof(Instruction), typeof(Dooda),
		typeof(Boss), typeof(GameSettings), typeof(GPG), typeof(IAB) };

	public static GameObject obj(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T add<T>(string name, Transform parent) where T : Component {
		return (T)place(typeof(T), name, parent);
	}

	public static tk2dTextMesh text(string name, Transform parent, string value = "") {
		tk2dTextMesh t = add<tk2dTextMesh>(name, parent);
		t.text = value;
		return t;
	}

	public static tk2dButton button(string name, Transform parent, GameObject target) {
		tk2dButton b = obj(name, parent, typeof(tk2dSprite), typeof(tk2dButton)).GetComponent<tk2dButton>();
		b.targetObject = target;
		b.messageName = "onClick" + name;
		return b;
	}

	// One button per onClick handler of the target's class, each inside the screen that shows it.
	public static void buttons(MonoBehaviour target, Func<string, Transform> screenOf) {
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			if (m.Name.StartsWith("onClick") && m.GetParameters().Length == 0) {
				string name = m.Name.Substring(7);
				button(name, screenOf(name), target.gameObject);
			}
	}

	static bool isPrefab(Type t) {
		foreach (Type k in prefabKinds) if (k.IsAssignableFrom(t)) return true;
		return false;
	}

	// The blank look an object of this kind needs, then a collider where it meets others.
	static void looks(GameObject go, Type t) {
		if (typeof(Component).IsAssignableFrom(t) && t.Namespace != "UnityEngine" && !t.Name.StartsWith("tk2d") && go.GetComponent<tk2dBaseSprite>() == null) {
			if (t == typeof(Explosion)) go.AddComponent<tk2dAnimatedSprite>();
			else if (t == typeof(Instruction) || t == typeof(ColorChangerHeader)) go.AddComponent<tk2dTextMesh>();
			else go.AddComponent<tk2dSprite>();
		}
		if (t.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null || typeof(Projectile).IsAssignableFrom(t) || typeof(Coin).IsAssignableFrom(t))
			go.AddComponent<SphereCollider>().radius = 16;
	}

	// A live child holding a component of type t (a Transform or GameObject: the child itself).
	public static object place(Type t, string name, Transform parent) {
		if (t == typeof(GameObject)) return obj(name, parent);
		if (t == typeof(Transform)) return obj(name, parent).transform;
		GameObject go = obj(name, parent);
		looks(go, t);
		Component c = go.GetComponent(t) ?? go.AddComponent(t);
		fill(c);
		return c;
	}

	// A prefab asset: never awoken or updated itself; the code instantiates live copies.
	public static Component prefab(Type t, string name, int layer = 0) {
		if (t.IsAbstract || t == typeof(Projectile)) t = typeof(ProjectileForward);
		GameObject go = new GameObject(name);
		go.layer = layer;
		looks(go, t);
		Component c = go.AddComponent(t);
		fill(c);
		Engine.makePrefab(go);
		return c;
	}

	static object placeholder(Type t, string name, Transform owner) {
		return isPrefab(t) ? prefab(t, name) : place(t, name, owner);
	}

	static IEnumerable<FieldInfo> serialized(Type t) {
		for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
	}

	static bool unset(object v) {
		if (v == null || (v is UnityEngine.Object o && !o)) return true;
		if (v is Array a) { foreach (object e in a) if (!unset(e)) return false; return true; }
		return false;
	}

	// Fills every empty serialized field of c by the placeholder rule.
	public static void fill(Component c) {
		if (depth > 4) return;
		depth++;
		try { fillFields(c); } finally { depth--; }
	}
	static int depth;

	static void fillFields(Component c) {
		Transform owner = c.transform;
		foreach (FieldInfo f in serialized(c.GetType())) {
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t == typeof(Vector3[]) && (v == null || ((Vector3[])v).Length == 0)) f.SetValue(c, path());
			else if ((typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) && unset(v)) f.SetValue(c, placeholder(t, f.Name, owner));
			else if (t.IsArray && (typeof(Component).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(GameObject)) && unset(v)) {
				Array a = (Array)v;
				if (a == null || a.Length == 0) a = Array.CreateInstance(t.GetElementType(), arrayLength);
				for (int i = 0; i < a.Length; i++) a.SetValue(placeholder(t.GetElementType(), f.Name + (i + 1), owner), i);
				f.SetValue(c, a);
			}
			else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			else if (numbers.ContainsKey(f.Name) && t == typeof(float) && (float)v == 0) f.SetValue(c, numbers[f.Name]);
		}
	}

	// A few points across the upper screen.
	public static Vector3[] path() {
		return new[] { new Vector3(120, 620, 0), new Vector3(360, 620, 0), new Vector3(360, 500, 0), new Vector3(120, 500, 0) };
	}
}
