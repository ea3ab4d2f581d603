/*
 * Boss that enters along startPath, then moves back and forth along path at a set speed while its
 * sprite spins, and fires projectiles from two pools on repeating timers. Start creates 8
 * projectiles of each kind. Each shot activates the first inactive one and skips the shot if the
 * pool is full. startMoving runs the entry tween, whose completion begins looping, makes the boss
 * hittable and starts the spawner timer. The phase methods swap which timers run and speed up that
 * tween, so they rely on a tween already existing. deactivate cancels both timers and kills the
 * tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class BossParadyse : Boss
{
	/// <summary>
	/// Waypoints the boss follows back and forth, in yoyo loops, once the entry path is done.
	/// </summary>
	public Vector3[] path;
	/// <summary>
	/// Entry path; its first point is where activatePhase1 places the boss.
	/// </summary>
	public Vector3[] startPath;
	public Vector3[] spawnProjPath;
	public Vector3[] spawnProjPathSmall;
	public Projectile spawnerProjectile;
	public Projectile collapseProjectile;

	private Tweener tween;
	private Tweener tweenRotate;
	public Transform spawnMainProjectile;
	public Transform spawnSmallMainProjectile;
	public Transform spawnSpawnerProjectile;
	public Transform sprite;

	/// <summary>
	/// Spawn marker made in Start and reused for every collapse shot by moving and rotating it
	/// before each activate.
	/// </summary>
	private Transform spawnCollapseProjectile;

	/// <summary>
	/// Because the rotate tween is speed-based, this is a rate of rotation, not a duration.
	/// </summary>
	private float mainRotateSpeed = 45;
	private float spawnerShootRate;
	private float spawnerShootRateP1 = 2.3f;
	private float spawnerShootRateP3 = 4.4f;
	private float collapseShootRateP2 = 2.4f;
	private float collapseShootRateP3 = 3.6f;


	/// <summary>
	/// Switches on every collapse shot, so the pairs alternate between a higher band and a lower
	/// band.
	/// </summary>
	private bool collapseUpSpawn;
	private List<Projectile> spawnerProjectiles = new List<Projectile>();
	private List<Projectile> collapseProjectiles = new List<Projectile>();

	private void Start()
	{
		init();
		initTweens();

		// The pool size caps how many of each projectile can be live; a shot fired while all 8 are
		// active does nothing.
		for (int i = 0; i < 8; i++)
		{
			collapseProjectiles.Add(
				(Projectile)Instantiate(collapseProjectile, Vector3.zero,
				Quaternion.identity));
			spawnerProjectiles.Add(
				(Projectile)Instantiate(spawnerProjectile, Vector3.zero,
				Quaternion.identity));
		}
		// Detached from the boss so that setting its world position in shootSpawnerProjectile is
		// not tied to the moving boss.
		spawnSpawnerProjectile.parent = null;
		spawnCollapseProjectile = new GameObject("spawnCollapseProjectile").transform;
	}

	private void startMovingPath()
	{
		setCanHitTrue();
		// Speed-based linear path tween: the speed value is distance per second, and yoyo loops
		// send the boss back along the same points.
		tween = HOTween.To(trans, speed,
			new TweenParms().Prop("position",
			new PlugVector3Path(path, PathType.Linear))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
					.OnComplete(startMovingPath)
			);
		
		// Turns the sprite through a full 360 degrees about Z and restarts, giving a constant
		// spin.
		tweenRotate = HOTween.To(sprite, mainRotateSpeed,
			new TweenParms().Prop("localEulerAngles",
			new PlugVector3Z(360))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Restart)
					.SpeedBased()
			);
		// First spawner shot comes 0.5 s after the boss starts looping, then one every 2.3 s.
		InvokeRepeating("shootSpawnerProjectile", 0.5f, spawnerShootRateP1);
		HOTween.showPathGizmos = true;
	}

	private void shootSpawnerProjectile()
	{
		foreach (Projectile p in spawnerProjectiles)
		{
			if (!p.gameObject.active)
			{
				// One shared marker serves every shot, so it is repositioned to a random x between
				// 60 and 420 at y 800 before each activate.
				spawnSpawnerProjectile.position = new Vector3(
					Random.Range(60f, 420f), 800, 0);
				p.activate(spawnSpawnerProjectile);
				break;
			}
		}
	}

	private void shootCollapseProjectile()
	{
		float ypos = 0;
		if (collapseUpSpawn)
		{
			// The upper band gives y from 320 to 520 and the lower band gives 120 to 320.
			ypos = 420 + Random.Range(-100f, 100f);
		}
		else
		{
			ypos = 220 + Random.Range(-100f, 100f);
		}
		collapseUpSpawn = !collapseUpSpawn;
		// Both shots of a pair use the same distance.
		float dist = Random.Range(140f, 340f);
		// First free projectile comes in from the left edge (x -60, 90 degrees) and the next from
		// the right edge (x 540, 270 degrees); with only one free, only the left one fires.
		foreach (Projectile p in collapseProjectiles)
		{
			if (!p.gameObject.active)
			{
				spawnCollapseProjectile.eulerAngles = new Vector3(0, 0, 180 - 90);
				spawnCollapseProjectile.position = new Vector3(-60, ypos, 0);
				p.distance = dist;
				p.activate(spawnCollapseProjectile);
				break;
			}
		}
		foreach (Projectile p in collapseProjectiles)
		{
			if (!p.gameObject.active)
			{
				spawnCollapseProjectile.eulerAngles = new Vector3(0, 0, 180 + 90);
				spawnCollapseProjectile.position = new Vector3(540, ypos, 0);
				p.distance = dist;
				p.activate(spawnCollapseProjectile);
				break;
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
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		startMoving();
	}
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		// Speeds the looping path tween up 20 percent.
		tween.timeScale = 1.2f;
		CancelInvoke("shootSpawnerProjectile");
		InvokeRepeating("shootCollapseProjectile", 0.1f, collapseShootRateP2);
	}
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		tween.timeScale = 1.4f;
		CancelInvoke("shootCollapseProjectile");
		CancelInvoke("shootSpawnerProjectile");
		InvokeRepeating("shootSpawnerProjectile", 0.15f, spawnerShootRateP3);
		// The collapse timer starts 1.2 s in, half the phase 2 interval, so its shots fall between
		// the spawner shots.
		InvokeRepeating("shootCollapseProjectile", collapseShootRateP2 * 0.5f, collapseShootRateP3);
	}

	public override void deactivate()
	{
		CancelInvoke("shootSpawnerProjectile");
		CancelInvoke("shootCollapseProjectile");
		base.deactivate();
		if (tween != null)
		{
			tween.timeScale = 1;
			tween.Kill();
		}
		// Resets the spin so a later activation starts from an upright sprite.
		sprite.localEulerAngles = Vector3.zero;
		if (tweenRotate != null)
		{
			tweenRotate.Kill();
		}
	}

	public override void resetProjectiles()
	{
		// The loop variable casts each element to ProjectileSpawner, so each pooled spawner
		// projectile must be that type or the loop throws InvalidCastException.
		foreach (ProjectileSpawner p in spawnerProjectiles)
		{
			p.resetProjectiles();
			p.disable();
		}
		foreach (Projectile p in collapseProjectiles)
		{
			p.disable();
		}
	}

	public override void startMoving()
	{
		// One-shot entry move along startPath at the same speed; its completion hands off to
		// startMovingPath.
		tween = HOTween.To(trans, speed,
			new TweenParms().Prop("position",
			new PlugVector3Path(startPath, PathType.Linear))
					.Ease(EaseType.Linear)
					.SpeedBased()
					.OnComplete(startMovingPath)
			);
	}
}
