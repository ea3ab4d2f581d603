/*
 * Moves a decoration straight down in an endless loop. The first activate sets speed, scale and a
 * black tint with the given alpha, then tweens local y to -10. Each finished tween calls the
 * parameterless activate, which moves the decoration back to y 810 and starts again. pause and
 * play act on whichever tween is current.
 */
using System;
using UnityEngine;

public class Dooda : MonoBehaviour
{
	public bool canRotate = true;

	private float startY = 810.0f, endY = -10.0f;

	private float speed;

	private Holoville.HOTween.Tweener tweener;

	private Transform trans;

	private tk2dSprite sprite;
	
	private void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}
	
	public void activate(float _speed, float _scale, float _alpha)
	{
		speed = _speed;
		sprite.scale = new Vector3(_scale,_scale,1.0f);
		sprite.color = new Color(0.0f,0.0f,0.0f,_alpha);
		if(!canRotate)
		{
			trans.rotation = Quaternion.identity;
			// When rotation is off, half the time the x scale is made negative, which mirrors the
			// sprite.
			if(UnityEngine.Random.Range(0,2) == 1)
			{
				sprite.scale = new Vector3(_scale,_scale,1.0f);
			}
			else 
			{
				sprite.scale = new Vector3(-_scale,_scale,1.0f);
			}
		}
		// SpeedBased makes _speed a rate in units per second, not a duration.
		tweener = Holoville.HOTween.HOTween.To(trans, _speed, new Holoville.HOTween.TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(endY)).OnComplete(activate).SpeedBased());
	}
	
	public void activate()
	{
		trans.localPosition = new Vector3(trans.position.x, startY,trans.position.z);
		tweener = Holoville.HOTween.HOTween.To(trans, speed, new Holoville.HOTween.TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(endY)).OnComplete(activate).SpeedBased());	
	}
	
	public void pause()
	{
		if(tweener != null)
			tweener.Pause();
	}
	
	public void play()
	{
		if(tweener != null)
			tweener.Play();
	}
}
