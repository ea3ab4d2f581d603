/*
 * Stretches the sprite along y until it spans `_distance` world units, then hides after `duration`
 * seconds whether or not the tween has finished.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileScale : Projectile 
{
	public tk2dSprite sprite;
	public EaseType easeType;
	float scaleMult;
	
	public float duration;
	
	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		
		// This is the sprite's height at its Awake scale. For example, a height of 2 and
		// `_distance` 10 gives a y scale of 5.
		scaleMult = sprite.GetBounds().size.y;
		
		Utils.hideAllChilds(trans);
	}
	
	public void activate(Transform _t,float _distance)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		sprite.scale = new Vector3(sprite.scale.x,0f,1f);
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(sprite,speed,new TweenParms().Prop("scale",new PlugVector3Y(_distance/scaleMult)).Ease(easeType));
		Invoke("disable",duration);
	}
	
	public override void disable()
	{
		// Cancelled so that an early `disable` leaves no pending second call.
		CancelInvoke("disable");
		Utils.hideAllChilds(trans);
		if(tweener != null)
		{
			tweener.Kill();
		}		
	}
}
