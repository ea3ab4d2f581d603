// Drives the host as a person would: a fresh save folder, commands in, what it shows out.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	// A host on a new save folder; prefs are saved first, as an earlier start would have left them.
	public static Host start(Dictionary<string, object> prefs = null) {
		string dir = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Engine.dataPath = dir;
		// Signed out of play games, nothing bought, as on a new device.
		typeof(Prime31.PlayGameServices).GetField("signedIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Prime31.PlayGameServices.scores.Clear();
		Prime31.PlayGameServices.achievements.Clear();
		Store.owned.Clear();
		Store.paid = false;
		Store.isReady = true;
		UnityEngine.Random.seed = 0;
		if (prefs != null)
			foreach (KeyValuePair<string, object> p in prefs) {
				if (p.Value is int i) PlayerPrefs.SetInt(p.Key, i);
				else if (p.Value is float f) PlayerPrefs.SetFloat(p.Key, f);
				else PlayerPrefs.SetString(p.Key, p.Value.ToString());
			}
		Host h = new Host(dir);
		h.echo = null;
		return h;
	}

	public static Dictionary<string, object> prefs(params object[] kv) {
		Dictionary<string, object> d = new Dictionary<string, object>();
		for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		return d;
	}

	// A later start on the same save folder.
	public static Host again() {
		Host h = new Host(Engine.dataPath);
		h.echo = null;
		return h;
	}

	public static void run(Host h, params string[] lines) {
		foreach (string l in lines) h.run(l);
	}

	// The text an active text mesh at path shows, or null.
	public static string shown(Host h, string path) {
		int from = h.output.Count;
		h.run("show");
		string found = null;
		for (int i = from; i < h.output.Count; i++)
			if (h.output[i].StartsWith(path + ": ")) found = h.output[i].Substring(path.Length + 2);
		return found;
	}

	public static bool active(string path) {
		GameObject g = Host.find(path);
		return g != null && g.activeInHierarchy;
	}

	// From the start screen to the chosen level's game scene, on the upgrade screen.
	public static void toLevel(Host h, BOSS b) {
		run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap " + (int)b, "wait 1", "tap Menu2/transLevelPopup/play/LoadLevel", "wait 2");
	}

	// The boss phases the last fight went through, in order.
	public static readonly List<BOSSPHASE> phases = new List<BOSSPHASE>();
	static void note(BOSSPHASE p) { if (phases.Count == 0 || phases[phases.Count - 1] != p) phases.Add(p); }

	// On each pooled coin: the boss drops coins at each phase change and at its death, inside the hit that
	// did it, so a coin coming out notes the phase even when one frame's hits go through two phases.
	class DropWatch : MonoBehaviour {
		void OnEnable() { if (BossManager.i != null && BossManager.i.currentBoss != null) note(BossManager.i.currentBoss.phase); }
	}

	// Plays the fight: the finger keeps the ship under the lowest part of the boss that takes hits
	// until the run ends or time is up.
	public static void fight(Host h, float seconds, Action each = null) {
		phases.Clear();
		note(BossManager.i.currentBoss.phase);
		foreach (GameObject g in Engine.roots())
			if (g.GetComponent<Coin>() != null && g.GetComponent<Coin>().GetType() == typeof(Coin) && g.GetComponent<DropWatch>() == null) g.AddComponent<DropWatch>();
		run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 0.5");
		if (active("GUIManager/instructionScreen/CONTINUE")) run(h, "tap GUIManager/instructionScreen/CONTINUE");
		run(h, "wait 3.5");
		Vector3 ship = Player.i.trans.position;
		h.run("down " + ship.x + " " + (ship.y - 80));
		for (int f = 0; f < seconds / Host.frame && (Game.i.state == STATE.PLAY || Game.i.state == STATE.INTRO); f++) {
			Boss boss = BossManager.i.currentBoss;
			note(boss.phase);
			if (each != null) each();
			h.run("move " + aim(boss).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (ship.y - 80));
		}
	}

	// The helpers that pass the rockets' hits on to the boss.
	static readonly Type[] parts = { typeof(BossDragonfireBaby), typeof(BossKifuuSmall), typeof(ProjectileSparc) };

	// Where the ship goes: under the on-screen collider nearest its column that reports to the boss (its own,
	// its body's, or a helper's; the boss's own x when none is), and within reach of it, where the fewest
	// boss shots are coming down.
	static float aim(Boss boss) {
		Vector3 ship = Player.i.trans.position;
		// Falling coins and power-up pickups come first, once they are about to reach the ship.
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Coin)))
			if (((Component)o).transform.position.y > ship.y && ((Component)o).transform.position.y < ship.y + 120) return ((Component)o).transform.position.x;
		float target = boss.transform.position.x, near = float.MaxValue;
		var hittable = new List<Collider>(boss.GetComponentsInChildren<Collider>());
		foreach (Type t in parts) foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(t)) hittable.AddRange(((Component)o).GetComponents<Collider>());
		foreach (Collider c in hittable) {
			Vector3 p = c.transform.position;
			if (c.enabled && p.x >= 0 && p.x <= 480 && p.y > ship.y && p.y < 800 && Mathf.Abs(p.x - ship.x) < near) { near = Mathf.Abs(p.x - ship.x); target = p.x; }
		}
		var shots = new List<Vector3>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Projectile)))
			if (((Component)o).gameObject.layer != 10 && ((Component)o).GetComponent<Collider>() != null) shots.Add(((Component)o).transform.position);
		float best = target, least = float.MaxValue;
		for (float dx = 0; dx <= 160; dx = dx > 0 ? -dx : 10 - dx) {
			float x = Mathf.Clamp(target + dx, 0, 480), threat = 0;
			foreach (Vector3 p in shots) if (Mathf.Abs(p.x - x) < 48 && p.y > ship.y - 48 && p.y < ship.y + 160) threat++;
			if (threat < least) { least = threat; best = x; }
		}
		return best;
	}
}
