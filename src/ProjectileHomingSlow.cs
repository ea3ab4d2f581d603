/*
 * Each frame rotates gradually from the current heading toward the player, by a fraction
 * deltaTime*homingRotationSpeed, and moves along local down at speed. It hides itself after
 * homingTime.
 */
using UnityEngine;
using System.Collections;

public class ProjectileHomingSlow : Projectile {
	public float homingRotationSpeed;
	public float homingTime;
	public float updateTime;

	void Awake ()
	{
		trans = transform;
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		StartCoroutine(timeIsUp(homingTime));
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	void Update ()
	{
		float _x = Player.i.trans.position.x - trans.position.x;
		float _y = Player.i.trans.position.y  - trans.position.y;
		// The +90 offset points -up, which Translate follows, at the player; LerpAngle takes the
		// shorter way round, e.g. going from 350 to 10 passes through 0.
		float t_angle = Mathf.LerpAngle(trans.eulerAngles.z, Mathf.Atan2(_y,_x) * Mathf.Rad2Deg + 90, Time.deltaTime * homingRotationSpeed);
		trans.eulerAngles = new Vector3(0, 0, t_angle);
		trans.Translate(-Vector3.up * speed * Time.deltaTime);
	}

	IEnumerator timeIsUp (float _time)
	{
		yield return new WaitForSeconds(_time);
		CancelInvoke("updateRotation");
		disable();
	}
}
