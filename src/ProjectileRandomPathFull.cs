/*
 * Follows a caller-supplied point list as a curved path at `speed` units per second and hides
 * itself when the path ends. When `_orientToPath` is false it spins endlessly around z instead of
 * facing along the path, and `disable` kills both tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileRandomPathFull : Projectile 
{
	//movement speed per second for the rotation...sorry for the bad naming btw.
	public float rotateSpeed;
	Tweener tweener2;	
	
	public bool _orientToPath = true;

	void Awake()
	{
		trans = transform;
        Utils.hideAllChilds(trans);
	}
	
	public void activate(Vector3[] _path)
	{
		// `_path` needs at least one point; the object jumps to the first one before the tween
		// begins.
		trans.position = _path[0];
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3Path(_path,false,PathType.Curved).OrientToPath(_orientToPath))
		                     .SpeedBased().
		                     OnComplete(disable));
		if(!_orientToPath)
		{
			// Relative 360-degree turns looped forever; `SpeedBased` makes `rotateSpeed` a rate
			// rather than a duration.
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
