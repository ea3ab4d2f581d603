/*
 * Stretches the sprite along y to span `distance`, then turns it by `angle` degrees around z over
 * `rotateSpeed` seconds, then hides.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileScaleRotate : Projectile 
{
	tk2dSprite sprite;
	float scaleMult;
	public EaseType easeType;
	public float angle;
	public float rotateSpeed;

	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		
		// This is the height at the Awake scale; `distance` divided by it gives the y scale that
		// spans `distance`.
		scaleMult = sprite.GetBounds().size.y;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		sprite.scale = new Vector3(sprite.scale.x,0f,1f);
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(sprite,speed,new TweenParms().Prop("scale",new PlugVector3Y(distance/scaleMult)).Ease(easeType).
		                     OnComplete(startRotating));
	}
	
	void startRotating()
	{
		// Reusing `tweener` means `disable` always kills whichever stage is running. The `true`
		// flag makes `angle` relative to the current rotation.
		tweener = HOTween.To(trans,rotateSpeed,new TweenParms().Prop("eulerAngles",new PlugVector3Z(angle,true)).OnComplete(disable));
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
