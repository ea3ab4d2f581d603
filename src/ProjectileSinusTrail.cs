/*
 * Builds the same zigzag as the non-trail sinus projectile, starting with +`width`. It follows it
 * as a linear path, with straight segments meeting at sharp corners. It also drives a `Trail`: the
 * trail's enable routine starts on activation and the trail is disabled when the projectile hides.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileSinusTrail : Projectile 
{
	public Trail trail;
	public int segments;
	public float width;
	
	#region pathmaking
	Vector3[] path;
	#endregion
	
	Tweener tweener2;
	
	public bool _orientToPath = false;
	
	//movement speed per second for the rotation...sorry for the bad naming btw.
	public float rotateSpeed;

	void Awake()
	{
		trans = transform;
        Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans);
		
		path = new Vector3[segments + 1];
		// For example, `distance` 300 and `segments` 3 gives points 100, 200 and 300 units
		// forward.
		float distancePerSegment = distance/segments;
		
		//very first position of the path is the current trans
		path[0] = trans.position;
		
		float move = 0f;
		
		for(int i = 1;i < segments+1;i ++)
		{
			// Odd points go to +`width` and even points to -`width`.
			if(((i & 1) == 0))
				move = -width;
			else
				move = width;
			
			path[i] = trans.TransformPoint(move,distancePerSegment * i,0);
		}
		
		// With `_orientToPath` true the object faces along each straight segment and snaps
		// direction at the corners.
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3Path(path,false,PathType.Linear).OrientToPath(_orientToPath))
		                     .SpeedBased().
		                     OnComplete(disable));
		// `trail.enable` returns an enumerator that runs as a coroutine on this component.
		StartCoroutine(trail.enable());
	}

	public override void disable()
	{
		Utils.hideAllChilds(trans);
		
		if(tweener != null)
		{
			tweener.Kill();
		}
		if(tweener2 != null)
		{
			tweener2.Kill();
		}
		trail.disable();
	}
}
