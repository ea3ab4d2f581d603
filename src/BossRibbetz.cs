/*
 * Runs the Ribbetz boss as an endless chain of curved jump tweens, with pooled leaf and main
 * projectiles fired on repeating timers. activatePhase1 places the body at startPosition and calls
 * startMoving. Its first jump lands at a fixed point and then starts phase one: the boss becomes
 * hittable, jump reschedules itself from its own completion, and both leaf sides fire every
 * fireRateLeafP1 seconds. Later phases shorten the jump time, reschedule the leaf timers and add
 * the main-projectile timer. deactivate cancels the timers and kills the current jump tween, which
 * breaks the chain.
 */
using UnityEngine;


using System.Collections.Generic;

using Holoville.HOTween;

using Holoville.HOTween.Core;

using Holoville.HOTween.Plugins;

using Holoville.HOTween.Plugins.Core;



public class BossRibbetz : Boss {
	

	public Projectile mainProjectile;

	public BossRibbetzLeaf leafsLeft;

	public BossRibbetzLeaf leafsRight;

	public tk2dSprite eyes;

	public Transform ribbetz;

	public Transform[] leftLegs;

	public Transform[] rightLegs;

	

	/// <summary>
	/// Duration of each jump tween; moveLegs reads it too, so the legs keep time with the jump.
	/// </summary>
	private float jumpSpeed;

	/// <summary>
	/// Copied onto each leaf before it activates, and sets how often that leaf shoots.
	/// </summary>
	private float fireRateLeafProjectile;

	

	public Vector3 startPosition;

	

	private float jumpSpeedP1 = 1.9f;

	private float jumpSpeedP2 = 1.7f;

	private float jumpSpeedP3 = 1.5f;

	

	private float fireRateLeafP1 = 3.5f;

	private float fireRateLeafP2 = 3.0f;

	private float fireRateLeafP3 = 2.7f;

	

	private float fireRateLeafProjectileP1 = 1.2f;

	private float fireRateLeafProjectileP2 = 1.0f;

	private float fireRateLeafProjectileP3 = 0.9f;

	

	private float fireRateMainProjectileP2	= 1.6f;

	private float fireRateMainProjectileP3	= 0.9f;

	

	private List<Projectile> mainProjectiles = new List<Projectile>();

	private List<BossRibbetzLeaf> leafsLeftProjectiles = new List<BossRibbetzLeaf>();

	private List<BossRibbetzLeaf> leafsRightProjectiles = new List<BossRibbetzLeaf>();

	

	private Tweener tween;

	private Tweener tweenEyes;

	private Tweener[] tweenLeftLegs = new Tweener[2];

	private Tweener[] tweenRightLegs = new Tweener[2];

	

	// Use this for initialization

	void Start () {

		init();

		initTweens();

		

		// Five leaves per side and ten main projectiles; each shot reuses the first inactive one.
		for(int i=0; i<5; i++) {

			leafsLeftProjectiles.Add((BossRibbetzLeaf)Instantiate(leafsLeft, Vector3.zero, Quaternion.identity));

			leafsRightProjectiles.Add((BossRibbetzLeaf)Instantiate(leafsRight, Vector3.zero, Quaternion.identity));

		}

		

		for(int i=0; i<10; i++) {

			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));

		}

	}

	

	private void shootMainProjectile() {

		foreach(Projectile p in mainProjectiles) {

			if(!p.gameObject.active) {

				// The eyes flash only when a free projectile is found.
				flashEyes();

				p.activate(ribbetz);

				break;

			}

		}

	}

	

	private void shootLeafLeft() {

		foreach(BossRibbetzLeaf l in leafsLeftProjectiles) {

			if(!l.gameObject.active) {

				l.fireRate = fireRateLeafProjectile;

				l.activate();

				break;

			}

		}

	}

	

	private void shootLeafRight() {

		foreach(BossRibbetzLeaf l in leafsRightProjectiles) {

			if(!l.gameObject.active) {

				l.fireRate = fireRateLeafProjectile;

				l.activate();

				break;

			}

		}

	}

	

	private void firstJump() {

		moveLegs();

		Vector3[] endPos = new Vector3[3];

		endPos[0] = startPosition;

		endPos[1] = new Vector3(120f, 735.0f, 0f);

		endPos[2] = new Vector3(240.0f, 645.0f, 0f);

		

		// Its completion starts phase one instead of chaining another jump.
		tween = HOTween.To(ribbetz, jumpSpeed, new TweenParms().Prop("position", new PlugVector3Path(endPos, PathType.Curved)).Ease(EaseType.EaseInOutQuad).OnComplete(startP1));

	}

	

	private void startP1() {

		setCanHitTrue();

		jump();

		// Left and right leaves start 0.04 s apart, then both repeat every fireRateLeafP1 seconds.
		InvokeRepeating("shootLeafLeft", 0.01f, fireRateLeafP1);

		InvokeRepeating("shootLeafRight", 0.05f, fireRateLeafP1);

	}

	

	private void jump() {

		moveLegs();

		Vector3[] endPos = new Vector3[3];

		endPos[0] = ribbetz.position;

		// The apex x lies halfway between takeoff and landing: from x 240 with randomX 60, apex x
		// = 240 - 180 * 0.5 = 150 at height 735, landing at (60, 645).
		float randomX = Random.Range(60f, 420.0f);

		endPos[1] = new Vector3(ribbetz.position.x - (ribbetz.position.x - randomX) * 0.5f, 735.0f, 0f);

		endPos[2] = new Vector3(randomX, 645.0f, 0f);

		

		// OnComplete calls jump again, so jumping goes on until this tweener is killed.
		tween = HOTween.To(ribbetz, jumpSpeed, new TweenParms().Prop("position", new PlugVector3Path(endPos, PathType.Curved)).Ease(EaseType.EaseInOutQuad).OnComplete(jump));

	}

	

	private void moveLegs() {

		// Each leg tween lasts 0.45 of the jump and yoyos twice, so it goes out and back within
		// 0.9 of the jump; for P1 that is 0.855 s each way, 1.71 s in all.
		float legSpeed = jumpSpeed;

		tweenLeftLegs[0] = HOTween.To(leftLegs[0], legSpeed * 0.45f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(35.0f)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));

		tweenLeftLegs[1] = HOTween.To(leftLegs[1], legSpeed * 0.45f, new TweenParms().Prop("localPosition", new PlugVector3Y(-9.0f, true)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));

		

		tweenRightLegs[0] = HOTween.To(rightLegs[0], legSpeed * 0.45f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(-35.0f)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutSine));

		tweenRightLegs[1] = HOTween.To(rightLegs[1], legSpeed * 0.45f, new TweenParms().Prop("localPosition", new PlugVector3Y(-9.0f, true)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutSine));

	}

	

	private void flashEyes() {

		tweenEyes.Restart();

	}

	

	private void initTweens() {

		// Built paused with AutoKill(false) so flashEyes can replay it with Restart; two 0.12 s
		// yoyo loops go to red and back.
		tweenEyes = HOTween.To(eyes, 0.12f, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));

	}

	

	public override void activatePhase1() {

		GUIManager.i.setBossHealthMax();

		ribbetz.position = startPosition;

		

		Utils.showAllChilds(trans);

		jumpSpeed = jumpSpeedP1;

		fireRateLeafProjectile = fireRateLeafProjectileP1;

		startMoving();

	}

	

	public override void activatePhase2() {

		Debug.Log("************* activatePhase2");

		jumpSpeed 					= jumpSpeedP2;

		fireRateLeafProjectile 		= fireRateLeafProjectileP2;

		

		CancelInvoke("shootLeafLeft");

		CancelInvoke("shootLeafRight");

		// The first leaf after the switch waits half the phase-one rate, 1.75 s, then repeats
		// every fireRateLeafP2; the main projectile starts here, every 1.6 s.
		InvokeRepeating("shootLeafLeft", fireRateLeafP1 * 0.5f, fireRateLeafP2);

		InvokeRepeating("shootLeafRight", fireRateLeafP1 * 0.5f, fireRateLeafP2);

		InvokeRepeating("shootMainProjectile", 0.1f, fireRateMainProjectileP2);

	}

	

	public override void activatePhase3() {

		Debug.Log("************* activatePhase3");

		jumpSpeed 					= jumpSpeedP3;

		fireRateLeafProjectile 		= fireRateLeafProjectileP3;

		

		CancelInvoke("shootLeafLeft");

		CancelInvoke("shootLeafRight");

		CancelInvoke("shootMainProjectile");

		// First shots wait half the previous phase's rates: 1.5 s for leaves, 0.8 s for the main
		// projectile.
		InvokeRepeating("shootLeafLeft", fireRateLeafP2 * 0.5f, fireRateLeafP3);

		InvokeRepeating("shootLeafRight", fireRateLeafP2 * 0.5f, fireRateLeafP3);

		InvokeRepeating("shootMainProjectile", fireRateMainProjectileP2 * 0.5f, fireRateMainProjectileP3);

	}

	

	public override void deactivate() {

		CancelInvoke("shootLeafLeft");

		CancelInvoke("shootLeafRight");

		CancelInvoke("shootMainProjectile");

		

		base.deactivate();

		

		// Killing the jump tween stops its completion callback, which ends the jump chain.
		if(tween != null) {

			tween.timeScale = 1.0f;

			tween.Kill();

		}

	}

	

	public override void resetProjectiles() {

		foreach(BossRibbetzLeaf leaf in leafsLeftProjectiles) {

			leaf.reset();

		}

		

		foreach(BossRibbetzLeaf leaf in leafsRightProjectiles) {

			leaf.reset();

		}

		

		foreach(Projectile proj in mainProjectiles) {

			proj.disable();

		}

	}

	

	public override void startMoving() {

		firstJump();

	}
}
