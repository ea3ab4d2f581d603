/*
 * Fires a spinning projectile along a straight line toward a jittered player position and hides it
 * when the line ends.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class ProjectileZodiax : Projectile {
	
	Vector3[] path = new Vector3[3];
	Tweener tweener2;
	
	public float rotateSpeed;
	public float maxRandomX;
	public float maxRandomY;
	
	private void Awake () {
		trans = transform;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate (Transform _t){
		trans.position = _t.position;
		
		float dirX = trans.position.x - (Player.i.trans.position.x + Random.Range(-maxRandomX, maxRandomX));
		float dirY = trans.position.y - (Player.i.trans.position.y + Random.Range(-maxRandomY, maxRandomY));
		// The direction points from the aimed spot to the projectile, so adding 90 degrees makes
		// local up face the aimed spot.
		float angle = Mathf.Atan2(dirY, dirX)*Mathf.Rad2Deg + 90;
		
		trans.eulerAngles = new Vector3(0,0,angle);
		
		Utils.showAllChilds(trans);
		
		tweener = HOTween.To (trans, speed,
			new TweenParms()
			.Prop("position", new PlugVector3(trans.TransformPoint(0,distance,0)))
			.SpeedBased()
			.OnComplete(disable)
		);
		
		tweener2 = HOTween.To (trans, rotateSpeed,
			new TweenParms()
			.Prop("localEulerAngles", new PlugVector3(new Vector3(0,0,360), true))
			.Loops(-1)
			.Ease(EaseType.Linear)
			.SpeedBased()
		);
	}
	
	public override void disable (){
		Utils.hideAllChilds(trans);
		
		if(tweener != null) tweener.Kill();
		if(tweener2 != null) tweener2.Kill();
		
	}
}
