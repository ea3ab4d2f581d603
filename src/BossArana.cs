/*
 * Runs a spider boss as a loop of HOTween tweens, each step starting the next through OnComplete:
 * startMoving lifts the spider to y 700, moveSpiderVertical makes several sideways moves,
 * moveSpiderDown drops it to a random height, and moveSpiderUp climbs back to 700 and returns to
 * the sideways moves. The thread sprite gets a matching tween at every step, so it grows, shrinks
 * and follows the spider. Start builds the projectile pools and the paused eye and leg tweens, so
 * it must run before activatePhase1. The phase methods only swap tween durations, so each change
 * applies from the next tween created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;




public class BossArana : Boss {
	
	/// <summary>
	/// vertSpeed and fallSpeed are tween durations in seconds, so a smaller value gives a faster
	/// move. verticalIndex counts the sideways moves made since the last drop.
	/// </summary>
	private float vertSpeed;
	private float fallSpeed;
	private int verticalIndex;
	
	public ProjectileWeb webProjectile;
	public Projectile[] homingProjectile;
	
	public Vector3  startPosition;
	
	public tk2dSprite eyes;
	public Transform spider;
	public tk2dSprite spiderLine;
	private Transform transSpiderLine;
	public Transform[] spawnHoming;
	public Transform[] leftLegs;
	public Transform[] rightLegs;
	
	private Tweener tween;
	private Tweener tweenEyes;
	private Tweener tweenEyes2;
	private Tweener tweenSpider;
	private Tweener tweenSpiderLine;

	private Transform _targetLeft;
	private Transform _targetRight;
	/// <summary>
	/// The per-phase durations shrink from P1 to P3, so each phase moves faster.
	/// </summary>
	private float fallSpeedP1 = 3.4f;
	private float fallSpeedP2 = 3.1f;
	private float fallSpeedP3 = 2.5f;
	private float vertSpeedP1 = 1.7f;
	private float vertSpeedP2 = 1.4f;
	private float vertSpeedP3 = 1.1f;
		
	private float preSpeed = 3.0f;
	
	private int verticalMovements = 3;
	/// <summary>
	/// Shots are reused from these pools rather than created. homingProjectiles[0] holds the chain
	/// leaders, and every later list is read as ProjectileFollow.
	/// </summary>
	List<ProjectileWeb> webProjectiles = new List<ProjectileWeb>();
	List<List<Projectile>> homingProjectiles = new List<List<Projectile>>();
	
	/// <summary>
	/// initTweens fills these arrays by leftLegs.Length, so leftLegs may hold at most four entries
	/// and rightLegs at least as many as leftLegs.
	/// </summary>
	Tweener[] tweenLeftLegs = new Tweener[4];
	Tweener[] tweenRightLegs = new Tweener[4];
	
	void Start(){
		init();
		initTweens();
		transSpiderLine = spiderLine.transform;
		preSpeed = fallSpeedP1;
		disableSpiders();
		// Four web shots exist, so when all four are active shootWebProjectile fires nothing.
		for(int i = 0; i < 4; i++){
			webProjectiles.Add((ProjectileWeb)Instantiate(webProjectile, Vector3.zero, Quaternion.identity));		
		}
		// Each homing prefab gets eight copies. The coroutine reads lists up to index
		// (int)phase+3, so the prefab array must be at least that long.
		for(int j = 0; j < homingProjectile.Length; j++){
			List<Projectile> list = new List<Projectile>();
			for(int i = 0; i < 8; i++){
				list.Add((Projectile)Instantiate(homingProjectile[j], Vector3.zero, Quaternion.identity));		
			}
			homingProjectiles.Add(new List<Projectile>(list));
		}
	}
	
	private void shootWebProjectile(Transform _spawn){
		flashEyes();
		foreach(Projectile p in webProjectiles)
			if(!p.gameObject.active){
				p.activate(_spawn);
				break;
			}
	}
	
	private void shootHomingProjectile(){
		StartCoroutine("coroutineHomingProjectile");
	}
	
	/// <summary>
	/// Fires two leaders, one from each homing spawn, then every 0.11 s a follower on each side
	/// that targets the transform of the previous shot, building two chains. If a pool has no
	/// inactive shot, that side's target stays at the last one set.
	/// </summary>
	private IEnumerator coroutineHomingProjectile(){
		foreach(Projectile p in homingProjectiles[0]){
			if(!p.gameObject.active){
				_targetLeft = p.trans;
				p.activate(spawnHoming[0]);
				break;
			}
		}
		foreach(Projectile p in homingProjectiles[0]){
			if(!p.gameObject.active){
				_targetRight = p.trans;
				p.activate(spawnHoming[1]);
				break;
			}
		}
		yield return new WaitForSeconds(0.11f);
		// For example, if (int)phase is 2, i runs from 1 to 5, giving five followers per side
		// behind each leader.
		for(int i = 1; i < (int)phase+4; i++){
			foreach(ProjectileFollow p in homingProjectiles[i]){
				if(!p.gameObject.active){
					p.activate(spawnHoming[0],_targetLeft);
					_targetLeft = p.trans;
					break;
				}
			}
			foreach(ProjectileFollow p in homingProjectiles[i]){
				if(!p.gameObject.active){
					p.activate(spawnHoming[1],_targetRight);
					_targetRight = p.trans;
					break;
				}
			}
			yield return new WaitForSeconds(0.11f);
		}
	}
	
	private void startMovingPath(){
		setCanHitTrue();
	}
	
	private void moveSpiderDown(){
		float yPos = Random.Range(110f, 450f);
		// The thread's Y scale is the drop length divided by 32. With startPosition.y 800 and yPos
		// 450 it is 350/32, about 10.9.
		float scale = (startPosition.y - yPos)/32;
		tweenSpider = HOTween.To(spider,fallSpeed,new TweenParms().Prop("position",new PlugVector3Y(yPos)).Ease(EaseType.EaseOutBack).OnComplete(moveSpiderUp));
		tweenSpiderLine = HOTween.To(spiderLine,fallSpeed,new TweenParms().Prop("scale",new PlugVector3Y(scale)).Ease(EaseType.EaseOutBack));
	}
	
	private void moveSpiderUp(){
		// In Phase1 the climb fires only the web shot.
		if(phase != BOSSPHASE.P1)
			shootHomingProjectile();
		shootWebProjectile(spider);
		float yPos = 700;
		float scale = (startPosition.y - yPos)/32;
		// The climb takes 0.4 of the fall time. It waits webProjectile.speed first, the same
		// length as the eye flash started by shootWebProjectile.
		tweenSpider = HOTween.To(spider,fallSpeed*0.4f,
								new TweenParms().Prop("position",new PlugVector3Y(yPos)).Ease(EaseType.EaseOutQuad).OnComplete(moveSpiderVertical).Delay(webProjectile.speed)
								);
		tweenSpiderLine = HOTween.To(spiderLine,fallSpeed*0.4f,
								new TweenParms().Prop("scale",new PlugVector3Y(scale)).Ease(EaseType.EaseOutQuad).Delay(webProjectile.speed)
								);
	}
	
	/// <summary>
	/// With verticalMovements at 3, calls with index 0 to 2 move within 50–430 and fire a homing
	/// chain. Index 3 flashes the eyes and moves within 100–380 without firing. Index 4 resets the
	/// count and drops, giving four sideways moves per cycle.
	/// </summary>
	private void moveSpiderVertical(){
		float random = Random.Range(50f,430f);
		if(verticalIndex < verticalMovements){
			tweenSpider = HOTween.To(spider,vertSpeed,new TweenParms().Prop("position",new PlugVector3X(random)).Ease(EaseType.EaseOutSine).OnComplete(moveSpiderVertical));
			// The thread is moved by its transform's X so it stays above the spider.
			tweenSpiderLine = HOTween.To(transSpiderLine,vertSpeed,new TweenParms().Prop("position",new PlugVector3X(random)).Ease(EaseType.EaseOutSine));
			verticalIndex++;
			shootHomingProjectile();
		}
		else if(verticalIndex <= verticalMovements){
			flashEyes2();
			random = Random.Range(100f,380f);
			tweenSpider = HOTween.To(spider,vertSpeed,new TweenParms().Prop("position",new PlugVector3X(random)).Ease(EaseType.EaseOutSine).OnComplete(moveSpiderVertical));
			tweenSpiderLine = HOTween.To(transSpiderLine,vertSpeed,new TweenParms().Prop("position",new PlugVector3X(random)).Ease(EaseType.EaseOutSine));
			verticalIndex++;
		}else{
			verticalIndex = 0;
			moveSpiderDown();
		}
	}
	
	private void enableSpider(){
		Utils.showAllChilds(spider);
	}
	
	private void disableSpiders(){
		Utils.hideAllChilds(spider);
		// Killing both tweens stops their OnComplete callbacks from continuing the movement loop
		// after deactivation.
		spider.position = new Vector3(0,900,0);
		if(tweenSpiderLine != null) tweenSpiderLine.Kill();
		if(tweenSpider != null) tweenSpider.Kill();
	}
		
	private void moveLegs(){
		foreach(Tweener t in tweenLeftLegs){
			if(t != null) t.Restart();
		}
		foreach(Tweener t in tweenRightLegs){
			if(t != null) t.Restart();
		}
	}
	
	private void flashEyes(){
		tweenEyes.Restart();
	}
	
	
	private void flashEyes2(){
		tweenEyes2.Restart();
	}
	
	private void initTweens(){
		// Twelve yoyo loops of speed/12 each make the flash last exactly webProjectile.speed.
		// Pause and AutoKill(false) keep the tween so Restart can replay it.
		tweenEyes = HOTween.To(eyes,
								webProjectile.speed/12f,
								new TweenParms().Prop("color",new PlugColor(Color.red)).Loops(12,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false)
								);
		// This tween always uses vertSpeedP2, so it lasts 10 × 0.14 = 1.4 s in every phase.
		tweenEyes2 = HOTween.To(eyes,
								vertSpeedP2/10,
								new TweenParms().Prop("color",new PlugColor(Color.red)).Loops(10,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false)
								);
		
		for(int i = 0; i < leftLegs.Length; i++){
			// The random durations and delays keep the legs out of step. The -13 is relative, and
			// the loops repeat forever in yoyo.
			tweenLeftLegs[i] = HOTween.To(leftLegs[i],
								Random.Range(0.2f,0.5f),
								new TweenParms().Prop("localEulerAngles",new PlugVector3Z(-13,true)).Delay(Random.Range(0.0f,0.2f)).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false)
								);
			
			tweenRightLegs[i] = HOTween.To(rightLegs[i],
								Random.Range(0.2f,0.5f),
								new TweenParms().Prop("localEulerAngles",new PlugVector3Z(13,true)).Delay(Random.Range(0.0f,0.2f)).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false)
								);
		}
	}
		
	/// <summary>
	/// Only Phase1 starts the legs, shows the spider and begins the loop.
	/// </summary>
	public override void activatePhase1(){
		GUIManager.i.setBossHealthMax();
		Utils.showAllChilds(trans);
		vertSpeed = vertSpeedP1;
		fallSpeed = fallSpeedP1;
		moveLegs();
		enableSpider();
		startMoving();
	}
	
	public override void activatePhase2(){
		print("************* activatePhase2");
		vertSpeed = vertSpeedP2;
		fallSpeed = fallSpeedP2;
	}
	
	public override void activatePhase3(){
		print("************* activatePhase3");
		vertSpeed = vertSpeedP3;
		fallSpeed = fallSpeedP3;
	}
	
	
	public override void deactivate(){
		// Cancelling the pending call stops setCanHitTrue from firing after the boss is
		// deactivated.
		CancelInvoke("startMovingPath");
		base.deactivate();
		disableSpiders();
		verticalIndex = 0;
		if(tween != null){
			tween.timeScale = 1;
			tween.Kill();
		}
	}
	
	public override void resetProjectiles(){
		foreach(ProjectileWeb w in webProjectiles)
			w.disableProjectiles();
		// Leaders are disabled and followers reset, matching their two types.
		foreach(Projectile p in homingProjectiles[0])
			p.disable();
		for(int i = 1; i < homingProjectiles.Count; i++){
			foreach(ProjectileFollow p in homingProjectiles[i])
				p.reset();
		}
	}

	public override void startMoving(){
		spider.position = startPosition;
		spiderLine.transform.position = startPosition;
		// The thread starts with zero Y scale and grows while the spider rises. The boss becomes
		// hittable after startDuration, when the climb ends.
		spiderLine.scale = new Vector3(spiderLine.scale.x,0,1);
		float scale =  (startPosition.y - 700)/32;
		tweenSpider = HOTween.To(spider,startDuration,
								new TweenParms().Prop("position",new PlugVector3Y(700)).Ease(EaseType.EaseOutBack).OnComplete(moveSpiderVertical)
								);
		tweenSpiderLine = HOTween.To(spiderLine,startDuration,
								new TweenParms().Prop("scale",new PlugVector3Y(scale)).Ease(EaseType.EaseOutBack)
								);
		HOTween.showPathGizmos = true;
		Invoke("startMovingPath",startDuration);
	}
}
