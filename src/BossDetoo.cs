/*
 * Drives a three-phase boss that moves along looping tween paths and fires projectiles from three
 * pools that are filled once in Start. startMoving flies the boss along startPath, and its
 * OnComplete callback, startMovingPath, begins the endless path loop, the repeating line shots and
 * the self-restarting spring coroutine. Each later phase kills the current tween, eases the boss
 * to the first point of another path, and then loops that path from an OnComplete callback; it
 * also swaps which line-shot methods are invoked on a timer. All firing and movement is started by
 * name or through the single tween field, so deactivate can stop it by the same names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossDetoo : Boss {
	
	/// <summary>
	/// Shared by shootLineProjectileP1 and shootLineProjectileP2, so the P2 alternation starts from
	/// whatever state P1 left it in.
	/// </summary>
	private bool lineFlag;
	
	private float lineShootRateP1 = 2.1f;

	private float lineShootRateP2 = 2.25f;
	
	private float lineShootRateUP_P3 = 2f;
	
	private float lineShootRateLEFT_P3 = 1.7f;
	
	/// <summary>
	/// Current spring interval, read afresh at each coroutine wait so a phase change takes effect
	/// on the next cycle without a restart.
	/// </summary>
	private float springShootRate;
	
	private float springShootRateP1 = 1.5f;
	
	private float springShootRateP2 = 0.9f;
	
	private float springShootRateP3 = 0.7f;
	
	private List<Projectile> lineProjectiles = new List<Projectile>();
	
	private List<Projectile> lineProjectilesP2 = new List<Projectile>();
	
	private List<Projectile> springProjectiles = new List<Projectile>();
	
	public Vector3[] path;
	
	public Vector3[] startPath;
	
	public Vector3[] pathP2;
	
	public Projectile lineProjectile;
	
	public Projectile lineProjectileP2;
	
	public Projectile springProjectile;
	
	private Tweener tween;
	
	private Transform spawnLineProjectile;
	
	private Transform spawnLineProjectileP2;
	
	/// <summary>
	/// Pools 20 of each projectile type up front; the shoot methods reuse inactive ones instead of
	/// instantiating.
	/// </summary>
	private void Start()
	{
		base.init();
		this.initTweens();
		for (int i = 0; i < 20; i++)
		{
			this.lineProjectiles.Add((Projectile)UnityEngine.Object.Instantiate(this.lineProjectile, Vector3.zero, Quaternion.identity));
			this.lineProjectilesP2.Add((Projectile)UnityEngine.Object.Instantiate(this.lineProjectileP2, Vector3.zero, Quaternion.identity));
			this.springProjectiles.Add((Projectile)UnityEngine.Object.Instantiate(this.springProjectile, Vector3.zero, Quaternion.identity));
		}
		this.spawnLineProjectile = new GameObject("spawnLineProjectile").transform;
		this.spawnLineProjectileP2 = new GameObject("spawnLineProjectilep2").transform;
		// Only the P1/P3 spawn is rotated 90 degrees about Z; the P2 spawn keeps identity
		// rotation.
		this.spawnLineProjectile.eulerAngles = new Vector3(0f, 0f, 90f);
	}
	
	private void startMovingPath()
	{
		base.setCanHitTrue();
		
		// Killing first keeps a single tween driving the position; the same guard precedes every
		// reassignment of tween.
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		// Speed-based, so this.speed is a rate rather than a duration, and Yoyo with -1 loops runs
		// the path back and forth forever.
		this.tween = HOTween.To(this.trans, this.speed, (new TweenParms()).Prop("position", new PlugVector3Path(this.path, PathType.Curved)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).SpeedBased());
		
		this.InvokeRepeating("shootLineProjectileP1", 0.1f, this.lineShootRateP1);
		this.StartCoroutine("shootSpringProjectile");
		
		HOTween.showPathGizmos = true;
	}
	
	private void moveToPath2()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		// One-second ease to the first pathP2 point so the looping path in startP2 starts from its
		// own origin.
		this.tween = HOTween.To(this.trans, 1f, (new TweenParms()).Prop("position", new PlugVector3(this.pathP2[0])).Ease(EaseType.EaseOutSine).OnComplete(this.startP2));

		this.CancelInvoke("shootLineProjectileP1");
		// First P2 volley 0.75 s after the switch, then every 2.25 s.
		this.InvokeRepeating("shootLineProjectileP2", 0.75f, this.lineShootRateP2);
	}
	
	private void startP2()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		this.tween = HOTween.To(this.trans, this.speed, (new TweenParms()).Prop("position", new PlugVector3Path(this.pathP2, PathType.Curved)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).SpeedBased());
	}
	
	private void moveToP3()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		this.tween = HOTween.To(this.trans, 1f, (new TweenParms()).Prop("position", new PlugVector3(this.path[0])).Ease(EaseType.EaseOutSine).OnComplete(this.startP3));
		
		this.CancelInvoke("shootLineProjectileP1");
		this.CancelInvoke("shootLineProjectileP2");

		// First upward volley after 2.25 * 0.5 = 1.125 s, then every 2 s, alongside single left
		// shots every 1.7 s from 0.2 s.
		this.InvokeRepeating("shootLineProjectileP2", this.lineShootRateP2 * 0.5f, this.lineShootRateUP_P3);
		this.InvokeRepeating("shootLineProjectileP3", 0.2f, this.lineShootRateLEFT_P3);
	}
	
	private void startP3()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		this.tween = HOTween.To(this.trans, this.speed, (new TweenParms()).Prop("position", new PlugVector3Path(this.path, PathType.Curved)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo).SpeedBased());
	}
	
	private void shootLineProjectileP1()
	{
		float startY = 0f;
		if (this.lineFlag)
		{
			// Alternates between two vertical bands on each call.
			startY = UnityEngine.Random.Range(800f, 950f);	
		}
		else
		{
			startY = UnityEngine.Random.Range(970f, 1120f);	
		}
		
		this.lineFlag = !this.lineFlag;
		
		// Three shots spaced 400 units down from startY; for startY 900 they appear at y 900, 500
		// and 100, all at x -15.
		for (int i = 0; i < 3; i++)
		{
			// Takes the first pooled projectile whose GameObject is inactive; if none is free this
			// shot is skipped.
			foreach (Projectile current in this.lineProjectiles)
			{
				if (current.gameObject.active)
				{
					continue;
				}
				// The shared spawn transform is moved to this shot's position just before it is
				// handed to activate.
				this.spawnLineProjectile.position = new Vector3(-15f, startY - i * 400f, 0f);
				current.activate(this.spawnLineProjectile);
				break;
			}
		}
	}
	
	private void shootLineProjectileP2()
	{
		float startX = 0f;
		if (this.lineFlag)
		{
			startX = UnityEngine.Random.Range(-50f, 50f);	
		}
		else
		{
			startX = UnityEngine.Random.Range(50f, 145f);	
		}
		
		this.lineFlag = !this.lineFlag;
		
		// Three shots spaced 240 units right from startX at y 800; startX 0 gives x 0, 240 and
		// 480.
		for (int i = 0; i < 3; i++)
		{
			foreach (Projectile current in this.lineProjectilesP2)
			{
				if (current.gameObject.active)
				{
					continue;
				}
				this.spawnLineProjectileP2.position = new Vector3(startX + i * 240f, 800f, 0f);
				current.activate(this.spawnLineProjectileP2);
				break;
			}
		}
	}
	
	private void shootLineProjectileP3()
	{
		// Uses the same pool as P1, which phase 3 has already cancelled.
		foreach (Projectile current in this.lineProjectiles)
		{
			if (current.gameObject.active)
			{
				continue;
			}
			this.spawnLineProjectile.position = new Vector3(-15f, UnityEngine.Random.Range(75f, 675f), 0f);
			current.activate(this.spawnLineProjectile);
			break;
		}
	}
	
	private IEnumerator shootSpringProjectile()
	{
		foreach (Projectile current in this.springProjectiles)
		{
			if (current.gameObject.active)
			{
				continue;
			}
			// Spring shots leave from the boss's own transform.
			current.activate(this.trans);
			break;
		}
		yield return new WaitForSeconds(this.springShootRate);
		// Restarts itself by name after the wait, so StopCoroutine with that name in deactivate
		// ends the cycle.
		base.StartCoroutine("shootSpringProjectile");
	}

	private void initTweens()
	{
		
	}

	//*****************************************************************************
	// phases
	//*****************************************************************************
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		this.trans.position = this.startPath[0];

		// Must be set before startMoving, since the spring coroutine begins once the start path
		// completes.
		this.springShootRate = this.springShootRateP1;
		
		Utils.showAllChilds(this.trans);
		this.startMoving();
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		
		this.springShootRate = this.springShootRateP2;
		
		this.moveToPath2();
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		
		this.springShootRate = this.springShootRateP3;
		
		this.moveToP3();
	}
	
	public override void deactivate()
	{
		// Name-based stops match the name-based starts used throughout the class.
		this.StopCoroutine("shootSpringProjectile");
		this.CancelInvoke("shootLineProjectileP1");
		this.CancelInvoke("shootLineProjectileP2");
		this.CancelInvoke("shootLineProjectileP3");
		
		base.deactivate();
		
		if (this.tween != null)
		{
			this.tween.Kill();
		}
	}
	
	public override void resetProjectiles()
	{
		foreach (Projectile current in this.lineProjectiles)
		{
			current.disable();
		}
		foreach (Projectile projectile in this.lineProjectilesP2)
		{
			projectile.disable();
		}
		foreach (Projectile current in this.springProjectiles)
		{
			current.disable();
		}
	}
	
	public override void startMoving()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
		this.tween = HOTween.To(this.trans, this.startDuration, (new TweenParms()).Prop("position", new PlugVector3Path(this.startPath, PathType.Curved)).Ease(EaseType.EaseOutSine).OnComplete(this.startMovingPath));
	}
}
