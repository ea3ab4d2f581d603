/*
 * Moves a bubble distance units along its local up and hides it on arrival. Meanwhile, the sprite
 * scale and the sphere collider radius pulse between their start and end values in matching yoyo
 * loops.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileBubble : Projectile {
	private Tweener tweenerScaleSprite;
	private Tweener tweenerCol;
	
	public tk2dSprite sprite;
	public float scaleStart;
	public float scaleEnd = 1;
	public float scaleSpeed;
	public EaseType easeType;
	
	private SphereCollider col;
	private float startRadius;
	
	private void Awake () {
		trans = transform;
		
		col = GetComponent<SphereCollider>();
		sprite.scale = new Vector3(scaleStart, scaleStart, 1);
		startRadius = col.radius;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		// The radius is tweened during flight, so it is reset before each launch.
		col.radius = startRadius;
		
		float endRadius = scaleEnd / scaleStart * startRadius; // If start radisu = 10 and scale = 0.6 and want to go to 1, then you have to scale up 10 / 0.6 * 1 = 16,66
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3(trans.TransformPoint(0, distance, 0)))
			.SpeedBased()
			.OnComplete(disable)
		);
		
		// Loops of -1 repeat without end, so these tweens stop only when disable kills them.
		tweenerScaleSprite = HOTween.To(sprite, scaleSpeed, new TweenParms()
			.Prop("scale", new PlugVector3(new Vector3(scaleEnd, scaleEnd, 1)))
			.Loops(-1, LoopType.Yoyo)
			.Ease(easeType)
		);
		
		// Using the same duration and ease as the sprite tween keeps the hit area in step with the
		// drawn size.
		tweenerCol = HOTween.To(col, scaleSpeed, new TweenParms()
			.Prop("radius", new PlugFloat(endRadius))
			.Loops(-1, LoopType.Yoyo)
			.Ease(easeType)
		);
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
		if(tweenerScaleSprite != null) {
			tweenerScaleSprite.Kill();
		}
		if(tweenerCol != null) {
			tweenerCol.Kill();
		}
		// Only the sprite scale is restored here; the collider radius is restored by the next
		// activate.
		sprite.scale = new Vector3(scaleStart, scaleStart, 1);
	}
}
