/*
 * Fades the sprite in at the launch transform and, once it is fully black, starts fading it out
 * and fires a pooled projectile from the same position and rotation. Three seconds after firing,
 * this object and every pooled projectile are hidden together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class ProjectileFadeInForward : Projectile
{
	public float fadeInDuration;

	public Projectile projectile;

	private float fadeOutDuration;
	private tk2dSprite fadeInSprite;

	/// <summary>
	/// Awake fills this pool with one instance; shootProjectile fires the first one whose
	/// GameObject is inactive.
	/// </summary>
	List<Projectile> projectiles = new List<Projectile>();
	void Awake ()
	{
		trans = transform;
		fadeInSprite = GetComponent<tk2dSprite>();
		for(int i=0; i<1; i++){
			projectiles.Add((Projectile)Instantiate(projectile, Vector3.zero, Quaternion.identity));
		}

		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		fadeInSprite.color = new Color(0,0,0,0);
		// The fade-out takes 40% of the fade-in time, e.g. 1 s in gives 0.4 s out.
		fadeOutDuration = fadeInDuration * 0.4f;

		Utils.showAllChilds(trans);
		fadeIn();
	}

	void fadeIn ()
	{
		tweener = HOTween.To(fadeInSprite, fadeInDuration, new TweenParms()
				.Prop("color", new PlugColor(Color.black)).OnComplete(shootProjectile).Ease(EaseType.EaseInQuad));
	}

	void fadeOut ()
	{
		tweener = HOTween.To(fadeInSprite, fadeOutDuration, new TweenParms()
				.Prop("color", new PlugColor(new Color(0,0,0,0))).Ease(EaseType.EaseInQuad));
	}

	void shootProjectile ()
	{
		fadeOut();
		foreach(Projectile projectile in projectiles){
			if(!projectile.gameObject.active){
				projectile.activate(trans);
				break;
			}
		}

		// Started by name so that disable can stop it with StopCoroutine(string).
		StartCoroutine("waitToBecomeActive");

	}

	public override void disable ()
	{
		StopCoroutine("waitToBecomeActive");
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		foreach(Projectile projectile in projectiles){
			projectile.disable();
		}
	}

	IEnumerator waitToBecomeActive()
	{
		yield return new WaitForSeconds(3f);
		disable();
	}
}
