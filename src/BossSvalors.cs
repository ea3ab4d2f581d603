/*
 * Runs a boss made of two bodies, svalor1 and svalor2, each driven by its own path tween that
 * faces the player. Both bodies enter along their start paths, and the completion of svalor1's
 * tween alone starts the looping movement and the alternating main guns, so each pair of tweens
 * must share a duration. Phases two and three glide both bodies in 2 s from wherever they are to
 * the start of the new phase's paths, then switch to faster looping paths. Phase two also adds a
 * connect projectile, which keeps firing through phase three.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossSvalors : Boss {
	
	
	
	
	float mainShootRateP1 = 1.05f;
	float mainShootRateP2 = 0.95f;
	float mainShootRateP3 = 0.85f;
	
	float connectShootRate = 0.3f;
	
	
	float pathSpeedP1 = 3.5f;
	float pathSpeedP2 = 11f;
	float pathSpeedP3 = 9f;
	
	
	public Vector3[] path1;
	public Vector3[] path2;
	
	public Vector3[] path1_P2;
	public Vector3[] path2_P2;
	
	public Vector3[] path1_P3;
	public Vector3[] path2_P3;
	
	public Vector3[] startPath1;
	public Vector3[] startPath2;
	
	public Projectile mainProjectile;
	public ProjectileConnect connectProjectile;
	
	public Transform svalor1;
	public Transform svalor2;
	
	public Transform spawnMainProjectile1;
	public Transform spawnMainProjectile2;
	public Transform spawnConnectProjectile;
	
	
	
	/// <summary>
	/// Both main guns draw from one shared pool of 30; the connect projectiles have their own pool.
	/// </summary>
	List<Projectile> mainProjectiles = new List<Projectile>();
	List<ProjectileConnect> connectProjectiles = new List<ProjectileConnect>();
	
	private Tweener tween1;
	private Tweener tween2;
	
	
	void Start () {
		
		init();
		initTweens();
		
		for (int i=0; i<30; i++) {
			mainProjectiles.Add(Instantiate(mainProjectile, Vector3.zero, Quaternion.identity) as Projectile);
		}
		
		for (int i=0; i<30; i++) {
			connectProjectiles.Add(Instantiate(connectProjectile, Vector3.zero, Quaternion.identity) as ProjectileConnect);
		}
		
	}
	
	
	
	void shootMainProjectile1() {
		foreach (Projectile _projectile in mainProjectiles) {
			if (!_projectile.gameObject.active) {
				_projectile.activate(spawnMainProjectile1);
				break;
			}
		}
	}
	
	void shootMainProjectile2() {
		foreach (Projectile _projectile in mainProjectiles) {
			if (!_projectile.gameObject.active) {
				_projectile.activate(spawnMainProjectile2);
				break;
			}
		}
	}
	
	void shootConnectProjectile() {
		foreach (ProjectileConnect _projectile in connectProjectiles) {
			if (!_projectile.gameObject.active) {
				// Each connect shot is given spawnConnectProjectile and svalor2's transform, and
				// fires every connectShootRate (0.3 s) from phase two on.
				_projectile.activate(spawnConnectProjectile, svalor2);
				break;
			}
		}
	}
	
	
	
	
	
	void startMovingPath() {
		
		setCanHitTrue();
		
		movePathP1();
		
		InvokeRepeating("shootMainProjectile1", 0.001f, mainShootRateP1);
		// The second gun is offset by half a period, 1.05 / 2 = 0.525 s, so the two guns
		// alternate. Later phases keep this P1-based offset while shortening the period.
		InvokeRepeating("shootMainProjectile2", mainShootRateP1 / 2f, mainShootRateP1);
		
		// Sets HOTween's global flag for drawing path gizmos.
		HOTween.showPathGizmos = true;
		
	}
	
	/// <summary>
	/// Starts endless yoyo loops for both bodies with opposite easings, ease-out for svalor1 and
	/// ease-in for svalor2, so the two bodies move out of step.
	/// </summary>
	private void movePathP1() {
		
		tween1 = HOTween.To(svalor1, pathSpeedP1, new TweenParms()
			.Prop("position", new PlugVector3Path(path1, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.EaseOutQuad)
			);
		
		
		tween2 = HOTween.To(svalor2, pathSpeedP1, new TweenParms()
			.Prop("position", new PlugVector3Path(path2, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.EaseInQuad)
			);
	}
	
	
	/// <summary>
	/// Kills the stored tweens before replacing them so that no earlier tween keeps moving a body;
	/// movePathP3 does the same.
	/// </summary>
	private void movePathP2() {
		
		tween1.Kill();
		tween2.Kill();
		
		tween1 = HOTween.To(svalor1, pathSpeedP2, new TweenParms()
			.Prop("position", new PlugVector3Path(path1_P2, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.Linear)
			);
		
		
		tween2 = HOTween.To(svalor2, pathSpeedP2, new TweenParms()
			.Prop("position", new PlugVector3Path(path2_P2, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.Linear)
			);
	}
	
	
	private void movePathP3() {
		
		tween1.Kill();
		tween2.Kill();
		
		tween1 = HOTween.To(svalor1, pathSpeedP3, new TweenParms()
			.Prop("position", new PlugVector3Path(path1_P3, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.Linear)
			);
		
		
		tween2 = HOTween.To(svalor2, pathSpeedP3, new TweenParms()
			.Prop("position", new PlugVector3Path(path2_P3, PathType.Linear).LookAt(Player.i.trans))
			.Loops(-1, LoopType.YoyoInverse)
			.Ease(EaseType.Linear)
			);
	}
	
	
	private void initTweens() {
		
	}
	
	
	
	
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		svalor1.transform.position = startPath1[0];
		svalor2.transform.position = startPath2[0];
		
		Utils.showAllChilds(trans);
		
		startMoving();
	}
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		InvokeRepeating("shootMainProjectile1", 0.001f, mainShootRateP2);
		InvokeRepeating("shootMainProjectile2", mainShootRateP1 / 2f, mainShootRateP2);
		
		// Builds a two-point bridge from each body's current position to the first point of its
		// phase-two path, so the loop starts without a jump.
		Vector3[] _path1 = new Vector3[2];
		_path1[0] = svalor1.position;
		_path1[1] = path1_P2[0];
		
		Vector3[] _path2 = new Vector3[2];
		_path2[0] = svalor2.position;
		_path2[1] = path2_P2[0];
		
		tween1.Kill();
		tween2.Kill();
		
		// Only tween1 carries OnComplete. movePathP2 then replaces both tweens, which relies on
		// tween2 having the same 2 s duration.
		tween1 = HOTween.To(svalor1, 2f, new TweenParms()
			.Prop("position", new PlugVector3Path(_path1, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.Linear)
			.OnComplete(movePathP2)
			);
		
		
		tween2 = HOTween.To(svalor2, 2f, new TweenParms()
			.Prop("position", new PlugVector3Path(_path2, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.Linear)
			);
		
		// Connect shots begin here, and activatePhase3 leaves them running.
		InvokeRepeating("shootConnectProjectile", 0.001f, connectShootRate);
		
	}
	
	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		InvokeRepeating("shootMainProjectile1", 0.001f, mainShootRateP3);
		InvokeRepeating("shootMainProjectile2", mainShootRateP1 / 2f, mainShootRateP3);
		
		// Uses the same bridging as phase two, ending at the first points of the phase-three
		// paths.
		Vector3[] _path1 = new Vector3[2];
		_path1[0] = svalor1.position;
		_path1[1] = path1_P3[0];
		
		Vector3[] _path2 = new Vector3[2];
		_path2[0] = svalor2.position;
		_path2[1] = path2_P3[0];
		
		tween1.Kill();
		tween2.Kill();
		
		tween1 = HOTween.To(svalor1, 2f, new TweenParms()
			.Prop("position", new PlugVector3Path(_path1, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.Linear)
			.OnComplete(movePathP3)
			);
		
		
		tween2 = HOTween.To(svalor2, 2f, new TweenParms()
			.Prop("position", new PlugVector3Path(_path2, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.Linear)
			);
	}
	
	public override void deactivate() {
		base.deactivate();
		
		CancelInvoke("shootConnectProjectile");
		CancelInvoke("shootMainProjectile1");
		CancelInvoke("shootMainProjectile2");
		
		tween1.timeScale = 1.0f;
		tween1.Kill();
		
		tween2.timeScale = 1.0f;
		tween2.Kill();
	}
	
	public override void resetProjectiles() {
		
		foreach (Projectile _projectile in mainProjectiles)
			_projectile.disable();
		
		foreach (Projectile _projectile in connectProjectiles)
			_projectile.disable();
	}
	

	
	/// <summary>
	/// Moves each body along its start path over startDuration from the first points that
	/// activatePhase1 set. Only svalor1's completion triggers startMovingPath.
	/// </summary>
	public override void startMoving() {
		
		tween1 = HOTween.To(svalor1.transform, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath1, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath)
			);
		
		
		tween2 = HOTween.To(svalor2.transform, startDuration, new TweenParms()
			.Prop("position", new PlugVector3Path(startPath2, PathType.Linear).LookAt(Player.i.trans))
			.Ease(EaseType.EaseOutQuad)
			);
	}
	
}
