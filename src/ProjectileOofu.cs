/*
 * Flies to a given point, then spins endlessly about Z while the sprite's X scale pulses from
 * startScale towards maxScale. The end of the scale tween, after scaleLoops yoyo loops, is what
 * calls disable and stops the spin.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileOofu : Projectile
{
	public float rotateSpeed;
	public float scaleSpeed;
	public EaseType scaleEaseType;
	public float maxScale;
	public float startScale;
	public float rotateDelay;
	private Tweener tweenScale;
	private tk2dSprite sprite;
	public int scaleLoops = 1;
	

	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		sprite = this.GetComponent<tk2dSprite>();
		Utils.hideAllChilds(trans);
	}

	public void activate (Transform _t, Vector3 _position, float _rotationZ)
	{
		trans.position = _t.position;
		trans.localEulerAngles = new Vector3(0, 0, _rotationZ);
		// Resetting the X scale to startScale undoes the previous use's pulse; the Y scale is
		// kept.
		sprite.scale = new Vector3(startScale, sprite.scale.y, 0);
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", _position).SpeedBased().OnComplete(rotate));
	}

	void rotate()
	{
		if(tweener != null)
			tweener.Kill();
		// Loops(-1) never completes, so this rotation ends only when disable kills it; the 360 is
		// relative to the current angle.
		tweener = HOTween.To(trans, rotateSpeed, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(360, true) ).SpeedBased().Loops(-1).Delay(rotateDelay));
		scale();
	}

	void scale()
	{
		// With scaleLoops 1 the sprite only grows to maxScale, while 2 grows it and shrinks it
		// back.
		tweenScale = HOTween.To(sprite, scaleSpeed, new TweenParms().Prop("scale", new PlugVector3X(maxScale)).Ease(scaleEaseType).Loops(scaleLoops, LoopType.Yoyo).OnComplete(disable));
	}

	public override void disable()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
		if(tweenScale != null)
			tweenScale.Kill();
	}
}
