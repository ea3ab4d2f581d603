/*
 * Flies along a three-point curved HOTween path from the launch point at speed units per second
 * and hides on arrival. One overload builds the middle and end points from the settings in local
 * space; the other takes them in world space.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProjectileCurved : Projectile {
	public float middlePointX;
	public float middlePointY;
	public bool _orientToPath;
	
	Vector3[] path = new Vector3[3];
	
	private void Awake () {
		trans = transform;
		Utils.hideAllChilds(trans);
	}
	
	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		path[0] = trans.position;
		// The middle point is in local space, e.g. distance 400, middlePointX 50 and middlePointY
		// 0.5 give (50, 200), and the end is 400 units along local up.
		path[1] = trans.TransformPoint(middlePointX, distance * middlePointY, 0);
		path[2] = trans.TransformPoint(0, distance, 0);
		
		Utils.showAllChilds(trans);

		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved).OrientToPath(_orientToPath))
			.SpeedBased()
			.OnComplete(disable)
		);
	}
	
	public void activate(Transform _t, Vector3 _mid, Vector3 _end) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		path[0] = trans.position;
		path[1] = _mid;
		path[2] = _end;
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3Path(path, PathType.Curved).OrientToPath(_orientToPath))
			.SpeedBased()
			.OnComplete(disable)
		);
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
	}
}
