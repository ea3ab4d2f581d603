/*
 * A projectile variant that each frame eases its position and rotation toward target, closing
 * about 7% of the gap at 60 fps; disabling it only hides its children.
 */
using UnityEngine;

public class BossKhaaFollow : Projectile {
	public Transform target;
	public float lerpSpeed = 4.2f;
	
	void Awake () {
		trans = transform;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void disable () {
		Utils.hideAllChilds(trans);
	}
	
	void Update () {
		trans.position = Vector3.Lerp(trans.position, target.position, Time.deltaTime*lerpSpeed);
		trans.rotation = Quaternion.Lerp(trans.rotation, target.rotation, Time.deltaTime*lerpSpeed);
	}
}
