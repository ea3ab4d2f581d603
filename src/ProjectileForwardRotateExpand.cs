/*
 * Moves the projectile backward along its local down axis, then stretches the Y scale of every
 * child sprite to expandSize and spins the whole object endlessly. After stayTime it hides. The
 * stretch tweens are built once in Awake, paused and kept alive; each expand restarts them and
 * disable pauses them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// ProjectileForward with helix expanding
/// </summary>


public class ProjectileForwardRotateExpand : Projectile
{
	Tweener tweenRotate;

	List<tk2dSprite> sprite = new List<tk2dSprite>();
	List<Tweener> tweenExpand = new List<Tweener>();
	private float originalScale;

	public float expandTime;
	public float expandSize;
	public float stayTime;
	public float rotateSpeed;


	void Awake ()
	{
		trans = transform;
		foreach(Transform child in trans)
		{
			sprite.Add(child.GetComponent<tk2dSprite>());
			// AutoKill(false) keeps the tween after it finishes, so Restart can replay it on later
			// launches.
			tweenExpand.Add(HOTween.To(child.GetComponent<tk2dSprite>(), expandTime, new TweenParms().Prop("scale", new Vector3(1, expandSize, 1)).Pause().AutoKill(false)));
		}
		

		// disable resets each child to the first child's Y scale, so at least one child with a
		// tk2dSprite is required.
		originalScale = sprite[0].scale.y;

		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,-distance,0)).SpeedBased().OnComplete(expand));
	}

	void expand ()
	{
		foreach(Tweener ex in tweenExpand)
		{
			ex.Restart();
		}

		tweenRotate = HOTween.To(trans, rotateSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0,0,360),true).Loops(-1).Ease(EaseType.Linear).SpeedBased());


		StartCoroutine(waitBeforeStopping());
	}

	public IEnumerator waitBeforeStopping ()
	{
		yield return new WaitForSeconds(stayTime);
		disable();
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object
		foreach(Tweener ex in tweenExpand)
		{
			ex.Pause();
		}

		if(tweener != null)
			tweener.Kill();
		if(tweenRotate != null)
			tweenRotate.Kill();
			
		foreach(tk2dSprite child in sprite)
		{
			child.scale = new Vector3(1, originalScale, 1);
		}
	}

}
