using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
/// <summary>
/// Projectile path: curve down
/// Dependencies: Trail
/// </summary>

public class ProjectileCurvedTrail : Projectile {

	public float middlePointX; //relative position of the middle point of the path (left, center or right)
	public float middlePointY;
	public Trail trail;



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

		path[0] = trans.position;
		path[1] = trans.TransformPoint(middlePointX, distance * middlePointY, 0); //middle path
		path[2] = trans.TransformPoint(0, distance,0);
		
		Utils.showAllChilds(trans); //show all child objects
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved).OrientToPath()).SpeedBased().OnComplete(disable));
		StartCoroutine(trail.enable());
	}

	public override void disable ()
	{
		Utils.hideAllChilds(trans); //hide all child object

		if(tweener != null)
			tweener.Kill();
		trail.disable();
	}


}
