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

	// And for bosses and their projectiles: "Class.field" where a class measures it otherwise (a speed in
	// seconds, a distance that points the other way), else by field name. Distances point down, at the player.
	static readonly Dictionary<string, float> fight = new Dictionary<string, float> {
		{ "speed", 200 }, { "distance", -900 }, { "startDuration", 2 }, { "rotateSpeed", 1 }, { "segments", 3 }, { "amount", 3 },
		{ "amountSegments", 3 }, { "amountProjectiles", 3 }, { "depth", 3 }, { "sides", 4 }, { "difuseHits", 3 },
		{ "fireRate", 0.5f }, { "timeBetweenSpawns", 0.5f }, { "waitTime", 0.5f }, { "updateTime", 0.5f }, { "delay", 0.5f }, { "delayExplode", 0.5f }, { "rotateDelay", 0.5f },
		{ "duration", 1 }, { "expandTime", 1 }, { "scaleSpeed", 1 }, { "stayDuration", 1 }, { "stayTime", 1 }, { "homingTime", 1 }, { "fadeInDuration", 1 },
		{ "upTime", 1 }, { "time", 1 }, { "scaleDuration", 1 }, { "endSpeed", 1 }, { "bounceTime", 1 }, { "timeBeforeExplosion", 1 },
		{ "width", 50 }, { "maxWidth", 100 }, { "expandSize", 3 }, { "length", 50 }, { "sizeCircleDestination", 30 }, { "segmentLength", 30 },
		{ "maxScale", 2 }, { "startScale", 1 }, { "scaleStart", 1 }, { "scaleX", 1 }, { "angle", 30 }, { "rotateAngle", 30 }, { "randomness", 30 }, { "randomRotation", 30 },
		{ "middlePointX", 50 }, { "middlePointY", 50 }, { "maxRandomX", 50 }, { "maxRandomY", 50 }, { "distanceExplode", 100 }, { "speedExplode", 200 },
		{ "homingRotationSpeed", 90 }, { "lerpSpeed", 4 }, { "up_y", 50 }, { "down_y", -50 },
		{ "ProjectileFeather.speed", 1.5f }, { "ProjectileCollapse.speed", 1.5f }, { "ProjectilePulse.speed", 1.5f },
		{ "ProjectileScale.speed", 1.5f }, { "ProjectileScaleLoop.speed", 1.5f }, { "ProjectileScaleRotate.speed", 1.5f }, { "ProjectileSatScale.speed", 1.5f },
		{ "ProjectileWeb.speed", 1.5f }, { "ProjectilePlayerForward.distance", 900 }, { "ProjectileSpawner.distance", 900 }, { "ProjectileScaleRotate.distance", 900 },
	};
	// Number lists by field name (x positions, angles, indexes, a min and a max), a point on screen for a
	// boss's Vector3 and a screen fraction for a projectile's Vector2.
	static readonly Dictionary<string, float[]> lists = new Dictionary<string, float[]> {
		{ "moveSegments", new float[] { 80, 180, 300, 400 } }, { "pulseMaxAngle", new float[] { 30, 30, 30, 30 } }, { "lastStarIndex", new float[] { 0, 1, 2 } },
		{ "randomPositionX", new float[] { 40, 440 } }, { "randomPositionY", new float[] { 300, 700 } },
	};
	static readonly Vector3 point = new Vector3(240, 700, 0);
	static readonly Vector2 fraction = new Vector2(0.5f, 0.3f);
	const float spacing = 40;

	// Placeholders of these kinds are instantiated by the code, so they are prefab assets.
	static readonly Type[] prefabKinds = { typeof(Projectile), typeof(Coin), typeof(Explosion), typeof(Instruction), typeof(Dooda),
		typeof(Boss), typeof(GameSettings), typeof(GPG), typeof(IAB), typeof(BossDragonfireBaby) };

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
			else if (t == typeof(ProjectileSatScale)) go.AddComponent<tk2dTiledSprite>();
			else go.AddComponent<tk2dSprite>();
		}
		if (t.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null || typeof(Projectile).IsAssignableFrom(t) || typeof(Coin).IsAssignableFrom(t)) {
			if (go.GetComponent<tk2dTiledSprite>() != null) go.AddComponent<BoxCollider>();
			else go.AddComponent<SphereCollider>().radius = 16;
		}
	}

	// A live child holding a component of type t (a Transform or GameObject: the child itself).
	public static object place(Type t, string name, Transform parent) {
		if (t == typeof(GameObject)) return obj(name, parent);
		if (t == typeof(Transform)) return obj(name, parent).transform;
		GameObject go = obj(name, parent);
		looks(go, t);
		Component c = go.GetComponent(t) ?? go.AddComponent(t);
		fill(c);
		BossPrefabs.addChildren(c, t.Name);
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
		BossPrefabs.addChildren(c, t.Name);
		if (c is Boss) BossPrefabs.finish((Boss)c);
		BossPrefabs.aim(c);
		Engine.makePrefab(go);
		return c;
	}

	// A placeholder for a field of type t, holding a component of class kind (t itself when null), with
	// the children its field key calls for.
	static object placeholder(Type t, Type kind, string name, Transform owner, string key) {
		kind = kind ?? t;
		object o = isPrefab(kind) ? prefab(kind, name) : place(kind, name, owner);
		Component c = o as Component;
		if (c == null) return o;
		BossPrefabs.addChildren(c, key);
		if (t == typeof(Transform)) return c.transform;
		if (t == typeof(GameObject)) return c.gameObject;
		return c;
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
		bool fighter = c is Boss || c is Projectile;
		foreach (FieldInfo f in serialized(c.GetType())) {
			Type t = f.FieldType;
			object v = f.GetValue(c);
			string key = f.DeclaringType.Name + "." + f.Name;
			Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			int n;
			bool sized = BossPrefabs.lengths.TryGetValue(key, out n);
			if (t == typeof(Vector3[]) && (v == null || ((Vector3[])v).Length == 0)) f.SetValue(c, path());
			else if ((typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) && unset(v)) f.SetValue(c, placeholder(t, BossPrefabs.kind(key, t), f.Name, owner, key));
			else if (t.IsArray && (typeof(Component).IsAssignableFrom(e) || e == typeof(GameObject)) && unset(v)) {
				Array a = (Array)v;
				if (a == null || a.Length == 0 || sized) a = Array.CreateInstance(e, sized ? n : arrayLength);
				for (int i = 0; i < a.Length; i++) {
					object o = placeholder(e, BossPrefabs.kind(key + (i + 1), e) ?? BossPrefabs.kind(key, e), f.Name + (i + 1), owner, key);
					// A boss's parts of one kind side by side, not on one spot.
					Transform part = o is Component pc ? pc.transform : (o as GameObject)?.transform;
					if (fighter && part != null && part.parent == owner) part.localPosition = new Vector3((i - (a.Length - 1) / 2f) * spacing, 0, 0);
					a.SetValue(o, i);
				}
				f.SetValue(c, a);
			}
			else if (e != null && !t.IsArray && (v == null || sized && ((IList)v).Count == 0)) {
				IList l = (IList)Activator.CreateInstance(t);
				// A list that the code only reads holds the prefab's own parts, live under it.
				for (int i = 0; i < n; i++) l.Add(place(BossPrefabs.kind(key, e) ?? e, f.Name + (i + 1), owner));
				f.SetValue(c, l);
			}
			else if (fighter && (t == typeof(float[]) || t == typeof(int[])) && (v == null || ((Array)v).Length == 0) && lists.ContainsKey(f.Name))
				f.SetValue(c, t == typeof(float[]) ? (object)lists[f.Name] : Array.ConvertAll(lists[f.Name], x => (int)x));
			else if (fighter && t == typeof(Vector3) && (Vector3)v == Vector3.zero && c is Boss) f.SetValue(c, point);
			else if (fighter && t == typeof(Vector2) && (Vector2)v == Vector2.zero) f.SetValue(c, fraction);
			else if ((t == typeof(float) || t == typeof(int)) && Convert.ToSingle(v) == 0) {
				float x;
				if (!(fighter && (fight.TryGetValue(c.GetType().Name + "." + f.Name, out x) || fight.TryGetValue(f.Name, out x))) && !numbers.TryGetValue(f.Name, out x)) continue;
				f.SetValue(c, t == typeof(int) ? (object)(int)x : x);
			}
		}
	}

	// A few points across the upper screen, a closed loop.
	public static Vector3[] path() {
		return new[] { new Vector3(120, 620, 0), new Vector3(360, 620, 0), new Vector3(360, 500, 0), new Vector3(120, 500, 0), new Vector3(120, 620, 0) };
	}
}
