/*
 * Singleton that owns the ordered list of bosses for a run. Awake fills spawnedBosses either with
 * the single boss GameSettings loads or with an instance of every prefab in bossList. The spawn
 * methods step currentIndex forward and activate the next boss, or finish the game past the end.
 * killBoss deactivates the current boss and schedules the next spawn after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class BossManager : MonoBehaviour {
	public static BossManager i;

	public List<Boss> bossList;
	public List<Boss> spawnedBosses;

	public Boss currentBoss;
	/// <summary>
	/// -1 means no boss is active yet. The spawn methods pre-increment it, so the first spawn uses
	/// index 0.
	/// </summary>
	public int currentIndex = -1;

	
	private void Awake () {
		i = this;

		//if Game Settings exists in scene, load level from game settings
		if(GameSettings.i){
			loadSelectedLevel();
		}
		//if not exists, spawn bosses normally
		else {
			preSpawnBosses();		
		}
	
		// Requires at least one entry in spawnedBosses, or indexing throws.
		currentBoss = spawnedBosses[0];
	}

	public void destroyAllBosses () {
		foreach (Boss boss in spawnedBosses){
			Destroy(boss.gameObject);
		}
	}

	private void loadSelectedLevel () {
		spawnedBosses.Add(GameSettings.i.loadCurrentLevelBoss());
	}
	
	private void preSpawnBosses () {
		foreach (Boss boss in bossList){
			spawnedBosses.Add((Boss) Instantiate(boss, Vector3.zero, Quaternion.identity));
		}
	}

	public void killBoss () {
		SoundManager.i.playFX(SOUND.boss_die);

		GUIManager.i.disableBossName();
		GUIManager.i.disablePowerupName();

		currentBoss.deactivate();

		// i is this same instance, set in Awake.
		StartCoroutine(i.spawnBossWait1Sec());
	}

	public IEnumerator spawnBossFirstTime () {
		GUIManager.i.setBossHealthMax();

		yield return new WaitForSeconds(3.0f);

		spawnBoss();
	}

	public IEnumerator spawnBossWait1Sec () {
		// Despite the method name, the delay is 2.6 seconds.
		yield return new WaitForSeconds(2.6f);

		// If the player has died, the index is not advanced and nothing further spawns.
		if(!Player.i.isDead){
			currentIndex ++;
		
			if(currentIndex < spawnedBosses.Count){
				currentBoss = spawnedBosses[currentIndex];
				currentBoss.activatePhase1();
				// The displayed level number is the level type plus one.
				if(GameSettings.i) GUIManager.i.showBossName((int)GameSettings.i.getCurrentLevel().type + 1, GameSettings.i.getCurrentLevel().name, GameSettings.i.getCurrentLevel().isChallenge);
			}
			else {
				StartCoroutine(Game.i.finishGame());
			}
		}
	}

	public void spawnBoss () {
		currentIndex ++;
	
		if(currentIndex < spawnedBosses.Count){
			currentBoss = spawnedBosses[currentIndex];
			currentBoss.activatePhase1();
			if(GameSettings.i) GUIManager.i.showBossName((int)GameSettings.i.getCurrentLevel().type + 1, GameSettings.i.getCurrentLevel().name, GameSettings.i.getCurrentLevel().isChallenge);
		}
		else {
			StartCoroutine(Game.i.finishGame());
		}
	}

	public void reset () {
		currentBoss.deactivate();
		currentIndex = -1;
		// Pairs with currentIndex -1 so the next spawnBoss activates the first boss again.
		currentBoss = spawnedBosses[0];
	}
}
