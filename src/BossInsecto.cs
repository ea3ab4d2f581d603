/*
 * Runs a boss fight that fires pooled projectiles while flying a looping path. Start builds fixed
 * pools of pulse, ball and curved projectiles plus two helper transforms. activatePhase1 then
 * places the boss at startPath[0], starts the wing flaps and calls startMoving, whose entry tween
 * calls startMovingPath when it completes. That method loops the body along path, facing lookAt,
 * which Update eases toward the player, and starts the pulse and ball coroutines. Phases 2 and 3
 * only shorten their delays, and phase 3 adds curved bursts. Each shooter restarts itself by name,
 * so deactivate's StopCoroutine calls by name end them.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class BossInsecto : Boss {
	float pulseShootRateP1 = 1.1f;
	float pulseShootRateP2 = 0.9f;
	float pulseShootRateP3 = 0.7f;
	float ballShootRateP1 = 1.5f;
	float ballShootRateP2 = 1.3f;
	float ballShootRateP3 = 1f;
	float pulseShootRate;
	float ballShootRate;
	float firerateCurvedP3 = 1f;
	float timeBetweenCurvedSpawns = .25f;
	public int amountCurved = 6;

	public Vector3[] startPath;
	public Vector3[] path;
	// Projectiles
	public ProjectilePulse pulseProjectile;
	public ProjectileCurved curvedProjectile;
	public Projectile ballProjectile;
	// Projectile Spawn Location
	public Transform leftWing;
	public Transform rightWing;
	public Transform spawnCurvedProjectile;
	public Transform spawnBallProjectile;
	public float[] pulseMaxAngle;
	Transform spawnPulseProjectile;

	List<ProjectilePulse> pulseProjectiles = new List<ProjectilePulse>();
	List<ProjectileCurved> curvedProjectiles = new List<ProjectileCurved>();
	List<Projectile> ballProjectiles = new List<Projectile>();

	int pulseIndex;

	// Paths
	float pathSpeed = 50;
	Tweener tween;
	Tweener tweenLeftWing;
	Tweener tweenRightWing;
	Transform lookAt;

	void Start () {
		init();
		initTweens();

		// Pool sizes cap how many shots of each kind can be live at once; a shooter that finds
		// every instance active skips that shot.
		for (int i = 0; i < 11; i++) {
			pulseProjectiles.Add((ProjectilePulse)Instantiate(pulseProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for (int i = 0; i < 9; i++) {
			ballProjectiles.Add((Projectile)Instantiate(ballProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for (int i = 0; i < 12; i++) {
			curvedProjectiles.Add((ProjectileCurved)Instantiate(curvedProjectile, Vector3.zero, Quaternion.identity));
		}

		lookAt = new GameObject("LOOKAT_INSECTO").transform;
		spawnPulseProjectile = new GameObject("SPAWN_PULSE").transform;
		spawnPulseProjectile.position = new Vector3(240, 802, 0);
	}

	/// <summary>
	/// Both wing tweens swing the local Z angle by a relative 11 degrees and back, forever. They
	/// are created paused and with AutoKill off so moveWings can Restart and stopWings can Pause
	/// the same instances repeatedly.
	/// </summary>
	void initTweens () {
		tweenLeftWing = HOTween.To(leftWing, 0.5f, new TweenParms()
			.Prop("localEulerAngles", new PlugVector3Z(11, true))
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.EaseOutQuad)
			.Pause()
			.AutoKill(false));
		tweenRightWing = HOTween.To(rightWing, 0.5f, new TweenParms()
		    .Prop("localEulerAngles", new PlugVector3Z(-11, true))
		    .Loops(-1, LoopType.Yoyo)
		    .Ease(EaseType.EaseOutQuad)
		    .Pause()
		    .AutoKill(false));
	}

	void moveWings () {
		tweenLeftWing.Restart();
		tweenRightWing.Restart();
	}

	void stopWings () {
		tweenLeftWing.Pause();
		tweenRightWing.Pause();
	}

	IEnumerator shootPulseProjectile () {
		// pulseIndex cycles 0, 1, 2 and picks both a horizontal band for the aim point and the
		// matching pulseMaxAngle entry, so that array needs at least three values. Band y ranges:
		// index 0 gives 507 to 750, index 1 gives 285 to 528, index 2 gives 63 to 306.
		if (pulseIndex > 2) {
			pulseIndex = 0;
		}
		foreach (ProjectilePulse p in pulseProjectiles) {
			if (!p.gameObject.active) {

				// Calc Position and angle
				float x = Random.Range(50f, 430f);
				float y = 750 - pulseIndex*222 - Random.Range(0, 243f);


				// The emitter points straight down (180 degrees) plus a random tilt up to the
				// band's max angle. The random x, y point only sets the travel distance: for
				// example, x 240 and y 750 give 52 from the emitter at (240, 802).
				float rotation_z = Random.Range(-pulseMaxAngle[pulseIndex], pulseMaxAngle[pulseIndex]);
				spawnPulseProjectile.localEulerAngles = new Vector3(0, 0, 180+rotation_z);

				// Calc distance
				float distance = Vector3.Magnitude(spawnPulseProjectile.position-new Vector3(x, y, 0));

				// The band advances only when a projectile actually fired.
				pulseIndex++;
				p.activate(spawnPulseProjectile, distance);
				break;
			}
		}

		// The delay is read on every cycle, so a phase change takes effect after the current wait.
		yield return new WaitForSeconds(pulseShootRate);
		StartCoroutine ("shootPulseProjectile");
	}

	IEnumerator shootBallProjectile () {
		foreach (Projectile p in ballProjectiles) {
			if (!p.gameObject.active) {
				p.activate(spawnBallProjectile);
				break;
			}
		}
		
		yield return new WaitForSeconds(ballShootRate);
		StartCoroutine ("shootBallProjectile");
	}

	IEnumerator shootCurvedProjectile () {
		int i = 0;
		// Fires amountCurved shots timeBetweenCurvedSpawns apart; if the pool is exhausted, that
		// iteration still counts but passes without a wait. The mid and end x values both sweep
		// across 0 to 480 with time, the end offset by a 10-radian phase.
		while (i<amountCurved) {
			foreach (ProjectileCurved p in curvedProjectiles) {
				if (!p.gameObject.active) {
					Vector3 mid = new Vector3(Mathf.Cos(Time.time*0.3f)*240+240, 400, 0);
					Vector3 end = new Vector3(Mathf.Cos(Time.time*0.3f+10)*240+240, 40, 0);
					p.activate(spawnCurvedProjectile, mid, end);
					
					yield return new WaitForSeconds(timeBetweenCurvedSpawns);
					break;
				}
			}
			i++;
		}
		
		yield return new WaitForSeconds(firerateCurvedP3);
		StartCoroutine ("shootCurvedProjectile");
	}

	void startMovingPath () {
		setCanHitTrue();

		// Endless back-and-forth linear path taking pathSpeed seconds per leg and turned toward
		// lookAt; only from here is the boss hittable and firing.
		tween = HOTween.To(trans, pathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Linear).LookAt(lookAt))
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.Yoyo));

		StartCoroutine ("shootPulseProjectile");
		StartCoroutine ("shootBallProjectile");
	}

	void Update () {
		// Moving lookAt by a fraction of the gap each frame (about 5% at 60 fps) makes the boss
		// turn toward the player with lag instead of snapping.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime*3);
	}

	public override void activatePhase1 () {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		pulseShootRate = pulseShootRateP1;
		ballShootRate = ballShootRateP1;
		moveWings();
		Utils.showAllChilds(trans);
		startMoving();
	}

	public override void activatePhase2 () {
		Debug.Log ("************* activatePhase2");
		pulseShootRate = pulseShootRateP2;
		ballShootRate = ballShootRateP2;
	}

	public override void activatePhase3 () {
		Debug.Log ("************* activatePhase3");
		pulseShootRate = pulseShootRateP3;
		ballShootRate = ballShootRateP3;
		StartCoroutine ("shootCurvedProjectile");
	}
	
	public override void deactivate () {
		StopCoroutine("shootPulseProjectile");
		StopCoroutine("shootBallProjectile");		
		StopCoroutine("shootCurvedProjectile");
		base.deactivate();
		
		// tween holds whichever path tween was created last, entry or loop.
		if (tween != null) {
			tween.timeScale = 1;
			tween.Kill();
		}
		stopWings();
	}
	
	public override void resetProjectiles () {
		foreach (ProjectilePulse pulse in pulseProjectiles) {
			pulse.disable();
			pulse.disableProjectiles();
		}

		foreach (BossGordonExplode ball in ballProjectiles) {
			ball.resetProjectiles();
			ball.disable();
		}

		foreach (Projectile curve in curvedProjectiles) {
			curve.disable();
		}
	}

	public override void startMoving () {
		// Entry flight along startPath over startDuration; its completion callback is what starts
		// the loop and the shooters.
		tween = HOTween.To(trans, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Linear).LookAt(lookAt))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath));
	}
}
