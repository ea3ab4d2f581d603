/*
 * A boss enemy that moves into place, then travels back and forth along a path while turning
 * toward the player, firing pooled projectiles and periodically launching a charge object. The
 * phase methods set the timings: phase 1 resets the boss and starts its entry move, and phases 2
 * and 3 restart firing at faster rates. A state field gates Update, which only turns the boss and
 * counts toward the next charge while in SHOOT. startCharge pauses the path tween during the
 * eye-flash buildup, and completedEyesFlash launches the charge and resumes the path.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossFour : Boss
{
	/// <summary>
	/// Filled from the P1 to P3 values by the phase methods.
	/// </summary>
	private float timeBuildup;
	private float chargeSpeed;
	private float timeBetweenCharges;

	float timeBetweenChargesP1 = 2.7f;
	float timeBetweenChargesP2 = 2.3f;
	float timeBetweenChargesP3 = 1.9f;
	float timeBuildupP1 = 1.1f;
	float timeBuildupP2 = 1.0f;
	float timeBuildupP3 = 0.9f;
	float chargeSpeedP1 = 1.0f;
	float chargeSpeedP2 = 0.9f;
	float chargeSpeedP3 = 0.8f;
	float fireRateProjectileP1 = 1.1f;
	float fireRateProjectileP2 = 0.95f;
	float fireRateProjectileP3 = 0.8f;

	public Vector3 startPosition;
	public Vector3[] path;
	float pathSpeed = 7.5f;
	public Projectile mainProjectile;
	public Transform[] spawnMainProjectile;
	List<Projectile> mainProjectiles = new List<Projectile>();

	Tweener tween;
	Tweener tailTween;

	public tk2dSprite eyes;
	public Transform tail;
	public Transform charge;

	enum BOSS_STATE { INIT, SHOOT, CHARGE_BUILDUP };
	BOSS_STATE state;

	float timer;
	
	void Start ()
	{
		init();
		initTweens();

		// Fixed pool of 20 projectiles, reused rather than created per shot.
		for (int i=0;i<20;i++)
		{
			mainProjectiles.Add ((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}
		// Detached so the charge moves independently of the boss transform.
		charge.parent = null;
	}
	
	void shootMainProjectile ()
	{
		foreach (Transform spawnLocation in spawnMainProjectile)
		{
			// Each spawn point takes the first inactive projectile; if the pool is exhausted that
			// spawn point fires nothing this time.
			foreach (Projectile projectile in mainProjectiles)
			{
				if (!projectile.gameObject.active)
				{
					projectile.activate (spawnLocation);
					break;
				}
			}
		}
	}

	void rotateTail ()
	{
		tail.localEulerAngles = Vector3.zero;
		tailTween.Restart();
	}

	void completedMoving ()
	{
		setCanHitTrue();
		state = BOSS_STATE.SHOOT;

		// Loops(-1) with Yoyo plays the path forward and back indefinitely. Firing starts at the
		// phase 1 rate here.
		tween = HOTween.To(trans, pathSpeed, new TweenParms().Prop("position", new PlugVector3Path (path, PathType.Linear)).Ease(EaseType.EaseOutQuad).Loops (-1, LoopType.Yoyo));
		InvokeRepeating ("shootMainProjectile", 0.1f, fireRateProjectileP1);
	}

	void startCharge ()
	{
		state = BOSS_STATE.CHARGE_BUILDUP;
		tween.Pause();
		eyes.color = Color.black;
		eyes.gameObject.SetActive(true);
		charge.transform.position = trans.position;
		charge.transform.rotation = trans.rotation;
		// Six loops of timeBuildup/6 make the flash last timeBuildup in total, e.g. 1.1/6 ≈ 0.18 s
		// per loop in phase 1.
		eyeflashTween = HOTween.To (eyes, timeBuildup/6, new TweenParms().Prop("color", new PlugColor (Color.red)).Loops(6).Ease(EaseType.EaseInOutQuad).OnComplete(completedEyesFlash));
		// With the z rotation set to the player angle plus 90 in Update, -up points toward the
		// player, so the target is 700 units in that direction.
		chargePosition = trans.position - (trans.up * 700);
	}

	void initTweens ()
	{
		// Created paused with AutoKill off so rotateTail can Restart the same tweener again.
		tailTween = HOTween.To (tail, 0.7f, new TweenParms().Prop("localEulerAngles", new PlugVector3Y (180)).Loops(-1).Ease(EaseType.Linear).Pause().AutoKill(false));
	}
	
	Tweener eyeflashTween;
	Vector3 chargePosition;
	Tweener chargeTween;

	void completedEyesFlash ()
	{
		eyes.color = Color.black;
		Utils.showAllChilds(charge);
		
		chargeTween = HOTween.To(charge, chargeSpeed, new TweenParms().Prop("position", new PlugVector3(chargePosition)).Ease(EaseType.Linear).OnComplete(completedCharge));
		// The boss resumes its path and aiming while the charge is still travelling.
		state = BOSS_STATE.SHOOT;
		tween.Play ();
	}
	
	void completedCharge ()
	{
		Utils.hideAllChilds(charge);
	}
	
	void Update ()
	{
		if (state == BOSS_STATE.SHOOT)
		{
			float xDif = Player.i.trans.position.x - trans.position.x;
			float yDif = Player.i.trans.position.y - trans.position.y;
			float rotationZ = Mathf.Atan2(yDif, xDif) * Mathf.Rad2Deg;
			// Interpolating by deltaTime*2 turns the boss gradually instead of snapping it toward
			// the player.
			trans.rotation = Quaternion.Lerp (trans.rotation, Quaternion.Euler (0, 0, rotationZ + 90), Time.deltaTime * 2);
			
			timer += Time.deltaTime;
				
			// The timer only advances in SHOOT, so buildup time does not count toward the next
			// charge.
			if (timer > timeBetweenCharges)
			{
				timer = 0;
				startCharge ();
			}
		}
	}
	
	public override void activatePhase1 ()
	{
		Debug.Log ("************* activatePhase1");
		timeBetweenCharges = timeBetweenChargesP1;
		timeBuildup = timeBuildupP1;
		chargeSpeed = chargeSpeedP1;
		
		GUIManager.i.setBossHealthMax();
		trans.position = startPosition;
		Utils.showAllChilds(trans);
		Utils.hideAllChilds(charge);
		startMoving();
	}

	public override void activatePhase2 ()
	{
		Debug.Log ("************* activatePhase2");
		timeBetweenCharges = timeBetweenChargesP2;
		timeBuildup = timeBuildupP2;
		chargeSpeed = chargeSpeedP2;
		
		// Cancelling first keeps two repeating shots from running at once.
		CancelInvoke ("shootMainProjectile");
		InvokeRepeating ("shootMainProjectile", 0.1f, fireRateProjectileP2);
	}
	
	public override void activatePhase3 ()
	{
		Debug.Log ("************* activatePhase3");
		timeBetweenCharges = timeBetweenChargesP3;
		timeBuildup = timeBuildupP3;
		chargeSpeed = chargeSpeedP3;
		
		CancelInvoke ("shootMainProjectile");
		InvokeRepeating ("shootMainProjectile", 0.1f, fireRateProjectileP3);
	}
	
	public override void deactivate ()
	{
		base.deactivate ();
		CancelInvoke ("shootMainProjectile");
	
		// Each tween is only assigned once its stage has started, hence the null checks.
		if (tween != null)
			tween.Kill();
		
		if (eyeflashTween != null)
			eyeflashTween.Kill();
		
		if (chargeTween != null)
			chargeTween.Kill();

		timer = 0;
		state = BOSS_STATE.INIT;
		charge.transform.position = trans.position;
		eyes.color = Color.black;
		Utils.hideAllChilds(charge);
	}

	public override void resetProjectiles ()
	{
		foreach(Projectile projectile in mainProjectiles)
		{
			projectile.disable();
		}
	}
	
	public override void startMoving ()
	{
		// Moves to a fixed point over the inherited startDuration, then completedMoving starts the
		// path and firing.
		tween = HOTween.To(trans, startDuration, new TweenParms().Prop(
				"position",
				new PlugVector3(new Vector3(240, 640, 0))).Ease(EaseType.EaseOutQuad).OnComplete (completedMoving));
		rotateTail();
	}
}
