/*
 * Runs a boss that enters along startPath, then loops back and forth along path while facing a
 * point that lags behind the player. It fires pooled balls from a fixed spawn and fade-in
 * projectiles dropped from a random x near the top. Each later phase raises the path tween's
 * timeScale, the ball speed and the fire rates, and shortens the fade-in time. ballSpeed and
 * fadeInDuration hold the current phase's values and are copied onto each projectile at launch,
 * while the repeating shots are re-registered by name per phase.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossPacu : Boss {

	public Vector3[] startPath;
	public Vector3[] path;

	public Projectile ballProjectile;
	public Projectile fadeInProjectile;

	public Transform spawnBallProjectile;
	public Transform spawnFadeInProjectile;
	public tk2dSprite eyes;
	
	private Tweener tween;
	private Tweener tweenEyes;
	
	private Transform lookAt;

	private float ballShootRateP1 = 1.25f;
	private float ballShootRateP2 = 1.05f;
	private float ballShootRateP3 = .9f;
	private float ballSpeed;
	private float ballSpeedP1 = 230f;
	private float ballSpeedP2 = 245f;
	private float ballSpeedP3 = 255f;
	
	private float fadeInShootRateP1 = 3.75f;
	private float fadeInShootRateP2 = 3f;
	private float fadeInShootRateP3 = 2f;
	private float fadeInDuration;
	private float fadeInDurationP1 = 1.6f;
	private float fadeInDurationP2 = 1.2f;
	private float fadeInDurationP3 = .8f;
	
	private float pathSpeed = 22f;
	
	private List<Projectile> ballProjectiles = new List<Projectile>();
	private List<Projectile> fadeInProjectiles = new List<Projectile>();
	
	private void Start() {
		init();
		initTweens();
		
		for(int i=0; i < 9; i++) {
			ballProjectiles.Add( (Projectile) Instantiate(ballProjectile, Vector3.zero, Quaternion.identity) );
		}
		for(int i=0; i < 3; i++) {
			fadeInProjectiles.Add( (Projectile) Instantiate(fadeInProjectile, Vector3.zero, Quaternion.identity) );
		}
		lookAt = new GameObject("LOOKAT_PACU").transform;
		
		// Detached so the spawn point stays at its randomised world position instead of moving
		// with the boss.
		spawnFadeInProjectile.parent = null;
	}
	
	private void shootBallProjectile() {
		flashEyes();

		foreach(Projectile p in ballProjectiles) {
			if(!p.gameObject.active) {
				// Set before activate so each ball takes the current phase's speed.
				p.speed = ballSpeed;
				p.activate(spawnBallProjectile);
				break;
			}
		}
	}
	
	private void shootFadeInProjectile() {
		flashEyes();

		spawnFadeInProjectile.position = new Vector3(Random.Range(5f, 475f), 800f, 0f);
		// Each pooled object is cast to ProjectileFadeInForward, so the fadeInProjectile prefab
		// must be of that type.
		foreach(ProjectileFadeInForward p in fadeInProjectiles) {
			if(!p.gameObject.active) {
				p.fadeInDuration = fadeInDuration;
				p.activate(spawnFadeInProjectile);
				break;
			}
		}
	}
	
	/// <summary>
	/// Called by the entry tween's OnComplete, so the boss becomes hittable only after its entry.
	/// Balls start immediately, while fade-ins first wait one full interval (3.75 s).
	/// </summary>
	private void startMovingPath() {
		setCanHitTrue();
		tween = HOTween.To(trans, pathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved).LookAt(lookAt))
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.Yoyo)
		);
		InvokeRepeating("shootBallProjectile", .01f, ballShootRateP1);
		InvokeRepeating("shootFadeInProjectile", fadeInShootRateP1, fadeInShootRateP1);
	}
	
	private void flashEyes() {
		tweenEyes.Restart();
	}
	
	private void initTweens() {
		// Turns the eyes red and back (two yoyo loops of 0.12 s). It is kept paused and not
		// auto-killed so flashEyes can Restart it on every shot.
		tweenEyes = HOTween.To( eyes, .12f, new TweenParms()
		                                     .Prop("color", new PlugColor(Color.red))
		                                     .Loops(2, LoopType.Yoyo)
		                                     .Ease(EaseType.EaseInOutQuad)
		                                     .Pause()
		                                     .AutoKill(false)
		);
	}
	
	private void Update() {
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 4f);
	}

	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		fadeInDuration = fadeInDurationP1;
		ballSpeed = ballSpeedP1;
		Utils.showAllChilds(trans);
		startMoving();
	}

	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		// Speeds the running path loop by 15% without rebuilding it. Phase 3 raises this to 1.3.
		tween.timeScale = 1.15f;
		fadeInDuration = fadeInDurationP2;
		ballSpeed = ballSpeedP2;
		CancelInvoke("shootBallProjectile");
		CancelInvoke("shootFadeInProjectile");
		// Restarts both timers at the new rates, with first shots after half the old rates (0.625
		// s for balls, 1.875 s for fade-ins).
		InvokeRepeating("shootBallProjectile", ballShootRateP1 * .5f, ballShootRateP2);
		InvokeRepeating("shootFadeInProjectile", fadeInShootRateP1 * .5f, fadeInShootRateP2);
	}

	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		tween.timeScale = 1.3f;
		fadeInDuration = fadeInDurationP3;
		ballSpeed = ballSpeedP3;
		CancelInvoke("shootBallProjectile");
		CancelInvoke("shootFadeInProjectile");
		InvokeRepeating("shootBallProjectile", ballShootRateP2 * .5f, ballShootRateP3);
		InvokeRepeating("shootFadeInProjectile", fadeInShootRateP2 * .5f, fadeInShootRateP3);
	}

	public override void deactivate() {
		// Stops both shot timers and kills the path tween, resetting its timeScale first so a
		// phase speed-up cannot carry over.
		base.deactivate();
		
		CancelInvoke("shootBallProjectile");
		CancelInvoke("shootFadeInProjectile");
		
		if(tween != null) {
			tween.timeScale = 1;
			tween.Kill();
		}
	}

	public override void resetProjectiles() {
		foreach(Projectile p in ballProjectiles) {
			p.disable();
		}
		foreach(Projectile p in fadeInProjectiles) {
			p.disable();
		}
	}

	public override void startMoving() {
		// Uses startDuration from the base Boss. OnComplete chains into startMovingPath, which
		// replaces this tween with the looping one.
		tween = HOTween.To(trans, startDuration, new TweenParms()
		                     .Prop("position", new PlugVector3Path(startPath, PathType.Curved).LookAt(lookAt))
		                     .Ease(EaseType.EaseOutQuad)
		                     .OnComplete(startMovingPath)
		);
	}
}
