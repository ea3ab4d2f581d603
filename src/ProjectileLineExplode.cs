/*
 * Flies the projectile to an end point with an ease-out, then turns it roughly 90 degrees left or
 * right and sends it sideways for distanceExplode before disable. explode reuses the tweener
 * field, so disable kills whichever stage is running.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileLineExplode : Projectile
{
	public float randomness;
	public float distanceExplode;
	public float speedExplode;
	public float delayExplode;
	public bool _explodeLeft = true;
	


	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		Utils.hideAllChilds(trans);
	}

	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		// This overload is SpeedBased, so speed is units per second; the overloads taking _endPos
		// treat speed as a duration.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0, distance, 0)).SpeedBased().OnComplete(explode).Ease(EaseType.EaseOutQuad));
	}

	public void activate (Transform _t, Vector3 _endPos)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", _endPos).OnComplete(explode).Ease(EaseType.EaseOutQuad));
	}

	public void activate (Transform _t, Vector3 _endPos, float _speed, float _delayExplode)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		// Writing to speed and delayExplode overwrites the configured values, so later calls to
		// the other overloads use them too.
		speed = _speed;
		delayExplode = _delayExplode;
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", _endPos).OnComplete(explode).Ease(EaseType.EaseOutQuad));
	}

	void explode()
	{
		if(_explodeLeft)
		{
			// With randomness 10 the turn is between 80 and 100 degrees; the else branch turns the
			// opposite way with the same spread.
			trans.localEulerAngles += new Vector3(0,0,(90+Random.Range(-randomness, randomness)));
		} else
		{
			trans.localEulerAngles += new Vector3(0,0,(-90+Random.Range(-randomness, randomness)));
		}
		tweener = HOTween.To(trans, speedExplode, new TweenParms().Prop("position", trans.TransformPoint(0, distanceExplode, 0)).SpeedBased().OnComplete(disable).Delay(delayExplode));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
	}
}
