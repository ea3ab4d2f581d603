/*
 * Behaves like ProjectilePlayerForward, with the same straight flight and hit and miss counting,
 * but adds a Trail. The trail's enable coroutine starts on each activation, and each disable
 * override turns the trail off.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectilePlayerForwardTrail : Projectile
{
	public Trail trail;
	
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
		
		// The plain overload ends in disable, so reaching the end this way records no miss.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0, distance, 0)).SpeedBased().OnComplete(disable));
		StartCoroutine(trail.enable());
	}

	public override void activate (Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0, distance, 0)).SpeedBased().OnComplete(disableNOHIT));
		StartCoroutine(trail.enable());
	}

	public override void disableNOHIT()
	{
		// A miss counts only while the boss can be hit, and disableHIT always counts both fired
		// and hit.
		if(accuracyYes && BossManager.i.currentBoss.canHit)
			Player.i.shotsFired++;
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
		trail.disable();
	}
	
	public override void disableHIT()
	{
		if(accuracyYes)
		{
			Player.i.shotsFired++;
			Player.i.shotsHit++;
		}
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
		trail.disable();
	}

	public override void disableRESET()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
		// This path clears the shot and its trail without touching the accuracy counters.
		trail.disable();
	}
}
