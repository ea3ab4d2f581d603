/*
 * Drives a boss that enters along startPath over startDuration, then loops a yoyo path while
 * firing aimed shots at the player and, in phase 1, projectiles from a random point high above.
 * Phase 2 stops those and adds bursts that fly from spawn points to a shared random target; phase
 * 3 only changes rates and speeds, and the burst coroutine picks its pool by reading phase. Each
 * coroutine reads the working rate fields every cycle and restarts itself by name, and pools are
 * filled once in Start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Collections.Generic;

public class BossOofu : Boss {
		
	/// <summary>
	/// Working values copied from the P1, P2 and P3 constants by the activatePhase methods.
	/// </summary>
	private float scaleloopShootRate;
	private float ofuuShootRate;
	private float mainShootRate;
	private float mainShootSpeed;
	
	private float ofuuShootRateP1 = 4f;
	private float ofuuShootRateP2 = 6.5f;
	private float ofuuShootRateP3 = 2.9f;
	private float scaleloopShootRateP1 = 0.75f;
	private float scaleloopShootRateP2 = 3f;
	private float scaleloopShootRateP3 = 2f;
	
	private float mainShootRateP1 = 0.7f;
	private float mainShootRateP2 = 0.65f;
	private float mainShootRateP3 = 0.7f;
	private float mainShootSpeedP1 = 245f;
	private float mainShootSpeedP2 = 260f;
	private float mainShootSpeedP3 = 275f;

	public Vector3[] path;
	public Vector3[] startPath;
	
	private List<Projectile> ofuuProjectilesP2 = new List<Projectile>();
	private List<Projectile> ofuuProjectilesP3 = new List<Projectile>();
	private List<Projectile> scaleLoopProjectiles = new List<Projectile>();
	private List<Projectile> mainProjectiles = new List<Projectile>();
	public Projectile ofuuProjectileP2;
	public Projectile ofuuProjectileP3;
	public Projectile scaleLoopProjectile;
	public Projectile mainProjectile;
	
	/// <summary>
	/// Flips every burst, alternating the target x between 45 to 280 and 200 to 435.
	/// </summary>
	private bool oofuLeft = false;

	Tweener tween;
	public Transform[] spawnOfuuProjectile;
	Transform spawnScaleLoopProjectile;
	public Transform spawnMainProjectile;
	
	void Start() {
		init();
		initTweens();
		
		// 8 aimed and 8 scale-loop projectiles, 16 in each burst pool; a cycle that finds no
		// inactive entry fires fewer shots.
		for(int i = 0; i < 8; i++){
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
			scaleLoopProjectiles.Add((Projectile)Instantiate(scaleLoopProjectile, Vector3.zero, Quaternion.identity));
		}
		
		for(int i = 0; i < 16; i++){
			ofuuProjectilesP2.Add((Projectile)Instantiate(ofuuProjectileP2, Vector3.zero, Quaternion.identity));
			ofuuProjectilesP3.Add((Projectile)Instantiate(ofuuProjectileP3, Vector3.zero, Quaternion.identity));
		}
		
		spawnScaleLoopProjectile = new GameObject("spawnScaleLoopProjectile").transform;
	}
	
	void startMovingPath(){
		setCanHitTrue();
		tween = HOTween.To(trans, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(path, PathType.Curved))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
					 .OnComplete(startMovingPath)
					);
		StartCoroutine("shootScaleLoopProjectile");
		StartCoroutine("shootMainProjectile");
	}

	IEnumerator shootOfuuProjectile() {

		// One random target position and base rotation per cycle, shared by every projectile in
		// the burst.
		float x = 0;
		if(oofuLeft){
			x = Random.Range(45f, 280f);
		} else {
			x = Random.Range(200f, 435f);
		}
		oofuLeft = !oofuLeft;
		Vector3 pos = new Vector3(x, Random.Range(100f, 470f), 0);
		float rot = Random.Range(0, 180f);
		
		// phase is read each cycle, so after activatePhase3 the next burst already uses the P3
		// pool. Each spawn point fires three projectiles at rot, rot + 60 and rot + 120; with rot
		// = 30 that is 30, 90 and 150. The foreach casts entries to ProjectileOofu, so both
		// prefabs must carry that type.
		if(phase == BOSSPHASE.P2){
			foreach(Transform _spawn in spawnOfuuProjectile){
				for(int i = 0; i < 3 ; i ++){
					foreach(ProjectileOofu p in ofuuProjectilesP2){
						if(!p.gameObject.active){
							p.activate(_spawn, pos, rot + i*60);
							break;
						}
					}
				}
			}
		} else {
			foreach(Transform _spawn in spawnOfuuProjectile){
				for(int i = 0; i < 3 ; i ++){
					foreach(ProjectileOofu p in ofuuProjectilesP3){
						if(!p.gameObject.active){
							p.activate(_spawn, pos, rot + i*60);
							break;
						}
					}
				}
			}
		}
		
		yield return new WaitForSeconds(ofuuShootRate);
		StartCoroutine("shootOfuuProjectile");
		
	}
	
	IEnumerator shootScaleLoopProjectile() {
	
		// Spawn point placed at y = 800 with a random x of 70 to 410; one projectile per cycle,
		// every 0.75 s in phase 1.
		spawnScaleLoopProjectile.position = new Vector3(Random.Range(70f, 410f), 800, 0);
		
		foreach(Projectile p in scaleLoopProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnScaleLoopProjectile);
				break;
			}
		}
		
		yield return new WaitForSeconds(scaleloopShootRate);
		StartCoroutine("shootScaleLoopProjectile");
		
	}
	
	IEnumerator shootMainProjectile() {
	
		// Atan2 gives the angle of the vector from boss to player, and 90 degrees is added. Player
		// straight above (dx = 0, dy > 0): 90 + 90 = 180.
		float dx = Player.i.trans.position.x - trans.position.x;
		float dy = Player.i.trans.position.y - trans.position.y;
		float angle = Mathf.Atan2(dy,dx) * Mathf.Rad2Deg + 90;
		spawnMainProjectile.localEulerAngles = new Vector3(0, 0, angle);
		
		foreach(Projectile p in mainProjectiles){
			if(!p.gameObject.active){
				// Speed is set on the pooled projectile before activate, so a reused one takes the
				// current phase's speed.
				p.speed = mainShootSpeed;
				p.activate(spawnMainProjectile);
				break;
			}
		}
		
		yield return new WaitForSeconds(mainShootRate);
		StartCoroutine("shootMainProjectile");
		
	}
	
	void initTweens() {
	}
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		ofuuShootRate = ofuuShootRateP1;
		scaleloopShootRate = scaleloopShootRateP1;
		mainShootRate = mainShootRateP1;
		mainShootSpeed = mainShootSpeedP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
		
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		ofuuShootRate = ofuuShootRateP2;
		scaleloopShootRate = scaleloopShootRateP2;
		mainShootRate = mainShootRateP2;
		mainShootSpeed = mainShootSpeedP2;
		// The scale-loop firing ends here as phase 2 switches to bursts.
		StopCoroutine("shootScaleLoopProjectile");
		StartCoroutine("shootOfuuProjectile");
		
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		ofuuShootRate = ofuuShootRateP3;
		scaleloopShootRate = scaleloopShootRateP3;
		mainShootRate = mainShootRateP3;
		mainShootSpeed = mainShootSpeedP3;
	}
	
	public override void deactivate(){
		StopCoroutine("shootOfuuProjectile");
		StopCoroutine("shootMainProjectile");
		StopCoroutine("shootScaleLoopProjectile");
		base.deactivate();
		
		if(tween != null) tween.Kill();
	}
	
	public override void resetProjectiles(){
		foreach(Projectile p in ofuuProjectilesP2){
			p.disable();
		}
		foreach(Projectile p in scaleLoopProjectiles){
			p.disable();
		}
		foreach(Projectile p in mainProjectiles){
			p.disable();
		}
		foreach(Projectile p in ofuuProjectilesP3){
			p.disable();
		}
	}
	
	public override void startMoving() {
		// Unlike the looping path, the entry is duration-based: startDuration seconds with
		// EaseOutSine, then startMovingPath.
		tween = HOTween.To(trans, startDuration, 
			new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Curved))
			.Ease(EaseType.EaseOutSine)
			.OnComplete(startMovingPath)
			);
	}
}
