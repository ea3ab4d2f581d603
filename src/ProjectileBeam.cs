/*
 * Shows a beam that grows in X scale from 0 to width, stays for stayDuration, fades to transparent
 * over 0.25 seconds and then hides itself. Each stage's tween replaces tweener, so disable stops
 * whichever stage is running.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileBeam : Projectile {
	
	private tk2dSprite sprite;
	private Color originalColor;

	// public
	public float width;
	public float scaleDuration;
	public float stayDuration;
	public bool isHorizontal = true;
	
	private void Awake () {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		originalColor = sprite.color;
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		// The fade leaves alpha at 0, so the color must be restored before each reuse.
		sprite.color = originalColor;
		sprite.scale = new Vector3(0, sprite.scale.y, 1);
		Utils.showAllChilds(trans);
		tweener = HOTween.To(sprite, scaleDuration, new TweenParms()
			.Prop("scale", new PlugVector3(new Vector3(width, sprite.scale.y, 1)))
			.OnComplete(fade)
			.Ease(EaseType.EaseInQuad)
		);
	}
	
	private void fade() {
		tweener = HOTween.To(sprite, 0.25f, new TweenParms()
			.Prop("color", new PlugColor(new Color(0,0,0,0)))
			.OnComplete(disable)
			.Ease(EaseType.EaseOutQuad)
			.Delay(stayDuration)
		);
	}
	
	/// <summary>
	/// Only hides the beam and stops its tween; color and scale are reset by the next activate.
	/// </summary>
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
	}
}
