/*
 * Brings left and right parts in from beyond both sides to a random center point and spins the
 * whole group by angle. Then it sends left 750 units along its local up and right 750 along its
 * local down before hiding.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileCollapseRotate : Projectile {
	
	// public
	public EaseType easeType;
	public float angle;
	public float rotateSpeed;
	public Transform left;
	public Transform right;
	
	private Tweener tweener2;

	private void Awake () {
		trans = transform;
		Utils.hideAllChilds(trans);	
	}
	
	public override void activate(Transform _t) {
		Vector3 destination = new Vector3(Random.Range(200f, 300f), Random.Range(50f, 550f), 0);
		trans.position = destination;
		// The spin is relative, so the angle is reset to 0 to make every activation end at the
		// same angle.
		trans.eulerAngles = new Vector3(0, 0, 0);
		left.position = new Vector3(-100, destination.y, 0);
		right.position = new Vector3(580, destination.y, 0);
		Utils.showAllChilds(trans);

		// Only the left tween has an OnComplete; both tweens share speed and ease, so both parts
		// arrive together.
		tweener = HOTween.To(left, speed, new TweenParms()
			.Prop("position", new PlugVector3X(destination.x))
			.Ease(easeType)
			.OnComplete(startRotating)
		);
		
		tweener2 = HOTween.To(right, speed, new TweenParms()
			.Prop("position", new PlugVector3X(destination.x))
			.Ease(easeType)
		);
	}
	
	private void startRotating() {
		tweener = HOTween.To(trans, rotateSpeed, new TweenParms()
			.Prop("eulerAngles", new PlugVector3Z(angle, true))
			.OnComplete(startEndMovement)
		);
	}
	
	private void startEndMovement() {
		// TransformPoint uses each part's rotation after the spin, so the exit directions turn
		// with angle.
		tweener = HOTween.To(left, speed, new TweenParms()
			.Prop("position", new PlugVector3(left.TransformPoint(0, 750, 0)))
			.Ease(easeType)
			.OnComplete(disable)
		);
		
		tweener2 = HOTween.To(right, speed, new TweenParms()
			.Prop("position", new PlugVector3(right.TransformPoint(0, -750, 0)))
			.Ease(easeType)
		);
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
		if(tweener2 != null) {
			tweener2.Kill();
		}
	}
}
