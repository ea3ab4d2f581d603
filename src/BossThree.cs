/*
 * Runs a three-phase boss that glides to the start of a curved path, then sweeps that path back
 * and forth while its arms and grabbers swing and it fires from fixed projectile pools. Start
 * builds the pools and the paused eye and grabber tweens, and activatePhase1 calls startMoving,
 * whose entry tween hands over to startMovingPath when it completes. Each phase cancels the firing
 * schedules by method name and registers them again with shorter intervals. Every shot uses the
 * first inactive pooled projectile, and deactivate stops all schedules and kills the movement
 * tween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossThree : Boss {

	public Vector3[] path;
	public Vector3 startPosition;

	public Projectile eyeProjectile;
	public Projectile sideProjectile;
	public Projectile grabberProjectile;

	public Transform[] spawnGrabberProjectile;
	public Transform[] spawnEyeProjectile;
	public Transform[] spawnSideProjectile;

	/// <summary>
	/// Holds the entry tween first and is then replaced by the looping path tween in
	/// startMovingPath, so deactivate kills whichever one is running.
	/// </summary>
	private Tweener mainTween;

	public tk2dSprite mainEye;
	
	private Tweener tweenEyes;
	private Tweener tweenMainGrabberLeft;
	private Tweener tweenMainGrabberRight;

	/// <summary>
	/// Seconds between repeated shots, lower in each phase: the left eye fires every 4.2 s in phase
	/// 1 and every 3.7 s in phase 3.
	/// </summary>
	private float eyeAttackRateP1 = 4.2f;
	private float eyeAttackRateP2 = 3.9f;
	private float eyeAttackRateP3 = 3.7f;
	
	private float grabberAttackRateP1 = 2.3f;
	private float grabberAttackRateP2 = 1.8f;
	private float grabberAttackRateP3 = 1.6f;
	
	private float sideAttackRateP3 = 2.35f;

	public Transform grabberRight;
	public Transform grabberLeft;

	public Transform[] smallArmParentLeft;
	public Transform[] smallArmParentRight;

	private List<Projectile> eyeProjectiles = new List<Projectile>();

	private List<Projectile> sideProjectiles = new List<Projectile>();
	private List<Projectile> grabberProjectiles = new List<Projectile>();

		
	void Start(){
		init();
		initTweens();

		// Pool sizes are fixed, so when every projectile of a kind is active a shot finds none
		// free and fires nothing.
		for(int i = 0; i < 15; i++){
			eyeProjectiles.Add((Projectile)Instantiate(eyeProjectile, Vector3.zero, Quaternion.identity));
		}

		for(int i = 0; i < 21; i++){
			sideProjectiles.Add((Projectile)Instantiate(sideProjectile, Vector3.zero, Quaternion.identity));
		}

		for(int i = 0; i < 12; i++){
			grabberProjectiles.Add((Projectile)Instantiate(grabberProjectile, Vector3.zero, Quaternion.identity));
		}
	}

	private void shootGrabberProjectile(){
		foreach(Transform t in spawnGrabberProjectile){
			// The break takes only one projectile per spawn point, so each call fires at most one
			// grabber projectile per transform.
			foreach(Projectile p in grabberProjectiles){
				if(!p.gameObject.active){
					p.activate(t);
					break;
				}
			}
		}
	}

	private void shootEyeProjectileLeft(){
		flashMainEye();

		foreach(Projectile p in eyeProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnEyeProjectile[0]);
				break;
			}
		}
	}

	private void shootEyeProjectileRight(){
		flashMainEye();

		foreach(Projectile p in eyeProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnEyeProjectile[1]);
				break;
			}
		}
	}

	private void shootSideProjectile(){
		foreach(Transform t in spawnSideProjectile){
			foreach(Projectile p in sideProjectiles){
				if(!p.gameObject.active){
					p.activate(t);
					break;
				}
			}
		}
	}

	private void startMovingPath(){
		setCanHitTrue();
		// Runs only from the entry tween's OnComplete, so the boss becomes hittable once it
		// reaches path[0]; endless Yoyo loops travel the path forward and then back, 4.75 s each
		// way.
		mainTween = HOTween.To(trans, 4.75f, new TweenParms()
		  .Prop("position", new PlugVector3Path(path, PathType.Curved))
		  .Loops(-1, LoopType.Yoyo)
		  .Ease(EaseType.Linear));
	}

	private void startRotationMainGrabbers(){
		tweenMainGrabberLeft.Restart();
		tweenMainGrabberRight.Restart();
	}
	
	private void startRotatingSmallArmsRight(){
		foreach(Transform t in smallArmParentRight){
			// The true flag makes the rotation relative, so each arm swings 20 degrees from its
			// current angle and back; the random duration of 1 to 1.5 s and delay of up to 0.15 s
			// keep the arms out of step.
			HOTween.To(t, Random.Range(1f, 1.5f), new TweenParms()
			           .Prop("rotation", new PlugQuaternion(new Vector3(0, 0, -20f), true))
			           .Loops(-1, LoopType.Yoyo)
			           .Ease(EaseType.Linear)
			           .Delay(Random.Range(0f, .15f)));
		}
	}
	
	private void startRotatingSmallArmsLeft(){
		foreach(Transform t in smallArmParentLeft){
			HOTween.To(t, Random.Range(1f, 1.5f), new TweenParms()
			           .Prop("rotation", new PlugQuaternion(new Vector3(0, 0, 20f), true))
			           .Loops(-1, LoopType.Yoyo)
			           .Ease(EaseType.Linear)
			           .Delay(Random.Range(0f, .15f)));
		}
	}

	private void flashMainEye(){
		tweenEyes.Restart();
	}

	private void initTweens(){
		// Created paused and with AutoKill off so flashMainEye can restart it for every shot; two
		// yoyo loops of 0.12 s turn the eye red and back, so each flash lasts 0.24 s.
		tweenEyes = HOTween.To(mainEye, .12f, new TweenParms()
			.Prop("color", new PlugColor(Color.red))
			.Loops(2, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad).Pause()
		    .AutoKill(false));

		// Each grabber swings to a fixed z angle and back every 3 s, staying paused until
		// startRotationMainGrabbers restarts it.
		tweenMainGrabberLeft = HOTween.To(grabberLeft, 3f, new TweenParms()
		    .Prop("rotation", new PlugQuaternion(new Vector3(0, 0, 320f)))
		    .Loops(-1, LoopType.Yoyo)
		    .Ease(EaseType.Linear)
			.AutoKill(false)
			.Pause());

		tweenMainGrabberRight = HOTween.To(grabberRight, 3f, new TweenParms()
		                                  .Prop("rotation", new PlugQuaternion(new Vector3(0, 0, 35f)))
		                                  .Loops(-1, LoopType.Yoyo)
		                                  .Ease(EaseType.Linear)
		                                  .AutoKill(false)
		                                  .Pause());


	}

	private void resetColors(){
		mainEye.color = Color.black;
	}

	public override void activatePhase1(){
		GUIManager.i.setBossHealthMax();
		trans.position = startPosition;

		Utils.showAllChilds(trans);
		startMoving();
		// The right eye starts half an interval later so the shots alternate: with 4.2 s the left
		// fires at about 0 s, the right at 2.1 s, and the left again at 4.2 s.
		InvokeRepeating("shootEyeProjectileLeft", .001f, eyeAttackRateP1);
		InvokeRepeating("shootEyeProjectileRight", eyeAttackRateP1 * .5f, eyeAttackRateP1);
		InvokeRepeating("shootGrabberProjectile", .001f, grabberAttackRateP1);
	}

	public override void activatePhase2(){
		Debug.Log("************* activatePhase2");
		// The old schedules must be cancelled first, otherwise the phase 1 and phase 2 repeats
		// would both keep firing.
		CancelInvoke("shootEyeProjectileLeft");
		CancelInvoke("shootEyeProjectileRight");
		CancelInvoke("shootGrabberProjectile");
		InvokeRepeating("shootEyeProjectileLeft", .001f, eyeAttackRateP2);
		InvokeRepeating("shootEyeProjectileRight", eyeAttackRateP2 / 2, eyeAttackRateP2);
		InvokeRepeating("shootGrabberProjectile", .01f, grabberAttackRateP2);
	}

	public override void activatePhase3(){
		Debug.Log("************* activatePhase3");
		CancelInvoke("shootGrabberProjectile");
		CancelInvoke("shootEyeProjectileLeft");
		CancelInvoke("shootEyeProjectileRight");
		InvokeRepeating("shootEyeProjectileLeft", .001f, eyeAttackRateP3);
		// The right eye offset is a third of the interval here, so it fires about 1.23 s after the
		// left, followed by a gap of about 2.47 s before the next left shot.
		InvokeRepeating("shootEyeProjectileRight", eyeAttackRateP3/3, eyeAttackRateP3);
		InvokeRepeating("shootGrabberProjectile", .001f, grabberAttackRateP3);
		// Side shots start only in phase 3, and deactivate cancels them along with the others.
		InvokeRepeating("shootSideProjectile", .001f, sideAttackRateP3);
	}

	public override void deactivate(){
		base.deactivate();
		CancelInvoke("shootGrabberProjectile");
		CancelInvoke("shootEyeProjectileLeft");
		CancelInvoke("shootEyeProjectileRight");
		CancelInvoke("shootSideProjectile");

		mainTween.Kill();
	}

	/// <summary>
	/// Disables every pooled projectile, whether it is in flight or not.
	/// </summary>
	public override void resetProjectiles(){
		foreach(Projectile p in sideProjectiles){
			p.disable();
		}

		foreach(Projectile p in eyeProjectiles){
			p.disable();
		}

		foreach(Projectile p in grabberProjectiles){
			p.disable();
		}
	}

	public override void startMoving(){
		// Moves the boss from its current position to path[0] over startDuration seconds before
		// the looping path begins.
		mainTween = HOTween.To(trans, startDuration, new TweenParms()
		                       .Prop("position", new PlugVector3(path[0]))
		                       .Ease(EaseType.EaseOutQuad)
		                       .OnComplete(startMovingPath));
		startRotatingSmallArmsLeft();
		startRotatingSmallArmsRight();
		startRotationMainGrabbers();
	}
}
