/*
 * Eases the projectile toward a target each frame. It hides after duration seconds, or as soon as
 * the target's GameObject becomes inactive, which is checked every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class ProjectileFollow : Projectile
{
	Transform target;
	public float lerpSpeed;
	public float duration;


	void Awake ()
	{
		trans = transform;
		Utils.hideAllChilds(trans); //hide all child object
	}

	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		Utils.showAllChilds(trans); //show all child objects
		StartCoroutine("timeIsUp");
	}

	public void activate (Transform _t, Transform _target)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;

		target = _target;

		Utils.showAllChilds(trans); //show all child objects
		StartCoroutine("timeIsUp");
	}

	public override void disable ()
	{
		reset();
	}

	public void reset ()
	{
		// Stops the 0.1 s polling that timeIsUp began; timeIsUp was started by name, so
		// StopCoroutine(string) can end it.
		CancelInvoke("checkIfTargetActive");
		StopCoroutine("timeIsUp");
		Utils.hideAllChilds(trans); //hide all child object
	}

	public void checkIfTargetActive ()
	{
		if(!target.gameObject.active){
			reset();
		}
	}

	void Update ()
	{
		// Closes a fraction deltaTime*lerpSpeed of the remaining gap each frame, so the projectile
		// slows as it nears the target.
		trans.position = Vector3.Lerp(trans.position, target.position, Time.deltaTime * lerpSpeed);

	}

	IEnumerator timeIsUp ()
	{
		InvokeRepeating("checkIfTargetActive", 0.1f, 0.1f);
		yield return new WaitForSeconds(duration);	
		reset();
	}
}
