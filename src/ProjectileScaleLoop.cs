/*
 * Pulses the sprite's x scale between 1 and `maxScale`, back and forth forever, until disabled.
 * `activate` ignores `_t` and leaves position and rotation unchanged.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileScaleLoop : Projectile 
{
	public tk2dSprite sprite;
	public EaseType easeType;
	public float maxScale;
	float startScale;
	
	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		// x is reset to 1 so each yoyo cycle starts from the same width.
		sprite.scale = new Vector3(1f,sprite.scale.y,1f);
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(sprite,speed,new TweenParms().Prop("scale",new PlugVector3X(maxScale)).Ease(easeType).Loops(-1,LoopType.Yoyo));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		// Resetting x undoes whatever point of the pulse the kill interrupts.
		sprite.scale = new Vector3(1f,sprite.scale.y,1f);
		if(tweener != null)
		{
			tweener.Kill();
		}		
	}
	
	void Update()
	{
		Debug.Log(gameObject.active);
	}
}
