/*
 * Runs a boss that flies in along startPath facing a lagging aim point, then travels path back and
 * forth. Phase 1 fires box projectiles at shuffled target vectors and single eye shots. Phase 2
 * turns rotatingParent to 180° and adds tail bursts. Phase 3 turns it back, drops the tail bursts
 * and fires eye shots from several spawns. Start builds the pools (10 box, 10 eye, 30 tail) and
 * the aim transform that Update eases toward the player. deactivate cancels every invoke and the
 * tail coroutine, and resetProjectiles frees all pools and zeroes the parent's rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossPreybox : Boss{
	
	private float boxShootRadius = 100;
	private float boxShootRateP1 = 2.8f;
	private float boxShootRateP2 = 2.3f;
	private float boxShootRateP3 = 1.8f;
	private float boxSpeed;
	private float boxSpeedP1 = 240;
	private float boxSpeedP2 = 255;
	private float boxSpeedP3 = 270;
	private float tailShootRateP2 = 0.9f;
	private float spawnTimeBetween;
	private float eyeShootRateP1 = 0.9f;
	private float eyeShootRateP3 = 0.75f;
	private float rotationP1toP2 = 1.25f;

	
	public Vector3[] path;
	public Vector3[] startPath;
	public ProjectileBox boxProjectile;
	public Projectile tailProjectile;
	public Projectile eyeProjectile;
	public Vector3[] vectorBoxProjectile;
	public Transform spawnBoxProjectile;
	public Transform[] spawnTailProjectile;
	public Transform spawnEyeProjectileP1;
	public Transform[] spawnEyeProjectileP3;
	public Transform rotatingParent;
	public Transform wingLeft;
	public Transform wingRight;
	
	int boxIndex;
	
	Tweener tween;
	Tweener tweenEye;
	Tweener tweenRotatingParentP2;
	Tweener tweenRotatingParentP3;
	Tweener tweenLeftWing;
	Tweener tweenRightWing;
	
	List<ProjectileBox> boxProjectiles =  new List<ProjectileBox>();
	List<Projectile> tailProjectiles =  new List<Projectile>();
	List<Projectile> eyeProjectiles =  new List<Projectile>();
	
	float pathSpeed = 4;
	
	Transform lookAt;
	public tk2dSprite eye;
	
	void Start()
	{
		init();
		initTweens();
		// Spreads one tail burst evenly over its interval. With 3 spawns, shots come 0.3 s apart,
		// so a burst ends just as the next 0.9 s invoke begins.
		spawnTimeBetween = tailShootRateP2/spawnTailProjectile.Length;
		for(int i = 0;i<10;i++){
			boxProjectiles.Add((ProjectileBox)Instantiate(boxProjectile,Vector3.zero,Quaternion.identity));
			eyeProjectiles.Add((Projectile)Instantiate(eyeProjectile,Vector3.zero,Quaternion.identity));
		}
		for(int i = 0;i<30;i++){
			tailProjectiles.Add((Projectile)Instantiate(tailProjectile,Vector3.zero,Quaternion.identity));
		}
		
		lookAt = new GameObject("LOOKAT_PREYBOX").transform;
	}
	
	void shootBoxProjectile()
	{
		// The target is the current base vector plus a random offset within boxShootRadius (100)
		// units.
		Vector3 newVector = vectorBoxProjectile[boxIndex]+(Vector3)Random.insideUnitCircle*boxShootRadius;
		foreach(ProjectileBox p in boxProjectiles){
			if(!p.gameObject.active){
				// Speed is set before activate so each box uses the current phase's speed.
				p.speed = boxSpeed;
				p.activate(spawnBoxProjectile,newVector,Random.RandomRange(-45f,45f));
				break;
			}
		}
		// The index advances even when no box was free. After every vector has been used once, the
		// order is reshuffled, so each round uses each vector once in a new order.
		boxIndex ++;
		if(boxIndex>=vectorBoxProjectile.Length){
			boxIndex = 0;
			reshuffle(vectorBoxProjectile);
		}
	}
	
	void reshuffle(Vector3[] vectors)
    {
        // Knuth shuffle algorithm
        for (int t = 0; t < vectors.Length; t++ )
        {
            Vector3 tmp = vectors[t];
            // The integer Random.Range excludes its maximum, so r runs from t to Length − 1 and
            // every ordering is equally likely.
            int r = Random.Range(t, vectors.Length);
            vectors[t] = vectors[r];
            vectors[r] = tmp;
        }
    }
	
	void shootEyeProjectileP1()
	{
		// The eye flashes red and back over 0.3 s (two 0.15 s yoyo loops) with each shot.
		tweenEye.Restart();
		foreach(Projectile p in eyeProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnEyeProjectileP1);
				break;
			}
		}
	}
	
	void shootEyeProjectileP3()
	{
		tweenEye.Restart();
		foreach(Transform spawn in spawnEyeProjectileP3)
		foreach(Projectile p in eyeProjectiles){
			if(!p.gameObject.active){
				p.activate(spawn);
				break;
			}
		}
	}
	
	void shootTailProjectile(){
		StartCoroutine("coroutineTailProjectile");
	}
	
	/// <summary>
	/// Each spawn activates one free tail projectile and then waits spawnTimeBetween. A spawn that
	/// finds no free projectile fires nothing and causes no wait.
	/// </summary>
	IEnumerator coroutineTailProjectile(){
		foreach(Transform spawn in spawnTailProjectile)
		foreach(Projectile p in tailProjectiles){
			if(!p.gameObject.active){
				p.activate(spawn);
				yield return new WaitForSeconds(spawnTimeBetween);
				break;
			}
		}
	}
	
	void startMovingPath()
	{
		setCanHitTrue();
		// pathSpeed is the duration of one 4 s pass, and yoyo loops send the boss back along the
		// same path.
		tween = HOTween.To(trans,pathSpeed,new TweenParms()
			.Prop("position",new PlugVector3Path(path,PathType.Curved).LookAt(lookAt)).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
		InvokeRepeating("shootBoxProjectile",0.1f,boxShootRateP1);
		InvokeRepeating("shootEyeProjectileP1",0.1f,eyeShootRateP1);
	}
	
	void Update(){
		lookAt.position = Vector3.Lerp(lookAt.position,Player.i.trans.position,Time.deltaTime*5);
	}
	
	void initTweens(){
		tweenEye = HOTween.To(eye,0.15f,new TweenParms()
			.Prop("color",new PlugColor(Color.red)).Loops(2,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad)
			.Pause().AutoKill(false));
			
		// Phase 2 turns rotatingParent to z 180 and phase 3 turns it back to 0, each over
		// rotationP1toP2 seconds. Both tweens stay alive for reuse.
		tweenRotatingParentP2 = HOTween.To(rotatingParent,rotationP1toP2,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3(new Vector3(0,0,180))).Pause().AutoKill(false).Ease(EaseType.EaseInQuad));
				
		tweenRotatingParentP3 = HOTween.To(rotatingParent,rotationP1toP2,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3(new Vector3(0,0,0))).Pause().AutoKill(false).Ease(EaseType.EaseInQuad));
			
		tweenLeftWing = HOTween.To(wingLeft,2.1f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(18,true)).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad)
			.Pause().AutoKill(false));
		tweenRightWing = HOTween.To(wingRight,2.1f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(-18,true)).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad)
			.Pause().AutoKill(false));
	}
	
	void rotateWings(){
		tweenLeftWing.Restart();
		tweenRightWing.Restart();
	}
	
	// PHASES
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		boxSpeed = boxSpeedP1;
		startMoving();
		rotateWings();
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		boxSpeed = boxSpeedP2;
		tweenRotatingParentP2.Restart();
		CancelInvoke("shootEyeProjectileP1");
		CancelInvoke("shootBoxProjectile");
		// The first box comes after half the old interval (1.4 s), then every 2.3 s.
		InvokeRepeating("shootBoxProjectile",boxShootRateP1*0.5f,boxShootRateP2);
		// Delaying the first tail burst by rotationP1toP2 holds it until the rotation has
		// finished.
		InvokeRepeating("shootTailProjectile",rotationP1toP2,tailShootRateP2);
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		boxSpeed = boxSpeedP3;
		// Pausing the phase-2 turn stops both tweens driving localEulerAngles at the same time.
		tweenRotatingParentP2.Pause();
		tweenRotatingParentP3.Restart();
		CancelInvoke("shootBoxProjectile");
		InvokeRepeating("shootBoxProjectile",boxShootRateP2*0.5f,boxShootRateP3);
		CancelInvoke("shootTailProjectile");
		// Stopping the coroutine cuts off a burst that is already in progress, not just future
		// ones.
		StopCoroutine("coroutineTailProjectile");
		
		// Eye shots in phase 3 likewise wait until the turn back to 0 is done.
		InvokeRepeating("shootEyeProjectileP3",rotationP1toP2,eyeShootRateP3);
	}
	
	public override void deactivate()
	{
		base.deactivate();
		CancelInvoke("shootBoxProjectile");
		CancelInvoke("shootTailProjectile");
		CancelInvoke("shootEyeProjectileP1");
		CancelInvoke("shootEyeProjectileP3");
		StopCoroutine("coroutineTailProjectile");
		tween.timeScale = 1f;
		tween.Kill();
	}
	
	public override void resetProjectiles()
	{
		foreach(ProjectileBox p in boxProjectiles){
			p.disable();
			p.disableProjectiles();
		}
		foreach(Projectile p in tailProjectiles){
			p.disable();
		}
		foreach(Projectile p in eyeProjectiles){
			p.disable();
		}
		// The phase tweens leave rotatingParent turned, so resetting it makes the next fight start
		// in the phase-1 orientation.
		rotatingParent.localRotation = Quaternion.identity;
	}
	
	public override void startMoving()
	{
		// The OnComplete hands control to startMovingPath, which enables hits and begins phase-1
		// fire only after the entry flight ends.
		tween = HOTween.To(trans,startDuration,new TweenParms()
			.Prop("position",new PlugVector3Path(startPath,PathType.Curved).LookAt(lookAt)).Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath));
	}
	
}
