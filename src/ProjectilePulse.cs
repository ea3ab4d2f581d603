/*
 * Moves the object distance units along its local up axis with an eased tween. It then fires
 * `amount` waves of pooled projectiles, one from each spawn point per wave. After the last wave it
 * switches off its colliders and renderer, and after `timeBeforeActive` more seconds it hides
 * itself. Both `activate` overloads run this same sequence, and the second one also overwrites
 * `distance`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ProjectilePulse : Projectile 
{
	public Collider[] col;
	Renderer rend;

	public bool _active = true;
	public float timeBeforeActive = 3f;
	public Projectile shootProjectile;
	public Transform[] spawns;
	public int amount;
	List<Projectile> projectiles = new List<Projectile>();
	public float waitTime;
	public EaseType easeType;

	void Awake()
	{
		trans = transform;
		rend = renderer;
		
		// The pool holds one projectile per spawn per wave, so `amount` 3 with two spawns creates
		// 6 instances up front.
		for(int i = 0;i < amount * spawns.Length;i ++)
		{
			projectiles.Add((Projectile)Instantiate(shootProjectile,Vector3.zero,Quaternion.identity));
		}
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		enableCollidersRenderer();
		
	    Utils.showAllChilds(trans);
				
		// The target point is computed after position and rotation are copied, so it lies along
		// the new local up axis. Without `SpeedBased`, `speed` is the tween's duration in seconds.
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,distance,0f))).Ease(easeType).
			OnComplete(startShooting));
	}
	
	public void activate(Transform _t,float _distance)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		// The value is kept in the field, so a later call to the single-argument overload reuses
		// it.
		distance = _distance;
		
		enableCollidersRenderer();
		
	    Utils.showAllChilds(trans);
				
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,distance,0f))).Ease(easeType).
			OnComplete(startShooting));
	}
	
	void disableCollidersRenderer()
	{
		foreach(Collider _col in col)
		{
			_col.enabled = false;
		}
		rend.enabled = false;
	}
	
	void enableCollidersRenderer()
	{
		foreach(Collider _col in col)
		{
			_col.enabled = true;
		}
		rend.enabled = true;
	}
	
	void startShooting()
	{
		// The coroutine is started by name so that `disable` can stop it with `StopCoroutine` by
		// the same name.
		StartCoroutine("coroutineStartShooting");
	}
	
	IEnumerator coroutineStartShooting()
	{
		for(int i = 0;i < amount;i ++)
		{
			foreach(Transform _spawn in spawns)
			{
				// The first inactive pooled projectile is used; if every one is still active, this
				// spawn fires nothing in this wave.
				foreach(Projectile p in projectiles)
				{
					if(!p.gameObject.active)
					{
						p.activate(_spawn);
						break;
					}
				}
			}
			// The wait also follows the final wave, so colliders and renderer go off `waitTime`
			// seconds after it.
			yield return new WaitForSeconds(waitTime);
		}
		
		disableCollidersRenderer();
		StartCoroutine(waitToBecomeActive());
	}
	
	IEnumerator waitToBecomeActive()
	{
		yield return new WaitForSeconds(timeBeforeActive);
		disable();
	}
	
	public override void disable()
	{
		StopCoroutine("coroutineStartShooting");
        Utils.hideAllChilds(trans);

		if(tweener != null)
		{
			tweener.Kill();
		}
	}
		
	public void disableProjectiles()
	{
		// Unlike `disable`, this also hides every pooled projectile already fired.
		disable();
		foreach(Projectile p in projectiles)
		{
			p.disable();
		}
	}
}
