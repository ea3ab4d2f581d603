// The rules the jobs rest on: GameSettings' progress, scores, stats, money, upgrades and options,
// Level's star scores, Achievements' thresholds and GPG's submission bookkeeping.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the rules through their public calls against fixed numbers, with each test starting from
/// a fresh Play.start() and Play.again() restarting to show what persists. The level helper builds
/// a Level straight from a boss value, so tests can set the current level without loading a scene.
/// Progress, scores, stats, money and upgrades are read back from GameSettings.i after each save,
/// while the GPG tests sign in through menu taps first and then inspect the saved scores and
/// achievements directly.
/// </summary>
public class RulesTests {
	static Level level(BOSS b, float health = 10) {
		int v = (int)b;
		// Values from 300 up are challenges, mapped back onto the same chapter: 312 gives (312 -
		// 300) / 10 + 1 = 2 and a challenge, while 12 gives chapter 2 and no challenge.
		return new Level(b, (CHAPTER)((v < 300 ? v : v - 300) / 10 + 1), PLAYER.BLU, b.ToString(), health, new List<string>(), v >= 300);
	}

	[Fact]
	public void progress_unlocks_the_next_level_the_challenge_and_the_next_chapter() {
		Play.start();
		GameSettings s = GameSettings.i;
		Assert.True(s.isChapterUnlocked(CHAPTER.BLU));
		Assert.False(s.isChapterUnlocked(CHAPTER.AIR));
		Assert.True(s.isLevelUnlocked(CHAPTER.BLU, BOSS.BLU_MOORISH));
		Assert.False(s.isLevelUnlocked(CHAPTER.BLU, BOSS.BLU_DEADBONEZ));
		// Before any progress is saved, the first boss still counts as newly unlocked.
		s.setCurrentLevel(level(BOSS.BLU_MOORISH));
		Assert.True(s.isNewlyUnlockedBoss());
		// Saving moves current progress exactly one level ahead, to the second boss, and leaves
		// the third locked.
		s.saveChapterProgress();
		Assert.True(s.justProgressed());
		Assert.Equal(BOSS.BLU_MOORISH, s.justProgressedBoss());
		Assert.True(s.isLevelCurrentProgress(CHAPTER.BLU, BOSS.BLU_DEADBONEZ));
		Assert.False(s.isLevelUnlocked(CHAPTER.BLU, BOSS.BLU_GAMBALAZER));
		Assert.False(s.isNewlyUnlockedBoss());
		Assert.Equal(BOSS.BLU_MOORISH, s.getLastPlayed());
		// A challenge saves no progress.
		s.setCurrentLevel(level(BOSS.BLU_TRIBONEZ));
		Assert.False(s.isNewlyUnlockedBoss());
		s.saveChapterProgress();
		Assert.False(s.isLevelUnlocked(CHAPTER.BLU, BOSS.BLU_GAMBALAZER));
		Assert.False(s.isChapterCompleted(CHAPTER.BLU));
		// The tenth level completes the chapter and opens the next one.
		s.setCurrentLevel(level(BOSS.BLU_CRABBLES));
		s.saveChapterProgress();
		Assert.True(s.isChapterCompleted(CHAPTER.BLU));
		Assert.True(s.isChapterUnlocked(CHAPTER.AIR));
		Assert.False(s.isChapterUnlocked(CHAPTER.JUN));
		Assert.Equal(19, s.getHighestProgress());
	}

	[Fact]
	public void stars_and_high_score_against_the_level_thresholds() {
		Play.start();
		GameSettings s = GameSettings.i;
		Level l = level(BOSS.BLU_GAMBALAZER);
		// A regular level and a challenge have different star thresholds.
		Assert.Equal(370, l.stars2);
		Assert.Equal(570, l.stars3);
		Level c = level(BOSS.BLU_TRIBONEZ);
		Assert.Equal(540, c.stars2);
		Assert.Equal(870, c.stars3);
		s.setCurrentLevel(l);
		// Each threshold is inclusive: 369 stays at one star, and exactly 370 reaches two.
		s.setStarsAmount(369);
		Assert.Equal(1, s.getStarsAmount());
		s.setStarsAmount(370);
		Assert.Equal(2, s.getStarsAmount());
		s.setStarsAmount(570);
		Assert.Equal(3, s.getStarsAmount());
		s.saveHighscore(400);
		// A lower score never replaces the stored high score, and a boss never scored reads 0.
		s.saveHighscore(300);
		Assert.Equal(400, s.getHighScore(BOSS.BLU_GAMBALAZER));
		Assert.Equal(0, s.getHighScore(BOSS.BLU_MOORISH));
	}

	[Fact]
	public void stats_add_up_per_chapter_and_reset() {
		Play.start();
		GameSettings s = GameSettings.i;
		s.setCurrentLevel(level(BOSS.BLU_MOORISH));
		// The first record marks a death: three records give two completions and one death.
		s.saveStats(new Stats(false, 35.5f, 10, 80, 0, 2));
		s.saveStats(new Stats(false, 10, 5.26f, 90, 0, 5));
		s.saveStats(new Stats(true, 0, 3, 71, 0, 4));
		Stats t = s.getStats(CHAPTER.BLU);
		Assert.Equal(2, t.totalLevelsCompleted);
		Assert.Equal(1, t.totalDeaths);
		// Money is 200 plus 35.5 + 10 + 0; time is 10 + 5.26 + 3 = 18.26, read as 18.3; accuracy
		// is (80 + 90 + 71) / 3, read as 80.3; upgrades keep the maximum, 5.
		Assert.Equal(245.5f, t.moneyCollected);
		Assert.Equal(18.3f, t.time);
		Assert.Equal(80.3f, t.accuracy);
		Assert.Equal(5, t.maxUpgradesUsed);
		Assert.Equal(0, s.getStats(CHAPTER.AIR).totalLevelsCompleted);
		// Resetting needs a chapter chosen in the menu.
		s.setCurrentMenuChapter(CHAPTER.MENU);
		s.resetStats();
		// With the menu on CHAPTER.MENU, the reset leaves the chapter's stats untouched.
		Assert.Equal(2, s.getStats(CHAPTER.BLU).totalLevelsCompleted);
		s.setCurrentMenuChapter(CHAPTER.BLU);
		s.resetStats();
		Assert.Equal(0, s.getCurrentMenuStats().totalLevelsCompleted);
		// After a reset, collected money returns to the 200 a chapter starts with.
		Assert.Equal(200f, s.getStats(CHAPTER.BLU).moneyCollected);
	}

	[Fact]
	public void money_upgrades_and_power_up_are_kept_per_chapter() {
		Play.start();
		GameSettings s = GameSettings.i;
		s.setCurrentLevel(level(BOSS.BLU_MOORISH));
		s.saveMoney(35.5f);
		s.saveUpgradeIndex(UPGRADE.DAMAGE, 3);
		s.savePowerup(POWERUP.SLOWTIME);
		s.setCurrentLevel(level(BOSS.AIR_PREYLINE));
		// A second chapter sees its own defaults, not the first chapter's saves.
		Assert.Equal(200f, s.getMoney());
		Assert.Equal(0, s.getUpgradeIndex(UPGRADE.DAMAGE));
		Assert.Equal("NONE", s.getPowerup());
		Play.again();
		s = GameSettings.i;
		s.setCurrentLevel(level(BOSS.BLU_DEADBONEZ));
		// After a restart the first chapter keeps 200 + 35.5, its upgrade index and its power-up.
		Assert.Equal(235.5f, s.getMoney());
		Assert.Equal(3, s.getUpgradeIndex(UPGRADE.DAMAGE));
		Assert.Equal("SLOWTIME", s.getPowerup());
		s.resetPowerup();
		s.resetUpgrades(CHAPTER.BLU);
		s.resetMoney(CHAPTER.BLU);
		Assert.Equal("NONE", s.getPowerup());
		Assert.Equal(0, s.getUpgradeIndex(UPGRADE.DAMAGE));
		Assert.Equal(200f, s.getMoney());
	}

	[Fact]
	public void the_promo_marker_file_unlocks_on_a_later_start() {
		Play.start();
		Assert.False(GameSettings.i.getPromoCode());
		GameSettings.i.setPromoCodeTrue();
		// Deleting the PlayerPrefs key shows that the unlock comes back from the marker file on
		// the next start, which writes the key again.
		PlayerPrefs.DeleteKey("PROMOCODE");
		Play.again();
		Assert.True(GameSettings.i.getPromoCode());
		Assert.Equal(1, PlayerPrefs.GetInt("PROMOCODE", 0));
		Assert.True(IAB.i.isChapterFreeToPlay(CHAPTER.JUN));
		// Other text in log.txt does not count as the marker, so the next start leaves JUN paid
		// while SPC stays free.
		File.WriteAllText(Path.Combine(Engine.dataPath, "log.txt"), "something else");
		PlayerPrefs.DeleteKey("PROMOCODE");
		Play.again();
		Assert.False(GameSettings.i.getPromoCode());
		Assert.False(IAB.i.isChapterFreeToPlay(CHAPTER.JUN));
		Assert.True(IAB.i.isChapterFreeToPlay(CHAPTER.SPC));
	}

	[Fact]
	public void a_pending_play_games_score_gives_way_to_a_better_one() {
		Host h = Play.start();
		// The sign-in taps come first so that the submissions below are stored in savedScores.
		Play.run(h, "tap Menu2/start/GPG_ACHIEVEMENTS", "tap Menu2/transGPGPopup/transGPGSignin/GPG_SIGNIN", "wait 0.1");
		GPG.i.submitScore(BOSS.BLU_SQUIZZO, 1264, 3);
		GPG.i.submitScore(BOSS.BLU_SQUIZZO, 3000, 3);
		GPG.i.submitScore(BOSS.BLU_SQUIZZO, 2000, 3);
		GPG.i.submitScore(BOSS.BLU_GHOSTIN, 500, 4);
		// A pending score is kept at the best of 1264, 3000 and 2000, not the latest one.
		Assert.Equal(3000, GPG.i.savedScores["LEADERBOARD_ID_BLU_SQUIZZO"]);
		Assert.Equal(5, GPG.i.savedScores["LEADERBOARD_ID_OVERALL"]);
	}

	static List<string> achievements(float accuracy, float time, float spent, float lives, Stats stats, Level l, int extraLives) {
		// Local data is cleared on each call, so the list holds only what this unlock call grants,
		// without its prefix.
		GPG.i.clearLocalData();
		Achievements.i.unlock(accuracy, time, spent, lives, stats, l, extraLives);
		return GPG.i.savedAchievements.ConvertAll(a => a.Replace("ACHIEVEMENT_ID_", ""));
	}

	[Fact]
	public void achievements_follow_their_thresholds() {
		Host h = Play.start();
		h.run("tap Menu2/start/GPG_ACHIEVEMENTS");
		h.run("tap Menu2/transGPGPopup/transGPGSignin/GPG_SIGNIN");
		h.wait(0.1f);
		// An Achievements component is made before Achievements.i is used by the helper.
		new GameObject("Achievements").AddComponent<Achievements>();
		Level l = level(BOSS.BLU_MOORISH), c = level(BOSS.BLU_TRIBONEZ);
		Assert.Equal(new List<string> { "SURESHOT", "TOOSOON", "MONEYINDABANK", "CLOSECALL" }, achievements(100, 10, 0, 0, null, l, 0));
		// 100 accuracy and 10 time both qualify, while 99.9 and 10.1 just miss.
		Assert.Empty(achievements(99.9f, 10.1f, 1, 1, null, l, 0));
		Assert.Equal(new List<string> { "TLDP" }, achievements(50, 130, 1, 1, null, l, 0));
		Stats done = new Stats { currentProgress = 9, chapter = CHAPTER.AIR, totalDeaths = 0, accuracy = 80, totalLevelsCompleted = 10, maxUpgradesUsed = 3 };
		Assert.Equal(new List<string> { "DEFEAT_C2", "DEFEAT_C_NODEATH", "DEFEAT_C_LESS4DEATH", "DEFEAT_C_NODEATH_80ACC", "DEFEAT_C_10TRIES_NODEATH", "DEFEAT_C_13TRIES_NODEATH", "DEFEAT_C_MAX3UPGRADE", "DEFEAT_C_MAX6UPGRADE", "DEFEAT_C_MAX9UPGRADE" },
			achievements(50, 50, 1, 1, done, l, 0));
		Stats some = new Stats { currentProgress = 9, chapter = CHAPTER.SPC, totalDeaths = 3, accuracy = 90, totalLevelsCompleted = 13, maxUpgradesUsed = 7 };
		Assert.Equal(new List<string> { "DEFEAT_C4", "DEFEAT_C_LESS4DEATH", "DEFEAT_C_ACC90", "DEFEAT_C_MAX9UPGRADE" }, achievements(50, 50, 1, 1, some, l, 0));
		// At progress 8 no chapter achievement is granted, even with 11 upgrades.
		Stats early = new Stats { currentProgress = 8, chapter = CHAPTER.BLU, maxUpgradesUsed = 11 };
		Assert.Empty(achievements(50, 50, 1, 1, early, l, 0));
		Assert.Equal(new List<string> { "DEFEAT_B_LEVEL", "DEFEAT_B_NOXTRALIVES" }, achievements(50, 50, 1, 1, early, c, 0));
		early.maxUpgradesUsed = 10;
		// One extra life drops DEFEAT_B_NOXTRALIVES, and 10 upgrades, unlike 11, grants
		// DEFEAT_B_MAX10UPGRADE.
		Assert.Equal(new List<string> { "DEFEAT_B_LEVEL", "DEFEAT_B_MAX10UPGRADE" }, achievements(50, 50, 1, 1, early, c, 1));
	}
}
