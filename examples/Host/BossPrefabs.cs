// What the boss prefabs hold beyond Builder's generic placeholder rule, per class: the concrete class a
// base-typed field needs where the code casts it, the component a part needs, array lengths the code
// relies on, children the code finds by name, and the parts of the body the player's rockets hit.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class BossPrefabs {
	// "Class.field" (or "Class.fieldN" for the Nth element) -> the class of its placeholder.
	public static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> {
		{ "BossDracaris.balls", typeof(tk2dSprite) }, { "BossZodiax.stars", typeof(tk2dSprite) },
		{ "BossArana.homingProjectile", typeof(ProjectileFollow) }, { "BossArana.homingProjectile1", typeof(ProjectileHoming) },
		{ "BossGordon.ballProjectile", typeof(BossGordonExplode) }, { "BossInsecto.ballProjectile", typeof(BossGordonExplode) },
		{ "BossMimas.sinusProjectile", typeof(ProjectileSinus) }, { "BossParadyse.spawnerProjectile", typeof(ProjectileSpawner) },
		{ "BossOofu.ofuuProjectileP2", typeof(ProjectileOofu) }, { "BossOofu.ofuuProjectileP3", typeof(ProjectileOofu) },
		{ "BossSparc.mainProjectile", typeof(ProjectileRandomPathFull) }, { "BossSparc.miniBossProjectile", typeof(ProjectileSparc) },
		{ "BossKifuu.smallKifuuProjectileP1", typeof(BossKifuuSmall) }, { "BossKifuu.smallKifuuProjectileP2", typeof(BossKifuuSmall) },
		{ "BossPacu.fadeInProjectile", typeof(ProjectileFadeInForward) },
	};

	// "Class.field" -> the number of elements the code relies on (others get Builder.arrayLength).
	public static readonly Dictionary<string, int> lengths = new Dictionary<string, int> {
		{ "BossFeniks.wings", 2 }, { "BossKifuu.leftLegs", 3 }, { "BossArana.homingProjectile", 6 }, { "BossKhaa.spawnSideProjectiles", 1 }, { "BossFeniks.satProjectiles", 3 },
		{ "BossTwo.follows", 0 }, { "BossChallengeTribonez.followsP1", 0 }, { "BossChallengeTribonez.followsP2", 0 }, { "BossChallengeTribonez.followsP3", 0 },
	};

	// A class, or a "Class.field" (each element), -> the children the code finds by name, "name" or "name:Component".
	public static readonly Dictionary<string, string> children = new Dictionary<string, string> {
		{ "ProjectileBox", "projectile1 projectile2 projectile3 projectile4" },
		{ "ProjectileLaserLine", "projectile1 projectile2 laser:tk2dSprite" },
		{ "BossDragonfireBabyRed", "1:tk2dSprite 2:tk2dSprite 3:tk2dSprite 4:tk2dSprite" },
		{ "BossEight.rings", "ring:Rigidbody" },
	};

	// Boss class -> the fields whose objects are the body the rockets hit, when that is not the root.
	public static readonly Dictionary<string, string> body = new Dictionary<string, string> {
		{ "BossTwo", "segments@1" }, { "BossChallengeTribonez", "segmentsP1@1 segmentsP2@1 segmentsP3@1" }, { "BossSpitter", "spittersLeaf" }, { "BossSvalors", "svalor1 svalor2" }, { "BossZignal", "left right" },
		{ "BossLunalux", "moon sun" }, { "BossHyperin", "hyperin" }, { "BossTheStorm", "clouds" }, { "BossArana", "spider" },
		{ "BossJhonny", "jhonny" }, { "BossKhaa", "head" }, { "BossKifuu", "bigKifuu" }, { "BossRibbetz", "ribbetz" }, { "BossZodiax", "stars" },
	};

	// Boss class -> "part>parent": the parts that sit on a moving piece of the body, "a+b" several parents
	// (the Nth part goes on the Nth), "clouds@2" the second element of an array.
	public static readonly Dictionary<string, string> parents = new Dictionary<string, string> {
		{ "BossTwo", "mainEye>segments@1 sideEyes>segments spawnSideProjectile>segments spawnMainProjectile>segments@1" },
		{ "BossChallengeTribonez", "segmentsP1>transP1 eyeP1>transP1 spawnSideProjectilesP1>transP1 spawnCircleExpandProjectileP1>transP1 " +
			"segmentsP2>transP2 eyeP2>transP2 spawnCircleRotateProjectileP2>transP2 segmentsP3>transP3 eyeP3>transP3 spawnMainProjectileP3>transP3" },
		{ "BossSvalors", "spawnMainProjectile1>svalor1 spawnMainProjectile2>svalor2 spawnConnectProjectile>svalor1" },
		{ "BossSpitter", "spittersLeaf>transTopSpitters spawnFireballProjectiles>spittersLeaf" },
		{ "BossZignal", "spawnLaserProjectile>left+right satDish>left+right" },
		{ "BossLunalux", "spawnMoonProjectile>moon spawnSunProjectile>sun sunSpikesBig>sun sunSpikesSmall>sun" },
		{ "BossHyperin", "spawnMainProjectile>hyperin eye>hyperin" },
		{ "BossTheStorm", "spawnRaindrops1>clouds@1 spawnRaindrops2>clouds@2 spawnRaindrops3>clouds@3 spawnRaindrops4>clouds@4 spawnSnow2>clouds@2 spawnSnow3>clouds@3 spawnLightning4>clouds@4" },
		{ "BossArana", "spawnHoming>spider eyes>spider leftLegs>spider rightLegs>spider" },
		{ "BossJhonny", "spawnBananasP1>jhonny spawnBananasP2>jhonny spawnBananasP3>jhonny spawnCurvedProjectile>jhonny" },
		{ "BossKhaa", "spawnFadeInProjectile>head spawnMainProjectile>head" },
		{ "BossKifuu", "spawnScaleRotate>bigKifuu leftLegs>bigKifuu rightLegs>bigKifuu eyes>bigKifuu" },
		{ "BossLoopaer", "spawnMainProjectile>mainBody spawnRotateProjectile>mainBody" },
		{ "BossRibbetz", "leftLegs>ribbetz rightLegs>ribbetz eyes>ribbetz" },
	};

	// Boss class -> "segments:follows": a chain where each segment follows the one before it.
	public static readonly Dictionary<string, string> chains = new Dictionary<string, string> {
		{ "BossTwo", "segments:follows" }, { "BossChallengeTribonez", "segmentsP1:followsP1 segmentsP2:followsP2 segmentsP3:followsP3" },
	};

	// Class -> the parts the code turns with LookAt ("" the root, "a+b" several). LookAt turns a part's z toward its
	// target and a shot flies along its spawn point's y, so the spawn points and the projectiles held on such a part
	// sit on a pivot under it whose y points against its z (negative distances go where it looks) and whose z lies
	// along its x, the screen's normal, so that a spawn point's or a projectile's own turn stays in the screen's plane.
	public static readonly Dictionary<string, string> lookers = new Dictionary<string, string> {
		{ "BossFive", "" }, { "BossPreyline", "" }, { "BossDragonfire", "" }, { "BossLoopaer", "mainBody" }, { "BossDracaris", "" },
		{ "BossPreybox", "" }, { "BossMimas", "" }, { "BossFeniks", "" }, { "BossGordon", "" }, { "BossHeliozapper", "" },
		{ "BossInsecto", "" }, { "BossKifuu", "bigKifuu" }, { "BossLunalux", "moon" }, { "BossPacu", "" }, { "BossRaphael", "" },
		{ "BossSparc", "" }, { "BossSvalors", "svalor1+svalor2" }, { "BossTerrordax", "" }, { "BossZignal", "left+right" }, { "ProjectileSparc", "" },
	};

	public const float bodyRadius = 32;

	static Type type(string name) {
		return typeof(Boss).Assembly.GetType(name) ?? typeof(Transform).Assembly.GetType("UnityEngine." + name);
	}

	// The class of the placeholder for a field of type field: as kinds gives it, else the Projectile class the field's
	// name names, less "Projectile" and a P1/P2/P3/Small suffix ("featherProjectile", "circleExpandProjectileP1":
	// ProjectileFeather, ProjectileCircleExpand), when that class flies from the spawn point a boss hands it
	// (ProjectileBox takes a target and a turn instead, so BossUfoo's boxProjectile stays a ProjectileForward).
	public static Type kind(string key, Type field) {
		Type t;
		if (kinds.TryGetValue(key, out t)) return t;
		string name = Regex.Replace(key.Substring(key.IndexOf('.') + 1), "Projectile(P[123]|Small)?$", "");
		t = name.Length > 0 ? type("Projectile" + char.ToUpperInvariant(name[0]) + name.Substring(1)) : null;
		return t != null && typeof(Projectile).IsAssignableFrom(field) && field.IsAssignableFrom(t)
			&& t.GetMethod("activate", new[] { typeof(Transform) }).DeclaringType != typeof(Projectile) ? t : null;
	}

	// Adds the named children that key calls for under c.
	public static void addChildren(Component c, string key) {
		string spec;
		if (!children.TryGetValue(key, out spec)) return;
		foreach (string s in spec.Split(' ')) {
			string[] p = s.Split(':');
			GameObject go = Builder.obj(p[0], c.transform);
			if (p.Length > 1) go.AddComponent(type(p[1]));
		}
	}

	// The objects of a field of b: "name" all of them, "name@N" the Nth element.
	static List<Transform> parts(Component b, string name) {
		var r = new List<Transform>();
		string[] n = name.Split('@');
		object v = b.GetType().GetField(n[0]).GetValue(b);
		foreach (object o in v is Array a ? a : new[] { v }) r.Add(((Component)o).transform);
		return n.Length > 1 ? r.GetRange(int.Parse(n[1]) - 1, 1) : r;
	}

	// The pivots of the parts of c that the code turns with LookAt, once its structure is built.
	public static void aim(Component c) {
		string spec;
		if (!lookers.TryGetValue(c.GetType().Name, out spec)) return;
		foreach (string part in spec.Split('+')) {
			Transform on = part == "" ? c.transform : parts(c, part)[0];
			Transform pivot = Builder.obj("aim", on).transform;
			pivot.localRotation = Quaternion.LookRotation(Vector3.right, Vector3.back);
			foreach (Transform t in on)
				if (t.name.StartsWith("spawn") || t.GetComponent<Projectile>() != null) {
					float x = t.localPosition.x;
					t.parent = pivot;
					t.localPosition = new Vector3(x, 0, 0);
					t.localRotation = Quaternion.identity;
				}
		}
	}

	// The boss's own structure, once its fields are filled.
	public static void finish(Boss b) {
		string spec, type = b.GetType().Name;
		if (parents.TryGetValue(type, out spec))
			foreach (string s in spec.Split(' ')) {
				string[] p = s.Split('>');
				var on = new List<Transform>();
				foreach (string q in p[1].Split('+')) on.AddRange(parts(b, q));
				List<Transform> part = parts(b, p[0]);
				for (int i = 0; i < part.Count; i++) part[i].parent = on[i % on.Count];
			}
		if (chains.TryGetValue(type, out spec))
			foreach (string s in spec.Split(' ')) {
				string[] p = s.Split(':');
				List<Transform> seg = parts(b, p[0]);
				BossTwoFollow[] follows = new BossTwoFollow[seg.Count - 1];
				for (int i = 1; i < seg.Count; i++) (follows[i - 1] = seg[i].gameObject.AddComponent<BossTwoFollow>()).target = seg[i - 1];
				b.GetType().GetField(p[1]).SetValue(b, follows);
			}
		// The body: a kinematic Rigidbody on the root gets the hits of every collider below it.
		b.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		if (body.TryGetValue(type, out spec)) {
			UnityEngine.Object.DestroyImmediate(b.GetComponent<Collider>());
			foreach (string f in spec.Split(' ')) foreach (Transform t in parts(b, f)) t.gameObject.AddComponent<SphereCollider>().radius = bodyRadius;
		} else b.GetComponent<SphereCollider>().radius = bodyRadius;
	}
}
