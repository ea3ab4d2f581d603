/*
 * Runs a boss whose figure slides between x positions while firing pooled bananas and curved
 * projectiles. Start fills the pools. activatePhase1 sets phase-1 values and calls startMoving,
 * which sweeps the pole across the screen. When that finishes, it starts the endless wander in
 * moveJhonny and schedules the two curved bursts after moveSpeed seconds, with bananas just after.
 * Phases 2 and 3 swap the banana spawn set, speed and repeat rate and shorten the curved burst
 * delays. The single tween field holds the pole tween and then each wander step, so deactivate
 * kills whichever is current.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class BossJhonny : Boss {
	float moveSpeed = 2.5f;
	float firerateBananaP1 = 1.2f;
	float firerateBananaP2 = 1.1f;
	float firerateBananaP3 = 0.95f;
	float bananaSpeedP1 = 250f;
	float bananaSpeedP2 = 265f;
	float bananaSpeedP3 = 280f;
	float bananaSpeed;
	float firerateCurvedP1 = 2f;
	float firerateCurvedP2 = 1.5f;
	float firerateCurvedP3 = 1f;
	float timeBetweenCurvedSpawns = .205f;
	float firerateCurved;
	int moveCounter;
	public float[] moveSegments;

	// Projectiles
	public ProjectileCurved curvedProjectile;
	public Projectile bananaProjectile;
	// Projectile Spawn Location
	public Transform jhonny;
	public Transform pole;
	public Transform[] spawnBananasP1;
	public Transform[] spawnBananasP2;
	public Transform[] spawnBananasP3;
	protected Transform[] spawnBananas;

	public Vector3 startPosition;
	public Transform spawnCurvedProjectile;

	List<ProjectileCurved> curvedProjectiles = new List<ProjectileCurved>();
	List<Projectile> bananaProjectiles = new List<Projectile>();

	float prePathSpeed = 2.5f;
	float pathSpeed = 7f;
	Tweener tween;
	
	void Start () {
		init();
		
		for (int i = 0; i < 38; i++) {
			curvedProjectiles.Add((ProjectileCurved)Instantiate(curvedProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for (int i = 0; i < 15; i++) {
			bananaProjectiles.Add((Projectile)Instantiate(bananaProjectile, Vector3.zero, Quaternion.identity));
		}
	}

	/// <summary>
	/// Eight shots per burst from the shared pool, then a wait of firerateCurved read at that
	/// moment, so a phase change applies to the next burst.
	/// </summary>
	IEnumerator shootCurvedProjectile () {
		int i = 0;
		while (i<8) {
			foreach (ProjectileCurved p in curvedProjectiles) {
				if (!p.gameObject.active) {
					Vector3 mid = new Vector3(Mathf.Cos(Time.time*0.3f)*240f+240, 400, 0);
					Vector3 end = new Vector3(Mathf.Cos(Time.time*0.3f+10)*240f+240, 40, 0);
					p.activate(spawnCurvedProjectile, mid, end);

					yield return new WaitForSeconds(timeBetweenCurvedSpawns);
					break;
				}
			}
			i++;
		}

		yield return new WaitForSeconds(firerateCurved);
		StartCoroutine (shootCurvedProjectile());
	}

	/// <summary>
	/// A second burst pattern on the same pool and spawn point, with a different sweep rate and
	/// amplitude, mid height 500, and a gap 0.4 s shorter: 1.6, 1.1 and 0.6 s across the phases.
	/// </summary>
	IEnumerator shootCurvedProjectile2 () {
		int i = 0;
		while (i<8) {
			foreach (ProjectileCurved p in curvedProjectiles) {
				if (!p.gameObject.active) {
					Vector3 mid = new Vector3(Mathf.Cos(Time.time*0.35f+8)*200+240, 500, 0);
					Vector3 end = new Vector3(Mathf.Cos(Time.time*0.35f+1)*220+240, 40, 0);
					p.activate(spawnCurvedProjectile, mid, end);

					yield return new WaitForSeconds(timeBetweenCurvedSpawns);
					break;
				}
			}
			i++;
		}

		yield return new WaitForSeconds(firerateCurved-0.4f);
		StartCoroutine (shootCurvedProjectile2());
	}

	void shootBananaProjectile () {
		// Takes one inactive banana per spawn transform of the current phase; once the pool runs
		// out, the remaining spawns fire nothing this round. Speed is set before activate so each
		// shot uses the current phase speed.
		foreach (Transform spawn in spawnBananas) {
			foreach (Projectile p in bananaProjectiles) {
				if (!p.gameObject.active) {
					p.speed = bananaSpeed;
					p.activate(spawn);
					break;
				}
			}
		}
	}

	void movePole () {
		// The pole starts at x -50 and bounces to x 475 over 3 s; the wander and all shooting
		// begin only after it lands.
		pole.position = new Vector3(-50, startPosition.y, 0);
		tween = HOTween.To(pole, 3, new TweenParms()
	        .Prop("position", new PlugVector3X(475))
	        .Ease(EaseType.EaseInBounce)
	        .OnComplete(moveJhonnyToStart));
	}

	void moveJhonnyToStart () {
		moveJhonny();
		
		// Curved fire waits until the first wander step ends (moveSpeed, 2.5 s); bananas start 0.1
		// s later and repeat at the phase-1 rate.
		Invoke("startShooting", moveSpeed);
		InvokeRepeating ("shootBananaProjectile", moveSpeed+0.1f, firerateBananaP1);
	}

	void startShooting () {
		StartCoroutine (shootCurvedProjectile2());
		StartCoroutine (shootCurvedProjectile());
	}

	void moveJhonny () {
		setCanHitTrue();

		// moveCounter is advanced before use, so the first target is moveSegments[1] and the index
		// wraps: with three segments it visits 1, 2, 0, 1. Each step aims at the segment plus up
		// to 80 units either way and chains itself through OnComplete.
		if (moveCounter < moveSegments.Length-1) {
			moveCounter++;
		} else {
			moveCounter = 0;
		}

		float x = moveSegments[moveCounter] + Random.Range(-80f, 80f);

		tween = HOTween.To(jhonny, moveSpeed, 
		                         new TweenParms()
		                         .Prop("position", new PlugVector3X(x)).Ease(EaseType.EaseOutSine)
		                         .OnComplete(moveJhonny));
	}

	public override void activatePhase1 () {
		GUIManager.i.setBossHealthMax();
		jhonny.position = startPosition;
		firerateCurved = firerateCurvedP1;
		bananaSpeed = bananaSpeedP1;
		spawnBananas = spawnBananasP1;
		Utils.showAllChilds(trans);
		startMoving();
	}

	public override void activatePhase2 () {
		Debug.Log ("************* activatePhase2");
		firerateCurved = firerateCurvedP2;
		bananaSpeed = bananaSpeedP2;
		spawnBananas = spawnBananasP2;
		CancelInvoke ("shootBananaProjectile");
		// The first phase-2 volley comes 0.6 s (half the phase-1 rate) after the switch, then
		// every 1.1 s.
		InvokeRepeating ("shootBananaProjectile", firerateBananaP1*0.5f, firerateBananaP2);
	}
	
	public override void activatePhase3 () {
		Debug.Log ("************* activatePhase3");
		firerateCurved = firerateCurvedP3;
		bananaSpeed = bananaSpeedP3;
		spawnBananas = spawnBananasP3;
		CancelInvoke ("shootBananaProjectile");
		// The first phase-3 volley comes 0.55 s after the switch, then every 0.95 s.
		InvokeRepeating ("shootBananaProjectile", firerateBananaP2*0.5f, firerateBananaP3);
	}

	public override void deactivate () {
		// Pending invokes are cancelled so a deactivated boss schedules no further shots or
		// starts.
		CancelInvoke ("startShooting");
		CancelInvoke ("shootBananaProjectile");
		base.deactivate();
		
		if (tween != null) {
			tween.timeScale = 1;
			tween.Kill();
		}
	}
	
	public override void resetProjectiles () {
		foreach (Projectile banana in bananaProjectiles) {
			banana.disable();
		}
		foreach (Projectile curve in curvedProjectiles) {
			curve.disable();
		}
	}

	public override void startMoving () {
		movePole();
	}
}
