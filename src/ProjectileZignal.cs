/*
 * Sends two endpoint sprites from the spawn point to random spots on opposite sides, then
 * repeatedly fires pooled connector projectiles between them until a timer ends. Only sprite 0's
 * move triggers startShooting, which starts the firing loop and the duration timer together.
 * disable stops the tweens and coroutines and resets every connector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;


public class ProjectileZignal : Projectile {
	List<ProjectileConnect> projectiles = new List<ProjectileConnect>();
	Vector3[] destination = new Vector3[2];

	Tweener tweener2;
	public int amount;
	public float fireRate;
	public float duration;
	
	public ProjectileConnect connectProjectile;
	public Transform[] sprites;
	
	
	private void Awake() {
		trans = transform;
		
		for(int i = 0; i < amount; i++){
			projectiles.Add((ProjectileConnect)Instantiate(connectProjectile, Vector3.zero, Quaternion.identity));
		}
		Utils.hideAllChilds(trans);
	}
		
	void setDestination (){
		// One x is drawn from 5–230 and the other from 250–475, so the two endpoints always sit at
		// least 20 apart in x. The coin flip decides which sprite goes left.
		float ax = Random.Range(5f, 230f);
		float bx = Random.Range(250f, 475f);
		
		float y = Random.Range(65f, 500f);
		float y2 = Random.Range(65f, 500f);

		if(Random.value < 0.5){
			destination[0] = new Vector3(ax, y,0);
			destination[1] = new Vector3(bx, y2,0);
		}else{
			destination[0] = new Vector3(bx, y,0);
			destination[1] = new Vector3(ax, y2,0);
		}	
	}
	
	public override void activate(Transform _t) {
		sprites[0].position = _t.position;
		sprites[1].position = _t.position;
		
		setDestination();
		
		tweener = HOTween.To (sprites[0], speed,
			new TweenParms()
			.Prop("position", new PlugVector3(destination[0]))
			.SpeedBased()
			.OnComplete(startShooting)
		);
		
		tweener2 = HOTween.To (sprites[1], speed,
			new TweenParms()
			.Prop("position", new PlugVector3(destination[1]))
			.SpeedBased()
		);
		
		Utils.showAllChilds(trans);
		
	}
	
	void startShooting(){
		StartCoroutine("coroutineStartShooting");
		StartCoroutine("deactivate");
	}
	
	IEnumerator coroutineStartShooting(){
		foreach(ProjectileConnect p in projectiles){
			// Each tick uses only the first idle connector; if all connectors are busy, the tick
			// fires nothing.
			if(!p.gameObject.active){
				p.activate(sprites[0],sprites[1]);
				break;
			}
		}
		yield return new WaitForSeconds(fireRate);	
		// Restarting by name lets StopCoroutine with the same name end the loop.
		StartCoroutine("coroutineStartShooting");
	}
	
	IEnumerator deactivate(){
		yield return new WaitForSeconds(duration);	
		disable();
	}
	
	
	public override void disable (){
		if(tweener != null) tweener.Kill();
		if(tweener2 != null) tweener2.Kill();
		
		StopCoroutine("deactivate");
		StopCoroutine("coroutineStartShooting");
		resetProjectiles();
		
		Utils.hideAllChilds(trans);
	}
	
	public void resetProjectiles(){
		foreach(Projectile p in projectiles){
			p.disable();
		}
	}
	
	
}
