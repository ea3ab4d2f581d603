using UnityEngine;
using System.Collections;

public class Trail : MonoBehaviour {

	// The projectile has just jumped to its spawn point: the trail shows from the next frame on, so
	// it does not streak from the old position.
	public IEnumerator enable() {
		gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(true);
	}

	public void disable() {
		gameObject.SetActive(false);
	}
}
