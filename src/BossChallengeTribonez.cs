/*
 * Runs a three-phase boss in which each phase has its own body: a chain of segments whose head
 * segment HOTween drives along waypoint paths. Activating a phase shows that body, moves its
 * children onto the first point of its entry path, restarts that phase's pulsing eye tween and
 * sends the head along the entry path. When the entry leg completes, the head loops forever on the
 * phase's main path, and repeating Invoke timers fire shots from projectile pools filled in Start.
 * deactivate stops movement, timers and eye pulses, and resetProjectiles calls disable on every
 * pooled projectile.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossChallengeTribonez : Boss {
	// transform
	public Vector3[] startPathP1;
	public Vector3[] pathP1;
	public Vector3[] startPathP2;
	public Vector3[] pathP2;
	public Vector3[] startPathP3;
	public Vector3[] pathP3;
	public Transform transP1;
	public Transform transP2;
	public Transform transP3;
	// prefab
	public Transform[] spawnSideProjectilesP1;
	public Transform spawnCircleExpandProjectileP1;
	public Transform spawnCircleRotateProjectileP2;
	public Transform spawnMainProjectileP3;
	public Projectile sideProjectileP1;
	public Projectile circleExpandProjectileP1;
	public Projectile circleRotateProjectileP2;
	public Projectile mainProjectileP3;
	public Transform[] segmentsP1;
	public BossTwoFollow[] followsP1;
	public Transform[] segmentsP2;
	public BossTwoFollow[] followsP2;
	public Transform[] segmentsP3;
	public BossTwoFollow[] followsP3;
	// tweens
	private Tweener tweenP1;
	private Tweener tweenP2;
	private Tweener tweenP3;
	private Tweener tweenEyeP1;
	private Tweener tweenEyeP2;
	private Tweener tweenEyeP3;
	public tk2dSprite eyeP1;
	public tk2dSprite eyeP2;
	public tk2dSprite eyeP3;
	// dynamics
	private float sideShootRateP1 = 1.8f;
	private float circleExpandShootRateP1 = 2.7f;
	private float circleRotateShootRateP2 = 3f;
	private float mainShootRateP3 = 0.7f;
	// others
	private List<Projectile> sideProjectilesP1 = new List<Projectile>();
	private List<Projectile> circleExpandProjectilesP1 = new List<Projectile>();
	private List<Projectile> circleRotateProjectilesP2 = new List<Projectile>();
	private List<Projectile> mainProjectilesP3 = new List<Projectile>();
	private List<BossTwoFollow> followListP1 = new List<BossTwoFollow>();
	private List<BossTwoFollow> followListP2 = new List<BossTwoFollow>();
	private List<BossTwoFollow> followListP3 = new List<BossTwoFollow>();
	
	
	void Start() {
		init();
		initTweens();
		// Pools are filled only here: 45 side shots, shared by every spawn point of a side volley,
		// then 5, 5 and 8 for the single-spawn attacks; nothing grows them later.
		for (int i = 0; i < 45; i++) {
			sideProjectilesP1.Add((Projectile)Instantiate(sideProjectileP1, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 5; i++) {
			circleExpandProjectilesP1.Add((Projectile)Instantiate(circleExpandProjectileP1, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 5; i++) {
			circleRotateProjectilesP2.Add((Projectile)Instantiate(circleRotateProjectileP2, Vector3.zero, Quaternion.identity));
		}
		for (int i = 0; i < 8; i++) {
			mainProjectilesP3.Add((Projectile)Instantiate(mainProjectileP3, Vector3.zero, Quaternion.identity));
		}
		// The bound comes from segmentsP1 alone, so segmentsP2 and segmentsP3 need at least as
		// many entries or the indexing throws.
		for (int i = 1; i < segmentsP1.Length; i++) { // don't include head
			followListP1.Add(segmentsP1[i].GetComponent<BossTwoFollow>());
			followListP2.Add(segmentsP2[i].GetComponent<BossTwoFollow>());
			followListP3.Add(segmentsP3[i].GetComponent<BossTwoFollow>());
		}
	}
	
	//**********************************************************************
	// PHASE 1
	//**********************************************************************
	void shootSideProjectileP1() {
		// Each spawn point takes the first free pooled shot; once the pool is exhausted, the
		// remaining spawn points fire nothing in that volley.
		foreach (Transform shoot in spawnSideProjectilesP1) {
			foreach (Projectile pool in sideProjectilesP1) {
				if (!pool.gameObject.active) {
					pool.activate(shoot);
					break;
				}
			}
		}
	}
	
	void shootCircleExpandProjectileP1() {
		// Same first-free search, but from one spawn point; with all five pooled shots active, the
		// call does nothing.
		foreach (Projectile pool in circleExpandProjectilesP1) {
			if (!pool.gameObject.active) {
				pool.activate(spawnCircleExpandProjectileP1);
				break;
			}
		}
	}
	
	void shootCircleRotateProjectileP2() {
		foreach (Projectile pool in circleRotateProjectilesP2) {
			if (!pool.gameObject.active) {
				pool.activate(spawnCircleRotateProjectileP2);
				break;
			}
		}
	}
	
	void shootMainProjectileP3() {
		foreach (Projectile pool in mainProjectilesP3) {
			if (!pool.gameObject.active) {
				pool.activate(spawnMainProjectileP3);
				break;
			}
		}
	}
	
	private void startMovingP1() {
		tweenEyeP1.Restart();
		// Entry leg: SpeedBased makes speed a units-per-second rate instead of a duration, so a
		// longer path takes longer; OrientToPath turns the head toward its direction of travel and
		// LockPosition keeps its Z fixed. OnComplete hands over to the looping path.
		tweenP1 = HOTween.To(segmentsP1[0], speed, new TweenParms().Prop("position", new PlugVector3Path(startPathP1, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Ease(EaseType.Linear).OnComplete(startMovingPathP1).SpeedBased().TimeScale(1f));
	}
	private void startMovingPathP1() {
		// setCanHitTrue is called only here, after phase 1's entry leg ends, and not in phase 2 or
		// 3.
		setCanHitTrue();
		// Two timers share the 1.8 s period but start 0.01 s and 0.5 s in, so side volleys come in
		// pairs about 0.49 s apart every 1.8 s.
		InvokeRepeating("shootSideProjectileP1", 0.01f, sideShootRateP1);
		InvokeRepeating("shootSideProjectileP1", 0.5f, sideShootRateP1);
		InvokeRepeating("shootCircleExpandProjectileP1", 0.2f, circleExpandShootRateP1);
		// Loops(-1) with Restart repeats the main path without end, jumping back to its first
		// point after each lap; only deactivate's Kill stops it.
		tweenP1 = HOTween.To(segmentsP1[0], speed, new TweenParms().Prop("position", new PlugVector3Path(pathP1, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Loops(-1, LoopType.Restart).Ease(EaseType.Linear).SpeedBased());
		HOTween.showPathGizmos = true;
	}
	
	//**********************************************************************
	// PHASE 2
	//**********************************************************************
	private void startMovingP2() {
		tweenEyeP2.Restart();
		// Same two-leg pattern as phase 1, applied to the phase 2 body.
		tweenP2 = HOTween.To(segmentsP2[0], speed, new TweenParms().Prop("position", new PlugVector3Path(startPathP2, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Ease(EaseType.Linear).OnComplete(startMovingPathP2).SpeedBased().TimeScale(1f));
	}
	private void startMovingPathP2() {
		// The rotating circle fires every 3 s, first after 0.8 s; phase 1's timers keep running
		// because nothing here cancels them.
		InvokeRepeating("shootCircleRotateProjectileP2", 0.8f, circleRotateShootRateP2);
		tweenP2 = HOTween.To(segmentsP2[0], speed, new TweenParms().Prop("position", new PlugVector3Path(pathP2, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Loops(-1, LoopType.Restart).Ease(EaseType.Linear).SpeedBased());
		HOTween.showPathGizmos = true;
	}
	
	//**********************************************************************
	// PHASE 3
	//**********************************************************************
	private void startMovingP3() {
		tweenEyeP3.Restart();
		tweenP3 = HOTween.To(segmentsP3[0], speed, new TweenParms().Prop("position", new PlugVector3Path(startPathP3, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Ease(EaseType.Linear).OnComplete(startMovingPathP3).SpeedBased().TimeScale(1f));
	}
	
	private void startMovingPathP3() {
		// Main shots every 0.7 s added on top of the earlier phases' timers; with 8 pooled, any
		// shot still alive after 5.6 s leaves later calls without a free projectile.
		InvokeRepeating("shootMainProjectileP3", 0.01f, mainShootRateP3);
		tweenP3 = HOTween.To(segmentsP3[0], speed, new TweenParms().Prop("position", new PlugVector3Path(pathP3, PathType.Linear).OrientToPath().LockPosition(Axis.Z)).Loops(-1, LoopType.Restart).Ease(EaseType.Linear).SpeedBased());
		HOTween.showPathGizmos = true;
	}
	
	
	void initTweens() {
		// Eye tweens are created paused with AutoKill off, so they survive and can be restarted by
		// each phase and paused by deactivate; the yoyo loop pulses the sprite colour to red and
		// back, faster each phase (0.8, 0.4, 0.2 s per half-cycle).
		tweenEyeP1 = HOTween.To(eyeP1, 0.8f, new TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(Color.red)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
		tweenEyeP2 = HOTween.To(eyeP2, 0.4f, new TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(Color.red)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
		tweenEyeP3 = HOTween.To(eyeP3, 0.2f, new TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(Color.red)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
	}
	
	//**********************************************************************
	// PHASE FUNCTIONS
	//**********************************************************************
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		// The head and every child of transP1 are put on the entry path's first point so the tween
		// starts without a jump; children keep their own Z.
		trans.position = startPathP1[0];
		Utils.showAllChilds(transP1);
		base.gameObject.SetActive(true); // cant move when not active
		foreach (Transform shoot in transP1) {
			shoot.position = new Vector3(startPathP1[0].x, startPathP1[0].y, shoot.position.z);
		}
		startMovingP1();
	}

	public override void activatePhase2() {
		// Unlike phase 1, this neither resets boss health nor calls SetActive, so it depends on
		// the GameObject already being active.
		Utils.showAllChilds(transP2);
		foreach (Transform shoot in transP2) {
			shoot.position = new Vector3(startPathP2[0].x, startPathP2[0].y, shoot.position.z);
		}
		startMovingP2();
	}
	
	public override void activatePhase3() {
		Utils.showAllChilds(transP3);
		foreach (Transform shoot in transP3) {
			shoot.position = new Vector3(startPathP3[0].x, startPathP3[0].y, shoot.position.z);
		}
		startMovingP3();
	}

	public override void deactivate() {
		// Movement tweens stay null until their phase starts, hence the checks; eye tweens are
		// created in Start and are only paused here, so a later phase activation can restart them.
		base.deactivate();
		if (tweenP1 != null) tweenP1.Kill();
		if (tweenP2 != null) tweenP2.Kill();
		if (tweenP3 != null) tweenP3.Kill();
		CancelInvoke("shootSideProjectileP1");
		CancelInvoke("shootCircleExpandProjectileP1");
		CancelInvoke("shootCircleRotateProjectileP2");
		CancelInvoke("shootMainProjectileP3");
		tweenEyeP1.Pause();
		tweenEyeP2.Pause();
		tweenEyeP3.Pause();
	}
	
	public override void resetProjectiles() {
		// Disables every projectile in all four pools, including ones already inactive.
		foreach (Projectile pool in sideProjectilesP1) {
			pool.disable();
		}
		foreach (Projectile pool in circleExpandProjectilesP1) {
			pool.disable();
		}
		foreach (Projectile pool in circleRotateProjectilesP2) {
			pool.disable();
		}
		foreach (Projectile pool in mainProjectilesP3) {
			pool.disable();
		}
	}
}
