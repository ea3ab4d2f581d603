/*
 * Stores the object's starting position at Start so that reset can later stop its rigidbody and
 * put it back there.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildTriggerUjelli : MonoBehaviour {

	private Rigidbody _rigidbody;
	public List<Rigidbody> childs = new List<Rigidbody>();

	private Transform trans;
	private Vector3 originalPosition;

	// Use this for initialization
	void Start () {
		_rigidbody = rigidbody;
		trans = transform;
		originalPosition = trans.position;
		foreach (Transform child in trans){
		}
	}

	/// <summary>
	/// Must run after Start; before that _rigidbody and trans are unset. Only position is restored,
	/// not rotation.
	/// </summary>
	public void reset() {
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
		trans.position = originalPosition;
	}
}
