/*
 * Moves the projectile in a zigzag of curved segments that alternate sides. Each segment is
 * chained from the completion of the previous tween until amountSegments are done, and then the
 * projectile hides.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class ProjectileFeather : Projectile
{
	public float width;
	public float depth;
	public int amountSegments;
	int amount = 0;

	Tweener tweener2;
	public float rotateAngle;
	private float r_speed;
	

	private Vector3[] path = new Vector3[3];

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
		// Segment duration is speed randomized by up to ±10% once per launch, e.g. a speed of 1
		// gives 0.9 to 1.1 s per segment.
		r_speed = speed+Random.Range(-speed*0.1f, speed*0.1f);
		createSegment();
	}

	void createSegment()
	{
		if(amount < amountSegments){
			amount++;
			float w = 0;
			float r = 0;
			// Odd counts swing to +width and +rotateAngle and even counts to the negative side, so
			// segment 1 goes one way and segment 2 the other.
			if((amount & 1) == 0){
				w = -width;
				r = -rotateAngle;
			}else{
				w = width;
				r = rotateAngle;
			}


			path[0] = trans.position;
			path[1] = trans.TransformPoint(w*(0.5f+Random.Range(-0.05f, 0.05f)), depth *Random.Range(0.9f,1.1f), 0); //middle path
			path[2] = trans.TransformPoint(w*Random.Range(0.9f,1.1f), depth*Random.Range(0.5f,0.7f),0);
			
			tweener = HOTween.To(trans, r_speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved)).Ease(EaseType.EaseOutQuad).OnComplete(createSegment));
			tweener2 = HOTween.To(trans, r_speed, new TweenParms().Prop("rotation", new PlugQuaternion(new Vector3(0,0,r))).Ease(EaseType.EaseOutQuad));
		}else{
			disable();
		}
	}

	public override void disable ()
	{
		// Reset so that the next activation runs a full set of segments.
		amount=0;
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		if(tweener2 != null)
			tweener2.Kill();
	}


}
