/*
 * Flies straight forward by distance at speed, then grows the sprite and its sphere collider
 * together over expandTime. It then hides and restores both to their starting sizes for the next
 * launch.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileForwardCircleExpand : Projectile {

	tk2dSprite sprite;
	SphereCollider col;

	Tweener tweener2;
	float originalRadius;
	float originalScale;
	float maxColliderScale;

	public float expandTime;
	public float expandSize;

	void Awake ()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		col = GetComponent<SphereCollider>();
		originalScale = sprite.scale.x;
		originalRadius = col.radius;

		// Keeps the collider radius in step with the sprite: an original scale of 2, a radius of
		// 0.5 and an expandSize of 6 give a final radius of 1.5.
		maxColliderScale = (expandSize/originalScale)*originalRadius;
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(expand));
	}

	void expand ()
	{
		tweener2 = HOTween.To(col, expandTime, new TweenParms().Prop("radius", maxColliderScale));
		tweener = HOTween.To(sprite, expandTime, new TweenParms().Prop("scale", new Vector3(expandSize,expandSize,1)).OnComplete(disable));
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object
		// Restores the sizes so that the next activate starts small.
		sprite.scale = new Vector3(originalScale, originalScale, 1);
		col.radius = originalRadius;
		if(tweener != null)
			tweener.Kill();
		if(tweener2 != null)
			tweener2.Kill();
	}
}
