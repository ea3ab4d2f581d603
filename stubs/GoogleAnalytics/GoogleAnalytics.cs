// Stand-in for the GoogleAnalytics plug-in: the scene's analytics component; screen views are logged.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("GoogleAnalytics screen: " + title); }
}
