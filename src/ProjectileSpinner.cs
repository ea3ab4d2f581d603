/*
 * `activate(Transform)` follows the given target, drifting along its own left side at `speed`
 * units per second, and hides after `time` seconds. The damage overload instead tweens the local y
 * position to `distance` at `speed` units per second and sets no target. `disable` clears the
 * offset and target for reuse.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileSpinner : Projectile 
{
	public float time;
	
	private Transform target;	
	
	Vector3 localPos;

	void Awake()
	{
		trans = transform;
        Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		target = _t;
		
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);

		StartCoroutine("destroy");
	}
	
	void Update()
	{
		// With no target, such as after `disable` or in the damage overload, `Update` leaves the
		// position alone.
		if(target == null)
		{
			return;
		}
		// `-trans.right` points to the object's left, so the drift follows its current rotation.
		Vector3 move = -trans.right * speed * Time.deltaTime;
		localPos += move;
		// `localPos` is an offset from the target, so the target's movement carries the object
		// along. It starts at zero, which puts the object on the target.
		trans.position = localPos + target.position;
	}
	
	public override void activate(Transform _t,float _damage,bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;
		
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("localPosition",new PlugVector3Y(distance)).SpeedBased()
		                     .OnComplete(disable));
	}
	
	public override void disable()
	{
		// The offset is cleared so the next activation starts on the target again.
		localPos = Vector3.zero;
		target = null;
		Utils.hideAllChilds(trans);
		// Stopping by name matches the by-name start in `activate`, so an early `disable` ends the
		// timer.
		StopCoroutine("destroy");
		
		if(tweener != null)
		{
			tweener.Kill();
		}
	}
	
    IEnumerator destroy()
	{
		yield return new WaitForSeconds(time);
		
		disable();
	}
}
