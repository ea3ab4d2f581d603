/*
 * Runs a three-phase boss whose parent object carries two drifting spitter leaves and fires
 * fireball bursts and beam volleys from pools built in Start. startMoving flies transTopSpitters
 * along startPath; its OnComplete, startMovingPath, starts the leaf drift tweens, a repeating
 * fireball burst and, after 2.5 s, the self-restarting beam coroutine. Update continuously turns
 * every fireball spawn toward a point that trails the player, so fireballs leave aimed. Phase
 * methods only swap the amount and rate fields that the coroutines read at use time, and restart
 * the fireball timer at the new interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossSpitter : Boss {
	
	private float beamShootRate;
	
	private float beamTimeBetweenSpawns;
	
	private float fireballShootRateP1 = 2.7f;
	
	private float fireballShootRateP2 = 2.25f;
	
	private float fireballShootRateP3 = 2f;
	
	private int fireballAmountP1 = 9;
	
	private int fireballAmountP2 = 14;
	
	private int fireballAmountP3 = 17;
	
	/// <summary>
	/// Bursts per volley; read by coroutineFireballProjectile when each volley starts.
	/// </summary>
	private int fireballAmount;
	
	private float fireballTimeBetweenSpawns = 0.05f;
	
	private float beamShootRateP1 = 6.25f;
	
	private float beamShootRateP2 = 5.65f;
	
	private float beamShootRateP3 = 5.15f;
	
	private float beamTimeBetweenSpawnsP1 = 0.7f;
	
	private float beamTimeBetweenSpawnsP2 = 0.6f;
	
	private float beamTimeBetweenSpawnsP3 = 0.45f;
	
	private List<Projectile> fireballProjectiles = new List<Projectile>();
	
	private List<Projectile> beamProjectiles = new List<Projectile>();
	
	public Vector3[] startPath;
	
	public Projectile fireballProjectile;
	
	public Projectile beamProjectile;
	
	public Transform[] spawnFireballProjectiles;
	
	public Transform transTopSpitters;
	
	public Transform[] spittersLeaf;
	
	public Transform transBeamSpawner;
	
	private Tweener[] tweenSpittersTop = new Tweener[2];
	
	private Tweener tween;
	
	private Tweener tweenRotatingParentP2;
	
	private Tweener tweenRotatingParentP3;
	
	private Vector3[] pathTopSpitter1 = new Vector3[6];
	
	private Vector3[] pathTopSpitter2 = new Vector3[6];
	
	private Transform lookAt;
	
	private void Start()
	{
		base.init();
		this.initTweens();
		// 30 fireballs and 4 beams are pooled; a volley that finds no inactive projectile simply
		// skips that shot.
		for (int i = 0; i < 30; i++)
		{
			this.fireballProjectiles.Add((Projectile)UnityEngine.Object.Instantiate(this.fireballProjectile, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 4; i++)
		{
			this.beamProjectiles.Add((Projectile)UnityEngine.Object.Instantiate(this.beamProjectile, Vector3.zero, Quaternion.identity));
		}
		this.lookAt = new GameObject("LOOKAT_SPITTER").transform;
	}
	
	private void shootFireballProjectile()
	{
		base.StartCoroutine("coroutineFireballProjectile");
	}
	
	private IEnumerator coroutineFireballProjectile()
	{
		// Each round gives every spawn one fireball and waits 0.05 s after each; in phase 1 that
		// is 9 rounds per volley.
		for (int i = 0; i < this.fireballAmount; i++)
		{
			foreach (Transform spawn in this.spawnFireballProjectiles)
			{
				foreach (Projectile current in this.fireballProjectiles)
				{
					if (current.gameObject.active)
					{
						continue;
					}
					current.activate(spawn);
					// The wait happens only when a fireball was activated, so an empty pool
					// produces no delay.
					yield return new WaitForSeconds(this.fireballTimeBetweenSpawns);		
					break;
				}
			}
			
		}	
	}
	
	private IEnumerator coroutineBeamProjectile()
	{
		// Three beams from x -20 spaced 180 units down; startY 500 gives y 500, 320 and 140.
		float startY = UnityEngine.Random.Range(425f, 560f);
		for (int i = 0; i < 3; i++)
		{
			foreach (Projectile current in this.beamProjectiles)
			{
				if (current.gameObject.active)
				{
					continue;
				}
				this.transBeamSpawner.position = new Vector3(-20f, startY - i * 180f, 0f);
				current.activate(this.transBeamSpawner);
				yield return new WaitForSeconds(this.beamTimeBetweenSpawns);
				break;
			}
		}
		// After the volley, waits the phase's beamShootRate and restarts itself by name, so phase
		// changes apply to the next volley.
		yield return new WaitForSeconds(this.beamShootRate);
		base.StartCoroutine("coroutineBeamProjectile");
	}
	
	private void startShootingBeams()
	{
		base.StartCoroutine("coroutineBeamProjectile");
	}
	
	private void startMovingPath()
	{
		base.setCanHitTrue();
		this.moveTopSpitters();
		// First fireball volley after 0.1 s, then every 2.7 s in phase 1.
		base.InvokeRepeating("shootFireballProjectile", 0.1f, this.fireballShootRateP1);
		base.Invoke("startShootingBeams", 2.5f);
	}
	
	private void Update()
	{
		// Moves lookAt 5 * deltaTime of the remaining distance each frame, so aim trails the
		// player instead of snapping.
		this.lookAt.position = Vector3.Lerp(this.lookAt.position, Player.i.trans.position, Time.deltaTime * 5f);
		for (int i = 0; i < this.spawnFireballProjectiles.Length; i++)
		{
			float dx = this.lookAt.position.x - this.spawnFireballProjectiles[i].position.x;
			float dy = this.lookAt.position.y - this.spawnFireballProjectiles[i].position.y;
			// Atan2 gives the angle from +X; adding 90 means a target straight below (dx 0, dy
			// negative, -90 degrees) yields rotation 0.
			float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg + 90f;
			this.spawnFireballProjectiles[i].eulerAngles = new Vector3(0f, 0f, angle);
		}
	}
	
	private void initTweens()
	{
	}
	
	private void moveTopSpitters()
	{
		for (int i = 0; i < this.pathTopSpitter1.Length; i++)
		{
			// Six random local X points per leaf; the two ranges, 70-210 and 270-410, do not
			// overlap, keeping the leaves apart.
			this.pathTopSpitter1[i] = new Vector3(UnityEngine.Random.Range(70f, 210f), 0f, 0f);
			this.pathTopSpitter2[i] = new Vector3(UnityEngine.Random.Range(270f, 410f), 0f, 0f);
		}
		// Different durations, 6 s and 5 s, make the two leaves drift out of step; both loop back
		// and forth forever.
		this.tweenSpittersTop[0] = HOTween.To(this.spittersLeaf[0], 6f, (new TweenParms()).Prop("localPosition", new PlugVector3Path(this.pathTopSpitter1, PathType.Curved)).Ease(EaseType.EaseInQuad).Loops(-1, LoopType.Yoyo));
		this.tweenSpittersTop[1] = HOTween.To(this.spittersLeaf[1], 5f, (new TweenParms()).Prop("localPosition", new PlugVector3Path(this.pathTopSpitter2, PathType.Curved)).Ease(EaseType.EaseInQuad).Loops(-1, LoopType.Yoyo));
	}

	private void setStartPositionLeafs()
	{
		this.transTopSpitters.position = this.startPath[0];
		foreach (Transform leaf in this.spittersLeaf)
		{
			// Random tilt of up to 20 degrees either way per leaf.
			leaf.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-20f, 20f));
		}
		// Start positions fall inside the ranges later used by moveTopSpitters.
		this.spittersLeaf[0].localPosition = new Vector3(UnityEngine.Random.Range(80f, 200f), 0f, 0f);
		this.spittersLeaf[1].localPosition = new Vector3(UnityEngine.Random.Range(280f, 400f), 0f, 0f);
	}
	
	//*****************************************************************************
	// phases
	//*****************************************************************************
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		// Leaves are placed before startMoving so the start path begins from startPath[0].
		this.setStartPositionLeafs();

		this.fireballAmount = this.fireballAmountP1;
		this.beamShootRate = this.beamShootRateP1;
		this.beamTimeBetweenSpawns = this.beamTimeBetweenSpawnsP1;

		Utils.showAllChilds(this.trans);
		this.startMoving();
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		
		this.fireballAmount = this.fireballAmountP2;
		this.beamShootRate = this.beamShootRateP2;
		this.beamTimeBetweenSpawns = this.beamTimeBetweenSpawnsP2;
		this.CancelInvoke("shootFireballProjectile");
		// The next volley comes one full interval after the phase change, then repeats at that
		// interval.
		base.InvokeRepeating("shootFireballProjectile", this.fireballShootRateP2, this.fireballShootRateP2);
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		
		this.fireballAmount = this.fireballAmountP3;
		this.beamShootRate = this.beamShootRateP3;
		this.beamTimeBetweenSpawns = this.beamTimeBetweenSpawnsP3;
		this.CancelInvoke("shootFireballProjectile");
		base.InvokeRepeating("shootFireballProjectile", this.fireballShootRateP3, this.fireballShootRateP3);
	}
	
	public override void deactivate()
	{
		base.deactivate();
		
		this.CancelInvoke("shootFireballProjectile");
		this.StopCoroutine("coroutineFireballProjectile");
		
		this.CancelInvoke("startShootingBeams");
		// Beams may still be waiting on the startShootingBeams Invoke or already looping in the
		// coroutine, so both are stopped.
		this.StopCoroutine("coroutineBeamProjectile");
		
		foreach (Tweener tweener in this.tweenSpittersTop)
		{
			if (tweener != null)
			{
				tweener.Kill();
			}
		}
		
		if (this.tween != null)
		{
			// Resets timeScale before killing so the tween is left at normal speed.
			this.tween.timeScale = 1f;
			this.tween.Kill();
		}
	}
	
	public override void resetProjectiles()
	{
		foreach (Projectile current in this.fireballProjectiles)
		{
			current.disable();
		}
		foreach (Projectile projectile in this.beamProjectiles)
		{
			projectile.disable();
		}
	}
	
	public override void startMoving()
	{
		// Tweens transTopSpitters rather than the boss transform, carrying the leaves with it.
		this.tween = HOTween.To(this.transTopSpitters, this.startDuration, (new TweenParms()).Prop("position", new PlugVector3Path(this.startPath, PathType.Curved)).Ease(EaseType.EaseOutQuad).OnComplete(this.startMovingPath));
	}
}
