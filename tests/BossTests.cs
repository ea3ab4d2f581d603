// Every boss class of the table fights in the game scene through its three phases to defeat (G8).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests {
	public static IEnumerable<object[]> bosses() {
		return GameScene.bossClasses.Keys.Where(b => GameScene.bossClasses[b] != typeof(BossPlaceholder)).OrderBy(b => (int)b).Select(b => new object[] { b });
	}

	const string buy = "Menu2/transLevelPopup/iab_unlock_chapter/IAP_BUYCHAPTER";

	[Theory, MemberData(nameof(bosses))]
	public void fightsThroughItsPhasesToDefeat(BOSS boss) {
		CHAPTER chapter = (CHAPTER)((int)boss % 300 / 10 + 1);
		// The chapter played through and unlocked, money for three upgrades bought to the top, no instructions.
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
		Play.toLevel(h, boss);
		Assert.IsType(GameScene.bossClasses[boss], BossManager.i.currentBoss);
		// More rockets, faster, and more lives; the damage stays at one a rocket, so a volley never takes
		// a whole phase's share of the health and every phase shows for a frame at least.
		foreach (string upgrade in new[] { "ROCKETS", "ATKSPEED", "LIFE" })
			for (int i = 0; i < 5; i++) h.run("tap GUIManager/upgradeScreen/" + upgrade);

		Play.fight(h, 60);
		h.wait(2);

		Assert.Empty(Engine.errors);
		Assert.Contains("P2,P3", string.Join(",", Play.phases));
		Assert.Equal(STATE.FINISHEDWON, Game.i.state);
		Assert.True(Play.active("GUIManager/finishedScreen"), "the finished screen is shown");
	}
}
