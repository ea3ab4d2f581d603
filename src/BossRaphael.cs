/*
 * Drives the Raphael boss fight as a loop of tweens and delayed calls. activatePhase1 sets the
 * phase-one values and flies the boss in along startPath. When that flight ends, startMovingPath
 * makes the boss hittable, starts the looping patrol tween and starts a repeating sai volley. Each
 * line volley fires pooled exploding projectiles from both sides, and the left volley then
 * schedules startRotatingPhase. The rotation's curved spin path ends by resuming the patrol and
 * firing again, so the cycle repeats until deactivate cancels it. activatePhase2 and
 * activatePhase3 only swap the speed, delay and rotation-time fields and the sai rate, so their
 * changes reach the next volley or rotation.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using Holoville.HOTween;

using Holoville.HOTween.Core;

using Holoville.HOTween.Plugins;

using Holoville.HOTween.Plugins.Core;



public class BossRaphael : Boss {

	

	/// <summary>
	/// Current-phase values copied from the P1/P2/P3 fields below by the activatePhase methods;
	/// they are read when a volley or rotation starts.
	/// </summary>
	private float lineShootSpeed;

	private float lineShootExplodeDelay;

	private float rotatePhase;

	

	private float lineShootSpeedP1 = 2.2f;

	private float lineShootSpeedP2 = 1.9f;

	private float lineShootSpeedP3 = 1.6f;

	

	private float lineShootExplodeDelayP1 = 1.8f;

	private float lineShootExplodeDelayP2 = 1.4f;

	private float lineShootExplodeDelayP3 = 1.0f;

	

	private float rotatePhaseP1 = 5.0f;

	private float rotatePhaseP2 = 4.0f;

	private float rotatePhaseP3 = 3.1f;

	

	/// <summary>
	/// Size of each line-projectile pool, and so the most lines one side can fire per volley.
	/// </summary>
	private int amountLineProjectiles = 6;

	private float pathSpeed = 4.0f;

	

	private float fireRateSaiP1 = 1.1f;

	private float fireRateSaiP2 = 0.95f;

	private float fireRateSaiP3 = 0.7f;

	

	public Vector3[] startPath;

	public Vector3[] path;

	public Vector3[] pathRotate;

	

	public Projectile saiProjectile;

	public ProjectileLineExplode lineExplodeProjectileRight;

	public ProjectileLineExplode lineExplodeProjectileLeft;

	

	public Transform[] spawnSaiProjectiles;

	public Transform spawnLineLeftProjectile;

	public Transform spawnLineRightProjectile;

	public Transform pawLeft;

	public Transform pawRight;

	public Transform pawLeftBack;

	public Transform pawRightBack;

	public tk2dSprite eyes;

	

	/// <summary>
	/// Pools filled once in Start; a shot reuses the first entry whose game object is inactive.
	/// </summary>
	private List<ProjectileLineExplode> lineExplodeLeftProjectiles = new List<ProjectileLineExplode>();

	private List<ProjectileLineExplode> lineExplodeRightProjectiles = new List<ProjectileLineExplode>();

	private List<Projectile> saiProjectiles = new List<Projectile>();

	

	private Tweener tween;

	private Tweener tweenStart;

	private Tweener tweenRotate;

	private Tweener tweenSpin;

	private Tweener tweenPawLeft;

	private Tweener tweenPawRight;

	private Tweener tweenPawLeftBack;

	private Tweener tweenPawRightBack;

	private Tweener tweenEyes;

	private Tweener tweenEyes2;

	

	// Use this for initialization

	void Start () {

		init();

		initTweens();

		

		for(int i=0; i<amountLineProjectiles; i++) {

			lineExplodeLeftProjectiles.Add((ProjectileLineExplode)Instantiate(lineExplodeProjectileLeft, Vector3.zero, Quaternion.identity));

		}

		

		for(int i=0; i<amountLineProjectiles; i++) {

			lineExplodeRightProjectiles.Add((ProjectileLineExplode)Instantiate(lineExplodeProjectileRight, Vector3.zero, Quaternion.identity));

		}

		

		// Fourteen sai projectiles shared by every spawn point in spawnSaiProjectiles.
		for(int i=0; i<14; i++) {

			saiProjectiles.Add((Projectile)Instantiate(saiProjectile, Vector3.zero, Quaternion.identity));

		}

	}

	

	private void startShootingProjectileLeft() {

		StartCoroutine("shootLineProjectileLeft");

	}

	

	/// <summary>
	/// Copies speed and delay into locals so a phase change during a volley does not alter shots
	/// still being laid out.
	/// </summary>
	private IEnumerator shootLineProjectileLeft() {

		float projSpeed = lineShootSpeed;

		float projDelay = lineShootExplodeDelay;

		

		// The eye flash is delayed by the sum of the two values handed to the projectiles, so it
		// starts only after that span.
		flashEyes(projSpeed + projDelay);

		

		// Each pass i places one inactive projectile at local y = i * -117 (0, -117, ... -585 for
		// six), waiting 0.06 s between shots; if no projectile is inactive, that pass ends with no
		// shot and no wait.
		for(int i=0; i<lineExplodeLeftProjectiles.Count; i++) {

			foreach(ProjectileLineExplode p in lineExplodeLeftProjectiles) {

				if(!p.gameObject.active) {

					Vector3 endPos = trans.TransformPoint(0f, i * -117.0f, 0f);

					p.activate(spawnLineLeftProjectile, endPos, projSpeed, projDelay);

					yield return new WaitForSeconds(0.06f);

					break;

				}

			}

		}

		

		// Only the left volley schedules the rotation, rotatePhase seconds after its last shot.
		Invoke("startRotatingPhase", rotatePhase);

	}

	

	private void startShootingProjectileRight() {

		StartCoroutine("shootLineProjectileRight");

	}

	

	private IEnumerator shootLineProjectileRight() {

		float projSpeed = lineShootSpeed;

		float projDelay = lineShootExplodeDelay;

		

		for(int i=0; i<lineExplodeRightProjectiles.Count; i++) {

			foreach(ProjectileLineExplode p in lineExplodeRightProjectiles) {

				if(!p.gameObject.active) {

					// The extra -58.5 is half the 117 spacing, so right lines fall between left
					// ones: -58.5, -175.5, ... -643.5.
					Vector3 endPos = trans.TransformPoint(0f, i * -117.0f - 58.5f, 0f);

					p.activate(spawnLineRightProjectile, endPos, projSpeed, projDelay);

					yield return new WaitForSeconds(0.06f);

					break;

				}

			}

		}

	}

	

	/// <summary>
	/// Restart rewinds the patrol to its path start for the first cycle; startLineShootingPhase
	/// uses Play instead, to resume where startRotatingPhase paused it.
	/// </summary>
	private void startLineShootingPhaseP1() {

		if(tweenStart != null) tweenStart.Kill();

		

		tween.Restart();

		Invoke("startShootingProjectileLeft", 0.02f);

		Invoke("startShootingProjectileRight", 0.05f);

	}

	

	private void startLineShootingPhase() {

		if(tweenStart != null) tweenStart.Kill();

		

		tween.Play();

		Invoke("startShootingProjectileLeft", 0.02f);

		Invoke("startShootingProjectileRight", 0.05f);

	}

	

	private void startRotatingPhase() {

		// Five random waypoints around the current x, then the current position last, so the
		// curved path returns exactly where the patrol was paused.
		pathRotate = new Vector3[6];

		pathRotate[0] = new Vector3(trans.position.x + Random.Range(-60f, 60f), Random.Range(400f, 575f), 0f);

		pathRotate[1] = new Vector3(trans.position.x + Random.Range(-65f, 65f), Random.Range(225f, 400f), 0f);

		pathRotate[2] = new Vector3(trans.position.x + Random.Range(-60f, 60f), Random.Range(95f, 225f), 0f);

		

		pathRotate[3] = new Vector3(trans.position.x + Random.Range(-65f, 65f), Random.Range(400f, 225f), 0f);

		pathRotate[4] = new Vector3(trans.position.x + Random.Range(-60f, 60f), Random.Range(400f, 575f), 0f);

		

		pathRotate[5] = trans.position;

		

		tween.Pause();

		// Twenty yoyo loops of rotatePhase/20 each span the whole rotation; for P1, 5.0 / 20 =
		// 0.25 s per loop.
		tweenEyes2 = HOTween.To(eyes, rotatePhase/20, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(20, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));

		tweenRotate = HOTween.To(trans, rotatePhase, new TweenParms().Prop("position", new PlugVector3Path(pathRotate, PathType.Curved)).Ease(EaseType.Linear).OnComplete(startLineShootingPhase));

		// A relative Z of 1440 degrees is four full turns, over the same rotatePhase as the path.
		tweenSpin = HOTween.To(trans, rotatePhase, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(1440.0f, true)).Ease(EaseType.EaseInOutQuad));

	}

	

	private void startMovingPath() {

		setCanHitTrue();

		

		startLineShootingPhaseP1();

		

		InvokeRepeating("shootSaiProjectile", 0.7f, fireRateSaiP1);

	}

	

	/// <summary>
	/// Snaps the eyes to black first so the 0.05 s yoyo toward red, ten loops or 0.5 s in all,
	/// always starts from black.
	/// </summary>
	private void flashEyes(float _delay) {

		eyes.color = Color.black;

		tweenEyes = HOTween.To(eyes, 0.05f, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(10, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Delay(_delay));

	}

	

	private void startRotatingPaws() {

		tweenPawLeft.Restart();

		tweenPawRight.Restart();

		

		tweenPawLeftBack.Restart();

		tweenPawRightBack.Restart();

	}

	

	private void initTweens() {

		// Built paused with AutoKill(false) so this one tweener can be restarted, paused and
		// played again and again; a negative loop count with yoyo patrols the path back and forth
		// without end.
		tween = HOTween.To(trans, pathSpeed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved).LookAt(new Vector3(240.0f, 200.0f, 0.0f))).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear).Pause().AutoKill(false));

		// Each paw swings by a relative angle and back forever; the paw tweens are built paused
		// and start only in startRotatingPaws.
		tweenPawLeft = HOTween.To(pawLeft, 0.65f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(-12.0f, true)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false));

		tweenPawRight = HOTween.To(pawRight, 0.65f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(12.0f, true)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false));

		tweenPawLeftBack = HOTween.To(pawLeftBack, 0.85f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(-8.0f, true)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false));

		tweenPawRightBack = HOTween.To(pawRightBack, 0.85f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(8.0f, true)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutQuad).Pause().AutoKill(false));

		

		HOTween.showPathGizmos = true;

	}

	

	private void shootSaiProjectile() {

		// For each spawn point, takes the first inactive pooled sai; once the pool runs out, the
		// remaining spawn points skip this volley.
		foreach(Transform t in spawnSaiProjectiles) {

			foreach(Projectile p in saiProjectiles) {

				if(!p.gameObject.active) {

					p.activate(t);

					break;

				}

			}

		}

	}

	

	/// <summary>
	/// Position and phase values are set before startMoving, whose intro tween follows startPath.
	/// </summary>
	public override void activatePhase1() {

		startRotatingPaws();

		

		GUIManager.i.setBossHealthMax();

		trans.position = startPath[0];

		lineShootSpeed = lineShootSpeedP1;

		lineShootExplodeDelay = lineShootExplodeDelayP1;

		rotatePhase = rotatePhaseP1;

		

		Utils.showAllChilds(trans);

		startMoving();

	}

	

	public override void activatePhase2() {

		Debug.Log("************* activatePhase2");

		lineShootSpeed = lineShootSpeedP2;

		lineShootExplodeDelay = lineShootExplodeDelayP2;

		rotatePhase = rotatePhaseP2;

		

		// Cancels before registering again; otherwise the old and the new repeating sai schedules
		// would both fire.
		CancelInvoke("shootSaiProjectile");

		InvokeRepeating("shootSaiProjectile", 0.5f, fireRateSaiP2);

	}

	

	public override void activatePhase3() {

		Debug.Log("************* activatePhase3");

		lineShootSpeed = lineShootSpeedP3;

		lineShootExplodeDelay = lineShootExplodeDelayP3;

		rotatePhase = rotatePhaseP3;

		

		CancelInvoke("shootSaiProjectile");

		InvokeRepeating("shootSaiProjectile", 0.5f, fireRateSaiP3);

	}

	

	public override void deactivate() {

		// Restart then Pause leaves the patrol tween rewound to its path start and stopped, but
		// still alive for reuse.
		tween.Restart();

		tween.Pause();

		

		if(tweenRotate != null) tweenRotate.Kill();

		if(tweenSpin != null) tweenSpin.Kill();

		if(tweenStart != null) tweenStart.Kill();

		

		CancelInvoke("startRotatingPhase");

		CancelInvoke("startShootingProjectileLeft");

		CancelInvoke("startShootingProjectileRight");

		

		// Stopping by name works because these coroutines were started by name.
		StopCoroutine("shootLineProjectileLeft");

		StopCoroutine("shootLineProjectileRight");

		

		base.deactivate();

		

		CancelInvoke("shootSaiProjectile");

		

		if(tweenEyes != null) tweenEyes.Kill();

		if(tweenEyes2 != null) tweenEyes2.Kill();

		eyes.color = Color.black;

		

		if(tweenStart != null) tweenStart.Kill();

	}

	

	public override void resetProjectiles() {

		foreach(Projectile p in lineExplodeLeftProjectiles) {

			p.disable();

		}

		

		foreach(Projectile p in lineExplodeRightProjectiles) {

			p.disable();

		}

		

		foreach(Projectile p in saiProjectiles) {

			p.disable();

		}

	}

	

	/// <summary>
	/// Kills any running rotation so its completion cannot resume shooting, then flies in along
	/// startPath; reaching the end calls startMovingPath.
	/// </summary>
	public override void startMoving() {

		if(tweenRotate != null) tweenRotate.Kill();

		if(tweenStart != null) tweenStart.Kill();

		

		tweenStart = HOTween.To(trans, startDuration, new TweenParms().Prop("position", new PlugVector3Path(startPath, PathType.Curved).LookAt(new Vector3(240.0f, 100.0f, 0.0f))).Ease(EaseType.EaseOutQuad).OnComplete(startMovingPath));

	}

}
