/*
 * Moves the projectile to X = distance, changing only X, waits delay seconds and returns to where
 * it started, then hides.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileCollapse : Projectile {
	
	// public
	public EaseType easeType;
	private Vector3 endPos;
	public float delay;
	public float endSpeed;

	private void Awake () {
		trans = transform;
		Utils.hideAllChilds(trans);	
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		// The start position is kept so the second tween can return to it.
		endPos = trans.position;
		Utils.showAllChilds(trans);

		// Here speed is a duration in seconds, because this tween is not SpeedBased.
		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3X(distance))
			.Ease(easeType)
			.OnComplete(startEndMovement)
		);
	}
	
	private void startEndMovement() {
		tweener = HOTween.To(trans, endSpeed, new TweenParms()
			.Prop("position", new PlugVector3(endPos))
			.Ease(easeType)
			.OnComplete(disable)
			.Delay(delay)
		);
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
	}
}
