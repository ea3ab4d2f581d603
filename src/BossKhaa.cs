/*
 * Runs a boss that moves a head along a looping path while three projectile kinds fire from pools.
 * Start fills the pools and creates the spawnerSides helper. activatePhase1 moves each direct
 * child to startPath[0] and calls startMoving, whose speed-based entry tween calls startMovingPath
 * on completion. That method loops the head along path and starts repeating fade-in and main shots
 * plus the self-restarting side coroutine. Phases 2 and 3 reschedule the two repeating shots at
 * faster rates and shorten the side delay, and deactivate cancels all three.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class BossKhaa : Boss {
	float fadeInShootRateP1 = 2f;
	float fadeInShootRateP2 = 1.6f;
	float fadeInShootRateP3 = 1.1f;
	float sideShootRateP1 = 0.4f;
	float sideShootRateP2 = 0.3f;
	float sideShootRateP3 = 0.225f;
	float mainShootRateP1 = 1.2f;
	float mainShootRateP2 = 0.75f;
	float mainShootRateP3 = 0.5f;

	float sideShootRate;

	public Vector3[] path;
	public Vector3[] startPath;

	// Projectiles
	public Projectile mainProjectile;
	public Projectile fadeInProjectile;
	public Projectile sideProjectile;

	Tweener tween;

	List<Projectile> mainProjectiles = new List<Projectile>();
	List<Projectile> fadeInProjectiles = new List<Projectile>();
	List<Projectile> sideProjectiles = new List<Projectile>();
	
	// Projectile Spawn Location
	public Transform head;
	public Transform spawnFadeInProjectile;
	public Transform spawnMainProjectile;
	int spawnSideIndex;
	public List<Transform> spawnSideProjectiles = new List<Transform>();
	public Transform spawnerSides;
	
	void Start () {
		init();
		initTweens();
		getSideSpawns();
		
		for (int i = 0; i < 12; i++) {
			fadeInProjectiles.Add((Projectile)Instantiate(fadeInProjectile, Vector3.zero, Quaternion.identity));
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for (int i = 0; i < 28; i++) {
			sideProjectiles.Add((Projectile)Instantiate(sideProjectile, Vector3.zero, Quaternion.identity));
		}
		
		spawnerSides = new GameObject("spawnerSides").transform;
	}

	void startMovingPath () {
		setCanHitTrue();

		// Restart looping with Z locked, moving at the inherited speed in units per second rather
		// than over a fixed duration.
		tween = HOTween.To(head, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Linear)
	        	.OrientToPath()
	        	.LockPosition(Axis.Z))
			.Loops(-1, LoopType.Restart)
			.Ease(EaseType.Linear).SpeedBased());
		
		// Fade-in and main shots start almost at once, then repeat every 2 s and 1.2 s.
		InvokeRepeating ("shootFadeInProjectile", 0.01f, fadeInShootRateP1);
		InvokeRepeating ("shootMainProjectile", 0.1f, mainShootRateP1);
		StartCoroutine ("shootSideProjectile");
		HOTween.showPathGizmos = true;
	}
	
	void shootFadeInProjectile () {
		foreach (Projectile p in fadeInProjectiles) {
			if (!p.gameObject.active) {
				p.activate(spawnFadeInProjectile);
				break;
			}
		}
	}
	
	void shootMainProjectile () {
		foreach (Projectile p in mainProjectiles) {
			if (!p.gameObject.active) {
				p.activate(spawnMainProjectile);
				break;
			}
		}
	}

	IEnumerator shootSideProjectile () {
		// Each cycle fires a pair through the one shared spawnerSides transform: the current spawn
		// turned +65 degrees, then the next spawn turned -65. The index advances twice with
		// wraparound, so with three spawns the signs alternate per spawn: 0+, 1-, 2+, 0-, 1+, 2-.
		// The list must not be empty.
		spawnerSides.position = spawnSideProjectiles[spawnSideIndex].position;
		spawnerSides.eulerAngles = spawnSideProjectiles[spawnSideIndex].eulerAngles + new Vector3 (0, 0, 65);
		foreach (Projectile p in sideProjectiles) {
			if (!p.gameObject.active) {
				p.activate(spawnerSides);
				break;
			}
		}

		spawnSideIndex++;
		if (spawnSideIndex > spawnSideProjectiles.Count-1) {
			spawnSideIndex = 0;
		}
		spawnerSides.position = spawnSideProjectiles[spawnSideIndex].position;
		spawnerSides.eulerAngles = spawnSideProjectiles[spawnSideIndex].eulerAngles - new Vector3 (0, 0, 65);
		foreach (Projectile p in sideProjectiles) {
			if (!p.gameObject.active) {
				p.activate(spawnerSides);
				break;
			}
		}

		spawnSideIndex++;
		if (spawnSideIndex > spawnSideProjectiles.Count-1) {
			spawnSideIndex = 0;
		}

		// sideShootRate is read each cycle, so a phase change applies from the next pair.
		yield return new WaitForSeconds(sideShootRate);
		StartCoroutine ("shootSideProjectile");
	}

	void initTweens () {

	}

	void flashMainEye () {
	}

	void resetColors () {
	}

	void getSideSpawns () {
	}

	void resetChids () {
		// Only direct children are moved, all to the first entry point.
		foreach (Transform child in transform) {
			child.position = startPath[0];
		}
	}

	public override void activatePhase1 () {
		GUIManager.i.setBossHealthMax();
		resetChids();
		sideShootRate = sideShootRateP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
	
	public override void activatePhase2 () {
		Debug.Log ("************* activatePhase2");
		sideShootRate = sideShootRateP2;
		CancelInvoke ("shootFadeInProjectile");
		CancelInvoke ("shootMainProjectile");
		// Each new schedule fires first after half the previous rate, here 1 s and 0.6 s, then
		// repeats at 1.6 s and 0.75 s.
		InvokeRepeating ("shootFadeInProjectile", fadeInShootRateP1*0.5f, fadeInShootRateP2);
		InvokeRepeating ("shootMainProjectile", mainShootRateP1*0.5f, mainShootRateP2);
	}
	
	public override void activatePhase3 () {
		Debug.Log ("************* activatePhase3");
		sideShootRate = sideShootRateP3;
		CancelInvoke ("shootFadeInProjectile");
		CancelInvoke ("shootMainProjectile");
		// First shots come after 0.8 s and 0.375 s, then every 1.1 s and 0.5 s.
		InvokeRepeating ("shootFadeInProjectile", fadeInShootRateP2*0.5f, fadeInShootRateP3);
		InvokeRepeating ("shootMainProjectile", mainShootRateP2*0.5f, mainShootRateP3);
	}

	public override void deactivate () {
		// StopCoroutine by name works because the side coroutine is always started by name.
		StopCoroutine("shootSideProjectile");
		CancelInvoke ("shootFadeInProjectile");
		CancelInvoke ("shootMainProjectile");
		base.deactivate();
		resetColors();
		tween.Kill();
	}

	public override void resetProjectiles () {
		foreach (Projectile p in fadeInProjectiles) {
			p.disable();
		}
		foreach (Projectile p in sideProjectiles) {
			p.disable();
		}
		foreach (Projectile p in mainProjectiles) {
			p.disable();
		}
	}
	
	public override void startMoving () {
		// Entry along startPath, facing its direction; its completion is what starts the loop and
		// all shooting.
		tween = HOTween.To(head, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Linear)
	       		.OrientToPath())
			.Ease(EaseType.Linear).SpeedBased()
			.OnComplete(startMovingPath));
	}
}
