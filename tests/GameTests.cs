// The game jobs, G1 to G7, through the host: menu -> level -> upgrades -> play -> the end.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from Play.start on a new save folder, so the prefs it passes are the only
/// saved state it begins with; the tests run one at a time because Play sets shared statics such as
/// Engine.dataPath, the store flags and the random seed.
/// </summary>
public class GameTests {
	[Fact]
	public void G1_the_level_brings_its_player_boss_colours_doodas_and_music() {
		// Play.toLevel taps the level button named by the BOSS value as a number, so AIR_BEEZEE +
		// 1 picks the next value in the enum; the checks below expect that level to bring the air
		// player and a BossPreyline.
		Host h = Play.start(Play.prefs("CHAP_UNLOCKED2", 1, "PROGRESSAIR", 0));
		Play.toLevel(h, BOSS.AIR_BEEZEE + 1);
		Assert.Equal(PLAYER.AIR, GameSettings.i.getCurrentLevel().player);
		Assert.Equal("player_air(Clone)", Player.i.name);
		Assert.IsType<BossPreyline>(BossManager.i.currentBoss);
		Assert.Equal(new Color(.92f, 1.0f, .0f), BG.i.getBG().color);
		// No SHOWINSTRUCTIONS pref is saved here, so the instruction screen comes up after PLAY
		// and CONTINUE has to be tapped to get into play before the lives screen is read.
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "tap GUIManager/instructionScreen/CONTINUE", "wait 0.5");
		Assert.Equal(new Color(.89f, .97f, .0f), GUIManager.i.livesScreen.GetChild(0).GetComponent<tk2dSprite>().color);
		Assert.True(Object.FindObjectsOfType(typeof(Dooda)).Length > 10);
		// The second AudioSource on the sound manager is the one expected to carry the level's
		// music.
		AudioSource music = SoundManager.i.GetComponents<AudioSource>()[1];
		Assert.Equal("bground_air", music.clip.name);
		Assert.True(music.isPlaying);
		// Engine.errors must be empty at the end of every test, so any error the game logs during
		// the run fails it even when the other checks pass.
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G2_upgrades_and_power_ups_are_bought_with_the_chapter_money() {
		Host h = Play.start(Play.prefs("MONEYBLU", 450f));
		Play.toLevel(h, BOSS.BLU_MOORISH);
		Assert.Equal("450$", Play.shown(h, "GUIManager/upgradeScreen/moneyTextUpgrade"));
		// The two taps take 300 of the 450 and leave 150; the button text then shows level 2 of 5
		// and the price of the next level, 300.
		Play.run(h, "tap GUIManager/upgradeScreen/DAMAGE", "tap GUIManager/upgradeScreen/DAMAGE");
		Assert.Equal("damage 2/5  300$", Play.shown(h, "GUIManager/upgradeScreen/DAMAGE/text"));
		Assert.Equal("150$", Play.shown(h, "GUIManager/upgradeScreen/moneyTextUpgrade"));
		// 300 is more than is left: refused.
		h.run("tap GUIManager/upgradeScreen/DAMAGE");
		Assert.Equal(2, GameSettings.i.getUpgradeIndex(UPGRADE.DAMAGE));
		// LIFE is bought from the 150 left, which leaves the 50 the power-up screen shows.
		Play.run(h, "tap GUIManager/upgradeScreen/LIFE", "tap GUIManager/upgradeScreen/POWERUPS", "wait 0.5");
		Assert.Equal(3, Player.i.lives);
		Assert.Equal("50$", Play.shown(h, "GUIManager/powerupScreen/moneyTextPowerup"));
		Play.run(h, "tap GUIManager/powerupScreen/SLOWTIME", "wait 0.5");
		Assert.Equal("slow time", Play.shown(h, "GUIManager/powerupInfoScreen/powerupInfoHeader"));
		// With 50 left the purchase is refused and the power-up stays NONE; once saveMoney(200)
		// has run the same tap buys it, and 100 is what ends up saved under MONEYBLU.
		h.run("tap GUIManager/powerupInfoScreen/BUY_POWERUP");
		Assert.Equal("NONE", GameSettings.i.getPowerup());
		GameSettings.i.saveMoney(200);
		h.run("tap GUIManager/powerupInfoScreen/BUY_POWERUP");
		Assert.Equal("SLOWTIME", GameSettings.i.getPowerup());
		Assert.Equal("slow time", Play.shown(h, "GUIManager/powerupScreen/powerupActiveName"));
		Play.run(h, "tap GUIManager/powerupScreen/POWERUPS_BACK", "wait 0.5");
		Assert.True(Play.active("GUIManager/upgradeScreen/PLAY"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("MONEYBLU", 0));
		// ROCKETS stops once each of the ship's spawn points has its rocket.
		GameSettings.i.saveMoney(900);
		// Five taps stop at 3/3 and only 500 of the 900 is spent, so the taps past the third spend
		// nothing.
		for (int i = 0; i < 5; i++) h.run("tap GUIManager/upgradeScreen/ROCKETS");
		Assert.Equal("rockets 3/3", Play.shown(h, "GUIManager/upgradeScreen/ROCKETS/text"));
		Assert.Equal(400f, PlayerPrefs.GetFloat("MONEYBLU", 0));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G3_instructions_countdown_and_boss_name() {
		Host h = Play.start();
		Play.toLevel(h, BOSS.BLU_MOORISH);
		// No SHOWINSTRUCTIONS pref, so PLAY leads to the INSTRUCTIONS state and not to the
		// countdown.
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 0.5");
		Assert.Equal(STATE.INSTRUCTIONS, Game.i.state);
		// show has the host print each active text mesh as "path: text" into h.output, the same
		// lines Play.shown searches.
		h.run("show");
		Assert.Contains("GUIManager/instructionScreen/instruction(Clone): defeat moorish by:", h.output);
		Play.run(h, "tap GUIManager/instructionScreen/CONTINUE", "wait 0.5");
		// The countdown reads 3, then 2 one second later, then GO! two seconds after that, by
		// which time the state is PLAY.
		Assert.Equal("3", Play.shown(h, "GUIManager/countdownScreen/countdownText"));
		h.wait(1);
		Assert.Equal("2", Play.shown(h, "GUIManager/countdownScreen/countdownText"));
		h.wait(2);
		Assert.Equal("GO!", Play.shown(h, "GUIManager/countdownScreen/countdownText"));
		Assert.Equal(STATE.PLAY, Game.i.state);
		Assert.Equal("1. moorish", Play.shown(h, "GUIManager/bossNameScreen/bossNameText"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G5_lifting_the_finger_pauses_and_touching_the_ship_resumes() {
		// SHOWINSTRUCTIONS 0 skips the instruction screen, so 3.5 seconds after PLAY the countdown
		// is over and the finger can take the ship.
		Host h = Play.start(Play.prefs("SHOWINSTRUCTIONS", 0));
		Play.toLevel(h, BOSS.BLU_MOORISH);
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 3.5", "down 240 120", "move 240 220", "wait 1", "up");
		Assert.Equal(STATE.PAUSE, Game.i.state);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.active("GUIManager/pauseScreen/pauseStats"));
		// gameTime is kept so the next steps can show that a touch away from the ship, at 100 100,
		// leaves the game paused and its clock stopped.
		float t = Player.i.gameTime;
		Play.run(h, "wait 1", "down 100 100", "wait 0.1");
		Assert.Equal(STATE.PAUSE, Game.i.state);
		Assert.Equal(t, Player.i.gameTime);
		// The ship is at y 300: the finger goes back on it.
		Play.run(h, "up", "down 240 220", "wait 0.5");
		Assert.Equal(STATE.PLAY, Game.i.state);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.active("GUIManager/pauseScreen/pauseStats"));
		Assert.True(Player.i.gameTime > t);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G4_the_fight() {
		// A boss that turns to face where it shoots.
		Host h = Play.start(Play.prefs("SHOWINSTRUCTIONS", 0, "MONEYBLU", 1000f, "PROGRESSBLU", 2));
		Play.toLevel(h, BOSS.BLU_SQUIZZO);
		// Two LIFE levels and the SIDEROCKETS power-up are bought out of the 1000 before play, so
		// the fight can lose lives and show the power-up icon.
		Play.run(h, "tap GUIManager/upgradeScreen/LIFE", "tap GUIManager/upgradeScreen/LIFE", "tap GUIManager/upgradeScreen/POWERUPS", "wait 0.5",
			"tap GUIManager/powerupScreen/SIDEROCKETS", "tap GUIManager/powerupInfoScreen/BUY_POWERUP", "tap GUIManager/powerupScreen/POWERUPS_BACK", "wait 0.5",
			"tap GUIManager/upgradeScreen/PLAY", "wait 3.5");
		// The finger moves the ship, clamped to the screen.
		Play.run(h, "down 240 120", "move 100 120", "move -50 900");
		// The last move lies off the screen on both axes, and the ship ends at (0, 800), the
		// corner it is clamped to.
		Assert.Equal(new Vector3(0, 800, 0), Player.i.trans.position);
		Play.run(h, "move 240 120", "wait 0.5");
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(ProjectilePlayerForward)).Length > 0);
		// The callback runs on each frame of the fight and keeps the fewest lives, the lowest
		// health and the most rockets seen, since the end state alone shows only the last frame.
		int lives = Player.i.lives, fewestLives = lives, mostRockets = 0;
		float health = 1;
		bool powerup = false;
		Play.fight(h, 60, () => {
			fewestLives = Mathf.Min(fewestLives, Player.i.lives);
			// The health bar's x scale is divided by 120 and read as a fraction that starts at 1;
			// the lowest value seen must fall under 0.33.
			health = Mathf.Min(health, GUIManager.i.healthbar.scale.x / 120);
			powerup |= GUIManager.i.powerupIconIngame.gameObject.activeSelf;
			mostRockets = Mathf.Max(mostRockets, UnityEngine.Object.FindObjectsOfType(typeof(ProjectilePlayerForward)).Length);
		});
		// Play.note adds a phase only when it differs from the last one noted, so the joined list
		// holds each change once, in order.
		Assert.Contains("P1,P2,P3", string.Join(",", Play.phases));
		Assert.True(health < 0.33f);
		Assert.True(Player.i.moneyCollected > 0);
		Assert.True(powerup);
		Assert.True(fewestLives < lives);
		Assert.True(Player.i.score > 0);
		Assert.Equal(Player.i.score.ToString(), GUIManager.i.scoreText.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G7_losing_shows_the_lost_screen_and_counts_the_death() {
		Host h = Play.start(Play.prefs("SHOWINSTRUCTIONS", 0));
		Play.toLevel(h, BOSS.BLU_MOORISH);
		// The ship stays where the boss's shots come down.
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 3.5", "down 240 120");
		// Up to sixty one-second waits, stopping as soon as the state leaves PLAY.
		for (int i = 0; i < 60 && Game.i.state == STATE.PLAY; i++) h.wait(1);
		Assert.True(Player.i.isDead);
		Assert.Equal(STATE.FINISHEDLOST, Game.i.state);
		h.wait(1.5f);
		Assert.True(Play.active("GUIManager/finishedScreen/RETRY"));
		Assert.False(Play.active("GUIManager/finishedScreen/winButtons"));
		// A loss adds one death and no completed level, and saves neither a high score nor
		// progress, so PROGRESSBLU reads back as its -1 default.
		Assert.Equal(1, GameSettings.i.getCurrentStats().totalDeaths);
		Assert.Equal(0, GameSettings.i.getCurrentStats().totalLevelsCompleted);
		Assert.Equal(0, PlayerPrefs.GetFloat("HIGHSCOREBLU_MOORISH", 0));
		Assert.Equal(-1, PlayerPrefs.GetInt("PROGRESSBLU", -1));
		Play.run(h, "tap GUIManager/finishedScreen/RETRY", "wait 0.5");
		Assert.Equal(STATE.UPGRADE, Game.i.state);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void G6_winning_saves_the_run_and_submits_it_to_play_games() {
		// The chapter's last level, whose boss is the host's placeholder.
		Host h = Play.start(Play.prefs("SHOWINSTRUCTIONS", 0, "MONEYBLU", 3600f, "PROGRESSBLU", 8));
		// Signing in first is what makes the win submit its score and achievement to play games.
		Play.run(h, "wait 1", "tap Menu2/start/GPG_ACHIEVEMENTS", "tap Menu2/transGPGPopup/transGPGSignin/GPG_SIGNIN", "wait 0.5");
		Play.toLevel(h, BOSS.BLU_CRABBLES);
		// Five taps on each of the three upgrades, as BossTests.level does, so the fight can be
		// won within its 60 seconds.
		foreach (string upgrade in new[] { "ROCKETS", "ATKSPEED", "LIFE" })
			for (int i = 0; i < 5; i++) h.run("tap GUIManager/upgradeScreen/" + upgrade);
		// The first submission fails: the failure mark, then a retry succeeds.
		h.run("fail");
		Play.fight(h, 60);
		Assert.Equal(STATE.FINISHEDWON, Game.i.state);
		// Straight after the win the loading mark shows; 1.5 seconds later the failure mark shows,
		// and the unsent score is kept in GPG.i.savedScores.
		Assert.True(Play.active("GUIManager/gpgScreen/gpgLoading"));
		h.wait(1.5f);
		Assert.True(Play.active("GUIManager/gpgScreen/gpgFail"));
		Assert.Single(GPG.i.savedScores);
		// Tapping the failure mark sends the kept score and achievement again; this time it
		// succeeds and both lists are left empty.
		Play.run(h, "tap GUIManager/gpgScreen/gpgFail", "wait 0.1");
		Assert.True(Play.active("GUIManager/gpgScreen/gpgSucces"));
		Assert.Empty(GPG.i.savedScores);
		Assert.Empty(GPG.i.savedAchievements);
		// With nothing left to send, no loading mark that no answer would end.
		GPG.i.reSubmit();
		Assert.False(Play.active("GUIManager/gpgScreen/gpgLoading"));
		int score = Player.i.score;
		Assert.Equal(score, Prime31.PlayGameServices.scores["LEADERBOARD_ID_BLU_CRABBLES"]);
		Assert.Equal(10, Prime31.PlayGameServices.scores["LEADERBOARD_ID_OVERALL"]);
		Assert.Contains("ACHIEVEMENT_ID_DEFEAT_BLU_CRABBLES", Prime31.PlayGameServices.achievements);
		// What the run saved.
		int stars = GameSettings.i.getStarsAmount();
		// The stars shown are the star sprites whose objects are active, and their count must
		// equal getStarsAmount.
		Assert.Equal(stars, GUIManager.i.starsSprites.Length - System.Array.FindAll(GUIManager.i.starsSprites, s => !s.gameObject.activeSelf).Length);
		Assert.Equal(score, PlayerPrefs.GetFloat("HIGHSCOREBLU_CRABBLES", 0));
		Assert.Equal(score.ToString(), Play.shown(h, "GUIManager/finishedScreen/highscore"));
		Assert.Equal(Player.i.moneyCollected, PlayerPrefs.GetFloat("MONEYBLU", 0));
		// PROGRESSBLU goes from the 8 it started at to 9.
		Assert.Equal(9, PlayerPrefs.GetInt("PROGRESSBLU", -1));
		Play.run(h, "tap GUIManager/finishedScreen/STATS", "wait 0.5");
		Assert.Equal("levels completed: 1", Play.shown(h, "GUIManager/statsScreen/statsLevelsCompleted"));
		Play.run(h, "tap GUIManager/statsScreen/STATS_BACK", "wait 0.5", "tap GUIManager/finishedScreen/MENU", "wait 0.5");
		// Back on the map: the level is starred, the chapter's challenge and the next chapter are open, and
		// the arrow follows the path to it.
		Assert.Equal(MENUSTATE2.MAIN, Menu2.i.currentState);
		// levelGameObjects2 is keyed by the BOSS value as a number: 9 is the level just won, 301
		// the chapter's challenge, and 10 the first level of the next chapter, since 10 / 10 + 1
		// gives chapter 2.
		Assert.True(Menu2.i.levelGameObjects2[9].stars[0].enabled);
		Assert.True(Menu2.i.levelGameObjects2[301]._unlocked);
		Assert.True(Menu2.i.levelGameObjects2[10]._unlocked);
		Assert.True(Play.active("Menu2/arrow"));
		Assert.Empty(Engine.errors);
	}
}
