/*
 * Draws a web of segments around the spawn point and hides it after a delay. Awake builds the ring
 * layout once and pools the pieces. The spawn timer lays each ring's segments, then hands off to
 * spawnEnd, which lays spokes from the centre to the outer ring. The index fields carry progress
 * between timer ticks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileWeb : Projectile {
	
	public ProjectileScale sprite;
	public float timeBeforeActive = 3f;
	public int  depth;
	public int  sides;
	public float radius;
	int  indexDepth;
	int  indexSides;
	int  index;
	int  indexEnd;
	Transform spawner;
	
	List<ProjectileScale> projectiles = new List<ProjectileScale>();
	
	public List<List<Vector3>> nodes = new List<List<Vector3>>();
	
	
	private void Awake() {
		trans = transform;
		
		createWeb();
		
		// The pool holds one piece per ring segment plus sides + 1 more; for example, depth 3 and
		// sides 6 need 25.
		for(int i = 0; i < depth*sides+(sides+1); i++){
			projectiles.Add((ProjectileScale)Instantiate(sprite, Vector3.zero, Quaternion.identity));
		}
		
		spawner = new GameObject("web_transform").transform;
		
		Utils.hideAllChilds(trans);
	}
	
	public override void activate (Transform _t){
		trans.position = _t.position;
		trans.rotation = _t.rotation;
		
		indexSides = 0;
		indexDepth = 0;
		index = 0;
		Utils.showAllChilds(trans);
		
		// The interval spreads the ring ticks over roughly speed seconds; for example, speed 1,
		// depth 3 and sides 6 give 1/24 s per tick.
		InvokeRepeating("spawn",0.001f, speed/(depth*(sides+2)));
			
	}
	
	void createWeb (){
		nodes.Clear();
		float stepRad = 360f/sides;
		float radStep = radius/depth;
		
		List<Vector3> verts = new List<Vector3>();
		
		// Each vertex gets a random angle inside its own 360/sides sector, with 20% kept clear at
		// both edges. With 4 sides, the first vertex lies in 18–72 and the next in 108–162.
		Vector3 vert = Utils.GetUnitOncircle(Random.Range(0+stepRad*0.2f,stepRad-stepRad*0.2f), radStep);
		verts.Add(vert);
		
		for(int j = 1; j < sides; j++){
			Vector3 vert2 = Utils.GetUnitOncircle(Random.Range(j*stepRad+stepRad*0.2f, (j+1)*stepRad-stepRad*0.2f), radStep);
			verts.Add(vert2);
		}
		// Repeating the first vertex closes the ring, so each ring holds sides + 1 points and
		// spawn can safely read indexSides + 1.
		verts.Add(vert);
		nodes.Add(new List<Vector3>(verts));
		verts.Clear();
		for(int j = 1; j < depth; j++){
			for(int i = 0; i < nodes[0].Count; i++){
				// Outer rings are ring 0 scaled by 2, 3 and so on up to depth, so their angles
				// stay the same.
				verts.Add(nodes[0][i]*(j+1));
			}
			nodes.Add (new List<Vector3>(verts));
			verts.Clear();
		}
	}
	
	void spawn (){
		if(indexDepth < depth){
			if(indexSides < sides){
				spawner.position = nodes[indexDepth][indexSides]+trans.position;
				
				Vector3 spawnTo = nodes[indexDepth][indexSides+1]+trans.position;
								
				float dirX = spawnTo.x - spawner.position.x;
				float dirY = spawnTo.y - spawner.position.y;
				// Adding 90 degrees turns the spawner so that its local down axis points from this
				// node to the next.
				float angle = Mathf.Atan2(dirY, dirX)*Mathf.Rad2Deg + 90;
				
				spawner.eulerAngles = new Vector3(0,0,angle);
				
				float _distance = (spawner.position - spawnTo).magnitude;
				
				projectiles[index].activate(spawner, _distance);
				
				index++;
				indexSides++;
				
			}else{
				// This tick lays nothing; it only moves on to the next ring.
				indexSides = 0;
				indexDepth++;
			}
		}else{
			InvokeRepeating("spawnEnd",0.01f, 0.07f);
			CancelInvoke ("spawn");
		}
		
	}
	
	void spawnEnd(){
		if(index < projectiles.Count-1){
			spawner.position = trans.position;
			
			Vector3 spawnTo = nodes[nodes.Count-1][indexEnd]+trans.position;
								
			float dirX = spawnTo.x - spawner.position.x;
			float dirY = spawnTo.y - spawner.position.y;
			
			float angle = Mathf.Atan2(dirY, dirX)*Mathf.Rad2Deg + 90;
			
			spawner.eulerAngles = new Vector3(0,0,angle);
			
			float _distance = (spawner.position - spawnTo).magnitude;
			
			projectiles[index].activate(spawner, _distance);
			
			index++;
			indexEnd++;
			
		}else{
			CancelInvoke("spawnEnd");
			StartCoroutine("waitToBecomeActive");
		}
	}
	
	IEnumerator waitToBecomeActive(){
		yield return new WaitForSeconds(timeBeforeActive);
		disable();
	}
	
	
	public override void disable (){
		Utils.hideAllChilds(trans);
		index = 0;
		indexEnd = 0;
		indexSides = 0;
		indexDepth = 0;
		CancelInvoke ("spawn");
		CancelInvoke("spawnEnd");
	}
	
	public void disableProjectiles(){
		disable();
		
		foreach(ProjectileScale p in projectiles){
			p.disable();
		}
	}
}
