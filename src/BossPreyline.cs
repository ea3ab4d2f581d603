/*
 * Runs a boss that flies in along startPath, then loops back and forth along path forever, firing
 * from fixed-size projectile pools. A separate lookAt transform trails the player every frame and
 * is the facing target of both movement tweens, so the boss turns smoothly instead of snapping.
 * activatePhase1 places the boss and calls startMoving, whose entry tween hands off to
 * startMovingPath when it completes. Later phases cancel the repeating shots by method name,
 * reschedule them and rotate rotatingParent. deactivate and resetProjectiles undo the timers,
 * coroutine, tween and live projectiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossPreyline : Boss {

	
	
	
	
	float spawnTimeBetween;
	
	
	
	
	float lineShootRateP1 = 6f;
	float lineShootRateP2 = 5f;
	float lineShootRateP3 = 4f;
	
	float tailShootRateP2 = 1.4f;
	
	float eyeShootRateP1 = 1f;
	float eyeShootRateP3 = 0.5f;
	
	float rotationP1toP2 = 1.25f;
	
	
	float pathSpeed = 4f;
	
	public Vector3[] path;
	public Vector3[] startPath;
	
	public ProjectileLaserLine lineProjectile1;
	public ProjectileLaserLine lineProjectile2;
	public Projectile tailProjectile;
	public Projectile eyeProjectile;
	
	public Transform[] spawnLineProjectile;
	public Transform[] spawnTailProjectile;
	public Transform spawnEyeProjectile;
	public Transform rotatingParent;
	
	List<ProjectileLaserLine> lineProjectiles1 = new List<ProjectileLaserLine>();
	List<ProjectileLaserLine> lineProjectiles2 = new List<ProjectileLaserLine>();
	List<Projectile> tailProjectiles = new List<Projectile>();
	List<Projectile> eyeProjectiles = new List<Projectile>();
	
	Tweener tween;
	Tweener tweenRotatingParentP2;
	Tweener tweenRotatingParentP3;
	
	/// <summary>
	/// Helper transform that trails the player; both movement tweens face it.
	/// </summary>
	Transform lookAt;
	
	
	
	void Start () {
		
		init();
		initTweens();
		
		// Spreads one tail burst over one tail period: with 7 tail spawn points, 1.4 / 7 = 0.2 s
		// between shots.
		spawnTimeBetween = tailShootRateP2 / spawnTailProjectile.Length;
		
		// Pools are filled once. A shot takes the first inactive instance, and when every instance
		// is active the shot is skipped rather than the pool growing.
		for (int i=0; i<8; i++) {
			lineProjectiles1.Add(Instantiate(lineProjectile1, Vector3.zero, Quaternion.identity) as ProjectileLaserLine);
			lineProjectiles2.Add(Instantiate(lineProjectile2, Vector3.zero, Quaternion.identity) as ProjectileLaserLine);
		}
		
		for (int i=0; i<10; i++) {
			eyeProjectiles.Add(Instantiate(eyeProjectile, Vector3.zero, Quaternion.identity) as Projectile);
		}
		for (int i=0; i<30; i++) {
			tailProjectiles.Add(Instantiate(tailProjectile, Vector3.zero, Quaternion.identity) as Projectile);
		}
		
		lookAt = new GameObject("LOOKAT_PREYLINE").transform;
	}
	
	
	
	/// <summary>
	/// Fires a beam from spawn point 0 to spawn point 1, while shootLineProjectile2 fires the
	/// reverse. Their schedules are offset by one second, so the two directions alternate.
	/// </summary>
	void shootLineProjectile1() {
		foreach (ProjectileLaserLine _line in lineProjectiles1) {
			if (!_line.gameObject.active) {
				_line.activate(spawnLineProjectile[0], spawnLineProjectile[1]);
				break;
			}
		}
	}
	
	void shootLineProjectile2() {
		foreach (ProjectileLaserLine _line in lineProjectiles2) {
			if (!_line.gameObject.active) {
				_line.activate(spawnLineProjectile[1], spawnLineProjectile[0]);
				break;
			}
		}
	}
	
	void shootEyeProjectile() {
		foreach (Projectile _eye in eyeProjectiles) {
			if (!_eye.gameObject.active) {
				_eye.activate(spawnEyeProjectile);
				break;
			}
		}
	}
	
	void shootTailProjectile() {
		StartCoroutine("coroutineTailProjectile");
	}
	
	
	/// <summary>
	/// Fires one tail projectile per spawn point in order, waiting spawnTimeBetween after each. If
	/// the pool has no free projectile for a spawn point, that point is skipped without waiting. It
	/// is started by name so that StopCoroutine with the same name can end it.
	/// </summary>
	IEnumerator coroutineTailProjectile() {
		foreach (Transform _spawn in spawnTailProjectile) {
			foreach (Projectile _projectile in tailProjectiles) {
				if (!_projectile.gameObject.active) {
					_projectile.activate(_spawn);
					yield return new WaitForSeconds(spawnTimeBetween);
					break;
				}
			}
		}
		
	}
	
	
	void startMovingPath() {
		
		setCanHitTrue();
		
		
		tween = HOTween.To(trans, pathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Linear).LookAt(lookAt))
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.Linear)
			);
		
		InvokeRepeating("shootLineProjectile1", 0.1f, lineShootRateP1);
		InvokeRepeating("shootLineProjectile2", 1.1f, lineShootRateP1);
		InvokeRepeating("shootEyeProjectile", 0.1f, eyeShootRateP1);
		
	}
	
	
	
	
	void Update () {
		// Moves lookAt a fraction Time.deltaTime * 5 of the remaining gap each frame, about 8% at
		// 60 fps, so the boss's facing lags behind fast player moves.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 5f);
	}
	
	
	
	void initTweens() {
		
		// Both rotation tweens are built paused and with AutoKill off, so phase changes can
		// Restart them. P2 turns the parent to 180 degrees and P3 turns it back to 0, each over
		// 1.25 s.
		tweenRotatingParentP2 = HOTween.To(rotatingParent, rotationP1toP2, new TweenParms()
			.Prop("localEulerAngles", new PlugVector3(new Vector3(0, 0, 180)))
			.Pause()
			.AutoKill(false)
			.Ease(EaseType.EaseInQuad)
			);
		
		tweenRotatingParentP3 = HOTween.To(rotatingParent, rotationP1toP2, new TweenParms()
			.Prop("localEulerAngles", new PlugVector3(new Vector3(0, 0, 0)))
			.Pause()
			.AutoKill(false)
			.Ease(EaseType.EaseInQuad)
			);
		
	}
	
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		
		Utils.showAllChilds(trans);
		
		startMoving();
	}
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		
		
		tweenRotatingParentP2.Restart();
		
		CancelInvoke("shootEyeProjectile");
		CancelInvoke("shootLineProjectile1");
		CancelInvoke("shootLineProjectile2");
		// Tail bursts start after rotationP1toP2, once the half-turn has finished.
		InvokeRepeating("shootTailProjectile", rotationP1toP2, tailShootRateP2);
		InvokeRepeating("shootLineProjectile1", 1.1f, lineShootRateP2);
		InvokeRepeating("shootLineProjectile2", 2.1f, lineShootRateP2);
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		
		
		// Pausing the P2 rotation keeps it from driving the same angles as the P3 rotation if
		// phase 3 arrives mid-turn.
		tweenRotatingParentP2.Pause();
		tweenRotatingParentP3.Restart();
		
		CancelInvoke("shootTailProjectile");
		StopCoroutine("coroutineTailProjectile");
		CancelInvoke("shootLineProjectile1");
		CancelInvoke("shootLineProjectile2");
		InvokeRepeating("shootEyeProjectile", rotationP1toP2, eyeShootRateP3);
		InvokeRepeating("shootLineProjectile1", 1.1f, lineShootRateP3);
		InvokeRepeating("shootLineProjectile2", 2.1f, lineShootRateP3);
	}
	
	public override void deactivate() {
		base.deactivate();
		
		CancelInvoke("shootLineProjectile1");
		CancelInvoke("shootLineProjectile2");
		CancelInvoke("shootTailProjectile");
		CancelInvoke("shootEyeProjectile");
		StopCoroutine("coroutineTailProjectile");
		
		// Kills whichever tween was stored last: the entry tween if deactivation comes during the
		// entry, otherwise the looping path tween.
		tween.timeScale = 1.0f;
		tween.Kill();
	}
	
	public override void resetProjectiles() {
		
		foreach (Projectile _projectile in lineProjectiles1)
			_projectile.disable();
		
		foreach (Projectile _projectile in lineProjectiles2)
			_projectile.disable();
		
		foreach (Projectile _projectile in tailProjectiles)
			_projectile.disable();
		
		foreach (Projectile _projectile in eyeProjectiles)
			_projectile.disable();
		
		// Returns the parent to its unrotated phase-one pose for the next fight.
		rotatingParent.localRotation = Quaternion.identity;
		
	}
	
	
	
	/// <summary>
	/// The entry flight follows startPath with an ease-out while facing lookAt; activatePhase1 has
	/// already put the boss on startPath[0].
	/// </summary>
	public override void startMoving() {
		tween = HOTween.To(trans, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Linear).LookAt(lookAt))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath)
			);
	}
	
}
