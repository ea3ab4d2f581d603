/*
 * Homing projectile: each frame it turns its Z angle part of the way toward the target and steps
 * along its local down axis. It hides once within 10 units, where the squared distance falls below
 * 100.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileConnect : Projectile {
	public Transform target;
	public float homingRotationSpeed;
	private void Awake () {
		trans = transform;
		Utils.hideAllChilds(trans);	
	}
	
	public void activate(Transform _t1, Transform _t2) {
		trans.position = _t1.position;
		trans.rotation = _t1.rotation;
		target = _t2;
		Utils.showAllChilds(trans);
	}
	
	private void Update () {
		float x = target.position.x - trans.position.x;
		float y = target.position.y - trans.position.y;
		// Adding 90 lines local down up with the direction to the target, which matches the -up
		// step; the lerp fraction is deltaTime × homingRotationSpeed.
		float targetAngle = Mathf.LerpAngle(trans.eulerAngles.z, Mathf.Atan2(y,x) * Mathf.Rad2Deg + 90, Time.deltaTime * homingRotationSpeed);

		trans.eulerAngles = new Vector3(0, 0, targetAngle);
		trans.Translate(-Vector3.up * speed * Time.deltaTime);
		
		if ((trans.position - target.position).sqrMagnitude < 100) {
			disable();
		}
	}

	public override void disable() {
		Utils.hideAllChilds(trans);
	}
}
