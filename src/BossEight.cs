/*
 * Runs a boss that eases to the first point of its path, then travels the path back and forth
 * forever while firing pooled projectiles. Main projectiles come from four staggered repeating
 * invokes, one per spawn point. Expanding circle projectiles come from a frame timer in Update,
 * and each phase shortens both intervals. Projectiles are created once in Start and reused by
 * picking any whose GameObject is inactive. Ring children are wrapped as UJelliRing so they can be
 * nudged by random impulses and snapped back to their rest pose on deactivate, and the ring
 * sprites flash red on each circle volley.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossEight : Boss {
	/// <summary>
	/// Seconds between circle volleys in each phase; Update compares circleTimer against whichever
	/// value the phase methods copy into circleShootRate.
	/// </summary>
	private float circleShootRateP1 = 12f;
	private float circleShootRateP2 = 10f;
	private float circleShootRateP3 = 8f;

	private float circleShootRate;
	/// <summary>
	/// Counts up in Update. activatePhase1 seeds it so the first volley comes early, and phase
	/// switches leave it running.
	/// </summary>
	private float circleTimer;
	
	/// <summary>
	/// Full period of each main-projectile invoke. The four spawn points fire a quarter period
	/// apart, so at 2.3s a shot leaves every 0.575s.
	/// </summary>
	private float mainShootRateP1 = 2.3f;
	private float mainShootRateP2 = 1.8f;
	private float mainShootRateP3 = 1.2f;
	
	public Vector3[] path;
	private float pathSpeed = 8f;

	public Vector3 startPosition;
	public Projectile mainProjectile;
	public ProjectileCircleExpand circleProjectile1;
	public ProjectileCircleExpand circleProjectile2;
	public ProjectileCircleExpand circleProjectile3;
	public ProjectileCircleExpand circleProjectile4;

	public Transform[] spawnMainProjectile;
	public Transform[] spawnCircleProjectiles;
	
	private List<Projectile> mainProjectiles = new List<Projectile>();
	
	private List<ProjectileCircleExpand> circleProjectiles1 = new List<ProjectileCircleExpand>();
	private List<ProjectileCircleExpand> circleProjectiles2 = new List<ProjectileCircleExpand>();
	private List<ProjectileCircleExpand> circleProjectiles3 = new List<ProjectileCircleExpand>();
	private List<ProjectileCircleExpand> circleProjectiles4 = new List<ProjectileCircleExpand>();
	
	/// <summary>
	/// Holds whichever movement tween is current: the entry tween from startMoving, then the
	/// looping path tween once that completes. deactivate kills the current one.
	/// </summary>
	private Tweener tween;

	public Transform[] rings;
	
	private List<UJelliRing> ringParents = new List<UJelliRing>();
	
	/// <summary>
	/// One paused tween per ring sprite, replayed by flashRedRing; its length must not exceed that
	/// of colorRings.
	/// </summary>
	private Tweener[] tweenColorRing = new Tweener[4];
	
	public tk2dSprite[] colorRings = new tk2dSprite[4];

	private void Start() {
        init();
		
		// Only grandchildren of each ring root are wrapped, and their local pose at Start is
		// recorded as the rest pose used by resetRings.
		foreach(Transform child in rings) {
			foreach(Transform child2 in child) {
				
				ringParents.Add(new UJelliRing(child2.rigidbody, child2.localPosition, child2.localRotation, child2));
				
			}
		}
		
		initTweens();
		
		// Fixed pools: if every projectile of a kind is in use, a shot is skipped rather than
		// creating more.
		for(int a=0; a < 17; a++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for(int a=0; a < 4; a++) {
			circleProjectiles1.Add((ProjectileCircleExpand)Instantiate(circleProjectile1, Vector3.zero, Quaternion.identity));
			circleProjectiles2.Add((ProjectileCircleExpand)Instantiate(circleProjectile2, Vector3.zero, Quaternion.identity));
			circleProjectiles3.Add((ProjectileCircleExpand)Instantiate(circleProjectile3, Vector3.zero, Quaternion.identity));
			circleProjectiles4.Add((ProjectileCircleExpand)Instantiate(circleProjectile4, Vector3.zero, Quaternion.identity));
		}
	}
	
	/// <summary>
	/// Fires at most one projectile from each of the four circle pools, with the pool number
	/// matching the spawn point index. A pool with no inactive member skips its shot while the
	/// others still fire.
	/// </summary>
	private void shootCircleProjectile() {
		flashRedRing();
		foreach(ProjectileCircleExpand p in circleProjectiles1) {
			if(!p.gameObject.active) {
				p.activate(spawnCircleProjectiles[0]);
				break;
			}
		}
		foreach(ProjectileCircleExpand p in circleProjectiles2) {
			if(!p.gameObject.active) {
				p.activate(spawnCircleProjectiles[1]);
				break;
			}
		}
		foreach(ProjectileCircleExpand p in circleProjectiles3) {
			if(!p.gameObject.active) {
				p.activate(spawnCircleProjectiles[2]);
				break;
			}
		}
		foreach(ProjectileCircleExpand p in circleProjectiles4) {
			if(!p.gameObject.active) {
				p.activate(spawnCircleProjectiles[3]);
				break;
			}
		}
	}

	/// <summary>
	/// Four near-identical methods exist because InvokeRepeating calls a method by name with no
	/// arguments, so each spawn point needs its own entry point.
	/// </summary>
	private void shootMainProjectile1() {
		foreach(Projectile p in mainProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnMainProjectile[0]);
				break;
			}
		}
	}
	
	private void shootMainProjectile2() {
		foreach(Projectile p in mainProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnMainProjectile[1]);
				break;
			}
		}
	}
	
	private void shootMainProjectile3() {
		foreach(Projectile p in mainProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnMainProjectile[2]);
				break;
			}
		}
	}
	
	private void shootMainProjectile4() {
		foreach(Projectile p in mainProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnMainProjectile[3]);
				break;
			}
		}
	}
	
	private void startMovingPath() {
		setCanHitTrue();
		// Loops(-1, Yoyo) runs the path forward and back without end at constant speed; pathSpeed
		// is the seconds per leg.
		tween = HOTween.To(trans, pathSpeed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear)).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear));
		// Offsets of 0, 0.25, 0.5 and 0.75 of the period stagger the spawn points: with 2.3s they
		// start at about 0, 0.575, 1.15 and 1.725s, and each then repeats every 2.3s.
		InvokeRepeating("shootMainProjectile1", 0.001f, mainShootRateP1);
		InvokeRepeating("shootMainProjectile2", mainShootRateP1 * 0.25f, mainShootRateP1);
		InvokeRepeating("shootMainProjectile3", mainShootRateP1 * 0.5f, mainShootRateP1);
		InvokeRepeating("shootMainProjectile4", mainShootRateP1 * 0.75f, mainShootRateP1);
	}

	private void Update() {
		circleTimer += Time.deltaTime;
		
		// The timer is not reset on a phase change, so a smaller rate can trigger at once. If the
		// timer is at 11s when phase 2 sets 10s, the next frame fires and the timer restarts from
		// zero.
		if (circleTimer > circleShootRate) {
			circleTimer = 0;
			shootCircleProjectile();
		}
		
	}
	
	private void initTweens() {
		for(int a=0; a < tweenColorRing.Length; a++) {
            // Each tween goes to red in 0.15s and, with two yoyo loops, returns to its start color
            // for 0.3s in total. It is paused with AutoKill off so that Restart can replay it for
            // every volley.
            tweenColorRing[a] = HOTween.To(colorRings[a], 0.15f, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
		}
	}
	
	private void flashRedRing() {
		for(int a=0; a < tweenColorRing.Length; a++) {
			tweenColorRing[a].Restart();
		}
	}

	private void resetRings() {
		for(int a=0; a < colorRings.Length; a++) {
			// Sets each ring sprite to black directly, independent of where its flash tween
			// stands.
			colorRings[a].color = Color.black;
		}
		
		foreach(UJelliRing r in ringParents) {
			r.reset();
		}
	}
	
	private void addForceRings() {
		// Splits the ring list into four equal bands by integer division and pushes one random
		// ring in each band; integer Random.Range excludes its upper bound. With 10 rings, divisor
		// is 2 and the bands are 0-1, 2-3, 4-5 and 6-7, so rings 8 and 9 are never chosen.
		int divisor = ringParents.Count / 4;
		int val = UnityEngine.Random.Range(0, divisor);
		ringParents[val].addForce();
		val = UnityEngine.Random.Range(divisor, divisor * 2);
		ringParents[val].addForce();
		val = UnityEngine.Random.Range(divisor * 2, divisor * 3);
		ringParents[val].addForce();
		val = UnityEngine.Random.Range(divisor * 3, divisor * 4);
		ringParents[val].addForce();
	}
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPosition;
		Utils.showAllChilds(trans);
		startMoving();
		
		// Ring nudges begin almost immediately and repeat every 2s until deactivate cancels them.
		InvokeRepeating("addForceRings", 0.1f, 2f);
		
		// Seeds the timer at 7.5 against a 12s rate, so the first circle volley comes 4.5s after
		// activation instead of 12s.
		circleTimer = -4.5f + circleShootRateP1;
		circleShootRate = circleShootRateP1;
	}
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		circleShootRate = circleShootRateP2;
		
		// Existing invokes are cancelled before rescheduling so the old and new rates never both
		// run; the short first delay restarts the stagger at once.
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		CancelInvoke("shootMainProjectile3");
		CancelInvoke("shootMainProjectile4");
		InvokeRepeating("shootMainProjectile1", 0.0001f, mainShootRateP2);
		InvokeRepeating("shootMainProjectile2", mainShootRateP2 * 0.25f, mainShootRateP2);
		InvokeRepeating("shootMainProjectile3", mainShootRateP2 * 0.5f, mainShootRateP2);
		InvokeRepeating("shootMainProjectile4", mainShootRateP2 * 0.75f, mainShootRateP2);
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		circleShootRate = circleShootRateP3;
		
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		CancelInvoke("shootMainProjectile3");
		CancelInvoke("shootMainProjectile4");
		InvokeRepeating("shootMainProjectile1", 0.0f, mainShootRateP3);
		InvokeRepeating("shootMainProjectile2", mainShootRateP3 * 0.25f, mainShootRateP3);
		InvokeRepeating("shootMainProjectile3", mainShootRateP3 * 0.5f, mainShootRateP3);
		InvokeRepeating("shootMainProjectile4", mainShootRateP3 * 0.75f, mainShootRateP3);
	}
	
	public override void deactivate() {
		base.deactivate();
		CancelInvoke("addForceRings");
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		CancelInvoke("shootMainProjectile3");
		CancelInvoke("shootMainProjectile4");
		tween.Kill();
		
		resetRings();
	}
	
	public override void resetProjectiles() {
		foreach(Projectile c in circleProjectiles1) {
			c.disable();
		}

		foreach(Projectile c in circleProjectiles2) {
			c.disable();
		}
		
		foreach(Projectile c in circleProjectiles3) {
			c.disable();
		}
		
		foreach(Projectile c in circleProjectiles4) {
			c.disable();
		}
		
		foreach(Projectile p in mainProjectiles) {
			p.disable();
		}
		
	}
	
	public override void startMoving() {
		// Eases from the activation position to path[0] over startDuration, then hands off to
		// startMovingPath, which enables hits and starts both the loop and the shooting.
		tween = HOTween.To(trans, startDuration, new TweenParms().Prop("position", new PlugVector3(path[0])).Ease(EaseType.EaseOutQuad).OnComplete(startMovingPath));
	}
}

/// <summary>
/// Wraps one ring piece with its rest local pose so that physics nudges can be undone.
/// </summary>
public class UJelliRing {
	private Rigidbody rigidbody;
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private Transform trans;
	
	public UJelliRing(Rigidbody _rigidbody, Vector3 _originalPos, Quaternion _originalRot, Transform _trans) {
		rigidbody = _rigidbody;
		originalPosition = _originalPos;
		originalRotation = _originalRot;
		trans = _trans;
	}
	
	/// <summary>
	/// Restores the recorded local pose and zeroes both velocities so the piece stops moving after
	/// the reset.
	/// </summary>
	public void reset() {
		trans.localRotation = originalRotation;
		trans.localPosition = originalPosition;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	public void addForce() {
		// A random magnitude from -50 to 50 along Vector3.left gives a horizontal impulse of
		// random direction and strength, applied as an instant change of momentum.
		rigidbody.AddForce(Vector3.left * UnityEngine.Random.Range(-50f, 50f), ForceMode.Impulse);
	}
}
