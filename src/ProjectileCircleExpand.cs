/*
 * Sends a circle to a random point near a fixed destination, then grows both its sprite and its
 * collider to expandSize over expandTime. It then hides, restoring the original sizes.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileCircleExpand : Projectile {
	private tk2dSprite sprite;
	private SphereCollider col;
	private Tweener tweener2;
	
	private float originalRadius;
	private float originalScale;
	private float maxColliderScale;
	
	// public
	public float expandTime;
	public float expandSize;
	public Vector2 destination; //always between 0.1 and 0.9. Convert to 48 - 432 and 80 - 720!!!
	public float sizeCircleDestination;
		
	private void Awake () {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		col = GetComponent<SphereCollider>();
		originalScale = sprite.scale.x;
		originalRadius = col.radius;
		// The target radius stays proportional to the sprite scale, e.g. expandSize 3, original
		// scale 1.5 and radius 10 give 3 / 1.5 * 10 = 20.
		maxColliderScale = expandSize / originalScale * originalRadius;
		// This runs once, turning the fractions into world units: (0.5, 0.25) becomes (240, 200).
		// Running it again would scale the values a second time.
		destination = new Vector3(destination.x * 480, destination.y * 800, 0);
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		float newDistance = Random.Range(distance - 125, distance + 100);
		Utils.showAllChilds(trans);

		// Adds a random offset of up to sizeCircleDestination units in any direction.
		Vector3 dest = destination + Random.insideUnitCircle * sizeCircleDestination;

		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3(dest))
			.SpeedBased()
			.OnComplete(expand)
		);
	}
	
	private void expand() {
		tweener2 = HOTween.To(col, expandTime, new TweenParms()
			.Prop("radius", new PlugFloat(maxColliderScale))
		);
		
		// Only the sprite tween ends in disable, which also kills the collider tween.
		tweener = HOTween.To(sprite, expandTime, new TweenParms()
			.Prop("scale", new PlugVector3(new Vector3(expandSize, expandSize, 1)))
			.OnComplete(disable)
		);
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		
		sprite.scale = new Vector3(originalScale, originalScale, 1);
		col.radius = originalRadius;
		
		if(tweener != null) {
			tweener.Kill();
		}
		if(tweener2 != null) {
			tweener2.Kill();
		}
	}
}
