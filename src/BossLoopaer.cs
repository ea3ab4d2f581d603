/*
 * Runs a boss that flies in along startPath while facing a lagging aim point, then loops along
 * path firing from two projectile pools. Start builds the pools (20 main, 10 rotate), prepares the
 * paused wing tweens and creates the aim transform that Update pulls toward the player each frame.
 * activatePhase1 places the boss and calls startMoving, whose entry tween completes into
 * startMovingPath; that starts the path loop, both repeating shots and the endless body drift.
 * Later phases add rotate shots, shorten the main interval and speed up the path tween. deactivate
 * cancels the invokes, kills the movement, drift and shield tweens and pauses the wings.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class BossLoopaer : Boss
{
	private float mainShootRateP1 = 0.4f;
	private float mainShootRateP2 = 0.35f;
	private float mainShootRateP3 = 0.3f;
	private float rotateShootRate = 2.2f;
	private float rotateShieldSpeed = 8;
	private float rotateMainBodySpeed = 4;
	
	public Vector3[] path;
	public Vector3[] startPath;
	public Projectile mainProjectile;
	public Projectile rotateProjectile;
	public Transform[] spawnMainProjectile;
	public Transform[] spawnRotateProjectile;

	public Transform leftWing;
	public Transform rightWing;
	public Transform shields;
	public Transform mainBody;

	Tweener tween;
	Tweener tweenLeftWing;
	Tweener tweenRightWing;
	Tweener tweenShields;
	Tweener tweenMainBodyRotate;
	Tweener tweenMainBodyMove;

	List<Projectile> mainProjectiles =  new List<Projectile>();
	List<Projectile> rotateProjectiles =  new List<Projectile>();
	
	int maxRotateProjectiles = 1;
	
	float pathSpeed = 4;
	
	Vector3[] mainBodyPath = new Vector3[2];
	
	Transform lookAt;

	
	void Start()
	{
		init();
		initTweens();
		for(int i = 0;i<20;i++){
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile,Vector3.zero,Quaternion.identity));
		}
		for(int i = 0;i<10;i++){
			rotateProjectiles.Add((Projectile)Instantiate(rotateProjectile,Vector3.zero,Quaternion.identity));
		}
		
		lookAt = new GameObject("LOOKAT_LOOPAER").transform;
	}
	
	/// <summary>
	/// Each spawn point takes the first inactive pooled projectile, so one call fires
	/// spawnMainProjectile.Length shots; once the pool is used up, the remaining spawns fire
	/// nothing.
	/// </summary>
	void shootMainProjectile()
	{
		foreach(Transform spawn in spawnMainProjectile)
		foreach(Projectile p in mainProjectiles){
			if(!p.gameObject.active){
				p.activate(spawn);
				break;
			}
		}
	}
	
	void shootRotateProjectile(){

			// Uses only the first maxRotateProjectiles spawn points, so spawnRotateProjectile
			// needs at least 3 entries for phase 3.
			for(int i = 0;i<maxRotateProjectiles;i++){
				foreach(Projectile p in rotateProjectiles){
					if(!p.gameObject.active){
						p.activate(spawnRotateProjectile[i]);
						break;
					}
				}
			}
	}
	
	/// <summary>
	/// Tweens mainBody from where it is to a random local point within 130 units, and OnComplete
	/// calls this method again, so the drift chains until deactivate kills it, one second per hop.
	/// </summary>
	void moveMainBody()
	{
		mainBodyPath[0] = mainBody.localPosition;
		mainBodyPath[1] = Random.insideUnitCircle*130;
		tweenMainBodyMove = HOTween.To(mainBody,1f,new TweenParms()
			.Prop("localPosition",new PlugVector3Path(mainBodyPath,PathType.Curved).LookAt(lookAt)).Ease(EaseType.EaseOutQuad)
			.OnComplete(moveMainBody));
	}
	
	void rotateShields()
	{
		// A relative +360 on z over rotateShieldSpeed seconds, looped endlessly with linear
		// easing, gives a steady spin of one turn every 8 seconds.
		tweenShields = HOTween.To(shields,rotateShieldSpeed,new TweenParms().Prop("localEulerAngles",new PlugVector3Z(360,true)).Loops(-1).Ease(EaseType.Linear));
	}
	
	void startMovingPath()
	{
		setCanHitTrue();
		// Incremental loops start each pass from where the last one ended, so the path is repeated
		// from the boss's current position instead of snapping back to its start.
		tween = HOTween.To(trans,startDuration,new TweenParms()
			.Prop("position",new PlugVector3Path(path,PathType.Curved)).Ease(EaseType.EaseOutQuad).Loops(-1,LoopType.Incremental));
			
		InvokeRepeating("shootMainProjectile",0.001f,mainShootRateP1);
		moveMainBody();
		InvokeRepeating("shootRotateProjectile",0.01f,rotateShootRate);
	}
	
	void Update(){
		// With a factor of deltaTime*4 at 60 fps, the aim point closes about 4/60 ≈ 7% of the
		// remaining gap each frame, so facing trails the player smoothly.
		lookAt.position = Vector3.Lerp(lookAt.position,Player.i.trans.position,Time.deltaTime*4);
	}
	
	void initTweens()
	{
		// The wing tweens are created paused and with AutoKill off so startMoving can Restart them
		// on every fight. The random delay keeps the two wings out of step.
		tweenLeftWing = HOTween.To(leftWing,0.2f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(15,true)).Loops(-1,LoopType.Yoyo).Delay(Random.Range(0,0.15f)).Ease(EaseType.Linear)
			.Pause().AutoKill(false));
			
		tweenRightWing = HOTween.To(rightWing,0.2f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(-15,true)).Loops(-1,LoopType.Yoyo).Delay(Random.Range(0,0.15f)).Ease(EaseType.Linear)
			.Pause().AutoKill(false));
	}
	// PHASES
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		maxRotateProjectiles = 1;
		startMoving();
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		maxRotateProjectiles = 2;
		// The old schedule must be cancelled first, or both intervals would keep firing side by
		// side.
		CancelInvoke("shootMainProjectile");
		InvokeRepeating("shootMainProjectile",0.1f,mainShootRateP2);
		// timeScale applies to whatever tween currently holds the field. That is the path loop
		// only if the entry tween has already completed.
		tween.timeScale = 1.1f;
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		tween.timeScale = 1.2f;
		maxRotateProjectiles = 3;
		CancelInvoke("shootMainProjectile");
		InvokeRepeating("shootMainProjectile",0.1f,mainShootRateP3);
	}
	
	public override void deactivate()
	{
		StopCoroutine("shoot");
		base.deactivate();
		CancelInvoke("shootRotateProjectile");
		CancelInvoke("shootMainProjectile");
		tween.timeScale = 1f;
		tween.Kill();
		maxRotateProjectiles = 1;
		// tweenShields exists only after startMoving has run at least once.
		if(tweenShields!=null)
			tweenShields.Kill();
		if(tweenMainBodyMove!=null)
			tweenMainBodyMove.Kill();
		tweenLeftWing.Pause();
		tweenRightWing.Pause();
	}
	
	/// <summary>
	/// Disables every pooled projectile so the whole pool is free again for the next activation.
	/// </summary>
	public override void resetProjectiles()
	{
		foreach(Projectile p in mainProjectiles){
			p.disable();
		}
		foreach(Projectile p in rotateProjectiles){
			p.disable();
		}
	}
	
	public override void startMoving()
	{
		tweenLeftWing.Restart();
		tweenRightWing.Restart();
		rotateShields();
		tween = HOTween.To(trans,startDuration,new TweenParms()
			.Prop("position",new PlugVector3Path(startPath,PathType.Curved).LookAt(lookAt)).Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath));
	}
}
