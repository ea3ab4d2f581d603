/*
 * A red baby counts each hit and passes it to the boss without being recorded as the last hit baby.
 */
using UnityEngine;
using Holoville.HOTween;

public partial class BossDragonfireBabyRed : BossDragonfireBaby {

	protected override void OnTriggerEnter(Collider _col) {
		if(_col.gameObject.layer == 10) {
			hit();
			BossManager.i.currentBoss.hit(_col);
		}
	}
}
