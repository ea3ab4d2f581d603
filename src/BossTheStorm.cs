/*
 * Runs a weather-themed boss whose attacks build up over three phases: rain streams, snowflakes,
 * lightning aimed at the player, and obstacles and clouds that sweep across the screen on HOTween
 * tweens. Each shot reuses the first inactive object from a pool filled in Start, and the
 * repeating attacks run on InvokeRepeating timers. Phase 1 starts half a second after activation,
 * while phases 2 and 3 only add timers and tweens and leave the earlier ones running. For that
 * reason deactivate cancels all of them together, kills the obstacle and cloud tweens and hides
 * the obstacles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossTheStorm : Boss {
	// build-in
	private int rainCounter1, rainCounter2, rainCounter3, rainCounter4;
	// prefab
	public Vector3[] startPath;
	public ProjectileOnlyY raindropProjectile;
	public Projectile lightningProjectile;
	public Projectile snowProjectileCCW;
	public Projectile snowProjectileCW;
	public Obstacle[] obstacle;
	public Transform[] spawnRaindrops1;
	public Transform[] spawnRaindrops2;
	public Transform[] spawnRaindrops3;
	public Transform[] spawnRaindrops4;
	public Transform spawnSnow2;
	public Transform spawnSnow3;
	public Transform spawnLightning4;
	public Transform[] clouds;
	/// <summary>
	/// Base seconds for one cloud crossing; each crossing adds a random 0 to 0.7 s so the clouds
	/// drift out of step.
	/// </summary>
	private float cloudsMoveTime1 = 5.5f;
	private float cloudsMoveTime2 = 5.2f;
	private float cloudsMoveTime3 = 4.9f;
	private float cloudsMoveTime4 = 4.6f;
	// dynamics
	private float rainShootRateP1 = 0.19f;
	private float rainShootRateP2 = 0.45f;
	private float rainShootRateP3 = 0.6f;
	private float snowShootRateP1 = 1f;
	private float snowShootRateP2 = 1.5f;
	private float lightningShootRateP3 = 2f;
	// others
	private float obstacleMoveTimeP1 = 6f;
	private float obstacleMoveTimeP2 = 5f;
	/// <summary>
	/// One raindrop pool of 57 serves all four rain streams, so streams added in later phases
	/// compete with earlier ones for free drops.
	/// </summary>
	private List<ProjectileOnlyY> raindropProjectiles = new List<ProjectileOnlyY>();
	private List<Projectile> lightningProjectiles = new List<Projectile>();
	private List<Projectile> snowProjectileCCWs = new List<Projectile>();
	private List<Projectile> snowProjectileCWs = new List<Projectile>();
	private float pathSpeed = 5f;
	/// <summary>
	/// Each slot holds the latest tween for one obstacle or cloud so deactivate can kill it; a slot
	/// stays null until its object first moves.
	/// </summary>
	private Tweener[] tweenObstacles = new Tweener[3];
	private Tweener[] tweenClouds = new Tweener[4];
	
	
	void Start () {
		init();
		foreach (Obstacle obstacle_ in obstacle) {
			// Detached from the boss, the obstacles take the world positions set below and no
			// longer follow the boss transform.
			obstacle_.transform.parent = null;
		}
		for (int i = 0; i < 57; i++) {
			raindropProjectiles.Add((ProjectileOnlyY)Instantiate(raindropProjectile, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 8; i++) {
			lightningProjectiles.Add((Projectile)Instantiate(lightningProjectile, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 8; i++) {
			snowProjectileCCWs.Add((Projectile)Instantiate(snowProjectileCCW, Vector3.zero, Quaternion.identity));
			snowProjectileCWs.Add((Projectile)Instantiate(snowProjectileCW, Vector3.zero, Quaternion.identity));
		}
	}

	void shootRaindrops_1() {
		foreach (ProjectileOnlyY pool in raindropProjectiles) {
			if (!pool.gameObject.active) {
				// Activates the first free drop at the current spawn point, shifted by a random
				// -12 to 12 in X; if no drop is free, nothing fires but the counter still
				// advances.
				pool.activate(spawnRaindrops1[rainCounter1].position + new Vector3(UnityEngine.Random.Range(-12f, 12f), 0, 0));
				break;
			}
		}
		rainCounter1++;
		// Example with 4 spawn points: calls use indices 0, 1, 2 and 3; after the fourth the
		// counter reaches 4, the array is shuffled in place and the counter restarts at 0, so each
		// point is used once per round in a new random order.
		if (rainCounter1 >= spawnRaindrops1.Length) {
			reshuffle(spawnRaindrops1);
			rainCounter1 = 0;
		}
	}
	
	void shootRaindrops_2() {
		foreach (ProjectileOnlyY pool in raindropProjectiles) {
			if (!pool.gameObject.active) {
				pool.activate(spawnRaindrops2[rainCounter2].position + new Vector3(UnityEngine.Random.Range(-12f, 12f), 0, 0));
				break;
			}
		}
		rainCounter2++;
		if (rainCounter2 >= spawnRaindrops2.Length) {
			reshuffle(spawnRaindrops2);
			rainCounter2 = 0;
		}
	}
	
	void shootRaindrops_3() {
		foreach (ProjectileOnlyY pool in raindropProjectiles) {
			if (!pool.gameObject.active) {
				pool.activate(spawnRaindrops3[rainCounter3].position + new Vector3(UnityEngine.Random.Range(-12f, 12f), 0, 0));
				break;
			}
		}
		rainCounter3++;
		if (rainCounter3 >= spawnRaindrops3.Length) {
			reshuffle(spawnRaindrops3);
			rainCounter3 = 0;
		}
	}
	
	void shootRaindrops_4() {
		foreach (ProjectileOnlyY pool in raindropProjectiles) {
			if (!pool.gameObject.active) {
				pool.activate(spawnRaindrops4[rainCounter4].position + new Vector3(UnityEngine.Random.Range(-12f, 12f), 0, 0));
				break;
			}
		}
		rainCounter4++;
		if (rainCounter4 >= spawnRaindrops4.Length) {
			reshuffle(spawnRaindrops4);
			rainCounter4 = 0;
		}
	}
	
	void shootSnow_2() {
		foreach (Projectile pool in snowProjectileCWs) {
			if (!pool.gameObject.active) {
				pool.activate(spawnSnow2);
				break;
			}
		}
	}
	
	void shootSnow_3() {
		foreach (Projectile pool in snowProjectileCCWs) {
			if (!pool.gameObject.active) {
				pool.activate(spawnSnow3);
				break;
			}
		}
	}
	
	void shootLightning() {
		// Rotates the spawn point toward the player and then activates the pooled lightning at
		// that transform.
		float deltaX = Player.i.trans.position.x - spawnLightning4.position.x;
		float deltaY = Player.i.trans.position.y - spawnLightning4.position.y;
		// Example: with the player straight below the spawn, deltaX is 0 and deltaY is negative,
		// Atan2 gives -90 degrees and the Z angle becomes 0; with the player straight to the right
		// the angle becomes 90.
		float angle = Mathf.Atan2(deltaY, deltaX) * 180 / Mathf.PI + 90; // convert rad to degree + 90 (+ 90 == good direction)
		spawnLightning4.eulerAngles = new Vector3(0, 0, angle);
		foreach (Projectile pool in lightningProjectiles) {
			if (!pool.gameObject.active) {
				pool.activate(spawnLightning4);
				break;
			}
		}
	}
	
	void reshuffle(Transform[] spawns) {
		// Knuth shuffle algorithm
		for (int t = 0; t < spawns.Length; t++ )
		{
			Transform tmp = spawns[t];
			// Random.Range with ints excludes the maximum, so r falls in t..Length-1 and an
			// element may stay in place, which keeps every ordering equally likely; an empty array
			// skips the loop.
			int r = UnityEngine.Random.Range(t, spawns.Length);
			spawns[t] = spawns[r];
			spawns[r] = tmp;
		}
	}
	
	//**********************************************************************
	// PHASE 1
	//**********************************************************************
	private void startMovingPath() {
		// Phase 1 attacks: hits are enabled, rain streams 1 and 2 start 0.1 s apart, clockwise
		// snow fires every second, the obstacles start after 0.5 s and the two upper clouds begin
		// moving.
		setCanHitTrue();
		InvokeRepeating("shootRaindrops_1", 0.1f, rainShootRateP1);
		InvokeRepeating("shootRaindrops_2", 0.2f, rainShootRateP1);
		InvokeRepeating("shootSnow_2", 0.3f, snowShootRateP1);
		Invoke("moveObstaclesP1", 0.5f);
		moveCloud1();
		moveCloud2();
	}
	
	void moveObstaclesP1() {
		// Obstacle 0 enters from the left in the upper band (Y 450 to 580) and obstacle 1 from the
		// right in a lower band (Y 230 to 430); both cross in 6 s.
		float posY1 = UnityEngine.Random.Range(450f, 580f);
		float posY2 = UnityEngine.Random.Range(230f, 430f);
		obstacle[0].transform.position = new Vector3(-100f, posY1, 0f);
		obstacle[1].transform.position = new Vector3(580f, posY2, 0f);
		// Only obstacle 0's tween restarts the cycle, but both tweens have the same duration, so
		// its OnComplete respawns the pair together at new heights. PlugVector3X tweens only X and
		// leaves the chosen Y and Z unchanged.
		tweenObstacles[0] = HOTween.To(obstacle[0].transform, obstacleMoveTimeP1, new TweenParms().Prop("position", new PlugVector3X(580f)).Ease(EaseType.Linear).OnComplete(moveObstaclesP1));
		tweenObstacles[1] = HOTween.To(obstacle[1].transform, obstacleMoveTimeP1, new TweenParms().Prop("position", new PlugVector3X(-100f)).Ease(EaseType.Linear));
		obstacle[0].gameObject.SetActive(true);
		obstacle[1].gameObject.SetActive(true);
	}
	
	void moveObstaclesP2() {
		// The phase 2 obstacle sweeps left to right in the low band (Y 70 to 215) every 5 s and
		// restarts itself on completion.
		float posY = UnityEngine.Random.Range(70f, 215f);
		obstacle[2].transform.position = new Vector3(-100f, posY, 0f);
		tweenObstacles[2] = HOTween.To(obstacle[2].transform, obstacleMoveTimeP2, new TweenParms().Prop("position", new PlugVector3X(580f)).Ease(EaseType.Linear).OnComplete(moveObstaclesP2));
		obstacle[2].gameObject.SetActive(true);
	}
	
	void setStartPositionClouds() {
		foreach (Transform cloud in clouds) {
			// Parks every cloud far off screen until its move routine places it at its starting
			// edge.
			cloud.transform.position = new Vector3(9999f, 9999f, 9999f);
		}
	}
	
	void moveCloud1() {
		// Each cloud has its own Y band (735 to 770, 695 to 730, 655 to 690 and 615 to 650 for
		// clouds 1 to 4), and the clouds alternate direction between X -105 and 585; on completion
		// a cloud respawns at its start edge with a new height and duration, so cloud 1 crosses in
		// 5.5 to 6.2 s.
		float posY = UnityEngine.Random.Range(735f, 770f);
		clouds[0].transform.position = new Vector3(-105f, posY, 0f);
		tweenClouds[0] = HOTween.To(clouds[0].transform, cloudsMoveTime1 + UnityEngine.Random.Range(0f, 0.7f), new TweenParms().Prop("position", new PlugVector3X(585f)).Ease(EaseType.Linear).OnComplete(moveCloud1));
		Utils.showAllChilds(clouds[0]);
	}
	
	void moveCloud2() {
		float posY = UnityEngine.Random.Range(695f, 730f);
		clouds[1].transform.position = new Vector3(585f, posY, 0f);
		tweenClouds[1] = HOTween.To(clouds[1].transform, cloudsMoveTime2 + UnityEngine.Random.Range(0f, 0.7f), new TweenParms().Prop("position", new PlugVector3X(-105f)).Ease(EaseType.Linear).OnComplete(moveCloud2));
		Utils.showAllChilds(clouds[1]);
	}
	
	void moveCloud3() {
		float posY = UnityEngine.Random.Range(655f, 690f);
		clouds[2].transform.position = new Vector3(-105f, posY, 0f);
		tweenClouds[2] = HOTween.To(clouds[2].transform, cloudsMoveTime3 + UnityEngine.Random.Range(0f, 0.7f), new TweenParms().Prop("position", new PlugVector3X(585f)).Ease(EaseType.Linear).OnComplete(moveCloud3));
		Utils.showAllChilds(clouds[2]);
	}
	
	void moveCloud4() {
		float posY = UnityEngine.Random.Range(615f, 650f);
		clouds[3].transform.position = new Vector3(585f, posY, 0f);
		tweenClouds[3] = HOTween.To(clouds[3].transform, cloudsMoveTime4 + UnityEngine.Random.Range(0f, 0.7f), new TweenParms().Prop("position", new PlugVector3X(-105f)).Ease(EaseType.Linear).OnComplete(moveCloud4));
		Utils.showAllChilds(clouds[3]);
	}
	
	//**********************************************************************
	// PHASE FUNCTIONS
	//**********************************************************************
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		setStartPositionClouds();
		// Shows every child of the boss, then delays the start of the attacks by 0.5 s through
		// startMoving.
		Utils.showAllChilds(base.trans);
		startMoving();
	}

	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		// Adds the third cloud, the low obstacle, rain stream 3 and counter-clockwise snow; phase
		// 1's timers and tweens keep running.
		moveCloud3();
		moveObstaclesP2();
		InvokeRepeating("shootRaindrops_3", 0.2f, rainShootRateP2);
		InvokeRepeating("shootSnow_3", 0.1f, snowShootRateP2);
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		// Adds the lowest cloud, aimed lightning every 2 s and a fourth rain stream on top of
		// phases 1 and 2.
		moveCloud4();
		InvokeRepeating("shootLightning", 0.3f, lightningShootRateP3);
		InvokeRepeating("shootRaindrops_4", 0.2f, rainShootRateP3);
	}

	public override void deactivate() {
		base.deactivate();
		// CancelInvoke on a method with nothing scheduled does nothing, so all seven timers are
		// cancelled whichever phase was reached.
		CancelInvoke("shootRaindrops_1");
		CancelInvoke("shootRaindrops_2");
		CancelInvoke("shootRaindrops_3");
		CancelInvoke("shootRaindrops_4");
		CancelInvoke("shootSnow_2");
		CancelInvoke("shootSnow_3");
		CancelInvoke("shootLightning");
		// Null slots belong to obstacles or clouds that never started moving.
		foreach (Tweener tween in tweenObstacles) {
			if (tween != null) tween.Kill();
		}
		foreach (Tweener tween in tweenClouds) {
			if (tween != null) tween.Kill();
		}
		// The obstacles were detached from the boss in Start, so they are hidden here one by one;
		// the clouds stay wherever their killed tweens left them.
		foreach (Obstacle obstacle_ in obstacle) {
			obstacle_.gameObject.SetActive(false);
		}
	}
	
	public override void resetProjectiles() {
		// The raindrop pool is iterated as Projectile, the type ProjectileOnlyY derives from.
		foreach (Projectile pool in raindropProjectiles) {
			pool.disable();
		}
		foreach (Projectile pool in lightningProjectiles) {
			pool.disable();
		}
		foreach (Projectile pool in snowProjectileCCWs) {
			pool.disable();
		}
		foreach (Projectile pool in snowProjectileCWs) {
			pool.disable();
		}
	}

	public override void startMoving() {
		// This 0.5 s delay is the only step between activatePhase1 and the first attack timers.
		Invoke("startMovingPath", 0.5f);
	}
}
