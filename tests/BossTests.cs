// Every boss class of the table fights in the game scene through its three phases to defeat (G8); what a boss
// sets going stops when it is put away, and comes again with it; BossManager destroys the bosses it spawned.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests {
	public static IEnumerable<object[]> bosses() {
		return GameScene.bossClasses.Keys.Where(b => GameScene.bossClasses[b] != typeof(BossPlaceholder)).OrderBy(b => (int)b).Select(b => new object[] { b });
	}

	const string buy = "Menu2/transLevelPopup/iab_unlock_chapter/IAP_BUYCHAPTER";

	// A save with the boss's chapter played through and unlocked, money for three upgrades bought to the top,
	// no instructions; on the start screen.
	static Host save(BOSS boss) {
		CHAPTER chapter = (CHAPTER)((int)boss % 300 / 10 + 1);
		Host h = Play.start(new Dictionary<string, object> {
			{ "PROGRESS" + chapter, 9 }, { "CHAP_UNLOCKED" + (int)chapter, 1 }, { "MONEY" + chapter, 6000f }, { "SHOWINSTRUCTIONS", 0 },
		});
		if (chapter == CHAPTER.JUN) {
			// The paid chapter is bought in its level popup, then back to the start screen.
			Play.run(h, "wait 1", "tap Menu2/start/Main", "wait 3", "tap " + (int)boss, "wait 1");
			Store.paid = true;
			try { Play.run(h, "tap " + buy, "wait 1"); } finally { Store.paid = false; }
			Assert.True(Play.active("Menu2/transLevelPopup/play/LoadLevel"), "the paid chapter is bought");
			Play.run(h, "key Escape", "wait 1.5", "key Escape", "wait 1.5");
		}
		return h;
	}

	// The boss's level on the upgrade screen, its pools filled, its attacks not started, with the upgrades named
	// bought to the top.
	public static Host level(BOSS boss, params string[] upgrades) {
		Host h = save(boss);
		Play.toLevel(h, boss);
		foreach (string upgrade in upgrades)
			for (int i = 0; i < 5; i++) h.run("tap GUIManager/upgradeScreen/" + upgrade);
		return h;
	}

	// More rockets, faster, and more lives; the damage stays at one a rocket, so a volley never takes
	// a whole phase's share of the health and every phase shows for a frame at least.
	static readonly string[] fighting = { "ROCKETS", "ATKSPEED", "LIFE" };

	[Theory, MemberData(nameof(bosses))]
	public void fightsThroughItsPhasesToDefeat(BOSS boss) {
		Host h = level(boss, fighting);
		Assert.IsType(GameScene.bossClasses[boss], BossManager.i.currentBoss);

		Play.fight(h, 60);
		h.wait(2);

		Assert.Empty(Engine.errors);
		Assert.Contains("P2,P3", string.Join(",", Play.phases));
		Assert.Equal(STATE.FINISHEDWON, Game.i.state);
		Assert.True(Play.active("GUIManager/finishedScreen"), "the finished screen is shown");
	}

	// Arana's legs may be fewer than four a side: with three it still comes in and shows its spider.
	[Fact]
	public void aranaWithThreeLegsASideComesIn() {
		Host h = save(BOSS.JUN_ARANA);
		BossArana prefab = ((GameObject)Resources.Load("bosses/jun/arana/boss_arana")).GetComponent<BossArana>();
		Transform[] left = prefab.leftLegs, right = prefab.rightLegs;
		prefab.leftLegs = left.Take(3).ToArray();
		prefab.rightLegs = right.Take(3).ToArray();
		try { Play.toLevel(h, BOSS.JUN_ARANA); } finally { prefab.leftLegs = left; prefab.rightLegs = right; }
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 5");
		Assert.Empty(Engine.errors);
		Assert.True(((BossArana)BossManager.i.currentBoss).spider.gameObject.activeInHierarchy, "the spider is shown");
	}

	// What a boss sets moving stops when it is put away: Loopaer's body drift at its defeat, and a Gordon
	// ball's spin once it has circled and exploded (the ship sits still and lets the balls come).
	[Fact]
	public void loopaerBodyStopsAtItsDefeat() {
		Host h = level(BOSS.AIR_LOOPAER, fighting);
		Play.fight(h, 60);
		Assert.Equal(STATE.FINISHEDWON, Game.i.state);
		Transform body = ((BossLoopaer)BossManager.i.currentBoss).mainBody;
		Vector3 at = body.localPosition;
		h.wait(2);
		Assert.Equal(at, body.localPosition);
	}

	[Fact]
	public void gordonBallStopsSpinningOnceItExplodes() {
		Host h = level(BOSS.JUN_GORDON, "LIFE");
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 10");
		List<Transform> balls = Engine.roots().Where(g => g.GetComponent<BossGordonExplode>() != null && !g.activeSelf).Select(g => g.transform).ToList();
		List<Vector3> turned = balls.Select(b => b.eulerAngles).ToList();
		h.wait(1);
		Assert.Equal(turned, balls.Select(b => b.eulerAngles));
	}

	// Gambalazer put back by BossManager.reset once it has come in and aims comes in again without turning to
	// the ship on its way.
	[Fact]
	public void gambalazerPutBackComesInWithoutAiming() {
		Host h = level(BOSS.BLU_GAMBALAZER);
		h.run("tap GUIManager/upgradeScreen/PLAY");
		for (int i = 0; i < 100 && !BossManager.i.currentBoss.canHit; i++) h.wait(0.1f);
		Assert.True(BossManager.i.currentBoss.canHit, "it has come in");
		BossManager.i.reset();
		BossManager.i.spawnBoss();
		Vector3 turned = BossManager.i.currentBoss.trans.eulerAngles;
		h.wait(1.5f);
		Assert.Equal(turned, BossManager.i.currentBoss.trans.eulerAngles);
	}

	[Fact]
	public void destroyAllBossesDestroysTheSpawnedBoss() {
		Host h = level(BOSS.BLU_MOORISH);
		Boss boss = BossManager.i.currentBoss;
		BossManager.i.destroyAllBosses();
		h.wait(0.1f);
		Assert.True(boss == null, "the spawned boss is destroyed");
		Assert.Empty(Engine.errors);
	}
}
