/*
 * A stationary mine: activate places and shows it. explode hides its renderer and collider and
 * fires every projectile in explodingProjectiles from wherever each one already is. After three
 * seconds, disable moves those projectiles back to the mine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class ProjectileMine : Projectile
{
	private SphereCollider col;
	private Renderer rend;
	public List<Projectile> explodingProjectiles = new List<Projectile>();

	
	// Use this for initialization
	void Awake()
	{
		trans = this.transform;
		rend = this.renderer;
		col = this.GetComponent<SphereCollider>();
		// Starting inactive means the mine appears only once activate runs.
		gameObject.SetActive(false);
	}
	
	public override void activate (Transform _t)
	{
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		col.enabled = true;
		rend.enabled = true;
		gameObject.SetActive(true);
	}

	private void resetPositionChilds()
	{
		foreach(Projectile p in explodingProjectiles)
		{
			p.trans.position = trans.position;
			// Each child is moved before being disabled, so its next activation in explode starts
			// at the mine's position.
			p.disable();
		}
	}
	
	public void explode()
	{
		col.enabled = false;
		renderer.enabled = false;
		foreach(Projectile p in explodingProjectiles)
		{
			p.activate(p.trans);
		}
		StartCoroutine(waitToBecomeActive());
	}

	IEnumerator waitToBecomeActive()
	{
		yield return new WaitForSeconds(3);
		disable();
	}
		
	public override void disable()
	{
		Utils.hideAllChilds(trans);
		resetPositionChilds();
		if(tweener != null)
			tweener.Kill();
	}
}
