/*
 * Drives a boss that enters along startPath, then circles a curved path while firing two streams
 * of pooled projectiles. Each phase shortens the fire intervals and raises the speed of the main
 * projectiles. activatePhase1 places the boss and calls startMoving. When the entry tween
 * finishes, startMovingPath enables hits, starts the looping path tween and starts both shooting
 * coroutines. Each coroutine restarts itself by name, so phase changes take effect on its next
 * cycle, and deactivate stops them by the same names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossFeniks : Boss
{
	private float satShootRate;
	private float mainShootRate;
	private float mainFlySpeed;

	/// <summary>
	/// Per-phase values that the activatePhase methods copy into the active fields; shoot rates are
	/// seconds of wait, so lower values fire faster.
	/// </summary>
	private float mainShootRateP1 = 0.65f;
	private float mainShootRateP2 = 0.45f;
	private float mainShootRateP3 = 0.26f;

	private float mainFlySpeedP1 = 190;
	private float mainFlySpeedP2 = 210;
	private float mainFlySpeedP3 = 230;

	private float satShootRateP1 = 4.7f;
	private float satShootRateP2 = 4f;
	private float satShootRateP3 = 3.25f;

	public Vector3[] path;
	public Vector3[] startPath;
	public Projectile mainProjectile;
	/// <summary>
	/// Alternates between 0 and 1 to pick the spawnMainProjectile point for each main shot, so that
	/// array needs at least two entries.
	/// </summary>
	private int indexMainProjectile;

	private Tweener tween;

	private List<Projectile> mainProjectiles = new List<Projectile>();
	public List<ProjectileSatScale> satProjectiles = new List<ProjectileSatScale>();

	public Transform[] spawnMainProjectile;

	public Transform spawnSatProjectile;

	public Transform[] wings;
	/// <summary>
	/// Has two slots and initTweens indexes it by wings.Length, so wings must hold at most two
	/// transforms.
	/// </summary>
	private Tweener[] tweenWings = new Tweener[2];

	void Start ()
	{
		init();
		initTweens();

		// Builds a pool of 30 main projectiles up front; firing reuses inactive ones instead of
		// instantiating during the fight.
		for (int i = 0; i < 30; i++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}
	}

	private void startMovingPath()
	{
		setCanHitTrue();

		// SpeedBased makes speed a rate instead of a duration, and Loops(-1) repeats the curve
		// endlessly while LookAt keeps the boss facing one fixed point.
		tween = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved)
			      .LookAt(new Vector3(240, 290, 0)))
			      .Ease(EaseType.Linear)
			      .Loops(-1, LoopType.Restart)
			      .SpeedBased()
			      .OnComplete(startMovingPath));

		// Firing begins only here, after the entry path is done.
		StartCoroutine("shootMainProjectile");
		StartCoroutine("shootSatProjectile");

		HOTween.showPathGizmos = true;
	}

	private IEnumerator shootMainProjectile()
	{
		// Fires the first inactive projectile in the pool; if all 30 are active, this cycle fires
		// nothing but still waits.
		foreach (Projectile p in mainProjectiles) {
			if (!p.gameObject.active) {
				// Point 0 is aimed between -60 and -40 degrees and point 1 between 40 and 60, so
				// consecutive shots come from alternate sides.
				if (indexMainProjectile == 0)
					spawnMainProjectile[indexMainProjectile].localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-60f, -40f));
				if (indexMainProjectile == 1)
					spawnMainProjectile[indexMainProjectile].localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(40f, 60f));

				// Speed is set per shot, so a phase change affects only projectiles fired after
				// it.
				p.speed = mainFlySpeed;

				p.activate(spawnMainProjectile[indexMainProjectile]);

				indexMainProjectile++;

				if (indexMainProjectile > 1)
					indexMainProjectile = 0;

				break;
			}
		}

		yield return new WaitForSeconds(mainShootRate);

		StartCoroutine("shootMainProjectile");
	}

	private IEnumerator shootSatProjectile()
	{
		float rot = 0;

		// Fires one more satellite than the integer value of phase, with half a second between
		// shots.
		for (int i = 0; i < (int)phase + 1; i++) {

			foreach (ProjectileSatScale p in satProjectiles) {
				if (!p.gameObject.active) {

					if (phase == BOSSPHASE.P1)
						rot = UnityEngine.Random.Range(-20f, 20f);
					// In P2 the two shots centre on -25 and 25 degrees, each jittered by up to 21;
					// for example, i = 1 gives 4 to 46.
					if (phase == BOSSPHASE.P2)
						rot = -25 + 50 * i + UnityEngine.Random.Range(-21f, 21f);
					// In P3 successive shots centre on -35, 0 and 35 degrees, each jittered by up
					// to 15.
					if (phase == BOSSPHASE.P3)
						rot = -35 + 35 * i + UnityEngine.Random.Range(-15f, 15f);

					p.randomRotation = rot;

					p.activate(spawnSatProjectile);

					break;
				}
			}

			yield return new WaitForSeconds(.5f);
		}

		// A full cycle is the volley time plus satShootRate; with a single shot in P1 that is 0.5
		// + 4.7 = 5.2 seconds.
		yield return new WaitForSeconds(satShootRate);

		StartCoroutine("shootSatProjectile");
	}

	private void disableSatProjectiles()
	{
		foreach (Projectile p in satProjectiles) {
			p.disable();
		}
	}

	private void initTweens()
	{
		for (int i = 0; i < wings.Length; i++) {
			// The tween is paused and not auto-killed so startRotating can restart it on each
			// activation; Yoyo swings the x angle to 360 and back over 6 seconds each way.
			tweenWings[i] = HOTween.To(wings[i], 6, new TweenParms()
			                           .Prop("localEulerAngles", new PlugVector3X(360))
			                           .Loops(-1, LoopType.Yoyo)
			                           .Ease(EaseType.Linear)
			                           .Pause()
			                           .AutoKill(false));
		}
	}

	/// <summary>
	/// Restarts the wings two seconds apart so they swing out of step.
	/// </summary>
	private IEnumerator startRotating()
	{
		for (int i = 0; i < tweenWings.Length; i++) {
			tweenWings[i].Restart();
			yield return new WaitForSeconds(2);
		}
	}

	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		// Puts the boss on the first point of startPath so the entry tween starts from there.
		trans.position = startPath[0];

		mainShootRate = mainShootRateP1;
		satShootRate = satShootRateP1;
		mainFlySpeed = mainFlySpeedP1;

		Utils.showAllChilds(trans);
		disableSatProjectiles();

		startMoving();
	}

	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");

		mainShootRate = mainShootRateP2;
		satShootRate = satShootRateP2;
		mainFlySpeed = mainFlySpeedP2;

		// Runs the path loop 10 percent faster; the coroutines read the new rates after their
		// current wait.
		tween.timeScale = 1.1f;
	}

	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");

		mainShootRate = mainShootRateP3;
		satShootRate = satShootRateP3;
		mainFlySpeed = mainFlySpeedP3;

		tween.timeScale = 1.2f;
	}

	public override void deactivate()
	{
		StopCoroutine("shootMainProjectile");
		StopCoroutine("startRotating");
		StopCoroutine("shootSatProjectile");

		base.deactivate();

		if (tween != null) {
			tween.timeScale = 1;
			tween.Kill();
		}
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in mainProjectiles) {
			p.disable();
		}
	}

	public override void startMoving()
	{
		StartCoroutine("startRotating");

		// Flies the entry along startPath facing its direction; on completion, startMovingPath
		// takes over.
		tween = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Curved)
			      .OrientToPath())
			      .Ease(EaseType.Linear)
			      .SpeedBased()
			      .OnComplete(startMovingPath));
	}
}
