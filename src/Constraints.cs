/*
 * At Start, locks the rigidbody to the XY plane and allows rotation only around Z.
 */
using UnityEngine;

public class Constraints : MonoBehaviour {

	// Use this for initialization
	void Start () {
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
}
