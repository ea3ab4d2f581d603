using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
/// <summary>
/// Expands until the maximum size is reached before bouncing back to minimum size. 
/// Is looped with bounce effect
/// </summary>

public class ProjectileForwardScaleLoop : Projectile
{
	Tweener tweenScale;
	tk2dSprite sprite;

	public float scaleSpeed;
	public float maxScale;
	public float startScale;
	public EaseType scaleEaseType;


	void Awake ()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();

		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		sprite.scale = new Vector3(startScale, sprite.scale.y, 0);

		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
		tweenScale = HOTween.To(sprite, scaleSpeed, new TweenParms().Prop("scale", new PlugVector3X(maxScale)).Ease(scaleEaseType).Loops(-1, LoopType.Yoyo));
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		if(tweenScale != null)
			tweenScale.Kill();
	}

}
