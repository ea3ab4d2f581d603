/*
 * Runs a boss made of a body (hyperin) and two side parts. All three enter along their own start
 * paths, and then the sides are attached so the body carries them while it sways. Phase 1 fires
 * bursts of main projectiles and block obstacles from coroutines that restart themselves by name,
 * and phase 2 adds big rockets. Phase 3 sends the sides back to their start points and switches
 * the body to repeated tilted dives from the top. The coroutines read the rate fields each cycle,
 * so a phase change applies on their next wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossHyperin : Boss
{
	private float bigRocketShootRate;
	private float mainShootRate;
	private float amountMain;
	private float blockShootRate;

	/// <summary>
	/// Per-phase values that the activatePhase methods copy into the active fields; rates are
	/// seconds of wait between shots or bursts.
	/// </summary>
	private float blockShootRateP1 = 2.2f;
	private float blockShootRateP2 = 2.9f;
	private float blockShootRateP3 = 1.6f;

	private float mainShootRateP1 = 1.4f;
	private float mainShootRateP2 = 1.2f;
	private float mainShootRateP3 = 0.9f;

	private int amountMainP1 = 6;
	private int amountMainP2 = 6;
	private int amountMainP3 = 6;

	private float bigRocketShootRateP1 = 2.4f;
	private float bigRocketShootRateP2 = 1.9f;
	private float bigRocketShootRateP3 = 1.4f;

	/// <summary>
	/// Seconds per leg of the phase-1 sway; moveSpeedP3 is the number of seconds for each phase-3
	/// dive.
	/// </summary>
	private float moveSpeedP1 = 1.6f;

	private float moveSpeedP3 = 3;

	public Vector3[] startPath;
	public Vector3[] startPathSideLeft;
	public Vector3[] startPathSideRight;

	public Vector3[] pathP3;

	public Projectile mainProjectile;
	public Projectile blockObstacle;
	public Projectile bigRocketProjectile;

	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> blockObstacles = new List<Projectile>();
	private List<Projectile> bigRocketProjectiles = new List<Projectile>();

	private Tweener tween;
	private Tweener tweenSideLeft;
	private Tweener tweenSideRight;
	private Tweener tweenEye;

	public Transform sideLeft;
	public Transform sideRight;
	/// <summary>
	/// The moving body; sideLeft and sideRight are its children while attached and children of
	/// trans while separate.
	/// </summary>
	public Transform hyperin;

	private Transform spawnBlockObstacle;

	public Transform spawnMainProjectile;
	private Transform spawnBigRocketProjectile;

	public tk2dSprite eye;

	void Start ()
	{
		init();
		initTweens();

		// Builds pools of 20 for each projectile kind; firing reuses their inactive entries.
		for (int i = 0; i < 20; i++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
			blockObstacles.Add((Projectile)Instantiate(blockObstacle, Vector3.zero, Quaternion.identity));
			bigRocketProjectiles.Add((Projectile)Instantiate(bigRocketProjectile, Vector3.zero, Quaternion.identity));
		}

		spawnBlockObstacle = new GameObject("spawnBlockObstacle").transform;
		// Rotated 90 degrees once here; shootBlockObstacle changes only its position.
		spawnBlockObstacle.eulerAngles = new Vector3(0, 0, 90);

		spawnBigRocketProjectile = new GameObject("spawnBigRocketProjectile").transform;
	}
	
	private void startMovingPath()
	{
		setCanHitTrue();

		// Attaching the sides here makes them follow the body's sway after the entry, during which
		// each had its own path.
		sideLeft.parent = hyperin;
		sideRight.parent = hyperin;

		moveP1();
		StartCoroutine("shootBlockObstacle");
		StartCoroutine("shootMainProjectile");
	}

	private void moveP1()
	{
		// Tweens only x, to a random value from 85 to 395; two yoyo loops go there and back in 3.2
		// seconds, and completion picks a new target.
		tween = HOTween.To(hyperin, moveSpeedP1, new TweenParms()
			.Prop("position", new PlugVector3X(UnityEngine.Random.Range(85f, 395f)))
		   .Ease(EaseType.Linear)
		   .Loops(2, LoopType.Yoyo)
		   .OnComplete(moveP1));
	}

	private void startP3()
	{
		if (tween != null)
			tween.Kill();

		// Detaches the sides before the dives so they stay at their start points.
		removeSides();
		tweenEye.Restart();

		// After a 1.5-second delay, moves the body 900 units down along its own axes, then hands
		// over to moveP3.
		tween = HOTween.To(hyperin, moveSpeedP3, new TweenParms()
			.Prop("position", new PlugVector3(hyperin.TransformPoint(0, -900, 0)))
		   .Ease(EaseType.EaseInQuad)
		   .OnComplete(moveP3)
		   .Delay(1.5f));
	}

	private void moveP3()
	{
		var x = UnityEngine.Random.Range(100f, 380f);
		var rot = UnityEngine.Random.Range(0f, 20f);

		// Positions right of x 240 get a negative tilt; for example, x = 300 with 12 drawn gives
		// -12 degrees.
		if (x > 240)
			rot = -rot;

		hyperin.eulerAngles = new Vector3(0, 0, rot);
		// TransformPoint is evaluated after the rotation and position are set, so the dive target
		// lies 900 units down the tilted axis from (x, 900).
		hyperin.position = new Vector3(x, 900, 0);

		tween = HOTween.To(hyperin, moveSpeedP3, new TweenParms()
			.Prop("position", new PlugVector3(hyperin.TransformPoint(0, -900, 0)))
		   .Ease(EaseType.EaseInQuad)
		   .OnComplete(moveP3));
	}

	private void removeSides()
	{
		sideLeft.parent = trans;
		sideRight.parent = trans;

		tweenSideLeft = HOTween.To(sideLeft, 2, new TweenParms().Prop("position", new PlugVector3(startPathSideLeft[0]))
			.Ease(EaseType.EaseOutQuad)
		);

		tweenSideRight = HOTween.To(sideRight, 2, new TweenParms().Prop("position", new PlugVector3(startPathSideRight[0]))
			.Ease(EaseType.EaseOutQuad)
		);
	}

	private IEnumerator shootBlockObstacle()
	{
		foreach (Projectile p in blockObstacles) {
			if (!p.gameObject.active) {
				// Blocks enter from x -30 at a random height from 150 to 600; if all 20 are
				// active, nothing fires this cycle.
				spawnBlockObstacle.position = new Vector3(-30, UnityEngine.Random.Range(150f, 600f), 0);
				p.activate(spawnBlockObstacle);
				
				break;
			}
		}
		
		yield return new WaitForSeconds(blockShootRate);
		
		StartCoroutine("shootBlockObstacle");
	}

	private IEnumerator shootMainProjectile()
	{
		// A burst fires amountMain shots 0.2 seconds apart; in P1 a cycle takes 6 × 0.2 + 1.4 =
		// 2.6 seconds.
		for (int i = 0; i < amountMain; i++) {
			foreach (Projectile p in mainProjectiles) {
				if (!p.gameObject.active) {
					p.activate(spawnMainProjectile);
					break;
				}
			}

			yield return new WaitForSeconds(.2f);
		}

		yield return new WaitForSeconds(mainShootRate);

		StartCoroutine("shootMainProjectile");
	}

	private IEnumerator shootBigRocketProjectile()
	{
		foreach (Projectile p in bigRocketProjectiles) {
			if (!p.gameObject.active) {
				// Rockets appear at y 810 with x from 50 to 430.
				spawnBigRocketProjectile.position = new Vector3(UnityEngine.Random.Range(50f, 430f), 810, 0);
				p.activate(spawnBigRocketProjectile);

				break;
			}
		}

		yield return new WaitForSeconds(bigRocketShootRate);

		StartCoroutine("shootBigRocketProjectile");
	}

	private void initTweens()
	{
		// The tween is paused and kept alive so startP3 can restart it; deactivate pauses it and
		// sets the eye back to black.
		tweenEye = HOTween.To(eye, .15f, new TweenParms().Prop("color", new PlugColor(Color.red))
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad)
			.Pause()
			.AutoKill(false)
		);
	}
	
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		// Puts the sides back under trans so they can be placed at their own start points apart
		// from the body.
		sideLeft.parent = trans;
		sideRight.parent = trans;

		hyperin.position = startPath[0];
		// Clears any tilt that moveP3 set.
		hyperin.eulerAngles = Vector3.zero;

		sideLeft.position = startPathSideLeft[0];
		sideRight.position = startPathSideRight[0];

		bigRocketShootRate = bigRocketShootRateP1;
		blockShootRate = blockShootRateP1;
		mainShootRate = mainShootRateP1;
		amountMain = amountMainP1;

		Utils.showAllChilds(trans);

		startMoving();
	}

	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");

		bigRocketShootRate = bigRocketShootRateP2;
		blockShootRate = blockShootRateP2;
		mainShootRate = mainShootRateP2;
		amountMain = amountMainP2;

		// Big rockets start only here; phase 3 keeps this coroutine running and only shortens its
		// interval.
		StartCoroutine("shootBigRocketProjectile");
	}

	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");

		bigRocketShootRate = bigRocketShootRateP3;
		blockShootRate = blockShootRateP3;
		mainShootRate = mainShootRateP3;
		amountMain = amountMainP3;

		startP3();
	}

	public override void deactivate()
	{
		// Stops all three firing coroutines by name, including the big rockets, which only phase 2
		// starts.
		StopCoroutine("shootBigRocketProjectile");
		StopCoroutine("shootMainProjectile");
		StopCoroutine("shootBlockObstacle");

		base.deactivate();

		if (tween != null) {
			tween.timeScale = 1;
			tween.Kill();
		}

		tweenEye.Pause();
		eye.color = Color.black;
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in mainProjectiles) {
			p.disable();
		}

		foreach (Projectile p in bigRocketProjectiles) {
			p.disable();
		}

		foreach (Projectile p in blockObstacles) {
			p.disable();
		}
	}

	public override void startMoving()
	{
		// Only the body's entry tween calls startMovingPath; the side tweens use the same
		// startDuration so all three finish together.
		tween = HOTween.To(hyperin, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Curved))
		   .Ease(EaseType.Linear)
		   .OnComplete(startMovingPath));

		tweenSideLeft = HOTween.To(sideLeft, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPathSideLeft, PathType.Curved))
		   .Ease(EaseType.Linear));

		tweenSideRight = HOTween.To(sideRight, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPathSideRight, PathType.Curved))
		   .Ease(EaseType.Linear));
	}
}
