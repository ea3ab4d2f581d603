using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using System;

public class ProjectileRandomPath : Projectile 
{
	public int segments;
	public float maxWidth;
	
	#region pathmaking
	Vector3[] path;
	#endregion
	
	//movement speed per second for the rotation...sorry for the bad naming btw.
	public float rotateSpeed;
	Tweener tweener2;	
	
	public bool _orientToPath = true;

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
		float distancePerSegment = distance/segments;
		
		//very first position of the path is the current trans
		path[0] = trans.position;
		
		for(int i = 1;i < segments+1;i ++)
		{
			//for every single segment there is a random move on the x axis for +/- random range.
			//and the distance/segment 
			path[i] = trans.TransformPoint(UnityEngine.Random.Range(-maxWidth,maxWidth),distancePerSegment * i,0);
		}

		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3Path(path,false,PathType.Curved).OrientToPath(_orientToPath))
		                     .SpeedBased().
		                     OnComplete(disable));
		if(!_orientToPath)
		{
			tweener2 = HOTween.To(trans,rotateSpeed,new TweenParms().Prop("localEulerAngles",new PlugVector3(new Vector3(0,0,360),true))
			                                      .Loops(-1).
			                                      Ease(EaseType.Linear).
			                                      SpeedBased());
		}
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
	}

}
