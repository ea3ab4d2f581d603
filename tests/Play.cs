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
		Store.paid = false;
		Store.isReady = true;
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

	// Plays the fight: the finger keeps the ship under the boss until the run ends or time is up.
	public static void fight(Host h, float seconds) {
		run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 0.5");
		if (active("GUIManager/instructionScreen/CONTINUE")) run(h, "tap GUIManager/instructionScreen/CONTINUE");
		run(h, "wait 3.5");
		Vector3 ship = Player.i.trans.position;
		h.run("down " + ship.x + " " + (ship.y - 80));
		for (float t = 0; t < seconds && (Game.i.state == STATE.PLAY || Game.i.state == STATE.INTRO); t += 0.1f) {
			Vector3 target = BossManager.i.currentBoss.transform.position;
			float x = Mathf.Clamp(target.x, 0, 480);
			h.run("move " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (ship.y - 80));
			h.wait(0.1f);
		}
	}
}
