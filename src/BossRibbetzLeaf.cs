/*
 * Moves a pooled leaf along path at a set speed while it fires its own small pool of projectiles,
 * at a rate set by the caller, then hides itself at the path's end.
 */
using UnityEngine;


using System.Collections.Generic;

using Holoville.HOTween;

using Holoville.HOTween.Core;

using Holoville.HOTween.Plugins;



public class BossRibbetzLeaf : Projectile {

	public Vector3[] path;

	

	public float fireRate;

	

	public Transform[] spawns;

	public Projectile projectile;

	

	private List<Projectile> projectiles = new List<Projectile>();

	

	void Awake() {

		trans = transform;

		

		// Pooled leaves start hidden until activate shows them.
		Utils.hideAllChilds(trans);

		

		for(int i=0; i<6; i++) {

			projectiles.Add((Projectile)Instantiate(projectile, Vector3.zero, Quaternion.identity));

		}

	}

	

	private void shootProjectile() {

		foreach(Transform t in spawns) {

			foreach(Projectile p in projectiles) {

				if(!p.gameObject.active) {

					p.activate(t);

					break;

				}

			}

		}

	}

	

	public void activate() {

		trans.position = path[0];

		Utils.showAllChilds(trans);

		// SpeedBased makes speed a rate rather than a duration; reaching the end of the path calls
		// disable.
		tweener = HOTween.To(trans, speed, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear)).SpeedBased().OnComplete(disable));

		// fireRate must be set before this call, since InvokeRepeating reads it only once.
		InvokeRepeating("shootProjectile", 0.75f, fireRate);

	}

	

	public override void disable() {

		CancelInvoke("shootProjectile");

		Utils.hideAllChilds(trans);

		

		if(tweener != null) tweener.Kill();

	}

	

	public void reset() {

		// Disables the leaf and every projectile it has fired.
		disable();

		foreach(Projectile p in projectiles) {

			p.disable();

		}

	}

}
