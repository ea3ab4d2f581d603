// The host's stand-in for a boss whose script is not in this part of the program (BLU_GHOSTIN,
// BLU_STEVIL, ... nine BOSS values): the least that BossManager and Boss call. It shows itself where
// every boss starts, can be hit through its phases, and hides; it has no attacks.
using UnityEngine;

public class BossPlaceholder : Boss {
	public Vector3 startPosition;

	void Start () {
		init();
	}

	public override void activatePhase1 () {
		GUIManager.i.setBossHealthMax();
		trans.position = startPosition;

		Utils.showAllChilds(trans);
		setCanHitTrue();
	}
}
