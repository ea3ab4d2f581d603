using UnityEngine;

public class Instruction : MonoBehaviour {

	// One line of the instruction screen.
	public void setText(string _text, Transform _parent, Vector3 _pos) {
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
		mesh.text = _text;
		mesh.Commit();
		transform.parent = _parent;
		transform.localPosition = _pos;
	}
}
