/*
 * Moves a projectile from its spawn pose to a random point, then on to wherever the current boss
 * is, spinning the whole time, and hides it on arrival. bounceDOWN's move tween chains bounceUP,
 * and bounceUP's move tween chains disable. tweener holds the current move and tweener2 the
 * endless spin, and disable kills both.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class ProjectileSpring : Projectile {
	Vector3 bounceUPVector3;
	Vector3 bounceDownVector3;
	
	Tweener tweener2;
	
	public float duration;
	public float rotateSpeed;
	
	public float[] randomPositionX;
	public float[] randomPositionY;
	
	
	private void Awake () {
		trans = transform;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate (Transform _t){
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		// Each range array needs two entries. The point is an absolute world position with z 0:
		// for example, an X range of {100, 300} gives an x between 100 and 300.
		float randomX = Random.Range(randomPositionX[0],randomPositionX[1]);
		float randomY = Random.Range(randomPositionY[0], randomPositionY[1]);
		bounceDownVector3 = new Vector3(randomX, randomY ,0);
		
		Utils.showAllChilds(trans);
		
		bounceDOWN();
	}
	
	public override void disable (){
		Utils.hideAllChilds(trans);
		
		if(tweener != null) tweener.Kill();
		if(tweener2 != null) tweener2.Kill();
	}
	
	
	void bounceUP(){
		// The boss position is read when the first leg ends, not at activation.
		bounceUPVector3 = BossManager.i.currentBoss.trans.position;
		
		tweener = HOTween.To (trans, duration,
			new TweenParms()
			.Prop("position", new PlugVector3(bounceUPVector3))
			.Ease(EaseType.EaseInQuad)
			.OnComplete(disable)
		);
		
		// The old spin is killed before a spin in the opposite direction starts.
		if(tweener2 != null) tweener2.Kill();
		tweener2 = HOTween.To (trans, rotateSpeed,
			new TweenParms()
			.Prop("localEulerAngles", new PlugVector3Z(-1080, true))
			.Loops(-1)
			.Ease(EaseType.Linear)
		);
	}
	
	void bounceDOWN(){
		tweener = HOTween.To (trans, duration*0.9f,
			new TweenParms()
			.Prop("position", new PlugVector3(bounceDownVector3))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(bounceUP)
		);
		
		tweener2 = HOTween.To (trans, rotateSpeed,
			new TweenParms()
			.Prop("localEulerAngles", new PlugVector3Z(1080, true))
			.Loops(-1)
			.Ease(EaseType.Linear)
		);
	}
	
}
