/*
 * Runs a boss that eases from startPath[0] to startPath[1], then loops back and forth along path
 * while dropping pooled raindrops from shuffled spawn points. From phase two it also aims
 * lightning at the player, and each phase speeds up both the path tween and the fire rates. Two
 * obstacles cross the screen in opposite directions on a self-restarting cycle, whose duration is
 * read from obstacleMoveTime at each restart. deactivate cancels the timers, kills every tween and
 * hides the obstacles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossRainmaker : Boss {

	
	private float rainShootRateP1 = 0.22f;
	private float rainShootRateP2 = 0.19f;
	private float rainShootRateP3 = 0.16f;
	
	private float lightningShootRateP2 = 1.4f;
	private float lightningShootRateP3 = 1.05f;
	
	private float obstacleMoveTimeP1 = 6f;
	private float obstacleMoveTimeP2 = 5f;
	private float obstacleMoveTimeP3 = 4f;
	private float obstacleMoveTime;
	
	private float pathSpeed = 5f;
	
	/// <summary>
	/// Index into spawnRaindrops of the spawn point for the next drop.
	/// </summary>
	private int rainCounter;
	
	
	public Vector3[] path;
	public Vector3[] startPath;
	
	public ProjectileOnlyY raindropProjectile;
	public Projectile lightningProjectile;
	
	public Obstacle[] obstacle;
	
	public Transform[] spawnRaindrops;
	public Transform spawnLightning;
	
	
	List<ProjectileOnlyY> raindropProjectiles = new List<ProjectileOnlyY>();
	List<Projectile> lightningProjectiles = new List<Projectile>();
	
	Tweener tween;
	Tweener[] tweenObstacles = new Tweener[2];
	
	
	void Start () {
		
		init();
		
		foreach (Obstacle _obstacle in obstacle) {
			// Detaching the obstacles keeps the boss's own movement from carrying them along.
			_obstacle.transform.parent = null;
		}
		
		for (int i=0; i<32; i++) {
			raindropProjectiles.Add(Instantiate(raindropProjectile, Vector3.zero, Quaternion.identity) as ProjectileOnlyY);
		}
		
		for (int i=0; i<8; i++) {
			lightningProjectiles.Add(Instantiate(lightningProjectile, Vector3.zero, Quaternion.identity) as Projectile);
		}
		
	}
	
	
	
	void shootRaindrop() {
		
		foreach (ProjectileOnlyY _projectile in raindropProjectiles) {
			if (!_projectile.gameObject.active) {
				// Each drop starts at the current spawn point shifted by a random x offset in
				// [-12, 12]. If no pooled drop is free, the shot is skipped but rainCounter still
				// advances.
				_projectile.activate(spawnRaindrops[rainCounter].position + new Vector3(UnityEngine.Random.Range(-12.0f, 12.0f), 0,0));
				break;
			}
		}
		
		rainCounter++;
		// After the last spawn point the order is reshuffled in place, so each point is used once
		// per round, in a fresh order every round.
		if (rainCounter >= spawnRaindrops.Length) {
			reshuffle(spawnRaindrops);
			rainCounter = 0;
		}
			
	}
	
	
	void shootLightning() {
		float _xDif = Player.i.trans.position.x - trans.position.x;
		float _yDif = Player.i.trans.position.y - trans.position.y;
		// Atan2 gives radians, which are scaled to degrees and then turned a quarter turn so the
		// spawn's z angle points at the player. For a player straight below the boss, atan2 gives
		// -90 degrees and the z angle becomes 0.
		float _deg = Mathf.Atan2(_yDif, _xDif) * Mathf.Rad2Deg + 90;
		
		spawnLightning.eulerAngles = new Vector3(0, 0, _deg);
		
		foreach (Projectile _projectile in lightningProjectiles) {
			if (!_projectile.gameObject.active) {
				_projectile.activate(spawnLightning);
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Shuffles the array in place by swapping each slot t with a random slot from t to the end;
	/// integer Random.Range excludes its upper bound.
	/// </summary>
	void reshuffle(Transform[] spawns) {
		for (int t = 0; t < spawns.Length; t++) {
			Transform tmp = spawns[t];
			int r = UnityEngine.Random.Range(t, spawns.Length);
			spawns[t] = spawns[r];
			spawns[r] = tmp;
		}
	}
	
	
	
	void startMovingPath() {
		
		setCanHitTrue();
		
		
		tween = HOTween.To(trans, pathSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Linear))
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.Linear)
			);
		
		InvokeRepeating("shootRaindrop", 0.001f, rainShootRateP1);
		
		moveObstacles();
		
	}
	
	
	
	/// <summary>
	/// Obstacle 0 goes from x = -100 to 580 and obstacle 1 from 580 to -100, each at a random
	/// height, both over obstacleMoveTime. Only tween 0 restarts the cycle on completion, which
	/// works because both tweens share one duration. A phase change therefore takes effect at the
	/// next restart. The array needs at least two obstacles.
	/// </summary>
	void moveObstacles() {
		
		float _random1 = UnityEngine.Random.Range(450f, 650f);
		float _random2 = UnityEngine.Random.Range(220f, 400f);
		
		
		obstacle[0].transform.position = new Vector3(-100, _random1, 0);
		obstacle[1].transform.position = new Vector3(580, _random2, 0);
		
		tweenObstacles[0] = HOTween.To(obstacle[0].transform, obstacleMoveTime, new TweenParms()
			.Prop("position", new PlugVector3X(580))
			.Ease(EaseType.Linear)
			.OnComplete(moveObstacles)
			);
		
		tweenObstacles[1] = HOTween.To(obstacle[1].transform, obstacleMoveTime, new TweenParms()
			.Prop("position", new PlugVector3X(-100))
			.Ease(EaseType.Linear)
			);
		
		foreach (Obstacle _obstacle in obstacle) {
			_obstacle.gameObject.SetActive(true);
		}
		
		
	}
	
	
	
	
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		
		Utils.showAllChilds(trans);
		
		obstacleMoveTime = obstacleMoveTimeP1;
		
		startMoving();
	}
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		
		// Speeds the looping path tween by 12%; phase three raises this to 24%.
		tween.timeScale = 1.12f;
		
		obstacleMoveTime = obstacleMoveTimeP2;
		
		CancelInvoke("shootRaindrop");
		InvokeRepeating("shootRaindrop", 0.01f, rainShootRateP2);
		InvokeRepeating("shootLightning", 0.001f, lightningShootRateP2);
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		
		tween.timeScale = 1.24f;
		
		obstacleMoveTime = obstacleMoveTimeP3;
		
		CancelInvoke("shootRaindrop");
		InvokeRepeating("shootRaindrop", 0.01f, rainShootRateP3);
		
		CancelInvoke("shootLightning");
		InvokeRepeating("shootLightning", 0.001f, lightningShootRateP3);
	}
	
	public override void deactivate() {
		base.deactivate();
		
		CancelInvoke("shootRaindrop");
		CancelInvoke("shootLightning");
		
		// timeScale is reset before Kill because phases two and three changed it.
		tween.timeScale = 1.0f;
		tween.Kill();
		
		// Obstacle tweens stay null until moveObstacles first runs, hence the null check.
		foreach (Tweener _tween in tweenObstacles) {
			if (_tween != null) _tween.Kill();
		}
		
		foreach (Obstacle _obstacle in obstacle) {
			_obstacle.gameObject.SetActive(false);
		}
	}
	
	public override void resetProjectiles() {
		
		foreach (Projectile _projectile in raindropProjectiles)
			_projectile.disable();
		
		foreach (Projectile _projectile in lightningProjectiles)
			_projectile.disable();
		
	}
	

	
	public override void startMoving() {
		// The entry is a straight ease-out to startPath[1] rather than a path; only the looping
		// movement follows path.
		tween = HOTween.To(trans, startDuration, new TweenParms()
			.Prop("position", new PlugVector3(startPath[1]))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath)
			);
	}
	
}
