/*
 * Sends the projectile straight forward at speed while spinning it endlessly about Z. When the
 * move ends, it hides and stops both tweens.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileForwardRotate : Projectile
{
	Tweener tweenRotate;
	public float rotateSpeed;


	void Awake ()
	{
		trans = transform;
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		// The end point is fixed in world space here, so the spin started next does not bend the
		// path.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
		// A relative +360 on a linear, speed-based infinite loop means rotateSpeed is in degrees
		// per second, e.g. 180 gives one turn every 2 s. The loop never completes, so disable must
		// kill it.
		tweenRotate = HOTween.To(trans, rotateSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0,0,360),true).Loops(-1).Ease(EaseType.Linear).SpeedBased());
	}

	public override void activate(Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;

		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
		tweenRotate = HOTween.To(trans, rotateSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0,0,360),true).Loops(-1).Ease(EaseType.Linear).SpeedBased());
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		if(tweenRotate != null)
			tweenRotate.Kill();
	}
}
