/*
 * Keeps a pool of 25 explosion instances. When a layer-10 collider enters this trigger, it plays a
 * free explosion at that collider's position and tells the collider's Projectile that it hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collider2 : MonoBehaviour
{
    public Explosion mainExplosion;
    private List<Explosion> mainExplosions = new List<Explosion>();

    protected virtual void Start () {
		for(int i=0; i < 25; i++) {
			mainExplosions.Add((Explosion) Instantiate(mainExplosion, Vector3.zero, Quaternion.identity));
		}
	}
	
    private void Update () {
	}
	
	protected virtual void OnTriggerEnter(Collider _col) {
		if (_col.gameObject.layer == 10) {
			showMainExplosion(_col.transform.position + Vector3.back);
			_col.GetComponent<Projectile>().disableHIT();
		}
    }
	
	/// <summary>
	/// Uses the first inactive pooled explosion; if all 25 are active, nothing is shown.
	/// </summary>
	public void showMainExplosion(Vector3 _pos) {
		foreach(Explosion expl in mainExplosions) {
			if (!expl._active) {
				expl.activate(_pos);
				break;
			}
		}
	}
}
