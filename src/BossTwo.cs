/*
 * Drives a segmented boss whose head, segments[0], follows a curved path while the other segments
 * use BossTwoFollow components whose speed rises with each phase. activatePhase1 stacks the
 * children at the start of startPath and calls startMoving, whose entry tween hands over to an
 * endless loop along path. The side shot is scheduled twice, 0.1 s apart, which gives a double
 * volley. Each phase cancels and reschedules the shots at shorter intervals and raises the head
 * tween's time scale.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;


public class BossTwo : Boss {

	public Vector3[] path;
	public Vector3[] startPath;

	public Projectile mainProjectile;
	public Projectile sideProjectile;

	private Tweener mainTween;

	public Transform[] segments;
	public BossTwoFollow[] follows;

	public Transform spawnMainProjectile;
	public Transform[] spawnSideProjectile;
	
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> sideProjectiles = new List<Projectile>();
	private List<BossTwoFollow> followList = new List<BossTwoFollow>();

	private float mainShootRateP1 = 1.6f;
	private float mainShootRateP2 = 1.3f;
	private float mainShootRateP3 = 1.0f;

	private float sideShootRateP1 = 3.0f;
	private float sideShootRateP2 = 2.5f;
	private float sideShootRateP3 = 2.1f;
		
	public tk2dSprite mainEye;
	public tk2dSprite[] sideEyes;
	
	private Tweener tweenMainEye;
	/// <summary>
	/// initTweens fills all four slots, reading sideEyes by the same index, so sideEyes needs at
	/// least four entries.
	/// </summary>
	private Tweener[] tweenSideEyes = new Tweener[4];

	void Start(){
		init();
		initTweens();

		for(int i = 0; i < 11; i++){
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}

		// Each side volley takes one projectile per side spawn point, and two volleys are
		// scheduled per interval, so this pool drains faster than the main one.
		for(int i = 0; i < 50; i++){
			sideProjectiles.Add((Projectile)Instantiate(sideProjectile, Vector3.zero, Quaternion.identity));
		}

		// Starts at 1 because segments[0] is the head that mainTween moves; every other segment
		// must carry a BossTwoFollow.
		for(int i = 1; i < segments.Length; i++){
			followList.Add(segments[i].GetComponent<BossTwoFollow>());
		}
	}

	private void startMoving(){
		foreach(BossTwoFollow follow in followList){
			follow.setSpeedP1();
		}
		// SpeedBased makes speed a rate in units per second rather than a duration, so the entry
		// time depends on the length of startPath; OrientToPath turns the head along its direction
		// and LockPosition keeps z fixed.
		mainTween = HOTween.To(segments[0], speed, new TweenParms()
		                       .Prop("position", new PlugVector3Path(startPath, PathType.Curved)
		                       .OrientToPath().LockPosition(Axis.Z))
		                       .Ease(EaseType.Linear)
		                       .OnComplete(startMovingPath)
		                       .SpeedBased()
		                       .TimeScale(1f));
	}

	private void startMovingPath(){
		setCanHitTrue();
		// Restart loops jump back to the first point of path on every lap instead of reversing.
		mainTween = HOTween.To(segments[0], speed, new TweenParms()
		                       .Prop("position", new PlugVector3Path(path, PathType.Curved)
		                       .OrientToPath().LockPosition(Axis.Z))
		                       .Loops(-1, LoopType.Restart)
		                       .Ease(EaseType.Linear)
		                       .SpeedBased()); 
		HOTween.showPathGizmos = true;
	}

	private void shootMainProjectile(){

		flashMainEye();

		foreach(Projectile p in mainProjectiles){
			if(!p.gameObject.active){
				// Main shots always leave from the head segment.
				p.activate(segments[0]);
				break;
			}
		}
	}

	private void shootSideProjectile(){

		flashSideEyes();

		foreach(Transform t in spawnSideProjectile){
			foreach(Projectile p in sideProjectiles){
				if(!p.gameObject.active){
					p.activate(t);
					break;
				}
			}
		}
	}

	private void initTweens(){
		tweenMainEye = HOTween.To(mainEye, .15f, new TweenParms()
			.Prop("color", new PlugColor(Color.red))
			.Loops(2, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad).Pause()
			.AutoKill(false));

		for(int i = 0; i < tweenSideEyes.Length; i++){
			tweenSideEyes[i] = HOTween.To(sideEyes[i], .15f, new TweenParms()
			                              .Prop("color", new PlugColor(Color.red))
			                              .Loops(2, LoopType.Yoyo)
			                              .Ease(EaseType.EaseInOutQuad)
			                              .Pause()
			                              .AutoKill(false));
		}
	}

	private void flashMainEye(){
		tweenMainEye.Restart();
	}

	private void flashSideEyes(){
		for(int i = 0; i < sideEyes.Length; i++){
			tweenSideEyes[i].Restart();
		}
	}

	private void resetColors(){
		mainEye.color = Color.black;
		foreach(tk2dSprite sprite in sideEyes){
			sprite.color = Color.black;
		}
	}

	public override void activatePhase1(){
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];

		Utils.showAllChilds(trans);

		// Iterating trans visits only its direct children, setting each one's x and y to
		// startPath[0] while keeping its own z, so all segments start stacked at the entry point.
		foreach(Transform t in trans){
			t.position = new Vector3(startPath[0].x, startPath[0].y, t.position.z);
		}

		startMoving();
		// The first main shot comes at 3 s and the side volleys at 3.5 s and 3.6 s, which gives
		// the entry tween time to play before firing starts.
		InvokeRepeating("shootMainProjectile", 3f, mainShootRateP1);
		InvokeRepeating("shootSideProjectile", 3.5f, sideShootRateP1);
		InvokeRepeating("shootSideProjectile", 3.6f, sideShootRateP1);
	}

	public override void activatePhase2(){

		foreach(BossTwoFollow follow in followList){
			follow.setSpeedP2();
		}

		// The new rate applies to whichever tween mainTween holds at this moment.
		mainTween.timeScale = 1.2f;
		// Cancelling by name removes both side-shot schedules at once.
		CancelInvoke("shootSideProjectile");
		CancelInvoke("shootMainProjectile");
		// The first shots wait half of the phase 1 interval: the main shot at 0.8 s and the side
		// volleys at 1.5 s and 1.6 s.
		InvokeRepeating("shootMainProjectile", mainShootRateP1/2, mainShootRateP2);
		InvokeRepeating("shootSideProjectile", sideShootRateP1/2, sideShootRateP2);
		InvokeRepeating("shootSideProjectile", sideShootRateP1/2 + .1f, sideShootRateP2);
	}

	public override void activatePhase3(){
		CancelInvoke("shootSideProjectile");
		CancelInvoke("shootMainProjectile");

		foreach(BossTwoFollow follow in followList){
			follow.setSpeedP3();
		}

		mainTween.timeScale = 1.4f;
		// The first shots come at 0.65 s for the main shot, and at 1.25 s and 1.35 s for the side
		// volleys.
		InvokeRepeating("shootMainProjectile", mainShootRateP2/2, mainShootRateP3);
		InvokeRepeating("shootSideProjectile", sideShootRateP2/2, sideShootRateP3);
		InvokeRepeating("shootSideProjectile", sideShootRateP2/2 + .1f, sideShootRateP3);
	}
	
	public override void deactivate(){
		base.deactivate();
		CancelInvoke("shootMainProjectile");
		CancelInvoke("shootSideProjectile");		
		resetColors();
		mainTween.Kill();
	}

	public override void resetProjectiles(){
		foreach(Projectile p in sideProjectiles){
			p.disable();
		}

		foreach(Projectile p in mainProjectiles){
			p.disable();
		}
	}

}
