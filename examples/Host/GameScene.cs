// The game scene "_scene", as its scene file would hold it, and the Resources the game loads by
// path: each boss class's prefab, the players, blank doodas and audio clips.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds no state but bossClasses, built once when the type is first used; Host calls
/// registerResources once per process and build each time scene index 1 loads.
/// </summary>
public static class GameScene {
	// BOSS -> boss class: the special names first, then every other class by its name part, and the host's
	// placeholder for the values whose class is not in the source.
	public static readonly Dictionary<BOSS, Type> bossClasses = table();

	static Dictionary<BOSS, Type> table() {
		// Bosses whose class name does not match their name; the ContainsValue check below keeps
		// these classes out of the name match.
		Dictionary<BOSS, Type> t = new Dictionary<BOSS, Type> {
			{ BOSS.BLU_MOORISH, typeof(BossTwo) }, { BOSS.BLU_DEADBONEZ, typeof(BossThree) }, { BOSS.BLU_GAMBALAZER, typeof(BossFour) },
			{ BOSS.BLU_SQUIZZO, typeof(BossFive) }, { BOSS.BLU_UJELLI, typeof(BossEight) }, { BOSS.BLU_TRIBONEZ, typeof(BossChallengeTribonez) },
			{ BOSS.AIR_THE_CLOUD, typeof(BossRainmaker) }, { BOSS.AIR_DRAGONFLIRE, typeof(BossDragonfire) }, { BOSS.SPC_LUNAFLUX, typeof(BossLunalux) },
		};
		foreach (Type c in typeof(Boss).Assembly.GetTypes()) {
			if (!c.IsSubclassOf(typeof(Boss)) || t.ContainsValue(c)) continue;
			// The part after "Boss" is lowercased and compared with the menu name less its spaces:
			// BossKhaa gives "khaa" and takes a BOSS named "khaa". Only the class side is
			// lowercased, and a later match for the same value overwrites an earlier one.
			foreach (BOSS b in Enum.GetValues(typeof(BOSS)))
				if (MenuScene.nameOf(b).Replace(" ", "") == c.Name.Substring(4).ToLowerInvariant()) t[b] = c;
		}
		// Every BOSS value ends with a class, so registerResources builds a prefab for each.
		foreach (BOSS b in Enum.GetValues(typeof(BOSS))) if (!t.ContainsKey(b)) t[b] = typeof(BossPlaceholder);
		return t;
	}

	/// <summary>
	/// The lowercased enum name cut to its first three characters: BLU_MOORISH gives "blu".
	/// </summary>
	static string folder(BOSS b) { return b.ToString().ToLowerInvariant().Remove(3); }

	public static void registerResources() {
		foreach (KeyValuePair<BOSS, Type> p in bossClasses) {
			string name = b(p.Key);
			// BLU_MOORISH is registered at "bosses/blu/moorish/boss_moorish".
			Resources.register("bosses/" + folder(p.Key) + "/" + name + "/boss_" + name, boss(p.Value, name));
		}
		foreach (PLAYER p in Enum.GetValues(typeof(PLAYER))) {
			string name = p.ToString().ToLowerInvariant();
			Resources.register("players/" + name + "/player_" + name, player(name));
		}
		// Index 0 of chapterFolders gets nothing; each later folder gets two dooda prefabs and one
		// background clip.
		for (int c = 1; c < MenuScene.chapterFolders.Length; c++) {
			string f = MenuScene.chapterFolders[c];
			for (int i = 1; i <= 2; i++) Resources.register("doodas/" + f + "/dooda" + i, Builder.prefab(typeof(Dooda), "dooda" + i).gameObject);
			Resources.register("sound_bg/" + f + "/bground", new AudioClip { name = "bground_" + f });
		}
		foreach (SOUND s in Enum.GetValues(typeof(SOUND))) Resources.register("sounds/" + s, new AudioClip { name = s.ToString() });
	}

	/// <summary>
	/// The lowercased enum name less its first four characters: BLU_MOORISH gives "moorish".
	/// </summary>
	static string b(BOSS boss) { return boss.ToString().ToLowerInvariant().Remove(0, 4); }

	// The boss class's prefab: its fields filled by the placeholder rule, with the structure BossPrefabs names.
	static GameObject boss(Type t, string name) {
		return Builder.prefab(t, "boss_" + name).gameObject;
	}

	// The ship with its spawn points, its rockets on layer 10, coins, pickups and explosions.
	static GameObject player(string name) {
		GameObject go = new GameObject("player_" + name);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<SphereCollider>().radius = 24;
		Player p = go.AddComponent<Player>();
		p.spawn_4 = new Transform[4];
		for (int i = 0; i < 4; i++) {
			p.spawn_4[i] = Builder.obj("spawn_4_" + (i + 1), go.transform).transform;
			// Alternating sides, further out each time: x is -8, 16, -24, 32 at height 30.
			p.spawn_4[i].localPosition = new Vector3((i % 2 == 0 ? -1 : 1) * (8 + i * 8), 30, 0);
		}
		p.spawnSide = new Transform[2];
		for (int i = 0; i < 2; i++) {
			p.spawnSide[i] = Builder.obj("spawnSide" + (i + 1), go.transform).transform;
			p.spawnSide[i].localPosition = new Vector3(i == 0 ? -40 : 40, 10, 0);
			// The left point is turned 20 degrees and the right -20, so each one's y leans away
			// from the centre.
			p.spawnSide[i].localEulerAngles = new Vector3(0, 0, i == 0 ? 20 : -20);
		}
		p.forwardProjectile = (Projectile)Builder.prefab(typeof(ProjectilePlayerForward), "rocket", 10);
		// Set after the prefab is filled, so it replaces the 200 the placeholder rule gave.
		p.forwardProjectile.speed = 600;
		// fill only touches empty fields, so the spawn points and rocket set above are kept.
		Builder.fill(p);
		Engine.makePrefab(go);
		return go;
	}

	public static void build() {
		GameObject cam = Builder.obj("Camera", null, typeof(Camera), typeof(tk2dCamera));
		cam.transform.position = new Vector3(0, 0, -10);

		Game game = Builder.obj("Game", null).AddComponent<Game>();
		game.upgradeButton = shopButton("upgradeButton");
		game.powerupButton = shopButton("powerupButton");

		GUIManager gui = Builder.obj("GUIManager", null).AddComponent<GUIManager>();
		Transform g = gui.transform;
		// Each screen with the fields and buttons it shows.
		Dictionary<string, string[]> screens = new Dictionary<string, string[]> {
			{ "countdownScreen", new[] { "countdownLeftbar", "countdownRightbar", "countdownText" } },
			{ "pauseScreen", new[] { "pauseBG", "pauseStats" } },
			{ "upgradeScreen", new[] { "moneyTextUpgrade", "PLAY", "POWERUPS" } },
			{ "livesScreen", new string[0] },
			{ "finishedScreen", new[] { "yourScoreText", "stars2Text", "stars3Text", "goldCollected", "goldCurrent", "highscore", "winButtons", "starsSprites", "lostButtons", "MENU", "RETRY", "STATS" } },
			{ "instructionScreen", new[] { "CONTINUE" } },
			{ "bossNameScreen", new[] { "bossNameText" } },
			{ "gpgScreen", new[] { "gpgLoading", "gpgSucces", "gpgFail", "GPG_RETRY" } },
			{ "powerupScreen", new[] { "powerupActiveName", "powerupActiveIcon", "moneyTextPowerup", "POWERUPS_BACK" } },
			{ "powerupInfoScreen", new[] { "powerupInfoHeader", "powerupInfoDescription", "powerupInfoIcon", "BUY_POWERUP" } },
			{ "powerupNameScreen", new[] { "powerupNameText", "powerupNameIcon" } },
			{ "statsScreen", new[] { "statsChapter", "statsDeaths", "statsLevelsCompleted", "statsTime", "statsAccuracy", "statsMaxUpgradesUsed", "statsMoneyCollected", "STATS_BACK" } },
			{ "healthbarTransform", new[] { "healthbar" } },
		};
		// Names listed under a screen that are not GUIManager fields are button names; this maps
		// each to its screen for Builder.buttons below.
		Dictionary<string, Transform> screenOf = new Dictionary<string, Transform>();
		foreach (KeyValuePair<string, string[]> s in screens) {
			Transform screen = Builder.obj(s.Key, g).transform;
			// Each screen key must be a public GUIManager field, or GetField returns null and this
			// throws.
			typeof(GUIManager).GetField(s.Key).SetValue(gui, screen);
			foreach (string f in s.Value) {
				FieldInfo field = typeof(GUIManager).GetField(f);
				if (field == null) { screenOf[f] = screen; continue; }
				if (field.FieldType.IsArray) {
					Type e = field.FieldType.GetElementType();
					Array a = Array.CreateInstance(e, f == "starsSprites" ? 3 : 2);
					// The stars only the won screen sets: under winButtons, which the lost screen hides.
					for (int i = 0; i < a.Length; i++) a.SetValue(Builder.place(e, f + (i + 1), f == "starsSprites" ? gui.winButtons : screen), i);
					field.SetValue(gui, a);
				} else field.SetValue(gui, Builder.place(field.FieldType, f, screen));
			}
		}
		gui.healthbar.gameObject.AddComponent<ColorChangerHPFront>();
		Builder.add<ColorChangerHPBack>("healthbarBack", gui.healthbarTransform);
		// Runs after the screens, so it fills only fields not set above, such as life, which the
		// next line needs.
		Builder.fill(gui);
		gui.life.gameObject.AddComponent<ColorChangerLife>();
		Builder.add<ColorChangerHeader>("header", g);
		// Each onClick handler of Game must be listed under some screen, or the lookup throws.
		Builder.buttons(game, name => screenOf[name]);
		// The failure mark itself is the button that retries the submission.
		UnityEngine.Object.DestroyImmediate(g.Find("gpgScreen/GPG_RETRY").gameObject);
		tk2dButton again = gui.gpgFail.gameObject.AddComponent<tk2dButton>();
		again.targetObject = game.gameObject;
		again.messageName = "onClickGPG_RETRY";
		foreach (KeyValuePair<string, string[]> s in screens)
			if (s.Key != "livesScreen") Utils.hideAllChilds(g.Find(s.Key));
		Utils.hideAllChilds(gui.life.transform);

		Builder.add<BossManager>("BossManager", null);
		Builder.add<Achievements>("Achievements", null);
		Builder.add<BG>("BG", null);
		Builder.add<Borders>("Borders", null);
		Transform doodas = Builder.obj("Doodas", null).transform;
		// The three level children exist before Doodas is added.
		for (int i = 1; i <= 3; i++) Builder.obj("_level" + i, doodas);
		doodas.gameObject.AddComponent<Doodas>();
		GameObject animateText = Builder.obj("AnimateText", null, typeof(tk2dSprite));
		// The text child exists before AnimateText is added.
		Builder.text("text", animateText.transform, "upgrade your rocket!");
		animateText.AddComponent<AnimateText>();
		Builder.add<SoundManager>("SoundManager", null);
	}

	// The upgrade and power-up buttons that Game instantiates: a button with a "text" line.
	static tk2dButton shopButton(string name) {
		// A prefab asset: Game instantiates copies, each with its "text" line.
		GameObject go = Builder.obj(name, null, typeof(tk2dSprite), typeof(tk2dButton));
		Builder.text("text", go.transform);
		Engine.makePrefab(go);
		return go.GetComponent<tk2dButton>();
	}
}
