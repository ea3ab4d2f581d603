/*
 * Boss that enters along startPath over startDuration, then moves back and forth along path and
 * fires box projectiles from two pools. Start creates 25 large and 38 small boxes and records each
 * small spawn point's original local position. Phase 1 fires the large box volley, alternating
 * between two sets of spawn points. Phase 2 switches to columns of small boxes at every small
 * spawn point. Phase 3 brings the large volleys back and adds a timed column at one spawn point.
 * Every shot takes the first inactive box and is skipped if none is free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class BossUfoo : Boss
{
	public Vector3[] path;
	public Vector3[] startPath;

	public Projectile boxProjectile;
	public Projectile boxProjectileSmall;

	private Tweener tween;
	public Transform[] spawnBoxProjectile3;
	public Transform[] spawnBoxProjectile2;
	public Transform[] spawnBoxProjectileSmall;
	/// <summary>
	/// Overwritten in Start with the spawn points' starting local positions, so the stacking
	/// offsets are always applied from a fixed base.
	/// </summary>
	public Vector3[] spawnVectorProjectileSmall;

	private float boxShootRate;
	private float boxShootRateP1 = 1.8f;
	private float boxShootRateP2 = 1.2f;
	private float boxShootRateP3 = 1.5f;

	private float smallBoxShootRateP3 = 1.6f;
	private int amountBoxSmallP2 = 3;
	private int amountBoxSmallP3 = 4;

	private List<Projectile> boxProjectiles = new List<Projectile>();
	/// <summary>
	/// Chooses between the spawnBoxProjectile3 and spawnBoxProjectile2 sets; switched after every
	/// volley.
	/// </summary>
	private bool boxTwoOrThree = true;
	private List<Projectile> boxProjectilesSmall = new List<Projectile>();

	private void Start()
	{
		init();
		initTweens();

		for (int i = 0; i < 25; i++)
		{
			boxProjectiles.Add(
				(Projectile)Instantiate(boxProjectile, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 38; i++)
		{
			boxProjectilesSmall.Add(
				(Projectile)Instantiate(boxProjectileSmall, Vector3.zero, Quaternion.identity));
		}
		spawnVectorProjectileSmall = new Vector3[spawnBoxProjectileSmall.Length];
		for (int i = 0; i < spawnBoxProjectileSmall.Length; i++)
		{
			spawnVectorProjectileSmall[i] = spawnBoxProjectileSmall[i].localPosition;
		}
	}

	private void startMovingPath()
	{
		setCanHitTrue();
		tween = HOTween.To(trans, speed,
			new TweenParms().Prop("position",
			new PlugVector3Path(path, PathType.Linear))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
					.OnComplete(startMovingPath)
			);
		// The coroutine restarts itself after each wait, so it keeps firing until StopCoroutine is
		// called.
		StartCoroutine ("shootBoxProjectile");
		HOTween.showPathGizmos = true;
	}

	private IEnumerator shootBoxProjectile()
	{
		if (boxTwoOrThree)
		{
			foreach (Transform _spawn in spawnBoxProjectile3)
			{
				foreach (Projectile p in boxProjectiles)
				{
					if (!p.gameObject.active)
					{
						p.activate(_spawn);
						break;
					}
				}
			}
		}
		else
		{
			foreach (Transform _spawn in spawnBoxProjectile2)
			{
				foreach (Projectile p in boxProjectiles)
				{
					if (!p.gameObject.active)
					{
						p.activate(_spawn);
						break;
					}
				}
			}
		}
		boxTwoOrThree = !boxTwoOrThree;
		yield return new WaitForSeconds(boxShootRate);
		StartCoroutine("shootBoxProjectile");
	}
	private IEnumerator shootBoxProjectileSmall()
	{
		for (int j = 0; j < spawnBoxProjectileSmall.Length; j++)
		{
			// Stacks amountBoxSmallP2 boxes per spawn point, offset 50 units up each: with 3, the
			// offsets are 0, 50 and 100.
			for (int i = 0; i < amountBoxSmallP2; i++)
			{
				foreach (Projectile p in boxProjectilesSmall)
				{
					if (!p.gameObject.active)
					{
						// Each spawn transform is moved before every activate, so each box starts
						// at its own offset.
						spawnBoxProjectileSmall[j].localPosition = spawnVectorProjectileSmall[j] + new Vector3(0, 50 * i, 0) ;
						p.activate(spawnBoxProjectileSmall[j]);
						break;
					}
				}
			}
			// Yielding a plain value resumes on the next frame, so the spawn points fire one frame
			// apart.
			yield return 2;
		}
		yield return new WaitForSeconds(boxShootRate);
		StartCoroutine("shootBoxProjectileSmall");
	}

	private void shootBoxProjectileSmallP3()
	{
		// One random x shift, from -50 to 50, applies to the whole column. Only
		// spawnBoxProjectileSmall[1] is used, so at least two spawn points are needed.
		float x = Random.Range(-50f, 50f);
		for (int i = 0; i < amountBoxSmallP3; i++)
		{
			foreach (Projectile p in boxProjectilesSmall)
			{
				if (!p.gameObject.active)
				{
					spawnBoxProjectileSmall[1].localPosition = spawnVectorProjectileSmall[1] + new Vector3(x, 50 * i, 0) ;
					p.activate(spawnBoxProjectileSmall[1]);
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
		trans.position = startPath[0];
		boxShootRate = boxShootRateP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		boxShootRate = boxShootRateP2;
		StopCoroutine ("shootBoxProjectile");
		StartCoroutine ("shootBoxProjectileSmall");
	}
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		boxShootRate = boxShootRateP3;
		StopCoroutine ("shootBoxProjectileSmall");
		StartCoroutine ("shootBoxProjectile");
		// The first column comes at 0.75 s, half the phase 3 rate, and then one every 1.5 s.
		InvokeRepeating ("shootBoxProjectileSmallP3", boxShootRate * 0.5f, boxShootRateP3);
	}

	public override void deactivate()
	{
		StopCoroutine ("shootBoxProjectile");
		StopCoroutine ("shootBoxProjectileSmall");
		CancelInvoke ("shootBoxProjectileSmallP3");
		base.deactivate();
		// tween is used without a null check, so this needs startMoving to have run first.
		tween.Kill();
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in boxProjectiles)
		{
			p.disable();
		}
		foreach (Projectile p in boxProjectilesSmall)
		{
			p.disable();
		}
	}

	public override void startMoving()
	{
		// Unlike the looping tween, this one runs for a fixed duration of startDuration seconds,
		// easing out, and then calls startMovingPath.
		tween = HOTween.To(trans, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath, PathType.Linear))
				.Ease(EaseType.EaseOutSine)
				.OnComplete(startMovingPath)
			);
	}
}
