/*
 * Plays 2D Toolkit sprite animations on the pause-immune UI clock instead of the scaled game time.
 */
using UnityEngine;

/// <summary>
/// tk2dUISpriteAnimator extends tk2dSpriteAnimator to support time scaling.
/// Always use this instead of tk2dSpriteAnimator
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
