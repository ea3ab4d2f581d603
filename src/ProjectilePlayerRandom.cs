/*
 * A player shot that follows a freshly randomised linear path, facing along each leg, and leaves a
 * trail. It uses the same hit, miss and reset accounting as the other player shots.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectilePlayerRandom : Projectile
{
	public int segments;
	public float segmentLength;
	public float maxWidth;
	private Vector3[] path;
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
		path[0] = trans.position;
		for (int i = 1; i < segments + 1; ++i)
		{
			// Each point rises segmentLength per step in world Y regardless of rotation, plus up
			// to ±25 of jitter; start y 100 with segmentLength 50 puts point 2 near 200.
			float newY = trans.position.y + segmentLength * i + Random.Range(-25f, 25f);
			// X is offset from the start position, not from the previous point, and is clamped to
			// 0 through 480.
			float newX = Mathf.Clamp(trans.position.x + Random.Range(-maxWidth, maxWidth), 0, 480f);
			path[i] = new Vector3(newX, newY, 0);
		}
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear).OrientToPath()).SpeedBased().OnComplete(disableNOHIT));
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
