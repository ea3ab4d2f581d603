/*
 * Flies a shell distance units along its local up. On arrival it turns off its own collider and
 * renderer and activates each child projectile, then hides everything three seconds later.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileCircleExplode : Projectile {
	private SphereCollider col;
	private Renderer rend;
	
	public List<Projectile> explodingProjectiles = new List<Projectile>();

	private void Awake () {
		trans = transform;
		rend = renderer;
		col = GetComponent<SphereCollider>();
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		// explode turns these off, so they are turned back on for each launch.
		col.enabled = true;
		rend.enabled = true;
		gameObject.SetActive(true);

		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3(trans.TransformPoint(0, distance, 0)))
			.SpeedBased()
			.OnComplete(explode)
		);
	}

	/// <summary>
	/// Moves each child back to the shell's position and disables it, ready for the next explode.
	/// </summary>
	private void resetPositionChilds() {
		foreach (Projectile proj in explodingProjectiles) {
			proj.trans.position = trans.position;
			proj.disable();
		}
	}
	
	private void explode() {
		col.enabled = false;
		renderer.enabled = false;
		foreach (Projectile proj in explodingProjectiles) {
			// Each child receives its own transform, so it starts from where it sits, which is the
			// shell's position set at the last disable.
			proj.activate(proj.trans);
		}
		StartCoroutine(waitToBecomeActive());
	}
	
	private IEnumerator waitToBecomeActive() {
		yield return new WaitForSeconds(3);
		disable();
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		resetPositionChilds();
		
		if(tweener != null) {
			tweener.Kill();
		}
	}
}
