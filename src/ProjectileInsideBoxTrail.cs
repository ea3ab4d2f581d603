/*
 * Flies straight forward with a trail and bounces off two fixed wall boxes, one spanning x -10 to
 * 0 and the other x 480 to 490, both spanning y 0 to 800. On entering a box, the heading is
 * reflected about that wall's normal and a fresh forward move of full distance starts from the hit
 * point.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
/// <summary>
/// Projectiles reflect off the side boxes
/// </summary>

public class ProjectileInsideBoxTrail : Projectile {
	public Trail trail;
	Bounds[] bounds = new Bounds[2];
	Vector3[] normals = new Vector3[2];
	bool canReflect = true;

	void Awake ()
	{
		trans = transform;

		bounds[0] = new Bounds(new Vector3(-5,400,0), new Vector3(10,800,10));
		normals[0] = new Vector3(-1,0,0);
		bounds[1] = new Bounds(new Vector3(485,400,0), new Vector3(10,800,10));
		normals[1] = new Vector3(1,0,0);

		Utils.hideAllChilds(trans); //hide all child object
	}
	
	public override void activate(Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		canReflect = true;
		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
		StartCoroutine(trail.enable());
	}

	void Update ()
	{
		isOutsideBox();
	}


	bool isOutsideBox ()
	{
		if(canReflect){
			for(int i=0; i<bounds.Length; i++){
				if(bounds[i].Contains(trans.position)){
					// Travel is along -up; e.g. moving left (-1,0) against the normal (-1,0)
					// reflects to (1,0), which gives d = 0 and rotation 90, so -up points right.
					Vector3 newDirection = Vector3.Reflect(-trans.up,normals[i]);
					
					float x = trans.position.x + newDirection.x -trans.position.x;
					float y = trans.position.y + newDirection.y -trans.position.y;
					
					float d = Mathf.Atan2(y, x) * Mathf.Rad2Deg;
					trans.localEulerAngles = new Vector3(0, 0, d+90);
					
					if(tweener != null)
						tweener.Kill();
					tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0,distance,0)).SpeedBased().OnComplete(disable));
					// Blocks another reflection for 0.2 s while the projectile is still inside the
					// box.
					StartCoroutine(cantHit());
					return true;
				}
			}
		}
		return true;
	}
	
	IEnumerator cantHit ()
	{
		canReflect = false;
		yield return new WaitForSeconds(0.2f);
		canReflect = true;
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		trail.disable();
	}
}
