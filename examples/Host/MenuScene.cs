// Scene 0, the menu, as its scene file would hold it: Menu2 and the objects it looks up, the map
// of level buttons and chapters, BG, Borders, GoogleAnalytics and the sound.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MenuScene {
	/// <summary>
	/// Index 0 is "menu"; chapterOf gives values from 1, which line up with the entries after it.
	/// </summary>
	public static readonly string[] chapterFolders = { "menu", "blu", "air", "jun", "spc" };

	public static CHAPTER chapterOf(BOSS b) {
		int v = (int)b;
		// Challenges are offset by 300 so they share their chapter, e.g. 12 gives 12 / 10 + 1 = 2,
		// and 312 gives (312 - 300) / 10 + 1 = 2.
		return (CHAPTER)((v < 300 ? v : v - 300) / 10 + 1);
	}

	// "AIR_THE_CLOUD" -> "the cloud"
	public static string nameOf(BOSS b) {
		string s = b.ToString();
		// A name with no underscore gives IndexOf -1, so the whole name is kept, lowercased.
		return s.Substring(s.IndexOf('_') + 1).ToLowerInvariant().Replace('_', ' ');
	}

	public static void build() {
		GameObject cam = Builder.obj("Camera", null, typeof(Camera), typeof(tk2dCamera));
		// At z -10 the camera sits in front of the z 0 plane that everything else is built on.
		cam.transform.position = new Vector3(0, 0, -10);

		Menu2 menu = Builder.obj("Menu2", null).AddComponent<Menu2>();
		Transform m = menu.transform;
		Transform start = Builder.obj("start", m).transform;
		Transform options = Builder.obj("options", m).transform;
		// Start, options and credits sit side by side, 480 apart, at y -800 below the map.
		start.position = new Vector3(0, -800, 0);
		options.position = new Vector3(-480, -800, 0);
		Builder.obj("credits", m).transform.position = new Vector3(-960, -800, 0);

		// The level popup and the children it is read through.
		Transform popup = menu.transLevelPopup = Builder.obj("transLevelPopup", m).transform;
		Builder.add<tk2dSprite>("icon", popup);
		foreach (string p in new[] { "name/text", "challenge/nametext", "index/text", "2stars/text", "3stars/text", "4score/score", "challenge/c_text", "iab_unlock_chapter/c_text/price", "iab_statusmsg/msg" }) {
			Transform parent = popup;
			string[] parts = p.Split('/');
			// Leading segments are looked up first and made only when missing, so
			// "challenge/nametext" and "challenge/c_text" share one "challenge" object; the last
			// segment always becomes a text.
			for (int i = 0; i < parts.Length - 1; i++) parent = parent.Find(parts[i]) ?? Builder.obj(parts[i], parent).transform;
			Builder.text(parts[parts.Length - 1], parent);
		}
		popup.Find("challenge/c_text").GetComponent<tk2dTextMesh>().text = "challenge";
		// These lookups depend on the loop above having made "challenge", "iab_unlock_chapter" and
		// "iab_statusmsg".
		menu.transLevelChallenge = popup.Find("challenge");
		menu.transLevelBuy = popup.Find("iab_unlock_chapter");
		menu.transLevelIABStatusMSG = popup.Find("iab_statusmsg");
		menu.transLevelPlay = Builder.obj("play", popup).transform;
		menu.transLevelContactingStore = Builder.obj("contacting", popup).transform;
		Builder.text("text", menu.transLevelContactingStore, "contacting store...");

		Transform stats = menu.transStatsPopup = Builder.obj("transStatsPopup", m).transform;
		foreach (string p in new[] { "accuracy/text", "namechapter/value", "deaths/text", "levelscompleted/text", "maxupgradesused/text", "moneycollected/text", "time/text", "progress/text" }) {
			string[] parts = p.Split('/');
			// Every path here has exactly two segments, so parts[0] is a new child of stats and
			// parts[1] its text; no lookup is made, unlike the popup loop.
			Builder.text(parts[1], Builder.obj(parts[0], stats).transform);
		}

		// The play-games popup holds the sign-in button; the options screen the sign-out control.
		menu.transGPGPopup = Builder.obj("transGPGPopup", m).transform;
		menu.transGPGSignin = Builder.obj("transGPGSignin", menu.transGPGPopup).transform;
		menu.transGPGLoading = Builder.obj("transGPGLoading", menu.transGPGPopup).transform;
		Builder.add<tk2dAnimatedSprite>("loading", menu.transGPGLoading);
		menu.debugGPG = Builder.text("debugGPG", options);
		Transform signout = Builder.obj("signout", options).transform;
		menu.gpgSignoutController = Builder.add<tk2dSprite>("gpgSignoutController", signout);
		menu.gpgSignoutLoading = Builder.add<tk2dAnimatedSprite>("gpgSignoutLoading", signout);
		menu.transRatePopup = Builder.obj("transRatePopup", m).transform;
		menu.optionsVibrate = Builder.text("optionsVibrate", options);
		menu.optionsMusic = Builder.text("optionsMusic", options);
		menu.optionsSoundFX = Builder.text("optionsSoundFX", options);
		menu.optionsInstructions = Builder.text("optionsInstructions", options);
		menu.optionsTouchInput = Builder.text("optionsTouchInput", options);
		menu.transPromoSucces = Builder.obj("transPromoSucces", options).transform;
		menu.promoTextSucces = Builder.text("promoTextSucces", menu.transPromoSucces);
		menu.promoInputText = Builder.add<tk2dUITextInput>("promoInputText", options);
		menu.transDoodas = Builder.obj("transDoodas", m).transform;
		// Three children, level_1 to level_3.
		for (int i = 1; i <= 3; i++) Builder.obj("level_" + i, menu.transDoodas);
		Builder.fill(menu);

		Dictionary<string, Transform> screens = new Dictionary<string, Transform> {
			{ "LoadLevel", menu.transLevelPlay }, { "IAP_BUYCHAPTER", menu.transLevelBuy }, { "GPG_SIGNIN", menu.transGPGSignin },
			{ "ResetChapter", stats }, { "RateHide", menu.transRatePopup }, { "RateOpenMarket", menu.transRatePopup },
			{ "Feedback", menu.transRatePopup }, { "OPTIONS_SIGNOUT", signout },
			{ "Main", start }, { "OPTIONS", start }, { "GPG_ACHIEVEMENTS", start }, { "GPG_LEADERBOARDS", popup },
		};
		// A name missing from the map falls back to the options screen; the three rate names share
		// one popup.
		Builder.buttons(menu, name => screens.ContainsKey(name) ? screens[name] : options);
		// Each of these starts deactivated down to its last child.
		foreach (Transform hidden in new[] { popup, stats, menu.transGPGPopup, menu.transRatePopup, menu.arrow })
			Utils.hideAllChilds(hidden);

		levels();

		Builder.add<BG>("BG", null);
		Builder.add<Borders>("Borders", null);
		Builder.add<GoogleAnalytics>("GoogleAnalytics", null);
		Builder.add<SoundManager>("SoundManager", null);
	}

	// One button per BOSS value, up the map in value order; a challenge beside its chapter's last level.
	static void levels() {
		List<BOSS> bosses = new List<BOSS>(GameScene.bossClasses.Keys);
		bosses.Sort();
		HashSet<CHAPTER> chapters = new HashSet<CHAPTER>();
		foreach (BOSS b in bosses) {
			// k is the map row. A level's row is its value; a challenge takes the row of its
			// chapter's tenth level, e.g. 312 gives (12 / 10) * 10 + 9 = 19.
			int k = (int)b < 300 ? (int)b : ((int)b - 300) / 10 * 10 + 9;
			// Levels alternate columns, even rows at x 140 and odd at 340; a challenge goes to 440
			// when its value ends in 1 and to 140 otherwise. y is 200 + k * 140, so row 19 is at
			// 2860.
			Vector3 pos = new Vector3((int)b < 300 ? (k % 2 == 0 ? 140 : 340) : (int)b % 10 == 1 ? 440 : 140, 200 + k * 140, 0);
			GameObject go = Builder.obj(((int)b).ToString(), null, typeof(tk2dSprite), typeof(tk2dButton));
			go.transform.position = pos;
			// The shown number is one more than the value, so BOSS 0 reads "1".
			Builder.text("index", go.transform, ((int)b + 1).ToString());
			Builder.add<tk2dSprite>("bg", go.transform);
			Transform stars = Builder.obj("stars", go.transform).transform;
			for (int i = 1; i <= 3; i++) Builder.obj("star" + i, stars, typeof(Renderer)).GetComponent<Renderer>().enabled = false;
			// The path the progress arrow follows towards the next level.
			Transform lines = Builder.obj("lines", go.transform).transform;
			// The next point is the other column one row up, chosen by k's parity. From (140, 200)
			// it is (340, 340), giving l1 (190, 235), l2 (240, 270) and l3 (290, 305).
			Vector3 next = new Vector3(k % 2 == 0 ? 340 : 140, pos.y + 140, 0);
			for (int i = 1; i <= 3; i++) Builder.obj("l" + i, lines).transform.position = Vector3.Lerp(pos, next, i / 4f);

			LevelGameObject level = go.AddComponent<LevelGameObject>();
			level._boss = b;
			level.chapter = chapterOf(b);
			// The player type is the chapter number minus one.
			level.player = (PLAYER)((int)level.chapter - 1);
			level._name = nameOf(b);
			// Every level gets boss health 30 and an empty instruction list.
			level.bossHealth = 30;
			level.isChallenge = (int)b >= 300;
			level.instructions = new List<string>();

			// Add is false for a chapter already seen. So one chapter object is made per chapter,
			// 60 below the lowest-valued level of it, since the list is sorted.
			if (chapters.Add(level.chapter)) {
				GameObject chapter = Builder.obj("'chapter" + (int)level.chapter + "'", null);
				chapter.transform.position = new Vector3(240, pos.y - 60, 0);
				chapter.AddComponent<MenuChapter>().chapter = level.chapter;
				Builder.obj("stats_button", chapter.transform, typeof(tk2dSprite), typeof(tk2dButton));
			}
		}
	}
}
