/*
 * Grows a tiled sprite's height from zero to `distance` over `speed` seconds with the chosen
 * easing, then hides it.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileSatScale : Projectile 
{
	public tk2dTiledSprite sprite;
	public EaseType easeType;
	public float randomRotation;
	public float delay;

	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dTiledSprite>();
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		// This replaces the whole local rotation just copied from `_t` with a fixed z angle of
		// `randomRotation`, so only `_t`'s position carries over.
		trans.localEulerAngles = new Vector3(0,0,randomRotation);
		// Height is zeroed on each shot so the tween always grows from nothing.
		sprite.dimensions = new Vector2(sprite.dimensions.x,0);
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(sprite,speed,new TweenParms().
		                     Prop("dimensions",new PlugVector2(new Vector2(sprite.dimensions.x,distance))).
		                     Ease(easeType).
		                     OnComplete(disable));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
		{
			tweener.Kill();
		}		
	}
}
