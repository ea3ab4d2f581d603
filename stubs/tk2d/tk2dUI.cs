// Stand-in for the tk2d sprite toolkit (tk2dTextMesh, tk2dButton, tk2dCamera, tk2dUITextInput):
// text meshes keep their text and colours, a button press raises ButtonPressedEvent and sends its
// message to its target, the camera gives the fixed 480x800 view, the text input holds its text.
// Nothing is drawn and no touch is read: the host calls press() to tap a button.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	string _text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public Vector3 scale = Vector3.one;
	public string text { get { return _text; } set { _text = value ?? ""; } }

	// Would rebuild the mesh; nothing renders here.
	public void Commit() {}
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonPressedEvent;
	public GameObject targetObject;
	public string messageName = "";

	// Stand-in: a tap on the button. Refused (false) when it is disabled or not active.
	public bool press() {
		if (!enabled || !gameObject.activeInHierarchy) return false;
		if (ButtonPressedEvent != null) ButtonPressedEvent(this);
		if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
		return true;
	}
}

public class tk2dCamera : MonoBehaviour {
	static tk2dCamera instance;

	// The scene's tk2d camera; one is made when the scene has none.
	public static tk2dCamera Instance {
		get {
			if (instance == null) instance = new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
			return instance;
		}
	}

	void Awake() { instance = this; }

	// The visible area in camera units: the fixed 480x800 view.
	public Rect ScreenExtents { get { return new Rect(0, 0, 480, 800); } }
}

public class tk2dUITextInput : MonoBehaviour {
	string text = "";

	public string Text { get { return text; } set { text = value ?? ""; } }
}
