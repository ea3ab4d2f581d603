/*
 * Each frame sets the heading from the angle toward the player and moves the projectile along its
 * local down axis at speed; after homingTime it hides itself.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Projectile always turns towards the character
/// </summary>

public class ProjectileHoming : Projectile {
	public float homingRotationSpeed;
	public float homingTime;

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
		StartCoroutine("timeIsUp");
	}

	public override void disable ()
	{
		StopCoroutine("timeIsUp");
		Utils.hideAllChilds(trans); //hide all child object
	}
	
	void Update ()
	{
		float _x = Player.i.trans.position.x - trans.position.x;
		float _y = Player.i.trans.position.y  - trans.position.y;
		// Adding 90 aligns -up, the direction Translate uses, with the player: a player straight
		// to the right gives 0 + 90, and a 90 rotation about Z makes -up point right.
		float t_angle = Mathf.LerpAngle(Mathf.Atan2(_y,_x) * Mathf.Rad2Deg + 90, trans.eulerAngles.z, Time.deltaTime * homingRotationSpeed);
		trans.eulerAngles = new Vector3(0, 0, t_angle);
		trans.Translate(-Vector3.up * speed * Time.deltaTime);
	}

	IEnumerator timeIsUp ()
	{
		yield return new WaitForSeconds(homingTime);	
		disable();
	}
}
