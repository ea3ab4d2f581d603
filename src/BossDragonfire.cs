/*
 * Runs a boss that flies a fixed looping path while pooled baby dragons wander the screen. Green
 * babies pass their hits on to the boss and remember which one was hit last, and each later phase
 * disables that baby. Phase two also releases red babies, and phase three flashes and hides the
 * shield and starts firing. Start fills the pools, activatePhase1 starts the entry path, and
 * startMovingPath releases the first babies when that path ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;


public class BossDragonfire : Boss {
	public Vector3[] path;
	public Vector3[] startPath;
	public Projectile mainProjectile;
	public Transform spawnMainProjectile;
	private Tweener tween;

	public BossDragonfireBaby babyGreen;
	public BossDragonfireBabyRed babyRed;
	/// <summary>
	/// Set by a green baby when it is hit; killBaby disables this one at each phase change.
	/// </summary>
	private BossDragonfireBaby lastHitGreenBaby;

	public Transform shield;
	public tk2dSprite[] shieldSprites;
	public Transform spawnBabies;

	private float mainShootRateP3 = 0.7f;
	private float pathSpeed = 10;

	/// <summary>
	/// Pools filled in Start: 10 projectiles, 2 green babies and 9 red babies.
	/// </summary>
	private List<Projectile> mainProjectiles = new List<Projectile>();
	private List<BossDragonfireBaby> babiesGreen = new List<BossDragonfireBaby>();
	private List<BossDragonfireBabyRed> babiesRed = new List<BossDragonfireBabyRed>();
	
	void Start () {
		init();
	
		// pre-instantiate main fire projectiles
		for(int i = 0; i < 10; i++) {
			mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
		}

		// pre-instantiate green babies
		for(int i = 0; i < 2; i++) {
			babiesGreen.Add((BossDragonfireBaby)Instantiate(babyGreen, Vector3.zero, Quaternion.identity));
		}

		// pre-instantiate red babies
		for(int i = 0; i < 9; i++) {
			babiesRed.Add((BossDragonfireBabyRed)Instantiate(babyRed, Vector3.zero, Quaternion.identity));
		}
	}


	private void shootMainProjectile() {
		foreach(Projectile p in mainProjectiles) {
			if(!p.gameObject.active) {
				p.activate(spawnMainProjectile);
				break;
			}
		}
	}


	private void startMovingPath() {
		setCanHitTrue();

		// Linear yoyo loop over path, always facing the fixed point (240, 50, 0) rather than the
		// player.
		tween = HOTween.To(trans, pathSpeed, new TweenParms().Prop("position", new PlugVector3Path(path).LookAt(new Vector3(240, 50, 0)))
		                   .Loops(-1, LoopType.Yoyo)
		                   .Ease(EaseType.Linear));

		foreach(BossDragonfireBaby b in babiesGreen) {
			// Each baby starts within 10 units of spawnBabies; passing this lets green babies
			// report hits back.
			b.startMoving(spawnBabies.position + (Vector3)(Random.insideUnitCircle * 10), this);
		}

		// Only the first two red babies launch here; the rest wait in the pool for spawnRedBaby.
		for(int i = 0; i < 2; i++) {
			babiesRed[i].startMoving(spawnBabies.position + (Vector3)(Random.insideUnitCircle * 10), this);
		}
	}

	public void setLastHitBaby(BossDragonfireBaby _babyToKill) {
		lastHitGreenBaby = _babyToKill;
	}

	private void killBaby() {
		// Null until a green baby has been hit, in which case nothing is disabled.
		if(lastHitGreenBaby) {
			lastHitGreenBaby.disable();
		}
	}

	private void flashShield() {
		foreach(tk2dSprite _shield in shieldSprites) {
			// Each 0.1 s leg repeats six times, flashing red and back three times over 0.6 s. Each
			// sprite's tween then calls removeShield.
			HOTween.To(_shield, 0.1f, new TweenParms().Prop("color", new PlugColor(Color.red))
			           .Loops(6, LoopType.Yoyo)
			           .OnComplete(removeShield));
		}
	}

	private void removeShield() {
		Utils.hideAllChilds(shield);
	}


	public void spawnRedBaby(Vector3 _pos, Quaternion _rot) {
		// Takes the first inactive red baby; when all nine are active the call does nothing.
		foreach(BossDragonfireBaby b in babiesRed) {
			if(!b.gameObject.active) {
				b.transform.rotation = _rot;
				// Adds up to 3 units of jitter on top of any jitter the caller already applied.
				b.startMoving(_pos + (Vector3)(Random.insideUnitCircle * 3), this);
				break;
			}
		}
	}


	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		startMoving();
	}

	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		killBaby();
		spawnRedBaby(spawnBabies.position + (Vector3)(Random.insideUnitCircle * 10), Quaternion.identity);
		spawnRedBaby(spawnBabies.position + (Vector3)(Random.insideUnitCircle * 10), Quaternion.identity);
	}

	public override void activatePhase3 () {
		Debug.Log("************* activatePhase3");
		killBaby();
		flashShield();
		// Phase three fires every 0.7 s until deactivate cancels it.
		InvokeRepeating("shootMainProjectile", 0.01f, mainShootRateP3);
	}

	public override void deactivate() {
		base.deactivate();

		CancelInvoke("shootMainProjectile");
		tween.timeScale = 1;
		tween.Kill();

		foreach(tk2dSprite _shield in shieldSprites) {
			// Shield sprites go back to black so the next fight's flash starts from the same
			// colour.
			_shield.color = Color.black;
		}
	}


	public override void resetProjectiles() {
		foreach(Projectile p in mainProjectiles) {
			p.disable();
		}

		foreach(BossDragonfireBaby b in babiesGreen) {
			b.disable();
		}

		foreach(BossDragonfireBaby b in babiesRed) {
			b.disable();
		}
	}


	public override void startMoving() {
		tween = HOTween.To(trans, startDuration, new TweenParms().Prop("position", new PlugVector3Path(startPath).LookAt(new Vector3(240, 50, 0)))
		                   .Ease(EaseType.EaseOutQuad)
		                   .OnComplete(startMovingPath));
	}
}
