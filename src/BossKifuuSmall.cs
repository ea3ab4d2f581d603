/*
 * A projectile that builds a random zigzag curved path forward from its spawn transform, flies it
 * at a speed-based rate and periodically fires from its own pool of six projectiles. Reaching the
 * path end or disable stops firing and disables that pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BossKifuuSmall : Projectile {
	
	public int segments;
	public float maxWidth;
	
	private Vector3[] path;
	
	public float fireRate;
	public Transform[] spawns;
	public Projectile projectile;

	private List<Projectile> projectiles = new List<Projectile>(); 
	
	private void Awake() {
		trans = transform;
		Utils.hideAllChilds(trans);
		
		for(int i=0; i < 6; i++) {
			projectiles.Add( (Projectile) Instantiate(projectile, Vector3.zero, Quaternion.identity) );
		}
	}

	private void shootProjectile() {
		foreach(Transform _spawn in spawns) {
			foreach(Projectile p in projectiles) {
				if(!p.gameObject.active) {
					p.activate(_spawn);
					break;
				}
			}
		}
	}

	private void OnTriggerEnter(Collider _col) {
		// A collider on layer 10 touching this projectile is passed to the current boss as a hit.
		if(_col.gameObject.layer == 10)
			BossManager.i.currentBoss.hit(_col);
	}

	public override void activate(Transform _t) {
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		Utils.showAllChilds(trans);

		// For example, segments 4 with distance 400 gives a step of 100. Points then sit at local
		// y 100, 200, 300 and 400, each with a random x in ±maxWidth.
		path = new Vector3[segments + 1];
		float _distance = distance / segments;
		path[0] = trans.position;
		for(int i=1; i < (segments + 1); i++) {
			path[i] = trans.TransformPoint(Random.Range(-maxWidth, maxWidth), _distance * i, 0);
		}

		// SpeedBased makes `speed` units per second rather than a duration, so longer paths take
		// longer.
		tweener = HOTween.To(trans, speed, new TweenParms()
		                     .Prop("position", new PlugVector3Path(path, PathType.Curved).OrientToPath(true))
		                     .SpeedBased()
		                     .OnComplete(disable)
		);

		// The first volley comes after 0.9 s. Each volley fires one free pooled projectile per
		// spawn transform.
		InvokeRepeating("shootProjectile", .9f, fireRate);
	}
	
	public override void disable() {
		CancelInvoke("shootProjectile");
		Utils.hideAllChilds(trans);
		if(tweener != null)
			tweener.Kill();

		foreach(Projectile p in projectiles)
			p.disable();
	}
}
