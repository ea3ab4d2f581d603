/*
 * Moves the projectile forward by distance over a fixed duration, then continues another distance
 * in the same direction over one second with an ease-out. It hides when that second move ends.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProjectileForwardFade : Projectile {

	public float duration;
	public float stayDuration;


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
		tweener = HOTween.To(trans, duration, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).OnComplete(fade));
	}

	/// <summary>
	/// Same launch as above, but first stores the given damage and accuracy flag.
	/// </summary>
	public override void activate(Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;

		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, duration, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).OnComplete(fade));
	}

	void fade ()
	{
		// TransformPoint uses the current position, which is the end of the first leg, so this leg
		// extends the same line.
		tweener = HOTween.To(trans, 1f, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).OnComplete(disable).Ease(EaseType.EaseOutQuad));
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
	}
}
