/*
 * Decides which achievements a finished mission earns and submits each through GPG.i. The
 * mission-wide checks always run, and the chapter and challenge checks run only when stats are
 * given. The thresholds overlap, so one strong result can submit several achievements.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so callers reach the most recently awakened instance.
	/// </summary>
	public static Achievements i;

	void Awake () {
		i = this;
	}

	public void unlock(float _accuracy, float _gameTime, float _moneySpent, float _lives, Stats _stats, Level _level, int _upgradeLivesUsed){

		//SureShot for hitting 100% of the asteroids throughout a mission
		if(_accuracy >= 100){
			GPG.i.submitAchievement(ACHIEV.SURESHOT);
		}

		//Too Soon for completing a mission in less than 10seconds 
		if(_gameTime <= 10){
			GPG.i.submitAchievement(ACHIEV.TOOSOON);
		}

		//Money in the Bank for completing a mission and NOT spending any of the money 
		if(_moneySpent <= 0){
			GPG.i.submitAchievement(ACHIEV.MONEYINDABANK);
		}

		//Close Call For completing a mission, even though you have 1 health left
		if(_lives <= 0){
			// Fires when the lives count is zero or below.
			GPG.i.submitAchievement(ACHIEV.CLOSECALL);
		}
		
		//That's Lonely going to Pieces For taking more than 2 and 10s to complete a mission

		if(_gameTime >= 130){
			GPG.i.submitAchievement(ACHIEV.TLDP);
		}

		if(_stats != null){
			// Everything in this block needs chapter progress of 9 or more, and the chapter value
			// picks which defeat achievement is sent.
			if(_stats.currentProgress >= 9){

				if(_stats.chapter == CHAPTER.BLU){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C1);
				}else if(_stats.chapter == CHAPTER.AIR){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C2);
				}else if(_stats.chapter == CHAPTER.JUN){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C3);
				}else if(_stats.chapter == CHAPTER.SPC){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C4);
				}

				if(_stats.totalDeaths == 0){
					// Zero deaths also meets the fewer-than-four rule, so both are sent here, and
					// the else branch covers 1 to 3 deaths.
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_NODEATH);
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_LESS4DEATH);

					if(_stats.accuracy >= 80){
						GPG.i.submitAchievement(ACHIEV.DEFEAT_C_NODEATH_80ACC);
					}

					if(_stats.totalLevelsCompleted <= 10){
						// Ten completed levels or fewer also meets the 13-try limit, so both are
						// sent, while 11 to 13 earns only the latter.
						GPG.i.submitAchievement(ACHIEV.DEFEAT_C_10TRIES_NODEATH);
						GPG.i.submitAchievement(ACHIEV.DEFEAT_C_13TRIES_NODEATH);
					}else if(_stats.totalLevelsCompleted <= 13){
						GPG.i.submitAchievement(ACHIEV.DEFEAT_C_13TRIES_NODEATH);
					}
				}else if(_stats.totalDeaths <= 3){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_LESS4DEATH);
				}

				if(_stats.accuracy >= 90){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_ACC90);
				}



				//Challenge the Commander
				//Upgrades Used: 3 or Less
				if(_stats.maxUpgradesUsed <= 3){
					// These upgrade checks are independent: a maximum of 2 upgrades sends all
					// three, and 5 sends the 6 and 9 ones.
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_MAX3UPGRADE);
				}
				
				//Challenge the Commander
				//Upgrades Used: 6 or Less
				if(_stats.maxUpgradesUsed <= 6){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_MAX6UPGRADE);
				}

				//Challenge the Commander
				//Upgrades Used: 9 or Less
				if(_stats.maxUpgradesUsed <= 9){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_C_MAX9UPGRADE);
				}
				
			}


			//Pilot
			if(_level.isChallenge){
				
				// Challenge levels are checked whether or not chapter progress reached 9.
				GPG.i.submitAchievement(ACHIEV.DEFEAT_B_LEVEL);
				
				//Challenge a Pilot
				//Extra Life Given: 0
				
				if(_upgradeLivesUsed <= 0){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_B_NOXTRALIVES);
				}
				
				//Challenge a Pilot
				//Upgrades Used: 10 or Less
				
				if(_stats.maxUpgradesUsed <= 10){
					GPG.i.submitAchievement(ACHIEV.DEFEAT_B_MAX10UPGRADE);
				}
			}
			
		}
	}
	
}
