/*
 * A pooled coin falls straight down at a randomised speed after activate. When collected, it flies
 * most of the way to the player's ship and then pays out. A single reusable tweener drives both
 * moves, and its update callbacks copy the tweened value onto the transform.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Coin : MonoBehaviour {

	private Transform trans;
	private Tweener tweener;
	public float lerpValue;
	public Vector3 fallVector;
	private Vector3 startLerp;

	public float speed;

	private Collider col;

	void Start(){
		trans = transform;
		col = collider;

		Utils.hideAllChilds(trans);
	}

	public void activate(Vector3 _pos){

		// The tween is speed-based, so this is in units per second, varied by up to 15 either way.
		float _speed = speed + Random.Range(-15f, 15f);
		trans.position = _pos;
		fallVector = trans.position;
		Utils.showAllChilds(trans);

		// AutoKill(false) keeps the tweener alive after it completes, so later activations can
		// reset it.
		if(tweener == null){
			tweener = HOTween.To(this, _speed, new TweenParms().Prop("fallVector",
			                                                      new Vector3(_pos.x, -64,0)).OnUpdate(onUpdateFall)
			                                                     .OnComplete(deactivate).SpeedBased().AutoKill(false));
		}else{
			tweener.ResetAndChangeParms(Holoville.HOTween.TweenType.To, _speed, new TweenParms().Prop("fallVector", 
			new Vector3(_pos.x, -64,0)).OnUpdate(onUpdateFall).OnComplete(deactivate).SpeedBased().AutoKill(false));
		}

		col.enabled = true;


	}

	public void moveToPlayer(){
		col.enabled = false;
		startLerp = trans.position;
		lerpValue = 0;
		// Reuses the tweener that activate created, so activate must run first. It covers 0.9 of
		// the way to the ship in 0.2 seconds, then calls catched.
		tweener.ResetAndChangeParms(Holoville.HOTween.TweenType.To, 0.2f,  new TweenParms().Prop("lerpValue", 0.9f).OnComplete(catched)
		                            .OnUpdate(onUpdateMoveToShip).AutoKill(false));
	}

	void onUpdateMoveToShip(){
		// The ship position is read again on every update, so the coin follows a moving ship.
		trans.position = Vector3.Lerp(startLerp, Player.i.trans.position, lerpValue);
	}

	void onUpdateFall(){
		trans.position = fallVector;
	}

	public virtual void catched(){
		Player.i.addMoney();
		deactivate();
	}

	public void deactivate(){
		if(tweener != null){
			tweener.Pause();
		}
		Utils.hideAllChilds(trans);
	}
}
