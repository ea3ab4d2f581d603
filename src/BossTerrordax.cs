/*
 * Controls a three-phase flying boss that follows a looping curved path while facing a point that
 * trails the player. startMoving flies startPath and its OnComplete, startMovingPath, starts the
 * endless path loop and the repeating pulse volley. Phase 2 adds energy shots that first flash the
 * eyes, and phases 2 and 3 raise the path tween's timeScale and reschedule both timers with
 * shorter intervals. The pulse and energy pools are filled once in Start and reused by picking
 * inactive members.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossTerrordax : Boss {
	
	private float flySpeed = 2.05f;
	
	private float pulseShootRateP1 = 3.8f;
	
	private float pulseShootRateP2 = 3.3f;
	
	private float pulseShootRateP3 = 2.9f;
	
	private float energyShootRateP2 = 1.45f;
	
	private float energyShootRateP3 = 1.1f;

	private float pathSpeed = 4f;
	
	private List<ProjectilePulse> pulseProjectiles = new List<ProjectilePulse>();
	
	private List<Projectile> energyProjectiles = new List<Projectile>();
	
	public Vector3[] startPath;		
	
	public Vector3[] path;
	
	public ProjectilePulse pulseProjectile;
	
	public Projectile energyProjectile;
	
	public Transform[] spawnEnergyProjectile;
	
	private Transform spawnPulseProjectile;
	
	public tk2dSprite eyes;
	
	private Tweener tween;
	
	private Tweener tweenEyes;
	
	private Transform lookAt;
	
	private void Start()
	{
		base.init();
		this.initTweens();
		// Twelve of each projectile are pooled; shots find no free one are skipped.
		for (int i = 0; i < 12; i++)
		{
			this.pulseProjectiles.Add((ProjectilePulse)UnityEngine.Object.Instantiate(this.pulseProjectile, Vector3.zero, Quaternion.identity));
		}
		for (int j = 0; j < 12; j++)
		{
			this.energyProjectiles.Add((Projectile)UnityEngine.Object.Instantiate(this.energyProjectile, Vector3.zero, Quaternion.identity));
		}
		this.lookAt = new GameObject("LOOKAT_TERRORDAX").transform;
		this.spawnPulseProjectile = new GameObject("SPAWN_PULSE").transform;
	}
	
	private void shootPulseProjectile()
	{
		for (int i = 0; i < 4; i++)
		{
			foreach (ProjectilePulse current in this.pulseProjectiles)
			{
				if (current.gameObject.active)
				{
					continue;
				}
				
				// Four columns 120 units wide with a 10-unit margin; column 2 spawns between x 250
				// and 350.
				float posX = UnityEngine.Random.Range(i * 120 + 10f, (i+1) * 120 - 10f);
				float targetY = 0f;
				
				// Even columns aim around y -543 and odd ones around y -200, each within 185 units
				// either way.
				if ((i & 1) == 0)
				{
					targetY = -543f + UnityEngine.Random.Range(-185f, 185f);
				}
				else
				{
					targetY = -200f + UnityEngine.Random.Range(-185f, 185f);
				}
				
				// Every pulse starts at y 800 above its column.
				this.spawnPulseProjectile.position = new Vector3(posX, 800f, 0f);
				current.activate(this.spawnPulseProjectile, targetY);
				break;
			}
		}
	}
	
	private void shootEnergyProjectile()
	{
		this.flashEyes();
		// One energy shot per spawn transform, each from its own free pool member.
		foreach (Transform spawn in this.spawnEnergyProjectile)
		{
			foreach (Projectile current in this.energyProjectiles)
			{
				if (current.gameObject.active)
				{
					continue;
				}
				current.activate(spawn);
				break;
			}
		}
	}
	
	private void startMovingPath()
	{
		base.setCanHitTrue();
		// Duration scales with point count: 2.05 s per point, so a 5-point path takes 10.25 s each
		// way.
		this.tween = HOTween.To(this.trans, this.flySpeed * this.path.Length, (new TweenParms()).Prop("position", new PlugVector3Path(this.path, PathType.Curved).LookAt(this.lookAt)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
		this.InvokeRepeating("shootPulseProjectile", 0.01f, this.pulseShootRateP1);
		HOTween.showPathGizmos = true;
	}
	
	
	private void Update()
	{
		// Moves lookAt 5 * deltaTime of the remaining distance per frame, which the path tweens
		// use as their facing target.
		this.lookAt.position = Vector3.Lerp(this.lookAt.position, Player.i.trans.position, Time.deltaTime * 5f);
	}
	
	private void flashEyes()
	{
		this.tweenEyes.Restart();
	}
	
	private void initTweens()
	{
		// Built paused with AutoKill off so Restart can replay it; two Yoyo loops turn the eyes
		// red and back in 0.4 s.
		this.tweenEyes = HOTween.To(this.eyes, 0.2f, (new TweenParms()).Prop("color", new PlugColor(Color.red)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
	}

	//*****************************************************************************
	// phases
	//*****************************************************************************
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		this.trans.position = this.startPath[0];

		Utils.showAllChilds(this.trans);
		this.startMoving();
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
				
		this.CancelInvoke("shootPulseProjectile");
		// Next pulse after 1.9 s, then every 3.3 s; energy shots start at 0.1 s and repeat every
		// 1.45 s.
		this.InvokeRepeating("shootPulseProjectile", this.pulseShootRateP1 * 0.5f, this.pulseShootRateP2);
		this.InvokeRepeating("shootEnergyProjectile", 0.1f, this.energyShootRateP2);
		
		// Speeds the running path tween by 20 percent, relying on startMoving having assigned
		// tween.
		this.tween.timeScale = 1.2f;
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		
		this.CancelInvoke("shootPulseProjectile");
		// Next pulse after 1.65 s, then every 2.9 s; energy shots restart after 0.725 s and then
		// every 1.1 s.
		this.InvokeRepeating("shootPulseProjectile", this.pulseShootRateP2 * 0.5f, this.pulseShootRateP3);
		this.CancelInvoke("shootEnergyProjectile");
		this.InvokeRepeating("shootEnergyProjectile", this.energyShootRateP2 * 0.5f, this.energyShootRateP3);
		
		this.tween.timeScale = 1.4f;
	}
	
	public override void deactivate()
	{
		base.deactivate();
		this.CancelInvoke("shootEnergyProjectile");
		this.CancelInvoke("shootPulseProjectile");
		if (this.tween != null)
		{
			this.tween.timeScale = 1f;
			this.tween.Kill();
		}
	}
	
	public override void resetProjectiles()
	{
		foreach (ProjectilePulse current in this.pulseProjectiles)
		{
			current.disable();
			// Pulses are cleared with both calls, disable and disableProjectiles.
			current.disableProjectiles();
		}
		foreach (Projectile projectile in this.energyProjectiles)
		{
			projectile.disable();
		}
	}
	
	public override void startMoving()
	{
		// Faces lookAt during the entry path as well as the loop.
		this.tween = HOTween.To(this.trans, this.startDuration, (new TweenParms()).Prop("position", new PlugVector3Path(this.startPath, PathType.Curved).LookAt(this.lookAt)).Ease(EaseType.EaseOutQuad).OnComplete(this.startMovingPath));
	}
}
