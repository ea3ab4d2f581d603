/*
 * A pooled explosion shows itself and plays its animation at a given spot, then hides itself when
 * the animation completes.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public bool _active = false;

	private tk2dAnimatedSprite anim;

	private Transform trans;

	void Start () {
		trans = transform;
		anim = GetComponent<tk2dAnimatedSprite>();
		// The completion callback hides the pooled object again.
		anim.animationCompleteDelegate += deactivate;
		anim.color = Color.black;
		_active = false;
		Utils.hideAllChilds(trans);

	}

	public void activate(Vector3 _pos){
		trans.position = _pos;
		_active = true;
		Utils.showAllChilds(trans);
		anim.Play();
	}

	public void deactivate(tk2dAnimatedSprite sprite, int clipId){
		_active = false;
		Utils.hideAllChilds(trans);
	}
}
