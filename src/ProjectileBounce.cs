/*
 * Bounces a projectile around: each down-leg falls to a random X at down_y, and the up-leg rises
 * through a point halfway back toward where the fall began, while a parallel tween spins it. The
 * down and up tweens call each other until the bounce count runs out.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileBounce : Projectile {

	private Vector3 bounceUPVector3;
	private Vector3 bounceDownVector3;
	
	private Tweener tweener2;
	
	private int amount;
	/// <summary>
	/// A value of -1 means it bounces without limit.
	/// </summary>
	public int bounceAmount = -1;
	public float bounceTime;
	public float rotateSpeed;
	public float up_y;
	public float down_y;
	
	private void Awake () {
		trans = transform;
		Utils.hideAllChilds(trans);	
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		bounceDOWN();
	}
	
	public override void activate(Transform _t, float _damage, bool _useForAccuracy) {
		damage = _damage;
		accuracyYes = _useForAccuracy;
		
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);
		bounceDOWN();
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		amount = 0;
		if(tweener != null) {
			tweener.Kill();
		}
		if(tweener2 != null) {
			tweener2.Kill();
		}
	}
	
	private void bounceUP () {
		tweener = HOTween.To(trans, bounceTime, new TweenParms()
			.Prop("position", new PlugVector3(bounceUPVector3))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(bounceDOWN)
		);
	}
	
	private void bounceDOWN () {
		// amount counts down-legs; with bounceAmount 3, three down-legs run and the fourth call
		// disables.
		if (bounceAmount == -1 || amount < bounceAmount) {
			amount++;
			
			float x = Random.Range(20f, 460f);
			// Midpoint between the current X and the landing X, e.g. current 100 and landing 300
			// give 100 - (100 - 300) * 0.5 = 200.
			float middleX = trans.position.x - (trans.position.x - x) * 0.5f;
			bounceUPVector3 = new Vector3(middleX, Random.Range(600f, up_y), 0);
			bounceDownVector3 = new Vector3(x, down_y, 0);
			
			tweener = HOTween.To(trans, bounceTime, new TweenParms()
				.Prop("position", new PlugVector3(bounceDownVector3))
				.Ease(EaseType.EaseInQuad)
				.OnComplete(bounceUP)
			);
			rotate();
		} else {
			disable();
		}
	}

	private void rotate() {
		float rotationY = 1080;
		// Spins -1080 degrees when the apex lies to the right and 1080 otherwise, relative to the
		// current angle, over one bounceTime.
		if (bounceUPVector3.x > trans.position.x) {
			rotationY = -1080;
		}
		
		tweener2 = HOTween.To(trans, bounceTime, new TweenParms()
			.Prop("localEulerAngles", new PlugVector3Z(rotationY, true))
			.Ease(EaseType.EaseInOutQuad)
		);
	}
	
}
