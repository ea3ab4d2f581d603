/*
 * Animates a two-point laser. Two child projectiles tween from given start transforms to randomly
 * jittered destinations. When the first one arrives, a laser sprite is placed between them and
 * grown along its Y scale, held for upTime, and then everything is shut down through disable. The
 * three tween handles are kept in fields so that disable can kill whichever ones are still
 * running. Awake must run before any activate overload, because it looks up the children and
 * rescales the destinations.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileLaserLine : Projectile
{
	public Vector2 destination1;
	public Vector2 destination2;
	public float sizeCircleDestination;
	public float expandTime;
	public float upTime;
	private Tweener tweener2, tweener3;
	private Transform[] projectiles = new Transform[2];
	private tk2dSprite laser;


	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		projectiles[0] = trans.FindChild("projectile1");
		projectiles[1] = trans.FindChild("projectile2");
		laser = trans.FindChild("laser").GetComponent<tk2dSprite>();
		// Destinations are rescaled once here, with x multiplied by 480 and y by 800, so (0.5,
		// 0.25) becomes (240, 200); the Vector3 is narrowed back into the Vector2 field.
		destination1 = new Vector3(destination1.x * 480f, destination1.y * 800f, 0);
		destination2 = new Vector3(destination2.x * 480f, destination2.y * 800f, 0);
		Utils.hideAllChilds(trans);
	}
		
	public void activate (Transform _t1, Transform _t2)
	{
		projectiles[0].position = _t1.position;
		projectiles[1].position = _t2.position;
		laser.scale = new Vector3(1, 0, 1);
		gameObject.SetActive (true);
		projectiles[0].gameObject.SetActive (true);
		projectiles[1].gameObject.SetActive (true);
		
		
		// Only this tween's completion starts expandLaser, so the second projectile should arrive
		// no later than the first. This tween is not SpeedBased, so speed is a duration in seconds
		// here.
		tweener = HOTween.To(projectiles[0], speed, new TweenParms().Prop("position", (Vector3)(destination1 + Random.insideUnitCircle * sizeCircleDestination)).OnComplete(expandLaser));
		tweener2 = HOTween.To(projectiles[1], speed, new TweenParms().Prop("position", (Vector3)(destination2 + Random.insideUnitCircle * sizeCircleDestination)));
	}

	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		gameObject.SetActive (true);
		
		
		tweener = HOTween.To(projectiles[0], speed, new TweenParms().Prop("position", (Vector3)(destination1 + Random.insideUnitCircle * sizeCircleDestination)).SpeedBased().OnComplete(disable));
		tweener2 = HOTween.To(projectiles[1], speed, new TweenParms().Prop("position", (Vector3)(destination2 + Random.insideUnitCircle * sizeCircleDestination)).SpeedBased().OnComplete(disable));
	}

	public override void activate(UnityEngine.Transform _t, float _damage, bool _useForAccuracy)
	{
		damage = _damage;
		accuracyYes = _useForAccuracy;
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		gameObject.SetActive(true);
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", trans.TransformPoint(0, distance, 0)).SpeedBased().OnComplete(disable));
	}

	void expandLaser()
	{
		float x = projectiles[1].position.x - projectiles[0].position.x;
		float y = projectiles[1].position.y - projectiles[0].position.y;
		// Atan2 measures from the X axis, and the +90 turns the sprite so that its Y axis lies
		// along the line between the two projectiles; for (0,0) to (0,100) the angle is 180.
		float angle = Mathf.Atan2(y, x) * Mathf.Rad2Deg + 90;
		float distance2 = Vector3.Magnitude(new Vector3(x, y, 0));
		laser.transform.position = projectiles[0].position;
		laser.transform.eulerAngles = new Vector3(0, 0, angle);
		laser.gameObject.SetActive (true);
		
		// The target Y scale is the length divided by 32, growing from the 0 set in activate; a
		// length of 100 gives 3.125.
		tweener3 = HOTween.To(laser, expandTime, new TweenParms().Prop("scale", new PlugVector3Y(distance2 / 32)).OnComplete(waitBeforeDeath));
	}

	void waitBeforeDeath()
	{
		// Tweening the scale to its current value changes nothing, so this only waits upTime
		// seconds before disable.
		tweener3 = HOTween.To(laser, upTime, new TweenParms().Prop("scale", new PlugVector3Y(laser.scale.y)).OnComplete(disable));
	}
	
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();
		if(tweener2 != null)
			tweener2.Kill();
		if(tweener3 != null)
			tweener3.Kill();
		laser.gameObject.SetActive(false);
	}
}
