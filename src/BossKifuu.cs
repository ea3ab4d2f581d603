/*
 * Runs a three-phase boss fight. Phases 1 and 2 drop pooled small projectiles from a spawn point
 * that alternates between a left and a right screen band. Phase 3 flies `bigKifuu` along a curved
 * path that keeps facing a point trailing the player, drops star projectiles and periodically
 * pauses to fire bursts of scale-rotate projectiles. All projectiles come from pools filled in
 * Start, and a shot is silently skipped if every pooled object is active. Timers and the burst
 * coroutine are started by string name, so deactivate cancels those same names; Start must run
 * before any phase method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossKifuu : Boss {

	/// <summary>
	/// Seconds the path tween stays paused after a scale-rotate burst. It is also added to the
	/// burst repeat interval, so a new burst never starts inside the paused window.
	/// </summary>
	private float totalDurationScaleRotate;

	public Projectile smallKifuuProjectileP1;
	public Projectile smallKifuuProjectileP2;
	public ProjectileScaleRotate scaleRotateProjectile;
	public Projectile starProjectileP3;

	public Vector3[] startPath;
	public Vector3[] path;
	public tk2dSprite eyes;

	public Transform spawnSmallKifuu;
	public Transform[] spawnScaleRotate;
	public Transform bigKifuu;
	public Transform[] leftLegs;
	public Transform[] rightLegs;

	private Tweener tween;
	private Tweener tweenEyes;
	/// <summary>
	/// Shared by all three shoot methods, so the left/right alternation carries on across phases.
	/// </summary>
	private bool _leftOrRight;
	private Transform lookAt;

	private float firerateSmallKifuuP1 = 1.05f;
	private float firerateSmallKifuuP2 = 0.9f;
	private float firerateStarP3 = 0.35f;
	private float firerateScaleRotateP3 = 2.85f;
	private float betweenTimeScaleRotateP3 = 0.15f;
	private float prePathSpeed = 2.5f;
	private float pathSpeed = 7f;
	
	private List<Projectile> smallKifuuProjectilesP1 = new List<Projectile>();
	private List<Projectile> smallKifuuProjectilesP2 = new List<Projectile>();
	private List<ProjectileScaleRotate> scaleRotateProjectiles = new List<ProjectileScaleRotate>();
	private List<Projectile> starProjectilesP3 = new List<Projectile>();

	/// <summary>
	/// Fixed at three per side, while initTweens indexes these by leftLegs.Length and
	/// rightLegs.Length.
	/// </summary>
	private Tweener[] tweenLeftLegs = new Tweener[3];
	private Tweener[] tweenRightLegs = new Tweener[3];
	
	private void Start() {
		init();
		initTweens();
		
		lookAt = new GameObject("boss_kifuu_LOOKAT").transform;
		// The coroutine already waits betweenTimeScaleRotateP3 after each spawn, so that time is
		// subtracted. For example, with 4 spawn points this removes 4 × 0.15 = 0.6 s.
		totalDurationScaleRotate = scaleRotateProjectile.speed + scaleRotateProjectile.rotateSpeed - spawnScaleRotate.Length * betweenTimeScaleRotateP3;
		
		// Pool sizes are 8 each for P1 and P2, 10 for scale-rotate and 20 for stars. These caps
		// limit how many of each can be on screen at once.
		for(int i=0; i < 8; i++) {
			smallKifuuProjectilesP1.Add( (Projectile) Instantiate(smallKifuuProjectileP1, Vector3.zero, Quaternion.identity) );
			smallKifuuProjectilesP2.Add( (Projectile) Instantiate(smallKifuuProjectileP2, Vector3.zero, Quaternion.identity) );
		}
		for(int i=0; i < 10; i++) {
			scaleRotateProjectiles.Add( (ProjectileScaleRotate) Instantiate(scaleRotateProjectile, Vector3.zero, Quaternion.identity) );
		}
		for(int i=0; i < 20; i++) {
			starProjectilesP3.Add( (Projectile) Instantiate(starProjectileP3, Vector3.zero, Quaternion.identity) );
		}
	}
	
	private void shootKifuuProjectileP1() {
		// Alternates x between 80–220 and 260–400 at y 900, so consecutive shots fall on opposite
		// halves.
		if(_leftOrRight)
			spawnSmallKifuu.position = new Vector3(Random.Range(80f, 220f), 900f, 0f);
		else
			spawnSmallKifuu.position = new Vector3(Random.Range(260f, 400f), 900f, 0f);
		_leftOrRight = !_leftOrRight;
		
		foreach(Projectile p in smallKifuuProjectilesP1) {
			// An inactive pooled object counts as free. The break launches at most one per call.
			if(!p.gameObject.active) {
				p.activate(spawnSmallKifuu);
				break;
			}
		}
	}
	
	private void shootKifuuProjectileP2() {
		if(_leftOrRight)
			spawnSmallKifuu.position = new Vector3(Random.Range(80f, 220f), 900f, 0f);
		else
			spawnSmallKifuu.position = new Vector3(Random.Range(260f, 400f), 900f, 0f);
		_leftOrRight = !_leftOrRight;

		foreach(Projectile p in smallKifuuProjectilesP2) {
			if(!p.gameObject.active) {
				p.activate(spawnSmallKifuu);
				break;
			}
		}
	}
	
	/// <summary>
	/// Stars use wider bands (20–220 and 260–460) and a lower start height of 805.
	/// </summary>
	private void shootStarProjectileP3() {
		if(_leftOrRight)
			spawnSmallKifuu.position = new Vector3(Random.Range(20f, 220f), 805f, 0f);
		else
			spawnSmallKifuu.position = new Vector3(Random.Range(260f, 460f), 805f, 0f);
		_leftOrRight = !_leftOrRight;

		foreach(Projectile p in starProjectilesP3) {
			if(!p.gameObject.active) {
				p.activate(spawnSmallKifuu);
				break;
			}
		}
	}
	
	private void shootScaleRotateProjectile() {
		StartCoroutine("coroutineScaleRotateProjectile");
	}
	
	/// <summary>
	/// Pauses the path tween and launches one projectile per spawn point, each followed by a wait.
	/// It then holds for totalDurationScaleRotate before resuming. A spawn point with no free
	/// projectile is skipped without waiting.
	/// </summary>
	private IEnumerator coroutineScaleRotateProjectile() {
		tween.Pause();
		
		foreach(Transform _spawn in spawnScaleRotate) {
			foreach(Projectile p in scaleRotateProjectiles) {
				if(!p.gameObject.active) {
					p.activate(_spawn);
					// After the wait, the break leaves the inner loop, so each spawn point gets
					// exactly one projectile.
					yield return new WaitForSeconds(betweenTimeScaleRotateP3);
					break;
				}
			}
		}
		yield return new WaitForSeconds(totalDurationScaleRotate);
		tween.Play();
	}
	
	private void startP3() {
		// Snapped to the first path point so the curved entry starts from there rather than from
		// wherever it was left.
		bigKifuu.position = startPath[0];
		moveLegs();
		
		// The entry path runs for prePathSpeed seconds, then OnComplete hands over to the looping
		// path.
		tween = HOTween.To(bigKifuu, prePathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Curved).LookAt(lookAt))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(startP3MovePath)
		);
		
		// Stars begin halfway through the entry (1.25 s with prePathSpeed 2.5) and then repeat
		// every 0.35 s until deactivate.
		InvokeRepeating("shootStarProjectileP3", prePathSpeed * .5f, firerateStarP3);
	}
	
	private void startP3MovePath() {
		// Replaces the entry tween in the field, so the coroutine's Pause/Play and deactivate's
		// Kill act on this looping yoyo tween.
		tween = HOTween.To(bigKifuu, pathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved).LookAt(lookAt))
			.Ease(EaseType.EaseOutQuad)
			.Loops(-1, LoopType.Yoyo)
		);
		// Interval is firerate plus the pause, i.e. 2.85 + totalDurationScaleRotate seconds
		// between bursts.
		InvokeRepeating("shootScaleRotateProjectile", .01f, firerateScaleRotateP3 + totalDurationScaleRotate);
	}
	
	private void startP1() {
		setCanHitTrue();
		InvokeRepeating("shootKifuuProjectileP1", .5f, firerateSmallKifuuP1);
	}
	
	private void Update() {
		// Eases the look target toward the player at deltaTime × 2.5 per frame, so the boss turns
		// with a lag instead of snapping.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 2.5f);
	}

	private void moveLegs() {
		// The leg tweens are created paused in initTweens, so this is what starts them.
		// AutoKill(false) keeps them valid for repeated Restart.
		foreach(Tweener t in tweenLeftLegs) {
			t.Restart();
		}
		foreach(Tweener t in tweenRightLegs) {
			t.Restart();
		}
	}
	
	private void initTweens() {
		for(int i=0; i < leftLegs.Length; i++) {
			// A random duration (0.15–0.4 s) and delay (0–0.2 s) per leg keep the legs out of
			// step. Left legs swing −18° on z relative to their pose and right legs +18°,
			// mirroring each other.
			tweenLeftLegs[i] = HOTween.To( leftLegs[i], Random.Range(0.15f, 0.4f), new TweenParms()
			                                   .Prop("localEulerAngles", new PlugVector3Z(-18f, true))
			                                   .Delay(Random.Range(0f, .2f))
			                                   .Loops(-1, LoopType.Yoyo)
			                                   .Ease(EaseType.EaseOutQuad)
			                                   .Pause()
			                                   .AutoKill(false)
			                                   );
			tweenRightLegs[i] = HOTween.To( rightLegs[i], Random.Range(0.15f, 0.4f), new TweenParms()
			                                   .Prop("localEulerAngles", new PlugVector3Z(18f, true))
			                                   .Delay(Random.Range(0f, .2f))
			                                   .Loops(-1, LoopType.Yoyo)
			                                   .Ease(EaseType.EaseOutQuad)
			                                   .Pause()
			                                   .AutoKill(false)
			);
		}
	}

	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		Utils.showAllChilds(trans);
		startMoving();
	}

	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		CancelInvoke("shootKifuuProjectileP1");
		// Swaps the P1 timer for P2; the first P2 shot comes after half the P1 rate (0.525 s).
		InvokeRepeating("shootKifuuProjectileP2", firerateSmallKifuuP1 * .5f, firerateSmallKifuuP2);
	}

	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		// Both small timers are cancelled, so phase 3 works whether or not phase 2 ran.
		CancelInvoke("shootKifuuProjectileP1");
		CancelInvoke("shootKifuuProjectileP2");
		startP3();
	}

	public override void deactivate() {
		// Every timer and the burst coroutine are stopped by the exact names used to start them.
		// Any name left out would keep firing after the fight ends.
		CancelInvoke("shootScaleRotateProjectile");
		StopCoroutine("coroutineScaleRotateProjectile");
		CancelInvoke("shootKifuuProjectileP1");
		CancelInvoke("shootKifuuProjectileP2");
		CancelInvoke("shootStarProjectileP3");
		
		base.deactivate();
		
		bigKifuu.position = startPath[0];
		if(tween != null) {
			// timeScale is reset before Kill, so a leftover scale cannot carry into a later phase.
			tween.timeScale = 1;
			tween.Kill();
		}
	}

	public override void resetProjectiles() {
		foreach(Projectile p in smallKifuuProjectilesP1) {
			p.disable();
		}
		foreach(Projectile p in smallKifuuProjectilesP2) {
			p.disable();
		}
		foreach(Projectile p in scaleRotateProjectiles) {
			p.disable();
		}
		foreach(Projectile p in starProjectilesP3) {
			p.disable();
		}
	}

	public override void startMoving() {
		startP1();
	}
}
