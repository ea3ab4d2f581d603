/*
 * Follows a caller-given straight-segment path while facing the player, and fires a volley of
 * pooled projectiles from every spawn each `fireRate` seconds. When a collider on layer 10 enters
 * its trigger, that collider is passed to the current boss's `hit`.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileSparc : Projectile
{
	public Projectile projectile;
	List<Projectile> projectiles = new List<Projectile>();
	public float fireRate;
	
	public Transform[] spawns;
	public int amount;
	
	Tweener tweener2;

	void Awake()
	{
		trans = transform;
		
		// The pool is shared by all spawns and volleys. When every projectile is in flight, the
		// spawns find none and skip firing.
		for(int i = 0;i < amount;i ++)
		{
			projectiles.Add((Projectile)Instantiate(projectile,Vector3.zero,Quaternion.identity));
		}
		
		Utils.hideAllChilds(trans);
	}
	
	public void activate(Vector3[] _path)
	{
		trans.position = _path[0];
		
		Utils.showAllChilds(trans);
		
		// `LookAt` keeps the object turned toward the player's transform along the whole path.
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3Path(_path,false,PathType.Linear).LookAt(Player.i.trans))
		                     .SpeedBased().
		                     OnComplete(disable));
		
		// The first volley comes after 0.5 seconds. The call is invoked by name so that `disable`
		// can cancel it.
		InvokeRepeating("shootProjectile",0.5f,fireRate);
	}
	
	void OnTriggerEnter(Collider _col)
	{
		if(_col.gameObject.layer == 10)
		{
			BossManager.i.currentBoss.hit(_col);
		}
	}
	
	void shootProjectile()
	{
		foreach(Transform _spawn in spawns)
		{
			foreach(Projectile p in projectiles)
			{
				if(!p.gameObject.active)
				{
					p.activate(_spawn);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// `disable` leaves fired projectiles running; this method hides every pooled projectile.
	/// </summary>
	public void resetProjectiles()
	{
		foreach(Projectile p in projectiles)
		{
			p.disable();
		}
	}
	
	public override void disable()
	{
		CancelInvoke("shootProjectile");
        Utils.hideAllChilds(trans);
		
		if(tweener != null)
		{
			tweener.Kill();
		}
	}
}
