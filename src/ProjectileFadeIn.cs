/*
 * Fades the sprite from transparent to black at the launch transform and arms its collider only
 * once the fade-in ends. It then holds for stayDuration, fades out in half the time and hides
 * itself. When scaleX is positive, a second tweener grows the X scale from 0 to scaleX during the
 * fade-in and shrinks it back to 0 during the fade-out.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class ProjectileFadeIn : Projectile
{
	public float stayDuration;
	public float fadeInDuration;
	public float scaleX;

	private float fadeOutDuration;
	private tk2dSprite fadeInSprite;
	
	Tweener tweener2;

	void Awake ()
	{
		trans = transform;
		fadeInSprite = GetComponent<tk2dSprite>();
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		fadeInSprite.color = new Color(0,0,0,0);
		// The fade-out runs at half the fade-in time, e.g. a fadeInDuration of 0.8 gives a 0.4 s
		// fade-out.
		fadeOutDuration = fadeInDuration * 0.5f;
		
		//start the scaling at 0
		if(scaleX > 0){
			fadeInSprite.scale = new Vector3(0,1,1);
		}

		// There are no hits during the fade-in; enableCollider turns the collider back on.
		collider.enabled = false;

		Utils.showAllChilds(trans);
		fadeIn();
	}

	void fadeIn ()
	{
		tweener = HOTween.To(fadeInSprite, fadeInDuration, new TweenParms()
				.Prop("color", new PlugColor(Color.black)).OnComplete(enableCollider).Ease(EaseType.EaseOutSine));
		if(scaleX > 0){			
			tweener2 = HOTween.To(fadeInSprite, fadeInDuration, new TweenParms()
				.Prop("scale", new PlugVector3X(scaleX)).Ease(EaseType.EaseOutSine));
		}
	}

	void fadeOut ()
	{
		tweener = HOTween.To(fadeInSprite, fadeOutDuration, new TweenParms()
				.Prop("color", new PlugColor(new Color(0,0,0,0))).Ease(EaseType.EaseInQuad).OnComplete(disable));
		if(scaleX > 0){
			tweener2 = HOTween.To(fadeInSprite, fadeOutDuration, new TweenParms()
				.Prop("scale", new PlugVector3X(0)).Ease(EaseType.EaseOutQuad));
		}
	}

	void enableCollider ()
	{
		collider.enabled = true;
		Invoke("fadeOut", stayDuration);
	}

	public override void disable ()
	{
		// Drops a pending fadeOut so that it does not fire after an early hide.
		CancelInvoke("fadeOut");
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		if(tweener2 != null)
			tweener2.Kill();
	}
}
