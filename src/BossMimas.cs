/*
 * Drives a single-body boss that moves along a speed-based curved path while facing a transform
 * that Update eases toward the player. Phase 1 starts the burst coroutine once the entry path
 * finishes; phases 2 and 3 raise burst size and rate, add a sine-projectile coroutine with its own
 * spawn points and speed up the movement tween through timeScale. Coroutines restart themselves by
 * name so the phase methods and deactivate can stop them with StopCoroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Collections.Generic;

public class BossMimas : Boss {
		
	private float mainShootRate;
	private float amountMain;
	
	private float mainShootRateP1 = 1.3f;
	private float mainShootRateP2 = 1.15f;
	private float mainShootRateP3 = 0.9f;

	private float sinusShootRateP2 = 1.6f;
	private float sinusShootRateP3 = 1.1f;

	/// <summary>
	/// Shots per burst. Phase 1: 7 shots 0.22 s apart (1.54 s) plus 1.3 s, so a burst begins about
	/// every 2.84 s.
	/// </summary>
	private int amountMainP1 = 7;
	private int amountMainP2 = 8;
	private int amountMainP3 = 9;
	private float timeBetweenMain = 0.22f;
	
	public Vector3[] path;
	public Vector3[] startPath;
	
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> sinusProjectiles = new List<Projectile>();
	public Projectile mainProjectile;
	private int indexMainProjectile;
	public Projectile sinusProjectile;
	/// <summary>
	/// Kept across shots and cycles, so consecutive sine projectiles always get opposite inverse
	/// values.
	/// </summary>
	private bool inverse = false;
	
	Tweener tween;
	public Transform spawnMainProjectile;
	public Transform[] spawnSinusProjectileP2;
	public Transform[] spawnSinusProjectileP3;
	Transform lookAt;
	
	void Start() {
		init();
		initTweens();
		
		for(int i = 0; i < 20; i++){
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
			sinusProjectiles.Add((Projectile)Instantiate(sinusProjectile, Vector3.zero, Quaternion.identity));
		}
		
		lookAt = new GameObject("lookat_mimas").transform;
	}	
	
	void startMovingPath(){
		setCanHitTrue();
		tween = HOTween.To(trans, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(path, PathType.Curved).LookAt(lookAt))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
					 .OnComplete(startMovingPath)
					);
		StartCoroutine("shootMainProjectile");
		HOTween.showPathGizmos = true;
	}

	void Update() {
		// Moves lookAt a fraction of the way toward the player each frame (deltaTime*2, about 3%
		// at 60 fps), so the facing set by LookAt lags behind fast player movement.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime*2);
	}

	IEnumerator shootMainProjectile() {
		
		for(int i = 0; i < amountMain ; i ++){
			foreach(Projectile p in mainProjectiles){
				if(!p.gameObject.active){
					p.activate(spawnMainProjectile);
					// The yield sits before break, so the 0.22 s gap follows every shot; if the
					// whole pool is active, that iteration fires nothing and does not wait.
					yield return new WaitForSeconds(timeBetweenMain);
					break;
				}
			}
		}
		
		yield return new WaitForSeconds(mainShootRate);
		StartCoroutine("shootMainProjectile");
	}
	
	IEnumerator shootSinusProjectileP2() {
		
		foreach(Transform _spawn in spawnSinusProjectileP2){
			// The foreach casts each pooled entry to ProjectileSinus, so the sinusProjectile
			// prefab must carry that type or the loop throws InvalidCastException. One projectile
			// per spawn point per cycle.
			foreach(ProjectileSinus p in sinusProjectiles){
				if(!p.gameObject.active){
					p.inverse = inverse;
					inverse = !inverse;
					p.activate(_spawn);
					break;
				}
			}
		}
		
		yield return new WaitForSeconds(sinusShootRateP2);
		StartCoroutine("shootSinusProjectileP2");
		
	}

	IEnumerator shootSinusProjectileP3() {
		
		foreach(Transform _spawn in spawnSinusProjectileP3){
			foreach(ProjectileSinus p in sinusProjectiles){
				if(!p.gameObject.active){
					p.inverse = inverse;
					inverse = !inverse;
					p.activate(_spawn);
					break;
				}
			}
		}
		
		yield return new WaitForSeconds(sinusShootRateP3);
		StartCoroutine("shootSinusProjectileP3");
		
	}
	
	void initTweens() {
	}
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		mainShootRate = mainShootRateP1;
		amountMain = amountMainP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
		
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		mainShootRate = mainShootRateP2;
		amountMain = amountMainP2;
		StartCoroutine("shootSinusProjectileP2");
		// Speeds the current movement tween up by 10%; phase 3 raises this to 20%.
		tween.timeScale = 1.1f;
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		mainShootRate = mainShootRateP3;
		amountMain = amountMainP3;
		
		// The phase 2 coroutine is stopped before the phase 3 one starts, so the two spawn sets
		// never fire together.
		StopCoroutine("shootSinusProjectileP2");
		StartCoroutine("shootSinusProjectileP3");

		tween.timeScale = 1.2f;
	}
	
	public override void deactivate(){
		StopCoroutine("shootMainProjectile");
		StopCoroutine("shootSinusProjectileP2");
		StopCoroutine("shootSinusProjectileP3");
		base.deactivate();
		
		if(tween != null){
			tween.timeScale = 1;
			tween.Kill();
		}
	}
	
	public override void resetProjectiles(){
		foreach(Projectile p in mainProjectiles){
			p.disable();
		}
		foreach(Projectile p in sinusProjectiles){
			p.disable();
		}
	}
	
	public override void startMoving() {
		// Entry along startPath; its OnComplete calls startMovingPath, which starts the looping
		// path and the main firing.
		tween = HOTween.To(trans, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(startPath, PathType.Curved).LookAt(lookAt))
					.Ease(EaseType.Linear)
					.SpeedBased()
					.OnComplete(startMovingPath)
					);
	}
}
