/*
 * Keeps a UI frame delta that ignores Time.timeScale, so UI animation keeps running while the game
 * is paused. Init sets the real-time baseline, and Update must then run every frame, paused ones
 * included.
 */
using UnityEngine;

/// <summary>
/// Time scaling for 2dtoolkit ui components
/// Immune to pauses as long as tk2dUITime.Update gets called even when the game is paused
/// </summary>
public static class tk2dUITime
{
	private static float _deltaTime =1.0f/60.0f ;
	private static double lastRealTime;
	public static float deltaTime { get { return _deltaTime; } }

	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update() {
		float realTime = Time.realtimeSinceStartup;
		// When timeScale is near zero, the real-time gap between calls is used, capped at one
		// fifteenth of a second.
		if (Time.timeScale < 0.001f) {
			// Cap at sensible level when timescale is tiny
			_deltaTime = Mathf.Min(1.0f/15.0f, (float)(realTime - lastRealTime));
		}
		else {
			// Undoes the scaling: a delta of 0.01 at timeScale 0.5 gives 0.02.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = realTime;
	}
}
