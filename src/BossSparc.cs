/*
 * Boss that, after a 2 s delay, fires volleys of projectiles along a random four-point path
 * running from top to bottom, each volley followed by one mini-boss projectile on the same path.
 * Each phase sets the delay between volleys, projectile speed, shots per volley and shot spacing,
 * and the running coroutine reads those fields. activatePhase1 parks the boss at (-1000, 1000).
 * Phase 3 moves it onto startPath, has it face a point that trails the player, and adds big-laser
 * shots. Start creates 30 projectiles of each kind. Every shot takes the first inactive one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class BossSparc : Boss
{
	public Vector3[] startPath;
	public Projectile miniBossProjectile;
	public Projectile mainProjectile;
	public Projectile bigLaserProjectile;

	private Tweener tween;
	public Transform[] spawnBigLaserProjectile;
	/// <summary>
	/// Target point created in Start and eased toward the player each frame; the phase 3 path
	/// tweens face it.
	/// </summary>
	private Transform lookAt;

	private float mainShootRate;

	private float mainShootRateP1 = 1.7f;
	private float mainShootRateP2 = 1.1f;
	private float mainShootRateP3 = 0.7f;

	private float mainShootSpeed;
	private float mainShootSpeedP1 = 160;
	private float mainShootSpeedP2 = 175;
	private float mainShootSpeedP3 = 190;

	private int amountMain;
	private int amountMainP1 = 4;
	private int amountMainP2 = 5;
	private int amountMainP3 = 6;

	private float timeBetweenMain;
	private float timeBetweenMainP1 = 0.32f;
	private float timeBetweenMainP2 = 0.29f;
	private float timeBetweenMainP3 = 0.26f;

	private float bigLaserShootRateP3 = 1.1f;

	private List<Projectile> miniBossProjectiles = new List<Projectile>();
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> bigLaserProjectiles = new List<Projectile>();

	/// <summary>
	/// Alternates the side of the first two path points between phase 3 volleys.
	/// </summary>
	private bool _left = false;

	private void Start()
	{
		init();
		initTweens();

		for (int i = 0; i < 30; i++)
		{
			mainProjectiles.Add(
				(Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
			miniBossProjectiles.Add(
				(Projectile)Instantiate(miniBossProjectile, Vector3.zero, Quaternion.identity));
			bigLaserProjectiles.Add(
				(Projectile)Instantiate(bigLaserProjectile, Vector3.zero, Quaternion.identity));
		}
		lookAt = new GameObject("LOOKAT_SPARC").transform;
	}

	private void Update()
	{
		// Moves deltaTime*5 of the remaining gap each frame: at 60 fps that is about 8 percent, so
		// the target lags behind quick player moves.
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 5);
	}

	private void startMovingPath()
	{
		setCanHitTrue();
		// The coroutine restarts itself when it ends, so this one call keeps volleys coming until
		// StopCoroutine.
		StartCoroutine("coroutineShootProjectiles");
	}

	////////////////////////////////////////////////////// P3

	private void startP3()
	{
		// Snaps to the first entry point so the 2 s entry tween starts from a known place.
		trans.position = startPath[0];
		tween = HOTween.To(trans, 2f, new TweenParms()
				.Prop("position", new PlugVector3Path(startPath, PathType.Linear).LookAt(lookAt))
				.Ease(EaseType.EaseOutSine)
				.OnComplete(moveP3)
			);
		// Laser fire begins after 2 s, which is when the entry tween ends.
		InvokeRepeating("shootBigLaserProjectile", 2f, bigLaserShootRateP3);
	}
	private void moveP3()
	{
		// Next target is within 40 units of startPath[1]; OnComplete calls moveP3 again, so the
		// boss keeps drifting around that point.
		Vector3[] _path = new Vector3[2] { trans.position, (Vector3)Random.insideUnitCircle * 40 + startPath[1] };

		tween = HOTween.To(trans, speed, new TweenParms()
				.Prop("position", new PlugVector3Path(_path, PathType.Linear).LookAt(lookAt))
				.Ease(EaseType.EaseOutSine).SpeedBased()
				.OnComplete(moveP3)
			);
	}

	private IEnumerator coroutineShootProjectiles()
	{
		int amount = 4;
		Vector3[] path = new Vector3[amount];
		// Speed and count are copied at the start, so a phase change during a volley affects only
		// the next one; timeBetweenMain is still read live.
		float _shootSpeed = mainShootSpeed;
		float _amountMain = amountMain;

		for (int i = 0; i < amount; i++)
		{
			// Heights are 830 - i*782/3: 830, about 569, about 309 and 48, so the points run from
			// top to bottom.
			path[i] = new Vector3(Random.Range(20f, 460f), 830f - i * 782f / (amount - 1f), 0);
		}
		// In phase 3 the first two points sit on one side, which switches every volley, and the
		// last two use x from 25 to 200.
		if (phase == BOSSPHASE.P3)
		{
			if (_left)
			{
				path[0] = new Vector3(Random.Range(25f, 190f), 830f - 0 * 782f / (amount - 1f), 0);
				path[1] = new Vector3(Random.Range(25f, 250f), 830f - 1 * 782f / (amount - 1f), 0);
			}
			else
			{
				path[0] = new Vector3(Random.Range(290f, 455f), 830f - 0 * 782f / (amount - 1f), 0);
				path[1] = new Vector3(Random.Range(230f, 455f), 830f - 1 * 782f / (amount - 1f), 0);
			}
			for (int i = 2; i < amount; i++)
			{
				path[i] = new Vector3(Random.Range(25f, 200f), 830f - i * 782f / (amount - 1f), 0);
			}
			_left = !_left;
		}

		for (int i = 0; i < _amountMain; i++)
		{
			// Each pooled element is cast to ProjectileRandomPathFull. The wait follows a
			// successful shot only, so with no free projectile that shot is skipped without a
			// pause.
			foreach (ProjectileRandomPathFull p in mainProjectiles)
			{
				if (!p.gameObject.active)
				{
					p.speed = _shootSpeed;
					p.activate(path);
					yield return new WaitForSeconds(timeBetweenMain);
					break;
				}
			}
		}

		// Short pause of a fifth of the shot spacing before the mini-boss projectile follows the
		// same path.
		yield return new WaitForSeconds(timeBetweenMain * 0.2f);

		foreach (ProjectileSparc p in miniBossProjectiles)
		{
			if (!p.gameObject.active)
			{
				p.speed = _shootSpeed;
				p.activate(path);
				break;
			}
		}

		yield return new WaitForSeconds(mainShootRate);
		// Starting a fresh run after the rest gives each volley a new random path.
		StartCoroutine("coroutineShootProjectiles");
	}


	private void shootBigLaserProjectile()
	{
		// Fires one laser from each spawn transform, as long as enough inactive lasers remain.
		foreach (Transform spawn in spawnBigLaserProjectile)
		{
			foreach (Projectile p in bigLaserProjectiles)
			{
				if (!p.gameObject.active)
				{
					p.activate(spawn);
					break;
				}
			}
		}
	}



	private void initTweens()
	{
	}

	//startpath
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		// Parked at this position; only startP3 moves the boss onto startPath.
		trans.position = new Vector3(-1000, 1000, 0);
		mainShootRate = mainShootRateP1;
		mainShootSpeed = mainShootSpeedP1;
		amountMain = amountMainP1;
		timeBetweenMain = timeBetweenMainP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		mainShootRate = mainShootRateP2;
		mainShootSpeed = mainShootSpeedP2;
		amountMain = amountMainP2;
		timeBetweenMain = timeBetweenMainP2;
	}
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		mainShootRate = mainShootRateP3;
		mainShootSpeed = mainShootSpeedP3;
		amountMain = amountMainP3;
		timeBetweenMain = timeBetweenMainP3;
		// Must come after the field updates above, since startP3 begins firing at the new rates.
		startP3();
	}

	public override void deactivate()
	{
		StopCoroutine("coroutineShootProjectiles");
		CancelInvoke("shootBigLaserProjectile");
		base.deactivate();
		if (tween != null)
		{
			tween.Kill();
		}
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in mainProjectiles)
		{
			p.disable();
		}
		foreach (ProjectileSparc p in miniBossProjectiles)
		{
			p.resetProjectiles();
			p.disable();
		}
		foreach (Projectile p in bigLaserProjectiles)
		{
			p.disable();
		}
	}

	public override void startMoving()
	{
		// Firing and hittability start 2 s later instead of after a tween.
		Invoke("startMovingPath", 2);
	}
}
