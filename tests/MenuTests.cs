// The menu jobs, M1 to M10, through the host.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test walks the menu through the host with taps on object paths, Escape keys and waits;
/// each wait gives a screen change time to finish before currentState is read.
/// </summary>
public class MenuTests {
	[Fact]
	public void M1_start_screen_and_escape_navigation() {
		Host h = Play.start();
		h.wait(1);
		Assert.Equal(MENUSTATE2.START, Menu2.i.currentState);
		Play.run(h, "tap Menu2/start/Main", "wait 3");
		Assert.Equal(MENUSTATE2.MAIN, Menu2.i.currentState);
		// tap 0 opens the popup of the level button named 0; one Escape closes it back to MAIN and
		// a second goes back to START.
		Play.run(h, "tap 0", "wait 1", "key Escape", "wait 1");
		Assert.Equal(MENUSTATE2.MAIN, Menu2.i.currentState);
		Play.run(h, "key Escape", "wait 1");
		Assert.Equal(MENUSTATE2.START, Menu2.i.currentState);
		Play.run(h, "tap Menu2/start/OPTIONS", "wait 1.5", "tap Menu2/options/OPTIONS_CREDITS", "wait 1.5");
		Assert.Equal(MENUSTATE2.CREDITS, Menu2.i.currentState);
		Play.run(h, "key Escape", "wait 1.5");
		Assert.Equal(MENUSTATE2.OPTIONS, Menu2.i.currentState);
		// GPG_ACHIEVEMENTS is tapped while the options screen is up, and Escape from its popup
		// returns to OPTIONS, the screen it was opened from.
		Play.run(h, "tap Menu2/start/GPG_ACHIEVEMENTS", "wait 1");
		Assert.Equal(MENUSTATE2.GPG_POPUP, Menu2.i.currentState);
		Play.run(h, "key Escape", "wait 1.5");
		Assert.Equal(MENUSTATE2.OPTIONS, Menu2.i.currentState);
		Play.run(h, "key Escape", "wait 1.5");
		Assert.Equal(MENUSTATE2.START, Menu2.i.currentState);
		Assert.False(Engine.quitRequested);
		// On the start screen the quit request is still false, and a further Escape makes h.run
		// return false.
		Assert.False(h.run("key Escape"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M2_map_scrolls_and_shows_progress() {
		// With PROGRESSBLU 1 the test expects level 2 to be the next to play and level 3 to be the
		// first locked one.
		Host h = Play.start(Play.prefs("PROGRESSBLU", 1, "HIGHSCOREBLU_MOORISH", 2000f));
		Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3");
		LevelGameObject first = Menu2.i.levelGameObjects2[0], current = Menu2.i.levelGameObjects2[2], locked = Menu2.i.levelGameObjects2[3];
		Assert.Equal(Color.white, first.transform.Find("index").GetComponent<tk2dTextMesh>().color);
		// A locked level's number is drawn at 0.15 alpha.
		Assert.Equal(0.15f, locked.transform.Find("index").GetComponent<tk2dTextMesh>().color.a, 3);
		// Stars from the high score: 2000 passes both thresholds of the first level.
		Assert.True(first.stars[2].enabled);
		// Level 1 has no high score in the prefs, so its first star stays off.
		Assert.False(Menu2.i.levelGameObjects2[1].stars[0].enabled);
		// The next level to play flashes its background.
		Color before = current.transform.Find("bg").GetComponent<tk2dSprite>().color;
		// The next level's background colour is read again 0.3 seconds later and must have changed
		// while it flashes.
		h.wait(0.3f);
		Assert.NotEqual(before, current.transform.Find("bg").GetComponent<tk2dSprite>().color);
		Assert.Equal(new Color(0, 0, 0, 0.85f), locked.transform.Find("bg").GetComponent<tk2dSprite>().color);
		// Dragging the finger down scrolls up the map, no further than the last level.
		float y = Camera.main.transform.position.y;
		Play.run(h, "down 240 600", "move 240 400", "move 240 200", "up", "wait 0.1");
		// The drag covers 400 units, and the camera must move up by at least that much.
		Assert.True(Camera.main.transform.position.y >= y + 400);
		// Forty drags of 600 each go well past the top; the camera must rest at maxY, the two
		// values being equal once rounded to one decimal place.
		for (int i = 0; i < 40; i++) Play.run(h, "down 240 700", "move 240 100", "up");
		Assert.Equal(Menu2.i.maxY, Camera.main.transform.position.y, 1);
		// Every BOSS value has its level button, and each lies within the map's scroll range.
		Assert.Equal(System.Enum.GetValues(typeof(BOSS)).Length, Menu2.i.levelGameObjects2.Count);
		// Each button's y must lie between minY and maxY plus 800.
		foreach (LevelGameObject l in Menu2.i.levelGameObjects2.Values) Assert.InRange(l.transform.position.y, Menu2.i.minY, Menu2.i.maxY + 800);
		h.wait(1);
		Assert.Equal(new Color(.76f, .0f, 1.0f), BG.i.getBG().color);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M3_level_popup() {
		// PROGRESSBLU 9 marks the chapter done, which opens its challenge, and 500 is the high
		// score the popup's score line shows.
		Host h = Play.start(Play.prefs("PROGRESSBLU", 9, "HIGHSCOREBLU_MOORISH", 500f));
		Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap 0", "wait 1");
		Assert.Equal(MENUSTATE2.LEVEL_INFO, Menu2.i.currentState);
		Assert.Equal("1", Play.shown(h, "Menu2/transLevelPopup/index/text"));
		Assert.Equal("moorish", Play.shown(h, "Menu2/transLevelPopup/name/text"));
		// 870 and 1350 are the level's thresholds for the second and third stars.
		Assert.Equal("870", Play.shown(h, "Menu2/transLevelPopup/2stars/text"));
		Assert.Equal("1350", Play.shown(h, "Menu2/transLevelPopup/3stars/text"));
		Assert.Equal("500", Play.shown(h, "Menu2/transLevelPopup/4score/score"));
		Assert.False(Play.active("Menu2/transLevelPopup/challenge"));
		Assert.True(Play.active("Menu2/transLevelPopup/play/LoadLevel"));
		// The chapter is done, so its challenge is open and shows its banner.
		Play.run(h, "key Escape", "wait 1", "tap 301", "wait 1");
		Assert.True(Play.active("Menu2/transLevelPopup/challenge"));
		Assert.Equal("tribonez", Play.shown(h, "Menu2/transLevelPopup/challenge/nametext"));
		// A locked level ignores the tap.
		Play.run(h, "key Escape", "wait 1", "tap 11", "wait 1");
		Assert.Equal(MENUSTATE2.MAIN, Menu2.i.currentState);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M4_chapter_stats_and_reset() {
		// PROGRESSBLU 3 shows as "current boss: 4"; the other prefs give the reset a death count,
		// money, an upgrade and a power-up to clear.
		Host h = Play.start(Play.prefs("PROGRESSBLU", 3, "STATS_DEATHSBLU", 4, "STATS_LEVCOMPLETEDBLU", 5, "MONEYBLU", 900f, "UPGRADE_BLU_DAMAGE", 2, "POWERUP_BLU", "SLOWTIME"));
		Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap 'chapter1'/stats_button", "wait 1");
		Assert.Equal(MENUSTATE2.STATS, Menu2.i.currentState);
		Assert.Equal("total deaths: 4", Play.shown(h, "Menu2/transStatsPopup/deaths/text"));
		Assert.Equal("levels completed: 5", Play.shown(h, "Menu2/transStatsPopup/levelscompleted/text"));
		Assert.Equal("current boss: 4", Play.shown(h, "Menu2/transStatsPopup/progress/text"));
		Assert.True(Menu2.i.levelGameObjects2[3]._unlocked);
		// The reset sets deaths and progress to 0, locks level 3 again, clears the upgrade and
		// power-up, and sets the money from 900 to 200.
		Play.run(h, "tap Menu2/transStatsPopup/ResetChapter");
		Assert.Equal("total deaths: 0", Play.shown(h, "Menu2/transStatsPopup/deaths/text"));
		Assert.Equal("current boss: 0", Play.shown(h, "Menu2/transStatsPopup/progress/text"));
		Assert.False(Menu2.i.levelGameObjects2[3]._unlocked);
		Assert.Equal(200f, PlayerPrefs.GetFloat("MONEYBLU", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("UPGRADE_BLU_DAMAGE", -1));
		Assert.Equal("NONE", PlayerPrefs.GetString("POWERUP_BLU", ""));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M5_options_are_kept_and_reset() {
		Host h = Play.start();
		Play.run(h, "wait 1", "tap Menu2/start/OPTIONS", "wait 1.5");
		// Each tap flips one option, so all five move away from their defaults.
		foreach (string o in new[] { "VIBRATE", "MUSIC", "SOUNDFX", "INSTRUCIONS", "TOUCHINPUT" }) h.run("tap Menu2/options/OPTIONS_" + o);
		Assert.Equal("off", Play.shown(h, "Menu2/options/optionsMusic"));
		Assert.Equal("anywhere", Play.shown(h, "Menu2/options/optionsTouchInput"));
		// Play.again starts a new host on the same save folder, so only what the options saved
		// carries over.
		h = Play.again();
		h.wait(1);
		foreach (string o in new[] { "Vibrate", "Music", "SoundFX", "Instructions" }) Assert.Equal("off", Play.shown(h, "Menu2/options/options" + o));
		Assert.Equal("anywhere", Play.shown(h, "Menu2/options/optionsTouchInput"));
		Assert.False(GameSettings.i.getMusic());
		Play.run(h, "tap Menu2/start/OPTIONS", "wait 1.5", "tap Menu2/options/OPTIONS_CREDITS", "wait 1.5");
		Assert.Equal(MENUSTATE2.CREDITS, Menu2.i.currentState);
		// After the reset the next start reads music on and a times-played count of 1.
		Play.run(h, "key Escape", "wait 1.5", "tap Menu2/options/OPTIONS_RESET");
		h = Play.again();
		h.wait(1);
		Assert.Equal("on", Play.shown(h, "Menu2/options/optionsMusic"));
		Assert.Equal(1, GameSettings.i.getTimesPlayed());
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Level 20 lies in chapter 3 (20 / 10 + 1), the one the store checks name CHAPTER.JUN, so its
	/// popup offers a purchase where play would be.
	/// </summary>
	static Dictionary<string, object> junOpen = Play.prefs("CHAP_UNLOCKED3", 1);

	[Fact]
	public void M6_wrong_or_empty_promo_code_is_refused() {
		Host h = Play.start(junOpen);
		Play.run(h, "wait 1", "tap Menu2/start/OPTIONS", "wait 1.5", "type Menu2/options/promoInputText WRONGCODE", "tap Menu2/options/PromoCode");
		Assert.False(Play.active("Menu2/options/transPromoSucces"));
		// type with no text leaves the input empty, and that is refused just as the wrong code
		// was.
		Play.run(h, "type Menu2/options/promoInputText", "tap Menu2/options/PromoCode");
		Assert.False(Play.active("Menu2/options/transPromoSucces"));
		Assert.False(GameSettings.i.getPromoCode());
		Play.run(h, "key Escape", "wait 1", "tap Menu2/start/Main", "wait 3", "tap 20", "wait 1");
		Assert.True(Play.active("Menu2/transLevelPopup/iab_unlock_chapter/IAP_BUYCHAPTER"));
		Assert.False(Play.active("Menu2/transLevelPopup/play/LoadLevel"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M7_buying_the_paid_chapter_is_refused_unpaid() {
		Host h = Play.start(junOpen);
		// With the store not ready the popup shows that it is contacting the store and hides the
		// buy button; 0.6 seconds after it turns ready the price appears.
		Store.isReady = false;
		Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap 20", "wait 1");
		Assert.Equal("contacting store...", Play.shown(h, "Menu2/transLevelPopup/contacting/text"));
		Assert.False(Play.active("Menu2/transLevelPopup/iab_unlock_chapter/IAP_BUYCHAPTER"));
		Store.isReady = true;
		h.wait(0.6f);
		Assert.Equal("$0.99", Play.shown(h, "Menu2/transLevelPopup/iab_unlock_chapter/c_text/price"));
		// Play.start leaves Store.paid false, so the purchase is refused and the chapter stays
		// locked.
		Play.run(h, "tap Menu2/transLevelPopup/iab_unlock_chapter/IAP_BUYCHAPTER", "wait 0.1");
		Assert.Equal("purchase refused: not paid", Play.shown(h, "Menu2/transLevelPopup/iab_statusmsg/msg"));
		Assert.False(IAB.i.isChapterPurchased(CHAPTER.JUN));
		Assert.False(Play.active("Menu2/transLevelPopup/play/LoadLevel"));
		// Consuming and refunding both reach the store for a chapter that is not owned, so the
		// same refusal line is printed twice.
		Play.run(h, "key Escape", "wait 1", "key Escape", "wait 1", "tap Menu2/start/OPTIONS", "wait 1.5", "tap Menu2/options/ConsumeC3", "tap Menu2/options/OPTIONS_REFUND", "wait 0.1");
		Assert.Equal(2, h.output.FindAll(l => l == "consume chapter_jun: consume refused: not owned").Count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M8_play_games_sign_in_and_out() {
		Host h = Play.start();
		Play.run(h, "wait 1", "tap Menu2/start/GPG_ACHIEVEMENTS", "wait 1");
		Assert.Equal(MENUSTATE2.GPG_POPUP, Menu2.i.currentState);
		Assert.True(Play.active("Menu2/transGPGPopup/transGPGSignin/GPG_SIGNIN"));
		Play.run(h, "tap Menu2/transGPGPopup/transGPGSignin/GPG_SIGNIN", "wait 0.1");
		Assert.True(GPG.i.isSignedIn());
		Assert.Equal(MENUSTATE2.START, Menu2.i.currentState);
		Assert.False(Play.active("Menu2/transGPGPopup"));
		// Once signed in, the achievements button and the level popup's leaderboard button each
		// print their lists into h.output.
		Play.run(h, "tap Menu2/start/GPG_ACHIEVEMENTS", "tap Menu2/start/Main", "wait 3", "tap 0", "wait 1", "tap Menu2/transLevelPopup/GPG_LEADERBOARDS");
		Assert.Contains("Achievements unlocked (0): ", h.output);
		Assert.Contains("Leaderboard LEADERBOARD_ID_BLU_MOORISH (AllTime): no scores", h.output);
		Play.run(h, "key Escape", "wait 1", "key Escape", "wait 1", "tap Menu2/start/OPTIONS", "wait 1.5", "tap Menu2/options/signout/OPTIONS_SIGNOUT");
		// Signing out shows the loading mark and hides the controller until the answer comes about
		// 0.6 seconds later.
		Assert.True(Play.active("Menu2/options/signout/gpgSignoutLoading"));
		Assert.False(Play.active("Menu2/options/signout/gpgSignoutController"));
		h.wait(0.6f);
		Assert.False(GPG.i.isSignedIn());
		Assert.True(Play.active("Menu2/options/signout/gpgSignoutController"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M9_rate_popup_on_the_seventh_start() {
		// TIMES_PLAYED 5 makes this start the sixth, which shows no popup; the next start is the
		// seventh and shows it.
		Host h = Play.start(Play.prefs("TIMES_PLAYED", 5));
		h.wait(1);
		Assert.False(Play.active("Menu2/transRatePopup"));
		h = Play.again();
		h.wait(1);
		Assert.True(Play.active("Menu2/transRatePopup/RateOpenMarket"));
		// Feedback and rating each print the URL they open; rating hides the popup and saves that
		// the player has rated.
		Play.run(h, "tap Menu2/transRatePopup/Feedback", "tap Menu2/transRatePopup/RateOpenMarket");
		Assert.Contains("OpenURL: mailto:feedback@rockets.example?subject=[Feedback The Rockets]", h.output);
		Assert.Contains("OpenURL: market://details?id=com.example.rockets", h.output);
		Assert.False(Play.active("Menu2/transRatePopup"));
		Assert.True(GameSettings.i.getHasRated());
		// Seven further starts bring no popup again, since the player has rated.
		for (int i = 0; i < 7; i++) h = Play.again();
		h.wait(1);
		Assert.False(Play.active("Menu2/transRatePopup"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void M10_play_loads_the_chosen_level() {
		Host h = Play.start();
		// 0.2 seconds after LoadLevel the menu is in LOADING; one second later scene 1 is loaded
		// with the chosen level and is on its upgrade screen.
		Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap 0", "wait 1", "tap Menu2/transLevelPopup/play/LoadLevel", "wait 0.2");
		Assert.Equal(MENUSTATE2.LOADING, Menu2.i.currentState);
		h.wait(1);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(BOSS.BLU_MOORISH, GameSettings.i.getCurrentLevel().type);
		Assert.Equal(STATE.UPGRADE, Game.i.state);
		Assert.Empty(Engine.errors);
	}
}
