using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// Projectile path: straight forward
/// </summary>

public class ProjectileForward : Projectile {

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
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
	}

	public override void activate(Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;

		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
	}
}
