/*
 * Tweens the projectile's Y to the world value distance, leaving X and Z unchanged, then calls
 * disable. The activate overloads differ only in how the start position, rotation and damage are
 * set.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileOnlyY : Projectile
{
	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		Utils.hideAllChilds(trans);
	}

	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		// PlugVector3Y tweens only the Y component, towards distance as a target rather than an
		// offset, at speed units per second.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Y(distance)).SpeedBased().OnComplete(disable));
	}


	public override void activate (Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Y(distance)).SpeedBased().OnComplete(disable));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
	}

	public void activate (Vector3 _pos)
	{
		// Rotation is not reset here, so it keeps whatever the previous use left.
		trans.position = _pos;
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Y(distance)).SpeedBased().OnComplete(disable));
	}
}
