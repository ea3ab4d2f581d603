/*
 * Smoothly moves and turns this object toward a target each frame, at one of three speeds that
 * other code chooses through the setter methods.
 */
using UnityEngine;

public class BossTwoFollow : MonoBehaviour {
	
	public Transform target;

	private Transform trans;
	private float speed;
	
	// Use this for initialization
	void Start () {
	  trans = transform;	
	  speed = 7.5f;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame closes a share of the remaining gap: at 60 fps with speed 7.5, t is about
		// 0.125, so it moves 12.5% of the way; t above 1 snaps to the target.
		trans.position = Vector3.Lerp(trans.position, target.position, Time.deltaTime*speed);
		trans.rotation = Quaternion.Lerp(trans.rotation, target.rotation, Time.deltaTime*speed);
	}

	public void setSpeedP1() {
		speed = 6f;
	}

	public void setSpeedP2() {
		speed = 7f;
	}

	public void setSpeedP3() {
		speed = 8f;
	}
}
