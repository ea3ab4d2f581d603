using UnityEngine;
using System.Collections.Generic;

public class AnimatePlayer : MonoBehaviour {

	// ------------------------------------------
	// PUBLIC
	// ------------------------------------------
	
	public Transform trans;
	public Transform[] spawn_4;
	public Projectile forwardProjectile;

	// ------------------------------------------
	// PRIVATE
	// ------------------------------------------
	
	private Camera cam;
	private tk2dSprite sprite;
	public Rect fingerRect;
	private float fingerOffsetX;
	private float fingerOffsetY = 108;
	private Vector3 fingerOffset;
	
	// ------------------------------------------
	
	// POOLING
	protected List<Projectile> forwardProjectiles = new List<Projectile>();
	
	
    private void Start()
    {
		trans = transform;
		trans.position = new Vector3(240, 200, 0);
		cam = Camera.mainCamera;
		sprite = GetComponent<tk2dSprite>();
		
		// INIT BOUNDS FOR PLAYER
		Bounds bounds = sprite.GetUntrimmedBounds();
		fingerOffsetX = bounds.size.x * 0.5f;
		fingerRect.Set(trans.position.x, trans.position.y, bounds.size.x, bounds.size.y);
		fingerRect.x = trans.position.x - fingerOffsetX;
		
		// INIT PROJECTILE POOLS
		for(int i=0; i < 60; i++) {
			forwardProjectiles.Add((Projectile) Instantiate(forwardProjectile, Vector3.zero, Quaternion.identity));
		}	
    }
	
	
	private void Update() {
		handleUserInput();
		move();
		if (Input.GetKeyDown(KeyCode.Space)) {
			InvokeRepeating("shootProjectile_4", 0.1f, 0.5f);
		}
	}

	private void handleUserInput() {
		fingerRect.x = trans.position.x - fingerOffsetX;
		fingerRect.y = trans.position.y - fingerOffsetY;

		Debug.DrawLine( new Vector3(fingerRect.xMin, fingerRect.yMin), new Vector3(fingerRect.xMax, fingerRect.yMax));
		if (Input.GetButtonDown("Fire1")) {
			if (fingerContainsPlayerRect()) {
				fingerOffset = trans.position - getFingerPos();	
			}
		} else if (Input.GetButtonUp("Fire1") && Game.i.state == STATE.PLAY) {
		}
	}

	private bool fingerContainsPlayerRect() {
		if (fingerRect.Contains(getFingerPos())) {
			return true;
		}
		return false;
	}
	
	private Vector3 getFingerPos() {
		return cam.ScreenToWorldPoint(Input.mousePosition);
	}
	
	private Vector3 clampedFingerPos() {
		Vector3 pos = getFingerPos() + fingerOffset;
		float x = Mathf.Clamp(pos.x, 0, 480);
		float y = Mathf.Clamp(pos.y, 0, 800);
		return new Vector3(x, y, 0);
	}
	
	
	
	private void move() {
		trans.position = clampedFingerPos();
	}
	
	private void shootProjectile_4() {
		foreach(Transform spawn in spawn_4) {
			foreach(Projectile proj in forwardProjectiles) {
				if (!proj.gameObject.activeInHierarchy) {
					proj.activate(spawn, 1, false);
					break;
				}
			}
		}
	}
	
}
