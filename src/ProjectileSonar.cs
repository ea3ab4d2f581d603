/*
 * Moves `distance` units forward at `speed` units per second while the sprite grows uniformly from
 * `scaleStart` to `scaleEnd`. It hides when the movement ends and puts the scale back. The
 * three-argument overload also records damage and the accuracy flag before the same motion.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileSonar : Projectile 
{
	public float scaleStart;
	public float scaleSpeed;
	public float scaleEnd = 1f;
	
	public tk2dSprite sprite;
	Tweener tweener2;

	void Awake()
	{
		trans = transform;
		// The start scale is set once here and restored by `disable`, so every shot grows from
		// `scaleStart`.
		sprite.scale = new Vector3(scaleStart,scaleStart,1f);
		
        Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,distance,0f))).SpeedBased()
		                    .OnComplete(disable));
		// This tween is not speed-based, so `scaleSpeed` is its duration in seconds. If it
		// outlasts the movement, `disable` kills it part way.
		tweener2 = HOTween.To(sprite,scaleSpeed,new TweenParms().Prop("scale",new PlugVector3(new Vector3(scaleEnd,scaleEnd,1f))));
	}
	
	public override void activate(Transform _t,float _damage,bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;

		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,distance,0f))).SpeedBased()
		                    .OnComplete(disable));
		tweener2 = HOTween.To(sprite,scaleSpeed,new TweenParms().Prop("scale",new PlugVector3(new Vector3(scaleEnd,scaleEnd,1f))));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		
		if(tweener != null)
		{
			tweener.Kill();
		}
		if(tweener2 != null)
		{
			tweener2.Kill();
		}
		// The z scale stays at 1 in every reset.
		sprite.scale = new Vector3(scaleStart,scaleStart,1f);
	}
}
