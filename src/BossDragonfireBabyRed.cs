/*
 * A red baby passes hits to the boss without being recorded as the last hit baby.
 */
using UnityEngine;
using Holoville.HOTween;

public class BossDragonfireBabyRed : BossDragonfireBaby {

	protected override void OnTriggerEnter(Collider _col) {
		if(_col.gameObject.layer == 10) {
			BossManager.i.currentBoss.hit(_col);
		}
	}
}
