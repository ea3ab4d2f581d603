/*
 * Moves backward along its local up axis at `speed` units per second while spinning. It fires a
 * volley of pooled projectiles from each spawn point every `fireRate` seconds. When the movement
 * ends, `disable` stops the shooting, the move and the spin, but it leaves projectiles already
 * fired alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileSpawner : Projectile
{
	Tweener tweenRotate;
	//movement speed per second for the rotation...sorry for the bad naming btw.
	public float rotateSpeed;
	public Projectile shootProjectile;
	List<Projectile> projectiles = new List<Projectile>();
	public int amount;
	public float fireRate;

	public Transform[] spawn;

	void Awake()
	{
		trans = transform;
		
		for(int i = 0;i < amount;i ++)
		{
			projectiles.Add((Projectile)Instantiate(shootProjectile,Vector3.zero,Quaternion.identity));
		}
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);
		
		// The negated `distance` sends this projectile against its facing direction.
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,-distance,0f))).SpeedBased().
		                     OnComplete(disable));
		
		tweenRotate = HOTween.To(trans,rotateSpeed,new TweenParms().Prop("localEulerAngles",new PlugVector3(new Vector3(0,0,360),true))
		                                      .Loops(-1).
		                                      Ease(EaseType.Linear).
		                                      SpeedBased());
		
		// Started by name so that `StopCoroutine` by name can stop it. Each pass restarts itself
		// by name too, so the newest instance is also stoppable.
		StartCoroutine("coroutineStartShooting");
	}
	
	IEnumerator coroutineStartShooting()
	{
		foreach(Transform _s in spawn)
		{
			foreach(Projectile p in projectiles)
			{
				// The first inactive pooled projectile is used. With `amount` 6 and 3 spawns, two
				// volleys can be in flight before spawns start coming up empty.
				if(!p.gameObject.active)
				{
					p.activate(_s);
					break;
				}
			}
		}
		
		// The first volley fires immediately on activation, and each later one follows `fireRate`
		// seconds after the previous.
		yield return new WaitForSeconds(fireRate);
		
		StartCoroutine("coroutineStartShooting");
	}
	
	public override void disable()
	{
		StopCoroutine("coroutineStartShooting");
        Utils.hideAllChilds(trans);
		
		if(tweener != null)
		{
			tweener.Kill();
		}
		
		if(tweenRotate != null)
		{
			tweenRotate.Kill();
		}
	}
	
	/// <summary>
	/// This is the only path that hides projectiles already fired.
	/// </summary>
	public void resetProjectiles()
	{
		foreach(Projectile p in projectiles)
		{
			p.disable();
		}
	}
}
