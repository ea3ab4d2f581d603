// The host: does the engine's part and no more. It steps frames, turns its commands into input,
// and builds each scene's objects when the scene is loaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Host {
	public const float frame = 1f / 60;
	public readonly List<string> output = new List<string>();
	public Action<string> echo = Console.WriteLine;
	static bool registered;

	// PlayerPrefs and persistentDataPath live in dataPath, so a later start sees what this one saved.
	public Host(string dataPath) {
		Engine.reset();
		Engine.dataPath = dataPath;
		System.IO.Directory.CreateDirectory(dataPath);
		Engine.log = say;
		Engine.scenes = new[] { "menu", "_scene" };
		Engine.buildScene = index => { if (index == 0) MenuScene.build(); else GameScene.build(); };
		if (!registered) { registered = true; Engine.build(GameScene.registerResources); }
		Engine.loadLevel(0);
	}

	void say(string line) {
		output.Add(line);
		if (echo != null) echo(line);
	}

	public void wait(float seconds) {
		for (int i = (int)Math.Round(seconds / frame); i > 0; i--) Engine.step(frame);
	}

	// One command; false once the program is to end.
	public bool run(string line) {
		line = line.Trim();
		if (line == "" || line.StartsWith("#")) return true;
		say("> " + line);
		string[] w = line.Split(new[] { ' ' }, 3);
		string arg = line.Length > w[0].Length ? line.Substring(w[0].Length + 1) : "";
		switch (w[0]) {
		case "wait": wait(num(w[1])); break;
		case "tap": tap(arg); break;
		case "key": Engine.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); wait(frame); break;
		case "down": case "move": Engine.finger(true, new Vector2(num(w[1]), num(w[2]))); wait(frame); break;
		case "up": Engine.finger(false, Input.mousePosition); wait(frame); break;
		case "type":
			GameObject input = find(w[1]);
			if (input == null || input.GetComponent<tk2dUITextInput>() == null) say("no text input at " + w[1]);
			else input.GetComponent<tk2dUITextInput>().Text = w.Length > 2 ? w[2] : "";
			break;
		case "fail": Prime31.PlayGameServices.failNext = true; break;
		case "show": foreach (GameObject g in Engine.roots()) show(g.transform, g.name); break;
		case "quit": return false;
		default: say("unknown command: " + w[0]); break;
		}
		return !Engine.quitRequested;
	}

	static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void tap(string path) {
		GameObject go = find(path);
		if (go == null || go.GetComponent<tk2dButton>() == null) say("no button at " + path);
		else if (!go.activeInHierarchy) say("refused: " + path + " is not active");
		else go.GetComponent<tk2dButton>().press();
	}

	// An object by its path from a scene root, "GUIManager/upgradeScreen/PLAY", active or not.
	public static GameObject find(string path) {
		string[] p = path.Split(new[] { '/' }, 2);
		foreach (GameObject g in Engine.roots()) {
			if (g.name != p[0]) continue;
			if (p.Length == 1) return g;
			Transform t = g.transform.Find(p[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	void show(Transform t, string path) {
		if (!t.gameObject.activeInHierarchy) return;
		tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
		if (text != null) say(path + ": " + text.text.Replace("\n", "\\n"));
		foreach (Transform c in t) show(c, path + "/" + c.name);
	}
}
