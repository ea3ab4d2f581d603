/*
 * Tracks one boss's health as projectile colliders on layer 10 hit it, and reports the remaining
 * fraction to the health bar. Each damaging hit updates two independent ladders: phase moves P1 to
 * P2 to P3 at 66% and 33% of startHealth, dropping coins and calling the overridable activatePhase
 * hooks. puPhase drops one powerup at each of 75%, 50% and 25%. At zero health it asks BossManager
 * to kill it. deactivate restores both ladders and full health for reuse.
 */
using UnityEngine;
using Holoville.HOTween;

public class Boss : MonoBehaviour {
	public float health;
	public float startHealth;
	public float speed;
	public float startDuration = 0;
	
	/// <summary>
	/// When false, a hit still disables the projectile and shows the explosion, but deals no damage
	/// and plays no hit sound.
	/// </summary>
	public bool canHit;

	public Transform trans;

	public BOSSPHASE phase;
	public POWERUP_PHASE puPhase;

	public void init () {
		trans = transform;
		health = startHealth;
		setCanHitFalse();

		Utils.hideAllChilds(trans);
	}
	
	protected virtual void OnTriggerEnter (Collider _col) {
		if(_col.gameObject.layer == 10){
			hit(_col);
			return;
		}
	}
	
	public void setCanHitTrue () {
		canHit = true;
	}
	
	public void setCanHitFalse () {
		canHit = false;
	}
	
	public void hit (Collider _col) {
		// Assumes every layer-10 collider carries a Projectile component.
		Projectile proj = _col.GetComponent<Projectile>();
		proj.disableHIT();

		Player.i.showMainExplosion(proj.trans.position + Vector3.back);
		
		if(canHit){
			SoundManager.i.playFX(SOUND.projectile_explode);
			
			health -= proj.damage;
			// For example, 50 health of 100 sends 0.5.
			GUIManager.i.setBossHealth(health / startHealth);
			
			// Phase is checked before powerups. When the kill leads to deactivate, health is back
			// at startHealth, so the killing hit drops no powerup.
			checkNewPhase(proj.trans.position);
			checkToDropPowerup(proj.trans.position);

			Player.i.setScore();
		}
	}
	
	public void checkNewPhase (Vector3 _pos) {
		// The else-if chain advances at most one phase per hit. With startHealth 100, a hit taking
		// health from 70 to 20 reaches only P2, and P3 waits for the next hit.
		if (phase == BOSSPHASE.P1 && health > 0 && health < startHealth * .66f){
			SoundManager.i.playFX(SOUND.boss_newphase);
			
			phase = BOSSPHASE.P2;
			
			// For boss level 3, this gives 4 + floor(1.5) = 5 coins, or 4 if the boss is not newly
			// unlocked.
			int _powerupCount = 4 + Mathf.FloorToInt(GameSettings.i.getCurrentBossLevel() / 2f);
			if(!GameSettings.i.isNewlyUnlockedBoss()) _powerupCount -= 1;
			Player.i.dropCoin(_powerupCount, _pos);
			
			GUIManager.i.flashHealthBar();
			activatePhase2();
		}
		else if (phase == BOSSPHASE.P2 && health > 0 && health < startHealth * .33f){
			SoundManager.i.playFX(SOUND.boss_newphase);
			
			phase = BOSSPHASE.P3;
			
			int _powerupCount = 5 + Mathf.FloorToInt(GameSettings.i.getCurrentBossLevel() / 2.4f);
			if(!GameSettings.i.isNewlyUnlockedBoss()) _powerupCount -= 1;
			Player.i.dropCoin(_powerupCount, _pos);
			
			GUIManager.i.flashHealthBar();
			activatePhase3();
		}
		else if (health <= 0) {
			int _powerupCount = 7 + Mathf.FloorToInt(GameSettings.i.getCurrentBossLevel() / 1.5f);
			if(!GameSettings.i.isNewlyUnlockedBoss()) _powerupCount -= 3;
			Player.i.dropCoin(_powerupCount, _pos);
			
			die();
		}
	}
	
	private void checkToDropPowerup (Vector3 _pos) {
		// As with phases, only one threshold is crossed per call.
		if (puPhase == POWERUP_PHASE.P1 && health < startHealth * .75f){
			Player.i.dropPowerup(_pos);
			
			puPhase = POWERUP_PHASE.P2;
		}
		else if (puPhase == POWERUP_PHASE.P2 && health < startHealth * .5f){
			Player.i.dropPowerup(_pos);
			
			puPhase = POWERUP_PHASE.P3;
		}
		else if (puPhase == POWERUP_PHASE.P3 && health < startHealth * .25f){
			Player.i.dropPowerup(_pos);
			
			puPhase = POWERUP_PHASE.P4;
		}
	}
	
	private void die () {
		BossManager.i.killBoss();
	}
	
	public virtual void activatePhase1 () {
	}
	
	public virtual void activatePhase2 () {
	}
	
	public virtual void activatePhase3 () {
	}
	
	public virtual void deactivate () {
		setCanHitFalse();
		resetProjectiles();
		
		// Resets both ladders and health so a later activation starts fresh from P1.
		puPhase = POWERUP_PHASE.P1;
		phase = BOSSPHASE.P1;
		health = startHealth;

		Utils.hideAllChilds(trans);
	}
	
	public virtual void resetProjectiles () {
	}
	
	public virtual void startMoving () {
	}


}
