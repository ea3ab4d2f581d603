using UnityEngine;

public class Utils {

	// Turns the object and everything below it off, so a pool finds it free by !gameObject.active.
	public static void hideAllChilds(Transform _t) {
		foreach(Transform child in _t) {
			hideAllChilds(child);
		}
		_t.gameObject.SetActive(false);
	}

	public static void showAllChilds(Transform _t) {
		_t.gameObject.SetActive(true);
		foreach(Transform child in _t) {
			showAllChilds(child);
		}
	}

	// The point at _angle degrees on a circle of _radius around the origin.
	public static Vector2 GetUnitOncircle(float _angle, float _radius) {
		float rad = _angle * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(rad) * _radius, Mathf.Sin(rad) * _radius);
	}
}
