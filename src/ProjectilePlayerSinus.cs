/*
 * A player shot that zigzags along its local Y, alternating between +width and -width sideways at
 * each of segments evenly spaced steps over distance. _inverse swaps which side comes first. It
 * keeps a trail and the same hit, miss and reset counting as the other player shots.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectilePlayerSinus : Projectile
{
	public int segments;
	public float width;
	private Vector3[] path;
	public bool _orientToPath;
	public bool _inverse;
	public float rotateSpeed;
	public Trail trail;
	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		Utils.hideAllChilds(trans);
	}

	public override void activate (Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		
		
		path = new Vector3[segments + 1];
		// The step length is distance/segments, so distance 300 with 3 segments puts the points at
		// local Y 100, 200 and 300.
		float size = distance / segments;
		path[0] = trans.position;
		float newWidth = 0f;
		if(!_inverse)
		{
			for (int i = 1; i < segments + 1; ++i)
			{
				// When not inverted, odd steps go to +width and even steps to -width, giving +w,
				// -w, +w for three segments.
				if(i % 2 == 0)
				{
					newWidth = -width;
				} else 
				{
					newWidth = width; 
				}
				
				
				path[i] = trans.TransformPoint(newWidth, size * i, 0);
			}
		} else
		{
			for (int i = 1; i < segments + 1; ++i)
			{
				if(i % 2 == 0)
				{
					newWidth = width; 
				} else 
				{
					newWidth = -width;
				}
				
				
				path[i] = trans.TransformPoint(newWidth, size * i, 0);
			}
		}
		// OrientToPath(_orientToPath) turns the shot to face each leg only when the flag is set.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear).OrientToPath(_orientToPath)).SpeedBased().OnComplete(disableNOHIT));
		StartCoroutine(trail.enable());
	}
	
	public override void disableNOHIT()
	{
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
		trail.disable();
	}
}
