/*
 * Drives a three-phase dragon boss along tweened paths while it faces a point that trails the
 * player. Start fills fixed pools of main and flare projectiles. It also builds the trailing look
 * target and the wing and orb tweens, and detaches the orbs. activatePhase1 runs an entry path,
 * and when that ends the looping phase-one path, the timed volleys and the first orb begin.
 * activatePhase2 glides to a hover point and switches to flares, and activatePhase3 adds a fast
 * path, both weapons and a third orb. The single tween field always holds the current body
 * movement, so each phase kills it before replacing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class BossDracaris : Boss {
	/// <summary>
	/// How fast lookAt catches up with the player; each phase sets its own value.
	/// </summary>
	private float lookatSpeed;
	public Vector3[] path;
	public Vector3[] startPath;
	public Vector3[] pathP3;
	public Projectile mainProjectile;
	public Projectile flareProjectile;
	public Transform[] spawnMainProjectileP1;
	public Transform spawnFlareProjectile;
	public Transform spawnBallProjectile;
	public Vector3 positionP2;
	private Tweener tween;
	private Transform lookAt;
	public Transform leftWing;
	public Transform rightWing;
	private Tweener tweenLeftWing;
	private Tweener tweenRightWing;
	public Transform[] balls;

	private float mainShootRateP1 = 2.2f;
	private float flareShootRateP2 = 0.35f;
	private float mainShootRateP3 = 2.8f;
	private float flareShootRateP3 = 1.2f;
	private float mainShootDelayP1  = 0.16f;
	private float lookatSpeedP1 = 2;
	private float lookatSpeedP2 = 1.5f;
	private float lookatSpeedP3 = 2;
	private float pathSpeedP1 = 7;
	private float pathSpeedP2 = 5;
	private float pathSpeedP3 = 24;

	/// <summary>
	/// Fixed pools filled in Start. Firing reuses the first inactive entry and fires nothing when
	/// every entry is active.
	/// </summary>
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> flareProjectiles = new List<Projectile>();
	/// <summary>
	/// One slot per orb, indexed like balls; initTweens and disableBalls assume balls holds at
	/// least three entries.
	/// </summary>
	private Tweener[] tweenBall = new Tweener[3];
	private Tweener[] tweenBallRotate = new Tweener[3];
	private Tweener[] tweenBallColor = new Tweener[3];

	void Start () {
		init();
		initTweens();
	
		// pre-instantiate main fire projectiles
		for(int i = 0; i < 35; i++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}

		// pre-instantiate flare projectiles
		for(int i = 0; i < 30; i++) {
			flareProjectiles.Add((Projectile)Instantiate(flareProjectile, Vector3.zero, Quaternion.identity));
		}

		// create lookat
		lookAt = new GameObject("boss_dracaris_LOOKAT").transform;

		// disable all balls
		foreach(Transform _balls in balls) {
			// Orbs are unparented so their wandering tweens move in world space without following
			// the boss body.
			_balls.parent = null;
			_balls.gameObject.SetActive(false);
		}
	}

	void Update() {
		// Eases lookAt towards the player each frame, and every path tween faces lookAt. At 60 fps
		// with speed 2 it closes about 3.3 percent of the remaining gap per frame, so the boss
		// aims at a lagging point instead of snapping onto the player.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * lookatSpeed);
	}


	private void shootMainProjectileP1() {
		// Started by name so that activatePhase2 and deactivate can stop it with StopCoroutine
		// using the same string.
		StartCoroutine("coroutineMainProjectileP1");
	}

	/// <summary>
	/// Fires one projectile per spawn point in order, pausing mainShootDelayP1 after each. With
	/// four spawn points a volley lasts 0.64 s, well inside the 2.2 s repeat. A spawn point with no
	/// free projectile is skipped without a pause.
	/// </summary>
	IEnumerator coroutineMainProjectileP1() {
		foreach(Transform _spawn in spawnMainProjectileP1) {
			foreach(Projectile p in mainProjectiles) {
				if(!p.gameObject.active) {
					p.activate(_spawn);
					yield return new WaitForSeconds(mainShootDelayP1);
					// Leaves the pool scan so each spawn point fires only once per volley.
					break;
				}
			}
		}
	}

	private void shootFlareProjectile() {
		foreach(Projectile p in flareProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnFlareProjectile);
				break;
			}
		}
	}

	private void startMovingPath() {
		setCanHitTrue();

		// Loops the phase-one path forever, running it backwards on each return leg, while facing
		// lookAt.
		tween = HOTween.To(trans, pathSpeedP1, new TweenParms().Prop("position", new PlugVector3Path(path).LookAt(lookAt))
		                   .Loops(-1, LoopType.YoyoInverse)
		                   .Ease(EaseType.EaseOutQuad));

		InvokeRepeating("shootMainProjectileP1", 0.01f, mainShootRateP1);

		// Orb one starts from the orb spawn point before its first random leg.
		balls[0].position = spawnBallProjectile.position;
		moveBall1();
		tweenBallRotate[0].Restart();
		tweenBallColor[0].Restart();
	}


	private void moveBall1() {
		balls[0].gameObject.SetActive(true);
		// Integer Random.Range excludes its maximum, so the target X lies in 50..429 and Y in
		// 78..274.
		Vector3 position = new Vector3(Random.Range(50, 430), Random.Range(78, 275), 0);
		// Completion calls moveBall1 again, so the orb keeps drifting to new random points until
		// disableBalls kills tweenBall[0].
		tweenBall[0] = HOTween.To(balls[0], 3f, new TweenParms().Prop("position", new PlugVector3(position))
		                                         .Ease(EaseType.EaseOutQuad)
		                                         .OnComplete(moveBall1));
	}

	private void moveBall2() {
		balls[1].gameObject.SetActive(true);
		// Orbs two and three pick targets from higher Y bands and move faster, at 2.5 s and 2 s
		// per leg.
		Vector3 position = new Vector3(Random.Range(50, 430), Random.Range(155, 500), 0);
		tweenBall[1] = HOTween.To(balls[1], 2.5f, new TweenParms().Prop("position", new PlugVector3(position))
		                         .Ease(EaseType.EaseOutQuad)
		                         .OnComplete(moveBall2));
	}

	private void moveBall3() {
		balls[2].gameObject.SetActive(true);
		Vector3 position = new Vector3(Random.Range(50, 430), Random.Range(270, 600), 0);
		tweenBall[2] = HOTween.To(balls[2], 2, new TweenParms().Prop("position", new PlugVector3(position))
		                          .Ease(EaseType.EaseOutQuad)
		                          .OnComplete(moveBall3));
	}

	private void disableBalls() {
		for(int i = 0; i < tweenBallRotate.Length; i++) {
			balls[i].gameObject.SetActive(false);
			// Only the movement tween is killed here; the spin and colour tweens are kept and
			// handled by deactivate.
			if(tweenBall[i] != null) tweenBall[i].Kill();
		}
	}


	private void startRotatingWings() {
		tweenLeftWing.Restart();
		tweenRightWing.Restart();
	}


	private void initTweens() {
		// Paused tweens that are not auto-killed survive completion, so they can be Restarted in
		// every fight. The relative Z plug swings each wing 20 degrees and back.
		tweenLeftWing = HOTween.To(leftWing, 2.5f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(20f, true))
		                        .Loops(-1, LoopType.Yoyo)
		                        .Ease(EaseType.EaseInOutQuad)
		                        .Pause().AutoKill(false));

		tweenRightWing = HOTween.To(rightWing, 2.5f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(-20f, true))
		                        .Loops(-1, LoopType.Yoyo)
		                        .Ease(EaseType.EaseInOutQuad)
		                        .Pause().AutoKill(false));

		for(int i = 0; i < tweenBallRotate.Length; i++) {
			tweenBallColor[i] = HOTween.To(balls[i].GetComponent<tk2dSprite>(), 0.6f, new TweenParms().Prop("color", new PlugColor(new Color(0.59f, 0f, 0f)))
			                          .Loops(-1, LoopType.Yoyo)
			                          .Ease(EaseType.EaseInOutQuad)
			                          .Pause().AutoKill(false));

			// Spins each orb two full turns every 4.5 s, repeating without end.
			tweenBallRotate[i] = HOTween.To(balls[i], 4.5f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(720, true))
			                            .Loops(-1)
			                            .Ease(EaseType.Linear)
			                            .Pause().AutoKill(false));
		}
	}


	private void animateToP2() {
		Vector3[] pathToP2 = new Vector3[2];
		pathToP2[0] = trans.position;
		pathToP2[1] = positionP2;

		// Kills the looping phase-one path first; otherwise two tweens would drive the same
		// position.
		tween.Kill();
		// A two-point path from the current position to positionP2 that takes one second and then
		// calls startP2.
		tween = HOTween.To(trans, 1f, new TweenParms().Prop("position", new PlugVector3Path(pathToP2).LookAt(lookAt))
		                   .Ease(EaseType.EaseOutQuad)
		                   .OnComplete(startP2));
	}

	private void startP2() {
		InvokeRepeating("shootFlareProjectile", 0.01f, flareShootRateP2);

		Vector3[] bobPath = new Vector3[2];
		bobPath[0] = trans.position;
		// Bobs 50 units down and back forever around the hover point.
		bobPath[1] = trans.position - new Vector3(0, 50, 0);
		tween.Kill();
		tween = HOTween.To(trans, pathSpeedP2, new TweenParms().Prop("position", new PlugVector3Path(bobPath).LookAt(lookAt))
		                   .Loops(-1, LoopType.YoyoInverse)
		                   .Ease(EaseType.EaseOutQuad));
	}

	private void startP3() {
		// Main volleys resume at the 2.8 s rate; phase two cancelled the earlier schedule.
		InvokeRepeating("shootMainProjectileP1", 0.01f, mainShootRateP3);
		// The 0.35 s flare schedule is cancelled first so that only the slower 1.2 s schedule
		// remains.
		CancelInvoke("shootFlareProjectile");
		InvokeRepeating("shootFlareProjectile", 0.01f, flareShootRateP3);
		tween.Kill();
		tween = HOTween.To(trans, pathSpeedP3, new TweenParms().Prop("position", new PlugVector3Path(pathP3).LookAt(lookAt))
		                                       .Ease(EaseType.EaseOutQuad)
		                                       .Loops(-1, LoopType.YoyoInverse));
	}

	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		// Placing the body on the first entry point lets the entry tween start without a jump; the
		// orbs are stacked there while still hidden.
		trans.position = startPath[0];
		foreach(Transform _balls in balls) {
			_balls.position = trans.position;
		}
		Utils.showAllChilds(trans);
		lookatSpeed = lookatSpeedP1;
		startMoving();
		startRotatingWings();
	}

	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		animateToP2();
		CancelInvoke("shootMainProjectileP1");
		StopCoroutine("coroutineMainProjectileP1");

		balls[1].position = spawnBallProjectile.position;
		tweenBallRotate[1].Restart();
		tweenBallColor[1].Restart();
		moveBall2();
		lookatSpeed = lookatSpeedP2;
	}

	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		startP3();
		balls[2].position = spawnBallProjectile.position;
		tweenBallRotate[2].Restart();
		tweenBallColor[2].Restart();
		moveBall3();
		lookatSpeed = lookatSpeedP3;
	}

	public override void deactivate() {
		base.deactivate();
		tween.Kill();
		// Stops both weapon schedules and any volley in progress before the orbs are disabled.
		CancelInvoke("shootMainProjectileP1");
		StopCoroutine("coroutineMainProjectileP1");
		CancelInvoke("shootFlareProjectile");
		disableBalls();
		for(int i = 0; i < tweenBallRotate.Length; i++) {
			tweenBallRotate[i].Pause();
			// Restart rewinds each orb colour tween to its starting colour.
			tweenBallColor[i].Restart();
		}
		tweenLeftWing.Pause();
		tweenRightWing.Pause();
	}

	public override void resetProjectiles() {
		foreach(Projectile p in mainProjectiles) {
			p.disable();
		}
		foreach(Projectile f in flareProjectiles) {
			f.disable();
		}
	}


	public override void startMoving() {
		// Entry path lasting startDuration. On completion startMovingPath makes the boss hittable
		// and begins phase-one combat.
		tween = HOTween.To(trans, startDuration, new TweenParms().Prop("position", new PlugVector3Path(startPath).LookAt(lookAt))
		                   .Ease(EaseType.EaseOutQuad)
		                   .OnComplete(startMovingPath));
	}
}
