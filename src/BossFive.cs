/*
 * Runs a boss that follows an entry path, then patrols a second path back and forth forever while
 * facing a fixed point. It fires pooled projectiles and sweeps two lasers. Projectile volleys come
 * from a repeating invoke that fires one projectile at each spawn point. The lasers run in a
 * self-restarting coroutine that reads its grow, hold and gap times from fields each cycle, so
 * phase changes take effect on the next cycle. Arm swings and a red grabber flash are paused
 * tweens built once in Start and replayed with Restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossFive : Boss {
	
	/// <summary>
	/// Per-phase laser timings that the phase methods copy into the three current fields: build is
	/// the grow time, active is the hold at full size, and between is the idle gap after shrinking.
	/// </summary>
	private float timeLaserIsActiveP1 = 1.65f;
	private float timeLaserIsActiveP2 = 3.5f;
	private float timeLaserIsActiveP3 = 4.5f;
	
	private float timeLaserToBuildP1 = 1.35f;
	private float timeLaserToBuildP2 = 1.15f;
	private float timeLaserToBuildP3 = 0.95f;
	
	private float timeBetweenLaserP1 = 4.8f;
	private float timeBetweenLaserP2 = 4.5f;
	private float timeBetweenLaserP3 = 4.2f;
	
	/// <summary>
	/// Shrink time of the lasers, the same in every phase.
	/// </summary>
	private float timeLaserToStop = 1f;
	private float timeRepeatLaser = 10f;
	
	/// <summary>
	/// Seconds between volleys per phase; phase 3 returns to the phase 1 rate.
	/// </summary>
	private float timeRepeatProjectileP1 = 2.2f;
	private float timeRepeatProjectileP2 = 1.75f;
	private float timeRepeatProjectileP3 = 2.2f;
	
	private float timeLaserIsActive;
	private float timeLaserToBuild;
	private float timeBetweenLaser;
	
	public Vector3[] path;
	public Vector3[] startPath;

	public Projectile mainProjectile;

	public Transform[] spawnMainProjectile;
	
	private List<Projectile> mainProjectiles = new List<Projectile>();
	
	private Tweener mainTween;
	/// <summary>
	/// Both laser tweens are always assigned together, so deactivate checks only the first for
	/// null.
	/// </summary>
	private Tweener[] laserTween = new Tweener[2];
	private Tweener tweenGrabberColor;
	private Tweener[] tweenArmsLeft = new Tweener[3];
	private Tweener[] tweenArmsRight = new Tweener[3];
	
	public Transform[] smallArmParentLeft;
	public Transform[] smallArmParentRight;
	
	public tk2dSprite[] lasers;
	public tk2dSprite grabber;
	
	private void Start() {
        init();
		initTweens();
		
		// Fixed pool of 20. When all are active, the remaining spawn points of a volley get no
		// projectile.
		for(int a=0; a < 20; a++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}
	}
	
	private void shootMainProjectile() {
		// Each spawn point takes the first inactive projectile from the shared pool, so one call
		// fires up to one shot per spawn point.
		foreach(Transform t in spawnMainProjectile) {
			foreach(Projectile p in mainProjectiles) {
				if(!p.gameObject.active) {
					p.activate(t);
					break;
				}
			}
		}
	}
	
	private void startMovingPath() {
		setCanHitTrue();
		// The path's LookAt keeps the boss turned toward a fixed point while it moves; each leg
		// takes 4.6s and the path yoyos without end.
		mainTween = HOTween.To(trans, 4.6f, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear).LookAt(new Vector3(240f, 200f, 0f))).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear));
		InvokeRepeating("shootMainProjectile", 0.001f, timeRepeatProjectileP1);
		
		// The laser loop starts 0.8s after the patrol begins.
		Invoke("laserStartP1", 0.8f);
	}
	
	private void startRotatingArms() {
		for(int a=0; a < tweenArmsLeft.Length; a++) {
			tweenArmsLeft[a].Restart();
			tweenArmsRight[a].Restart();
		}
	}
	
	private void flashRedGrabber() {
		tweenGrabberColor.Restart();
	}
	
	/// <summary>
	/// Callback-driven laser sequence: grows both lasers from y-scale 0 to 25 over the build time,
	/// and OnComplete then schedules the shrink through startLaserReturn.
	/// </summary>
	private void startLaser() {
		lasers[0].scale = new Vector3(1f, 0f, 1f);
		lasers[1].scale = new Vector3(1f, 0f, 1f);
		
		flashRedGrabber();
		
		laserTween[0] = HOTween.To(lasers[0], timeLaserToBuild, new TweenParms().Prop("scale", new Vector3(1f, 25f, 1f)).Ease(EaseType.EaseInQuad).OnComplete(startLaserReturn).AutoKill(false));
		laserTween[1] = HOTween.To(lasers[1], timeLaserToBuild, new TweenParms().Prop("scale", new Vector3(1f, 25f, 1f)).Ease(EaseType.EaseInQuad).OnComplete(startLaserReturn).AutoKill(false));
	}
	
	private void startLaserReturn() {
		// Delay holds the grown laser for timeLaserIsActive, and it then shrinks over
		// timeLaserToStop.
		laserTween[0] = HOTween.To(lasers[0], timeLaserToStop, new TweenParms().Prop("scale", new Vector3(1f, 0f, 1f)).Ease(EaseType.EaseInQuad).Delay(timeLaserIsActive));
		laserTween[1] = HOTween.To(lasers[1], timeLaserToStop, new TweenParms().Prop("scale", new Vector3(1f, 0f, 1f)).Ease(EaseType.EaseInQuad).Delay(timeLaserIsActive));
	}
	
	private void laserStartP1() {
		StartCoroutine("shootLaser");
	}
	
	/// <summary>
	/// Each run is one laser cycle: grow, hold, shrink, wait, then start itself again by name,
	/// which lets StopCoroutine with the same string end the loop. In phase 1 the lasers are up for
	/// 1.35 + 1.65 = 3.0s, and the next cycle starts 1 + 4.8 = 5.8s later.
	/// </summary>
	IEnumerator shootLaser() {
		lasers[0].scale = new Vector3(1f, 0f, 1f);
		lasers[1].scale = new Vector3(1f, 0f, 1f);
		flashRedGrabber();
		
		laserTween[0] = HOTween.To(lasers[0], timeLaserToBuild, new TweenParms().Prop("scale", new Vector3(1f, 25f, 1f)).Ease(EaseType.EaseInQuad));
		laserTween[1] = HOTween.To(lasers[1], timeLaserToBuild, new TweenParms().Prop("scale", new Vector3(1f, 25f, 1f)).Ease(EaseType.EaseInQuad));
		// The wait covers both the grow and the hold, since the grow tween runs during it.
		yield return new WaitForSeconds(timeLaserIsActive + timeLaserToBuild);
		
		laserTween[0] = HOTween.To(lasers[0], timeLaserToStop, new TweenParms().Prop("scale", new Vector3(1f, 0f, 1f)).Ease(EaseType.EaseInQuad));
		laserTween[1] = HOTween.To(lasers[1], timeLaserToStop, new TweenParms().Prop("scale", new Vector3(1f, 0f, 1f)).Ease(EaseType.EaseInQuad));
		yield return new WaitForSeconds(timeBetweenLaser + timeLaserToStop);
		StartCoroutine("shootLaser");
	}
	
	private void initTweens() {
		for(int a=0; a < tweenArmsLeft.Length; a++) {
            // Rotates by +30 degrees on z relative to the current angle (the true flag), with a
            // random 0.6 to 1.2s per leg and a 0 to 0.3s delay so the arms swing out of step. The
            // tweens are paused and kept alive for Restart.
            tweenArmsLeft[a] = HOTween.To(smallArmParentLeft[a], UnityEngine.Random.Range(0.6f, 1.2f), new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, 30f), true).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear).Delay(UnityEngine.Random.Range(0f, 0.3f)).Pause().AutoKill(false));
		}
		
		for(int a=0; a < tweenArmsRight.Length; a++) {
            tweenArmsRight[a] = HOTween.To(smallArmParentRight[a], UnityEngine.Random.Range(0.6f, 1.2f), new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, -30f), true).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear).Delay(UnityEngine.Random.Range(0f, 0.3f)).Pause().AutoKill(false));
		}
		
        // Goes to red in 0.1s with six yoyo loops, giving three red pulses over 0.6s that end on
        // the starting color because the loop count is even.
        tweenGrabberColor = HOTween.To(grabber, 0.1f, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(6, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
	}
	
	public override void activatePhase1() {
		timeLaserIsActive = timeLaserIsActiveP1;
		timeLaserToBuild = timeLaserToBuildP1;
		timeBetweenLaser = timeBetweenLaserP1;

        GUIManager.i.setBossHealthMax();
		
		// Snaps to the entry path's first point before startMoving tweens along it.
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		startMoving();
	}
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		timeLaserIsActive = timeLaserIsActiveP2;
		timeLaserToBuild = timeLaserToBuildP2;
		timeBetweenLaser = timeBetweenLaserP2;
		// Cancelled first so the old and new rates never run side by side.
		CancelInvoke("shootMainProjectile");
		InvokeRepeating("shootMainProjectile", 0.01f, timeRepeatProjectileP2);
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		timeLaserIsActive = timeLaserIsActiveP3;
		timeLaserToBuild = timeLaserToBuildP3;
		timeBetweenLaser = timeBetweenLaserP3;
		CancelInvoke("shootMainProjectile");
		InvokeRepeating("shootMainProjectile", 0.01f, timeRepeatProjectileP3);
	}
	
	public override void deactivate() {
		// The pending laser start and the running laser loop are stopped first so that no new
		// laser tween is created after the kills below.
		CancelInvoke("laserStartP1");
		StopCoroutine("shootLaser");
		
		base.deactivate();
		CancelInvoke("startLaser");
		CancelInvoke("shootMainProjectile");
		// Null checks cover deactivation before a tween was created, such as before the first
		// laser cycle.
		if(mainTween != null)
			mainTween.Kill();
		
		if(laserTween[0] != null) {
			laserTween[0].Kill();
			laserTween[1].Kill();
		}
		// Resets the lasers and grabber to their idle look regardless of where the killed tweens
		// left them.
		lasers[0].scale = new Vector3(1f, 0f, 1f);
		lasers[1].scale = new Vector3(1f, 0f, 1f);
		grabber.color = Color.black;
	}
	
	public override void resetProjectiles() {
		foreach(Projectile p in mainProjectiles) {
			p.disable();
		}
	}
	
	public override void startMoving() {
		// Follows startPath with ease-out while facing the same fixed point, then hands off to
		// startMovingPath; the arm swings start right away.
		mainTween = HOTween.To(trans, startDuration, new TweenParms().Prop("position", new PlugVector3Path(startPath, PathType.Linear).LookAt(new Vector3(240f, 200f, 0f))).Ease(EaseType.EaseOutQuad).OnComplete(startMovingPath));
		startRotatingArms();
	}
}
