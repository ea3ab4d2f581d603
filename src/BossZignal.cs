/*
 * Boss made of two separately moving parts, left and right, that enter along their own start paths
 * and then swing along curved yoyo paths, facing fixed points. Satellite dishes turn each frame
 * toward a target that trails the player. Two self-restarting coroutines fire a main projectile
 * from the left part and bursts of lasers that alternate between two spawn points. Each phase
 * shortens the waits between shots and speeds up both part tweens. Start creates 20 projectiles of
 * each kind, and each shot takes the first inactive one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class BossZignal : Boss
{
	public Vector3[] startPathLeft;
	public Vector3[] startPathRight;
	public Vector3[] pathLeft;
	public Vector3[] pathRight;
	public Projectile mainProjectile;
	public Projectile laserProjectile;
	/// <summary>
	/// Fixed world points that the left and right parts face while they move.
	/// </summary>
	public Vector3 lookatLeft;
	public Vector3 lookatRight;

	private Tweener tween;
	private Tweener tweenLeft;
	private Tweener tweenRight;
	public Transform left;
	public Transform right;
	public Transform[] satDish;
	/// <summary>
	/// Target created in Start that trails the player; the dishes aim at it.
	/// </summary>
	private Transform lookAt;
	public Transform[] spawnLaserProjectile;

	private float mainShootRate;
	private float mainShootRateP1 = 3.2f;
	private float mainShootRateP2 = 2.6f;
	private float mainShootRateP3 = 2.1f;

	private float laserShootRate;
	private float laserShootRateP1 = 0.8f;
	private float laserShootRateP2 = 0.6f;
	private float laserShootRateP3 = 0.4f;

	/// <summary>
	/// The left part moves at 0.95 of this (57 against 60), so the two parts drift out of step over
	/// time.
	/// </summary>
	private float moveSpeed = 60;

	private bool leftOrRight;
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<Projectile> laserProjectiles = new List<Projectile>();

	private void Start()
	{
		init();
		initTweens();

		for (int i = 0; i < 20; i++)
		{
			mainProjectiles.Add(
				(Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
			laserProjectiles.Add(
				(Projectile)Instantiate(laserProjectile, Vector3.zero, Quaternion.identity));
		}
		lookAt = new GameObject("LOOKAT_Zignal").transform;
	}

	private void startMovingPath()
	{
		setCanHitTrue();
		tweenLeft = HOTween.To(left, moveSpeed * 0.95f, new TweenParms()
			.Prop("position",
			new PlugVector3Path(pathLeft, PathType.Curved).LookAt(lookatLeft))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
			);
		tweenRight = HOTween.To(right, moveSpeed, new TweenParms()
			.Prop("position",
			new PlugVector3Path(pathRight, PathType.Curved).LookAt(lookatRight))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
			);
		StartCoroutine ("shootMainProjectile");
		StartCoroutine ("shootLaserProjectile");
	}

	private void Update()
	{
		lookAt.position = Vector3.Lerp(lookAt.position, Player.i.trans.position, Time.deltaTime * 4);
		for(int i = 0; i < satDish.Length;i++){
			float delta_x = lookAt.position.x - satDish[i].position.x;
			float delta_y = lookAt.position.y - satDish[i].position.y;
			// Atan2 gives the angle from dish to target, and the +90 turns it into the dish's Z
			// rotation: a target straight below gives -90 + 90 = 0.
			float angle = Mathf.Atan2(delta_y, delta_x) * Mathf.Rad2Deg + 90f;
			satDish[i].eulerAngles = new Vector3(0, 0, angle);
		}
	}

	private IEnumerator shootMainProjectile()
	{
		foreach (Projectile p in mainProjectiles)
		{
			if (!p.gameObject.active)
			{
				// Main shots start from the left part's current position.
				p.activate(left);
				break;
			}
		}
		yield return new WaitForSeconds(mainShootRate);
		StartCoroutine("shootMainProjectile");
	}

	private IEnumerator shootLaserProjectile()
	{
		// The burst size is the integer value of phase plus two, with shots 0.13 s apart; a shot
		// with no free laser is skipped with no wait.
		for (int i = 0; i < (int)phase + 2; i++)
		{
			foreach (Projectile p in laserProjectiles)
			{
				if (!p.gameObject.active)
				{
					if (leftOrRight)
					{
						p.activate(spawnLaserProjectile[0]);
					}
					else
					{
						p.activate(spawnLaserProjectile[1]);
					}
					yield return new WaitForSeconds(0.13f);
					break;
				}
			}
		}
		// The next burst comes from the other spawn point.
		leftOrRight = !leftOrRight;
		yield return new WaitForSeconds(laserShootRate);
		StartCoroutine("shootLaserProjectile");
	}

	private void initTweens()
	{
	}

	//startpath
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		// Both parts are placed at their entry start points before startMoving tweens them.
		left.position = startPathLeft[0];
		right.position = startPathRight[0];
		mainShootRate = mainShootRateP1;
		laserShootRate = laserShootRateP1;
		Utils.showAllChilds(trans);
		startMoving();
	}
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		mainShootRate = mainShootRateP2;
		laserShootRate = laserShootRateP2;
		// Both part tweens are sped up 5 percent.
		tweenLeft.timeScale = 1.05f;
		tweenRight.timeScale = 1.05f;
	}
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		mainShootRate = mainShootRateP3;
		laserShootRate = laserShootRateP3;
		tweenLeft.timeScale = 1.05f;
		tweenRight.timeScale = 1.05f;
	}

	public override void deactivate()
	{
		base.deactivate();
		if (tween != null)
		{
			tween.timeScale = 1;
			tween.Kill();
		}
		if (tweenLeft != null)
		{
			tweenLeft.timeScale = 1;
			tweenLeft.Kill();
		}
		if (tweenRight != null)
		{
			tweenRight.timeScale = 1;
			tweenRight.Kill();
		}
	}

	public override void resetProjectiles()
	{
		foreach (Projectile p in mainProjectiles)
		{
			p.disable();
		}
		foreach (Projectile p in laserProjectiles)
		{
			p.disable();
		}
	}

	public override void startMoving()
	{
		// Only the left entry tween calls startMovingPath; both run for startDuration, so they
		// finish together, and the call then replaces both tweens.
		tweenLeft = HOTween.To(left, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPathLeft, PathType.Linear).LookAt(lookatLeft))
				.Ease(EaseType.Linear)
				.OnComplete(startMovingPath));
		tweenRight = HOTween.To(right, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPathRight, PathType.Linear).LookAt(lookatRight))
				.Ease(EaseType.Linear));
	}
}
