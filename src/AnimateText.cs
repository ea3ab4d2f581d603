/*
 * Slides this banner in along X from an offscreen start and back out again in an endless loop of
 * two HOTween tweens, each one's OnComplete starting the other. Only X is tweened, so Y and Z keep
 * their scene values.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AnimateText : MonoBehaviour
{
	private Transform trans;
	private tk2dTextMesh text;
	private tk2dSprite sprite;
	
	private string textString = "upgrade your rocket!";
	private float startX;
	private float endX;
	private float startDuration = 0.75f;
	private float stayDuration = 3;
	private float endDuration = 0.5f;
	private float startTime = 2;
	
	
	
	private IEnumerator Start () {
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
		text = trans.FindChild("text").GetComponent<tk2dTextMesh>();
		
		// The start X is four times the sprite's X scale to the left, e.g. an X scale of 100 gives
		// -400.
		startX = sprite.scale.x * -4;
	
		trans.position = new Vector3(startX, trans.position.y, trans.position.z);
		
		// The slide-in tween also has a Delay of startTime, so the first slide begins about two
		// startTime waits after Start.
		yield return new WaitForSeconds(startTime);
		startAnimating();
	}
	
	private void startAnimating() {
		HOTween.To(trans, startDuration,
			new TweenParms().Prop("position", new PlugVector3X(endX))
				.Ease(EaseType.EaseOutQuad)
				.Delay(startTime)
				.OnComplete(endAnimating)
		);
	}
	
	private void endAnimating() {
		HOTween.To(trans, 0.75f,
			new TweenParms().Prop("position", new PlugVector3X(startX))
				.Ease(EaseType.EaseOutQuad)
				.Delay(stayDuration)
				.OnComplete(startAnimating)
		);
	}
	
	private void setText() {
		text.text = textString;
		text.Commit();
		startAnimating();
	}
}
