/*
 * Base class for pooled projectiles. It holds the shared transform, tween and settings, and
 * declares empty virtual activate and disable hooks that each subclass overrides as it needs, so
 * callers can drive them alike.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public Transform trans;
	public Tweener tweener;
	
	// SETTINGS
	public float speed;
	public float distance;
	public float damage;
	public bool accuracyYes;
	
	public virtual void activate(Transform _t) {}
	public virtual void disable() {}
	public virtual void activate(Transform _t, float _damage, bool _useForAccuracy) {}
	public virtual void disableNOHIT() {}
	public virtual void disableHIT() {}
	public virtual void disableRESET() {}
}
