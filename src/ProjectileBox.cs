/*
 * Flies the box to a target point, then fires four ProjectileScale copies from its four corner
 * children, one every timeBetweenSpawns. After the last one it waits the copies' duration and
 * hides itself; disableProjectiles also hides the copies.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileBox : Projectile {
	public ProjectileScale sprite;
	public float length;
	public float timeBetweenSpawns;
	private float timeBeforeActive;
	private int index;
	private float scaleDistance;
	
	private Transform[] spawns = new Transform[4];
	private List<ProjectileScale> projectiles = new List<ProjectileScale>();
	
	private void Awake () {
		trans = transform;

		// Each spawned projectile gets twice the corner offset, e.g. a length of 50 gives 100.
		scaleDistance = length * 2;
		timeBeforeActive = sprite.duration;
		
		spawns[0] = trans.FindChild("projectile1");
		spawns[1] = trans.FindChild("projectile2");
		spawns[2] = trans.FindChild("projectile3");
		spawns[3] = trans.FindChild("projectile4");
		
		// Corners of a square 2 × length wide, centered on the box, going clockwise from top-left.
		spawns[0].localPosition = new Vector3(-length, length, 0);
		spawns[1].localPosition = new Vector3(length, length, 0);
		spawns[2].localPosition = new Vector3(length, -length, 0);
		spawns[3].localPosition = new Vector3(-length, -length, 0);
		
		// One pooled copy per corner; the two counts must match because spawn indexes both lists
		// with the same index.
		for(int i=0; i < spawns.Length; i++) {
			projectiles.Add((ProjectileScale) Instantiate(sprite, Vector3.zero, Quaternion.identity));
		}
		
		Utils.hideAllChilds(trans);
	}
	
	public void activate(Transform _t, Vector3 _position, float _rotationZ) {
		trans.position = _t.position;
		trans.localEulerAngles = new Vector3(0, 0, _rotationZ);
		index = 0;
		Utils.showAllChilds(trans);
		
		// SpeedBased makes speed a rate in units per second, so the flight time grows with the
		// distance.
		tweener = HOTween.To(trans, speed, new TweenParms()
			.Prop("position", new PlugVector3(_position))
			.SpeedBased()
			.OnComplete(startSpawning)
		);
	}
	
	private void startSpawning() {
		InvokeRepeating("spawn", 0.01f, timeBetweenSpawns);
	}
	
	private void spawn() {
		// After four calls, index equals the count, so the fifth call stops the repeat and starts
		// the wait.
		if(index < projectiles.Count) {
			projectiles[index].activate(spawns[index], scaleDistance);
			index++;
		} else {
			CancelInvoke("spawn");
			StartCoroutine("waitToBecomeActive");
		}
	}
	
	private IEnumerator waitToBecomeActive() {
		yield return new WaitForSeconds(timeBeforeActive);
		disable();
	}
	
	public override void disable() {
		Utils.hideAllChilds(trans);
		if(tweener != null) {
			tweener.Kill();
		}
		index = 0;
		CancelInvoke("spawn");
	}
	
	public void disableProjectiles() {
		disable();
		foreach(ProjectileScale proj in projectiles) {
			proj.disable();
		}
	}
}
