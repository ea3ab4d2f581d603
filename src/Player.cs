/*
 * The player's ship follows a dragged finger inside a 480 by 800 field and fires pooled
 * projectiles on a timer while Game is in STATE.PLAY. It also drops pooled coins and power-up
 * pickups. setUpgrades turns the upgrade levels in GameSettings into damage, rocket count, fire
 * interval, lives and money multiplier; Game calls it again after each purchase. Shots, time,
 * money, distance and score stay in public fields for Game.finishGame. Lifting the finger in play
 * calls Game.pause, and losing past the last life starts finishGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : Collider2 {

	public static Player i;

	// ------------------------------------------
	// PUBLIC
	// ------------------------------------------
	
	public Transform trans;
	/// <summary>
	/// Forward spawn points; shoot uses the first rockets of them.
	/// </summary>
	public Transform[] spawn_4;
	public Transform[] spawnSide;
	public Projectile forwardProjectile;
	public Coin coin;
	public PowerupPickup powerup;

	public int shotsFired;
	public int shotsHit;
	public float gameTime;
	public float dps;
	public float moneyMultiplier = 1;
	public float moneyCollected;
	public float pixelsMoved;
	public int score;
	public int lives;
	public bool isDead;

	// ------------------------------------------
	// PRIVATE
	// ------------------------------------------
	
	private Camera cam;
	private tk2dSprite sprite;
	/// <summary>
	/// The ship's touch area, moved with the ship each frame and shifted down by fingerOffsetY.
	/// </summary>
	public Rect fingerRect;
	private float fingerOffsetX;
	private float fingerOffsetY = 108;
	private Vector3 fingerOffset;
	private bool dragging;

	private float damage;
	private int rockets;
	private float fireRate;
	private float fireTimer;
	private float coinValue = 5;
	private float damageDealt;
	private bool sideRockets;
	
	// ------------------------------------------
	
	// POOLING
	protected List<Projectile> forwardProjectiles = new List<Projectile>();
	private List<Coin> coins = new List<Coin>();
	private List<PowerupPickup> powerups = new List<PowerupPickup>();
	
	void Awake() {
		i = this;
	}
	
    protected override void Start()
    {
		base.Start();
		trans = transform;
		// Starts at the bottom centre of the 480-wide field.
		trans.position = new Vector3(240, 200, 0);
		cam = Camera.mainCamera;
		sprite = GetComponent<tk2dSprite>();
		
		// INIT BOUNDS FOR PLAYER
		Bounds bounds = sprite.GetUntrimmedBounds();
		fingerOffsetX = bounds.size.x * 0.5f;
		fingerRect.Set(trans.position.x, trans.position.y, bounds.size.x, bounds.size.y);
		// Set places the rect's corner on the ship; x is then moved half a width left to centre
		// it.
		fingerRect.x = trans.position.x - fingerOffsetX;
		
		// INIT PROJECTILE POOLS
		for(int i=0; i < 60; i++) {
			forwardProjectiles.Add((Projectile) Instantiate(forwardProjectile, Vector3.zero, Quaternion.identity));
		}	
		for(int i=0; i < 40; i++) {
			coins.Add((Coin) Instantiate(coin, Vector3.zero, Quaternion.identity));
		}
		for(int i=0; i < 3; i++) {
			powerups.Add((PowerupPickup) Instantiate(powerup, Vector3.zero, Quaternion.identity));
		}
		setUpgrades();
    }

	// Each upgrade level adds to the firing, the lives and the money multiplier.
	public void setUpgrades() {
		// E.g. DAMAGE 2 gives 2; ATKSPEED 4 gives 0.3 / 2 = 0.15 s between shots; LIFE 1 gives 3
		// lives; COINS 2 gives 1.5.
		damage = 1 + 0.5f * GameSettings.i.getUpgradeIndex(UPGRADE.DAMAGE);
		// Capped at the number of spawn points.
		rockets = Mathf.Min(1 + GameSettings.i.getUpgradeIndex(UPGRADE.ROCKETS), spawn_4.Length);
		fireRate = 0.3f / (1 + 0.25f * GameSettings.i.getUpgradeIndex(UPGRADE.ATKSPEED));
		lives = 2 + GameSettings.i.getUpgradeIndex(UPGRADE.LIFE);
		moneyMultiplier = 1 + 0.25f * GameSettings.i.getUpgradeIndex(UPGRADE.COINS);
	}
	
	private void Update() {
		handleUserInput();
		if (dragging && Input.GetMouseButton(0)) {
			move();
		}
		// Cancelled first so repeated presses restart the volley instead of stacking a second one.
		if (Input.GetKeyDown(KeyCode.Space)) {
			CancelInvoke("shootProjectile_4");
			InvokeRepeating("shootProjectile_4", 0.1f, 0.5f);
		}
		// Time, damage rate and firing advance only in play with the ship alive.
		if (Game.i.state == STATE.PLAY && !isDead) {
			gameTime += Time.deltaTime;
			dps = damageDealt / gameTime;
			fireTimer -= Time.deltaTime;
			if (fireTimer <= 0) {
				fireTimer = fireRate;
				shoot();
			}
		}
	}

	private void handleUserInput() {
		fingerRect.x = trans.position.x - fingerOffsetX;
		fingerRect.y = trans.position.y - fingerOffsetY;

		Debug.DrawLine( new Vector3(fingerRect.xMin, fingerRect.yMin), new Vector3(fingerRect.xMax, fingerRect.yMax));
		if (Input.GetButtonDown("Fire1")) {
			// "default" touch input: the finger must start on the ship; "anywhere": it moves the
			// ship from wherever it touches.
			dragging = fingerContainsPlayerRect() || !GameSettings.i.getTouchInputDefault();
			if (dragging) {
				// Keeps the ship's distance to the finger, so the ship does not jump to the touch
				// point.
				fingerOffset = trans.position - getFingerPos();	
			}
		} else if (Input.GetButtonUp("Fire1") && Game.i.state == STATE.PLAY) {
			dragging = false;
			Game.i.pause();
		}
	}

	public bool fingerContainsPlayerRect() {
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
		// The ship stays inside 0 to 480 by 0 to 800.
		float x = Mathf.Clamp(pos.x, 0, 480);
		float y = Mathf.Clamp(pos.y, 0, 800);
		return new Vector3(x, y, 0);
	}
	
	
	
	private void move() {
		Vector3 pos = clampedFingerPos();
		pixelsMoved += Vector3.Distance(pos, trans.position);
		trans.position = pos;
	}

	private void shoot() {
		for(int lp = 0; lp < rockets; lp++) {
			fire(spawn_4[lp]);
		}
		if (sideRockets) {
			foreach(Transform spawn in spawnSide) {
				fire(spawn);
			}
		}
	}

	private void fire(Transform _spawn) {
		foreach(Projectile proj in forwardProjectiles) {
			// The first free projectile is used; with none free the shot is dropped.
			if (!proj.gameObject.activeInHierarchy) {
				proj.activate(_spawn, damage, true);
				return;
			}
		}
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

	public void dropCoin(int _count, Vector3 _pos) {
		foreach(Coin c in coins) {
			// Stops once _count coins are out; with fewer free coins fewer drop, each up to 40 to
			// the side.
			if (_count <= 0) return;
			if (!c.gameObject.activeSelf) {
				c.activate(_pos + new Vector3(Random.Range(-40f, 40f), 0, 0));
				_count--;
			}
		}
	}

	// A pickup drops only when a power-up was bought for the chapter.
	public void dropPowerup(Vector3 _pos) {
		if (GameSettings.i.getPowerup() == "NONE") return;
		foreach(PowerupPickup p in powerups) {
			if (!p.gameObject.activeSelf) {
				p.activate(_pos);
				return;
			}
		}
	}

	public void addMoney() {
		SoundManager.i.playFX(SOUND.coin);
		// A coin is worth 5 times the multiplier, e.g. 6.25 at 1.25. The display adds it to the
		// saved money, which only finishGame stores.
		moneyCollected += coinValue * moneyMultiplier;
		GUIManager.i.setMoney(GameSettings.i.getMoney() + moneyCollected);
	}

	// Each hit scores the rocket's damage, weighed by the accuracy so far.
	public void setScore() {
		damageDealt += damage;
		float accuracy = shotsFired > 0 ? (float)shotsHit / shotsFired : 1;
		// E.g. damage 2 with 30 of 40 shots hit scores 2 * 100 * 0.75 = 150; before the first shot
		// accuracy counts as 1.
		score += Mathf.RoundToInt(damage * 100 * accuracy);
		GUIManager.i.setScore(score);
	}

	public IEnumerator activatePowerup(POWERUP _powerup, float _duration) {
		switch(_powerup) {
		case POWERUP.SIDEROCKETS:
			SoundManager.i.playFX(SOUND.pu_siderockets);
			sideRockets = true;
			yield return new WaitForSeconds(_duration);
			sideRockets = false;
			break;
		case POWERUP.SLOWTIME:
			SoundManager.i.playFX(SOUND.pu_slowtime);
			// Through Game, so a pause keeps the slow scale to restore.
			Game.i.setPlayTimeScale(0.5f);
			yield return new WaitForSeconds(_duration);
			Game.i.setPlayTimeScale(1);
			break;
		case POWERUP.SONICBURST:
			SoundManager.i.playFX(SOUND.pu_sonicburst_intro);
			yield return new WaitForSeconds(0.5f);
			SoundManager.i.playFX(SOUND.pu_sonicburst);
			// The boss's projectiles are cleared after the half-second intro sound.
			BossManager.i.currentBoss.resetProjectiles();
			break;
		}
		// Runs after every case, once that case's wait is over.
		GUIManager.i.hidePowerupIconIngame();
	}

	protected override void OnTriggerEnter(Collider _col) {
		if (isDead || Game.i.state != STATE.PLAY) return;
		Coin c = _col.GetComponent<Coin>();
		if (c != null) {
			c.moveToPlayer();
		} else if (_col.gameObject.layer != 10 && _col.GetComponent<Projectile>() != null) {
			hit();
		}
	}

	// A boss shot costs a life; with none left the run is lost.
	private void hit() {
		showMainExplosion(trans.position + Vector3.back);
		if (GameSettings.i.getVibrate()) Handheld.Vibrate();
		lives--;
		// With 2 lives the hits bring them to 1, then 0, and the third hit ends the run.
		if (lives < 0) {
			isDead = true;
			SoundManager.i.playFX(SOUND.player_die);
			// Started on Game because the ship is deactivated next, which would stop a coroutine
			// running on it.
			Game.i.StartCoroutine(Game.i.finishGame());
			Utils.hideAllChilds(trans);
			return;
		}
		SoundManager.i.playFX(SOUND.player_hit);
		GUIManager.i.setLives(lives);
	}
}

// A power-up pickup falls like a coin; catching it sets off the chapter's power-up.
public class PowerupPickup : Coin {
	public override void catched() {
		Game.i.catchPowerup();
		deactivate();
	}
}
