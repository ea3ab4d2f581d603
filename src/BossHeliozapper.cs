/*
 * Runs a boss that enters along startPath and then cycles between two phases. In the random phase
 * it makes short curved hops while firing main shots; in the corner phase it moves to a fixed
 * point and fires bubbles. Activating phase 2 or 3 interrupts the cycle with a beam sweep. Each
 * tween's OnComplete calls the next step, and both fire modes run through InvokeRepeating by
 * method name, so the steps cancel one mode before starting the other. newPath holds the two
 * points of the current move, and lookAt trails the player for the tweens that face it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossHeliozapper : Boss
{
	private float mainShootRate;
	private float bubbleShootRate;
	/// <summary>
	/// Counts hops in the current random phase; startRandomPhase resets it and setNewRandomPath
	/// compares it with amountRandomMoves.
	/// </summary>
	private int indexAmountRandomMoves;

	private float mainShootRateP1 = 0.5f;
	private float mainShootRateP2 = 0.4f;
	private float mainShootRateP3 = 0.3f;
	
	private float bubbleShootRateP1 = 0.4f;
	private float bubbleShootRateP2 = 0.3f;
	private float bubbleShootRateP3 = 0.2f;
	
	/// <summary>
	/// Per-phase durations in seconds for each random hop, not speeds; the move to the corner takes
	/// 0.8 of this value.
	/// </summary>
	private float randomMoveSpeedP1 = 1;
	private float randomMoveSpeedP2 = 1;
	private float randomMoveSpeedP3 = 0.95f;

	/// <summary>
	/// Because the counter is incremented before the test, 6 gives five hops per random phase
	/// (counts 1 to 5) before the corner phase.
	/// </summary>
	private int amountRandomMoves = 6;

	public Vector3[] path;
	public Vector3[] startPath;
	/// <summary>
	/// Start and end points of the current two-point move, overwritten by each move step.
	/// </summary>
	private Vector3[] newPath = new Vector3[2];
	
	public Projectile mainProjectile;
	public Projectile bubbleProjectile;

	public Transform[] spawnMainProjectileP1;
	public Transform[] spawnMainProjectileP2;
	public Transform[] spawnMainProjectileP3;

	public Transform[] spawnBubbleProjectile;

	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> bubbleProjectiles = new List<Projectile>();

	private float randomMoveSpeed;

	/// <summary>
	/// Seconds for the beam sweep from x 60 to x 410.
	/// </summary>
	private float beamMoveSpeed = 3;

	public tk2dSprite beam;

	private Tweener tween;
	private Tweener beamTween;
	private Tweener eyeTween;

	public tk2dSprite eye;

	private Transform lookAt;

	void Start ()
	{
		init();
		initTweens();

		for (int i = 0; i < 30; i++) {
			bubbleProjectiles.Add((Projectile)Instantiate(bubbleProjectile, Vector3.zero, Quaternion.identity));
		}

		for (int i = 0; i < 35; i++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}

		// Created at runtime as the point that the corner tweens face; Update moves it toward the
		// player.
		lookAt = new GameObject("boss_heliozapper_lookat").transform;
	}

	private void startMovingPath()
	{
		setCanHitTrue();
		startRandomPhase();

		HOTween.showPathGizmos = true;
	}

	private void startRandomPhase()
	{
		disableBeam();
		
		CancelInvoke("shootBubbleProjectile");
		// The interval is read when InvokeRepeating is called, so a changed mainShootRate applies
		// only from the next random phase.
		InvokeRepeating("shootMainProjectile", .1f, mainShootRate);

		// Clears the rotation left by the corner phase's LookAt tweens.
		trans.eulerAngles = new Vector3(0, 0, 0);

		indexAmountRandomMoves = 0;

		setNewRandomPath();
	}

	private void setNewRandomPath()
	{
		indexAmountRandomMoves++;
		
		if (indexAmountRandomMoves < amountRandomMoves) {
			newPath[0] = trans.position;
			// Each hop goes from the current position to a random point with x from 45 to 435 and
			// y from 600 to 740.
			newPath[1] = new Vector3(UnityEngine.Random.Range(45f, 435f), UnityEngine.Random.Range(600f, 740f), 0);
			
			tween = HOTween.To(trans, randomMoveSpeed, new TweenParms()
				.Prop("position", new PlugVector3Path(newPath, PathType.Curved))
				.Ease(EaseType.EaseOutSine)
			   	.OnComplete(setNewRandomPath));
		} else {
			setCornerPhase();
		}
	}

	private void setCornerPhase()
	{
		disableBeam();

		if (tween != null)
			tween.Kill();

		newPath[0] = trans.position;
		newPath[1] = new Vector3(360, 660, 0);

		CancelInvoke("shootMainProjectile");
			
		// Flies to the fixed corner (360, 660) with main fire stopped and facing lookAt; in P1
		// this takes 1 × 0.8 = 0.8 seconds.
		tween = HOTween.To(trans, randomMoveSpeed * .8f, new TweenParms()
			.Prop("position", new PlugVector3Path(newPath, PathType.Curved)
		    .LookAt(lookAt))
			.Ease(EaseType.EaseOutSine)
		.OnComplete(startCornerPhase));
	}
	
	private void startCornerPhase()
	{
		CancelInvoke("shootMainProjectile");

		// Bubble fire lasts the whole corner stay and is cancelled by startRandomPhase when the
		// stay ends.
		InvokeRepeating("shootBubbleProjectile", .01f, bubbleShootRate);

		newPath[0] = trans.position;
		// Drifts to a random point within 5 units over 5 seconds, which sets how long the corner
		// stay lasts.
		newPath[1] = trans.position + (Vector3)UnityEngine.Random.insideUnitCircle * 5;

		tween = HOTween.To(trans, 5, new TweenParms()
			.Prop("position", new PlugVector3Path(newPath, PathType.Curved)
			      .LookAt(lookAt))
		   .Ease(EaseType.EaseOutSine)
		   .OnComplete(startRandomPhase));
	}

	private void Update()
	{
		// Moves lookAt by deltaTime * 4 of the remaining distance each frame (about 0.067 at 60
		// frames per second), so it lags behind the player.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 4);
	}

	private void setBeamPhase()
	{
		// Stops both fire modes and kills the current move, so the beam sequence replaces whatever
		// step was running.
		CancelInvoke("shootMainProjectile");
		CancelInvoke("shootBubbleProjectile");

		if (tween != null)
			tween.Kill();

		disableBeam();

		flashEye();

		newPath[0] = trans.position;
		newPath[1] = new Vector3(60, 500, 0);

		tween = HOTween.To(trans, 1.4f, new TweenParms()
			.Prop("position", new PlugVector3Path(newPath, PathType.Curved))
		   .Ease(EaseType.EaseOutSine)
		   .OnComplete(startBeamPhase));
	}

	private void startBeamPhase()
	{
		trans.eulerAngles = new Vector3(0, 0, 0);

		if (tween != null)
			tween.Kill();

		newPath[0] = trans.position;
		newPath[1] = new Vector3(410, 500, 0);

		// Sweeps right to (410, 500) over beamMoveSpeed seconds with the beam open, then goes back
		// to the random phase, whose disableBeam closes the beam.
		tween = HOTween.To(trans, beamMoveSpeed, new TweenParms()
			.Prop("position", new PlugVector3Path(newPath, PathType.Curved))
		   .Ease(EaseType.EaseOutSine)
		   .OnComplete(startRandomPhase));

		shootBeamProjectile();
	}

	private void disableBeam()
	{
		stopFlashEye();
		// Sets the y scale back to 0 so the beam is closed even if its grow tween stopped partway.
		beam.scale = new Vector3(1, 0, 1);
		beamTween.Pause();
		beam.gameObject.active = false;
	}

	private void shootBeamProjectile()
	{
		beam.gameObject.active = true;
		beamTween.Restart();
	}

	private void shootMainProjectile()
	{
		// Each spawn point of the current phase takes the first inactive projectile from the pool
		// of 35, so a volley is as large as that phase's array; a point with no free projectile is
		// skipped.
		if (phase == BOSSPHASE.P1) {

			foreach (Transform t in spawnMainProjectileP1) {
				foreach (Projectile p in mainProjectiles) {
					if (!p.gameObject.active) {
						p.activate(t);
						break;
					}
				}
			}
		} else if (phase == BOSSPHASE.P2) {
			foreach (Transform t in spawnMainProjectileP2) {
				foreach (Projectile p in mainProjectiles) {
					if (!p.gameObject.active) {
						p.activate(t);
						break;
					}
				}
			}
		} else if (phase == BOSSPHASE.P3) {
			foreach (Transform t in spawnMainProjectileP3) {
				foreach (Projectile p in mainProjectiles) {
					if (!p.gameObject.active) {
						p.activate(t);
						break;
					}
				}
			}
		}
	}

	private void shootBubbleProjectile()
	{
		foreach (Transform t in spawnBubbleProjectile) {
			foreach (Projectile p in bubbleProjectiles) {
				if (!p.gameObject.active) {
					// The random angle from -20 to 10 degrees is set only when a free bubble
					// exists for this point.
					t.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-20f, 10f));

					p.activate(t);
					break;
				}
			}
		}
	}

	private void initTweens()
	{
		// A paused, reusable tween that grows the beam to a y scale of 30 in 0.3 seconds;
		// shootBeamProjectile replays it.
		beamTween = HOTween.To(beam, .3f, new TweenParms().Prop("scale", new PlugVector3(new Vector3(beam.scale.x, 30, 1)))
			.Ease(EaseType.EaseInQuad)
			.Pause()
			.AutoKill(false)
		);

		// A reusable yoyo loop that tints the eye toward red every 0.12 seconds, started by
		// flashEye and stopped by stopFlashEye.
		eyeTween = HOTween.To(eye, .12f, new TweenParms().Prop("color", new PlugColor(Color.red))
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad)
			.Pause()
			.AutoKill(false)
		);
	}

	private void flashEye()
	{
		eyeTween.Restart();
	}

	private void stopFlashEye()
	{
		eyeTween.Pause();
		eye.color = Color.black;
	}

	#region Public
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];

		mainShootRate = mainShootRateP1;
		randomMoveSpeed = randomMoveSpeedP1;
		bubbleShootRate = bubbleShootRateP1;

		disableBeam();
		Utils.showAllChilds(trans);

		startMoving();
	}

	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");

		randomMoveSpeed = randomMoveSpeedP2;
		bubbleShootRate = bubbleShootRateP2;
		mainShootRate = mainShootRateP2;

		// Phases 2 and 3 interrupt the current step with a beam sweep; the new rates apply when
		// later steps call InvokeRepeating or start hops.
		setBeamPhase();
	}

	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");

		randomMoveSpeed = randomMoveSpeedP3;
		bubbleShootRate = bubbleShootRateP3;
		mainShootRate = mainShootRateP3;

		setBeamPhase();
	}

	public override void deactivate()
	{
		base.deactivate();

		CancelInvoke("shootMainProjectile");
		CancelInvoke("shootBubbleProjectile");

		disableBeam();
		tween.Kill();
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in mainProjectiles) {
			p.disable();
		}

		foreach (Projectile p in bubbleProjectiles) {
			p.disable();
		}
	}

	public override void startMoving()
	{
		// This entry move uses startDuration as its time in seconds; startMovingPath then enables
		// hits and begins the first random phase.
		tween = HOTween.To(trans, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Curved))
		   .Ease(EaseType.EaseOutSine)
		   .OnComplete(startMovingPath));
	}
	#endregion
}
