/*
 * Flies a random distance forward, then stretches each child sprite along y and spins in place for
 * `stayTime` seconds before hiding. The stretch tweens are built once in `Awake`, paused and kept
 * alive so every shot can restart them. `disable` pauses them and puts each sprite back to the y
 * scale read from the first child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class ProjectileRotateExpand : Projectile
{
	Tweener tweenRotate;
	
	List<tk2dSprite> sprite = new List<tk2dSprite>();
	float originalScale;
	
	List<Tweener> tweenExpand = new List<Tweener>();
	public float expandTime;
	public float expandSize;
	
	public float stayTime;
	
	public float rotateSpeed;

	void Awake()
	{
		trans = transform;
		
		foreach(Transform child in trans)
		{
			sprite.Add(child.GetComponent<tk2dSprite>());
			// `AutoKill(false)` keeps the tween reusable after it completes; `Pause` stops it from
			// playing at creation.
			tweenExpand.Add(HOTween.To(child.GetComponent<tk2dSprite>(),expandTime,new TweenParms()
                                       .Prop("scale", new PlugVector3(new Vector3(1f, expandSize, 1f)))
                                       .Pause()
                                       .AutoKill(false)));
		}
		// This requires at least one child with a `tk2dSprite`, and every child is later reset to
		// this first child's y scale.
		originalScale = sprite[0].scale.y;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		// The range is skewed around `distance`: for 500 it gives between 375 and 600.
		float _distance = UnityEngine.Random.Range(distance- 125f,distance + 100f);
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans,speed,new TweenParms().Prop("position",new PlugVector3(trans.TransformPoint(0f,_distance,0f))).SpeedBased().
			OnComplete(expand));
	}
	
	void expand()
	{
		foreach(Tweener t in tweenExpand)
		{
			// `Restart` replays each kept tween from its start values on every shot.
			t.Restart();
		}
		
		tweenRotate = HOTween.To(trans,rotateSpeed,new TweenParms().Prop("localEulerAngles",new PlugVector3(new Vector3(0,0,360),true))
		                                      .Loops(-1).
		                                      Ease(EaseType.Linear).
		                                      SpeedBased());

		// `stayTime` counts from the start of the stretch, so an `expandTime` longer than
		// `stayTime` cuts the stretch short.
		StartCoroutine(waitBeforeStopping());
	}
	
	public IEnumerator waitBeforeStopping()
	{
		yield return new WaitForSeconds(stayTime);
		
		disable();
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		foreach(Tweener t in tweenExpand)
		{
			t.Pause();
		}
		
		if(tweener != null)
		{
			tweener.Kill();
		}
		
		if(tweenRotate != null)
		{
			tweenRotate.Kill();
		}
		
		foreach(tk2dSprite s in sprite)
		{
			// The x and z scales are forced to 1 along with restoring y.
			s.scale = new Vector3(1f,originalScale,1f);
		}
	}
}
