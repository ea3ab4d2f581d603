/*
 * Moves a pooled baby dragon between random screen points, turning it to face each new target, and
 * forwards hits on it to the current boss.
 */
using UnityEngine;
using Holoville.HOTween;

public class BossDragonfireBaby : MonoBehaviour {
	
	protected Transform trans;
	private Tweener tween;
	private Tweener tween2;
	protected BossDragonfire boss;
	
	void Awake() {
		trans = transform;
		// Pooled instances stay hidden until startMoving shows them.
		Utils.hideAllChilds(trans);
	}

	public void startMoving(Vector3 _start, BossDragonfire _boss) {
		trans.position = _start;
		boss = _boss;
		move();
		Utils.showAllChilds(trans);
	}

	private void move() {
		Vector3 target = new Vector3(Random.Range(12f, 468f), Random.Range(75f, 690f), 0);
		// SpeedBased makes this a speed in units per second, so a 300-unit leg at 100 takes 3 s.
		float duration = Random.Range(70f, 145f);
		// Heading from the current position to the target, turned into a Z angle with 90 added.
		float angle = (Mathf.Atan2(target.y - trans.position.y, target.x - trans.position.x) * Mathf.Rad2Deg) + 90;
		tween = HOTween.To(trans, duration, new TweenParms().Prop("position", new PlugVector3(target))
		                   .Ease(EaseType.Linear)
		                   .SpeedBased()
		                   .OnComplete(move));

		tween2 = HOTween.To(trans, 0.2f, new TweenParms().Prop("rotation", new PlugQuaternion(new Vector3(0, 0, angle)))
		                   .Ease(EaseType.Linear));
	}

	public virtual void disable() {
		Utils.hideAllChilds(trans);
		if(tween != null) tween.Kill();
		if(tween2 != null) tween2.Kill();
	}

	protected virtual void OnTriggerEnter(Collider _col) {
		if(_col.gameObject.layer == 10) {
			// Records itself before forwarding the hit so the boss can disable it at the next
			// phase.
			boss.setLastHitBaby(this);
			BossManager.i.currentBoss.hit(_col);
		}
	}
}
