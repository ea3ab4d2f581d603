/*
 * Keeps the player's best boss scores and earned achievement IDs in memory while signed in to
 * Google Play Game Services, then sends them all at once through the Prime31 plugin and reports
 * the outcome to the GUI. Game code records entries through the submit methods; sumbitAll sends
 * every pending entry, sets a counter of expected replies and shows a loading screen. Each plugin
 * reply comes back through an event handler into handleEvent, which removes confirmed entries and
 * lowers the counter. When the counter reaches zero, the GUI shows success if nothing is left
 * pending, otherwise failure, and the leftover entries can be sent again with reSubmit. The
 * component reaches itself through the static i set in Awake, so Awake must run before any other
 * code calls GPG.i.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class GPG : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake; every static access such as GPG.i.submitScore relies on
	/// Awake having run first.
	/// </summary>
	public static GPG i;
	public string text;
	/// <summary>
	/// Number of plugin replies still awaited from the last sumbitAll; handleEvent lowers it and
	/// picks the GUI result once it is zero or below.
	/// </summary>
	int requests = 0;

	/// <summary>
	/// This leaderboard gets the boss level plus one, not a score, so its pending value is a level
	/// count.
	/// </summary>
	string overallLeaderboardID = "LEADERBOARD_ID_OVERALL";
	/// <summary>
	/// Achievement IDs earned but not yet confirmed by the service; duplicates are kept out by the
	/// Contains checks before Add.
	/// </summary>
	public List<string> savedAchievements = new List<string>();
	/// <summary>
	/// Maps a leaderboard ID to the best pending value for it; an entry is removed only when a
	/// success reply for that ID arrives.
	/// </summary>
	public Dictionary<string, int> savedScores = new Dictionary<string, int>();
	
	/// <summary>
	/// Listeners are attached before init so that replies raised once the plugin starts, such as
	/// authentication results, already reach this object; DontDestroyOnLoad keeps the singleton and
	/// its pending data across scene loads.
	/// </summary>
	void Awake () {
		GPG.i = this;
		DontDestroyOnLoad(this);

		enableEventListeners();

		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
		PlayGameServices.setAchievementToastSettings(GPGToastPlacement.Top, 50);
	}

	public void setDebug (string _string) {
		text = _string;
	}

	#region LOGIN/LOGOUT
	public void authenticate() {
		PlayGameServices.authenticate();
	}

	public bool isSignedIn () {
		return PlayGameServices.isSignedIn();
	}

	public void signOut()
	{
		PlayGameServices.signOut();
	}
	#endregion

	#region SUMBITTING DATA
	/// <summary>
	/// Sends every pending score and achievement in one batch, setting requests to the batch size
	/// first because each call is expected to produce exactly one success or failure reply.
	/// Example: two pending scores and one achievement give requests = 3, and the third reply
	/// brings it to zero. If the player is signed out or nothing is pending, no call is made and
	/// the GPG GUI is hidden instead.
	/// </summary>
	public void sumbitAll() {
		if (isSignedIn() && savedScores.Count + savedAchievements.Count > 0) {
			requests = savedScores.Count + savedAchievements.Count;
			foreach (var pair in savedScores) {
				PlayGameServices.submitScore(pair.Key, pair.Value);
			}
			foreach (var item in savedAchievements) {
				PlayGameServices.unlockAchievement(item, true);
			}
			// The loading screen stays up until handleEvent counts down to zero and swaps it for
			// the success or failure screen.
			GUIManager.i.gpgShowLoading();
		} else {
			GUIManager.i.gpgHideAll();
		}
	}

	/// <summary>
	/// Records a score only while signed in, keeping the larger of the pending and the new value
	/// for the boss's leaderboard. Example: pending 120 and new 90 leaves 120; new 150 replaces it.
	/// Nothing is sent here; sumbitAll does the sending.
	/// </summary>
	public void submitScore (BOSS _boss, int _score, int _bossLevel) {
		if (isSignedIn()) {
			// Bosses without a case in getLeaderboardID give string.Empty, which the check below
			// skips.
			string leaderboardID = getLeaderboardID (_boss);
			if (leaderboardID != string.Empty && (!savedScores.ContainsKey(leaderboardID) || savedScores[leaderboardID] < _score)) {
				savedScores[leaderboardID] = _score;
			}
			// The overall board stores _bossLevel + 1 and only for levels under 300. Example:
			// _bossLevel 4 stores 5 unless 5 or more is already pending; _bossLevel 300 is
			// ignored.
			if (overallLeaderboardID != string.Empty && (!savedScores.ContainsKey(overallLeaderboardID) || savedScores[overallLeaderboardID] < _bossLevel + 1) && _bossLevel < 300) {
				savedScores[overallLeaderboardID] = _bossLevel + 1;
			}
		}
	}

	/// <summary>
	/// Queues a general achievement while signed in; an ID already pending is not added twice, and
	/// an enum value without a mapping is dropped.
	/// </summary>
	public void submitAchievement (ACHIEV _achiev) {
		if (isSignedIn()) {
			string achievementID = getAchievementID (_achiev);
			if (achievementID != string.Empty && !savedAchievements.Contains(achievementID)) {
				savedAchievements.Add(achievementID);
			}
		}
	}

	/// <summary>
	/// Uses the level's boss type to pick that boss's defeat achievement, with the same sign-in,
	/// empty-ID and duplicate rules as submitAchievement.
	/// </summary>
	public void submitAchievementDefeatedBoss (Level _level) {
		if (isSignedIn()) {
			string achievementID = getAchievementDefeatBossID (_level.type);
			if (achievementID != string.Empty && !savedAchievements.Contains(achievementID)) {
				savedAchievements.Add(achievementID);
			}
		}
	}

	/// <summary>
	/// Discards all pending entries and the reply counter, so any replies that arrive later find
	/// nothing to remove.
	/// </summary>
	public void clearLocalData () {
		requests = 0;
		savedScores.Clear();
		savedAchievements.Clear();
	}

	/// <summary>
	/// Sends whatever is still pending, which after a failed batch is exactly the entries whose
	/// replies were failures or never matched.
	/// </summary>
	public void reSubmit () {
		sumbitAll();
	}

	/// <summary>
	/// _TYPE 1 means a leaderboard reply and 2 an achievement reply, and _id is the matching key. A
	/// success lowers the counter only if the ID was still pending, so a reply for an unknown or
	/// already removed ID is not counted. A failure lowers the counter without removing anything,
	/// leaving the entry for a later reSubmit.
	/// </summary>
	void handleEvent (bool _succes, int _TYPE, string _id) {
		if (_succes == true) {
			if (_TYPE == 1) {
				if (savedScores.Remove(_id)) {
					requests--;
				}
			}
			if (_TYPE == 2) {
				if (savedAchievements.Remove(_id)) {
					requests--;
				}
			}
		} else {
			requests--;
		}

		// The result is chosen once all expected replies are in. Example: requests 3, one
		// achievement fails and two scores succeed, so the counter reaches 0 with one achievement
		// left and the failure screen is shown.
		if (requests <= 0) {
			if (savedAchievements.Count > 0 || savedScores.Count > 0) {
				GUIManager.i.gpgShowFailed();
			} else {
				GUIManager.i.gpgShowSucces();
			}
		}
	}
	#endregion

	#region LEADERBOARDS
	/// <summary>
	/// Asks the plugin for the all-time scores of the level's board; the result arrives through
	/// loadScoresSucceededEvent, which only logs it. An unmapped boss passes string.Empty to the
	/// plugin.
	/// </summary>
	public void loadScores (Level _level) {
		PlayGameServices.loadScoresForLeaderboard(getLeaderboardID(_level.type), GPGLeaderboardTimeScope.AllTime, false, false);
	}

	/// <summary>
	/// Opens the overall board directly, with no sign-in check.
	/// </summary>
	public void showOverallLeaderboard () {
		PlayGameServices.showLeaderboard(overallLeaderboardID, GPGLeaderboardTimeScope.AllTime);
	}

	/// <summary>
	/// Opens the level's board only when signed in and when the boss maps to a leaderboard ID.
	/// </summary>
	public void showLeaderboard (Level _level) {
		if (i.isSignedIn()) {
			string leaderboardID = getLeaderboardID (_level.type);
			if (leaderboardID != string.Empty) {
				PlayGameServices.showLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime);
			}
		}
	}
	#endregion

	#region ACHIEVEMENTS
	public void showAchievements () {
		PlayGameServices.showAchievements();
	}
	#endregion

	#region IDs
	/// <summary>
	/// Maps a boss to its leaderboard ID; any value without a case returns string.Empty, which
	/// callers treat as having no leaderboard.
	/// </summary>
	string getLeaderboardID (BOSS _boss) {
		string ID = string.Empty;

		switch (_boss)
		{
		case BOSS.BLU_MOORISH: ID = "LEADERBOARD_ID_BLU_MOORISH"; break;
		case BOSS.BLU_DEADBONEZ: ID = "LEADERBOARD_ID_BLU_DEADBONEZ"; break;
		case BOSS.BLU_GAMBALAZER: ID = "LEADERBOARD_ID_BLU_GAMBALAZER"; break;
		case BOSS.BLU_SQUIZZO: ID = "LEADERBOARD_ID_BLU_SQUIZZO"; break;
		case BOSS.BLU_GHOSTIN: ID = "LEADERBOARD_ID_BLU_GHOSTIN"; break;
		case BOSS.BLU_STEVIL: ID = "LEADERBOARD_ID_BLU_STEVIL"; break;
		case BOSS.BLU_UJELLI: ID = "LEADERBOARD_ID_BLU_UJELLI"; break;
		case BOSS.BLU_NINJASHELL: ID = "LEADERBOARD_ID_BLU_NINJASHELL"; break;
		case BOSS.BLU_BLO_BROS: ID = "LEADERBOARD_ID_BLU_BLO_BROS"; break;
		case BOSS.BLU_CRABBLES: ID = "LEADERBOARD_ID_BLU_CRABBLES"; break;
		case BOSS.BLU_TRIBONEZ: ID = "LEADERBOARD_ID_BLU_TRIBONEZ"; break;
		case BOSS.BLU_THE_HALLOWED: ID = "LEADERBOARD_ID_BLU_THE_HALLOWED"; break;

		case BOSS.AIR_BEEZEE: ID = "LEADERBOARD_ID_AIR_BEEZEE"; break;
		case BOSS.AIR_PREYLINE: ID = "LEADERBOARD_ID_AIR_PREYLINE"; break;
		case BOSS.AIR_THE_CLOUD: ID = "LEADERBOARD_ID_AIR_THE_CLOUD"; break;
		case BOSS.AIR_DRAGONFLIRE: ID = "LEADERBOARD_ID_AIR_DRAGONFLIRE"; break;
		case BOSS.AIR_BRUCE: ID = "LEADERBOARD_ID_AIR_BRUCE"; break;
		case BOSS.AIR_CHOCOBOSS: ID = "LEADERBOARD_ID_AIR_CHOCOBOSS"; break;
		case BOSS.AIR_LOOPAER: ID = "LEADERBOARD_ID_AIR_LOOPAER"; break;
		case BOSS.AIR_ORLY: ID = "LEADERBOARD_ID_AIR_ORLY"; break;
		case BOSS.AIR_SVALORS: ID = "LEADERBOARD_ID_AIR_SVALORS"; break;
		case BOSS.AIR_DRACARIS: ID = "LEADERBOARD_ID_AIR_DRACARIS"; break;
		case BOSS.AIR_THE_STORM: ID = "LEADERBOARD_ID_AIR_THE_STORM"; break;
		case BOSS.AIR_PREYBOX: ID = "LEADERBOARD_ID_AIR_PREYBOX"; break;
			
		case BOSS.JUN_PACU: ID = "LEADERBOARD_ID_JUN_PACU"; break;
		case BOSS.JUN_SPITTER: ID = "LEADERBOARD_ID_JUN_SPITTER"; break;
		case BOSS.JUN_ARANA: ID = "LEADERBOARD_ID_JUN_ARANA"; break;
		case BOSS.JUN_TERRORDAX: ID = "LEADERBOARD_ID_JUN_TERRORDAX"; break;
		case BOSS.JUN_RIBBETZ: ID = "LEADERBOARD_ID_JUN_RIBBETZ"; break;
		case BOSS.JUN_KHAA: ID = "LEADERBOARD_ID_JUN_KHAA"; break;
		case BOSS.JUN_JHONNY: ID = "LEADERBOARD_ID_JUN_JHONNY"; break;
		case BOSS.JUN_GORDON: ID = "LEADERBOARD_ID_JUN_GORDON"; break;
		case BOSS.JUN_RAPHAEL: ID = "LEADERBOARD_ID_JUN_RAPHAEL"; break;
		case BOSS.JUN_KIFUU: ID = "LEADERBOARD_ID_JUN_KIFUU"; break;
		case BOSS.JUN_INSECTO: ID = "LEADERBOARD_ID_JUN_INSECTO"; break;
			
		case BOSS.SPC_MIMAS: ID = "LEADERBOARD_ID_SPC_MIMAS"; break;
		case BOSS.SPC_ZIGNAL: ID = "LEADERBOARD_ID_SPC_ZIGNAL"; break;
		case BOSS.SPC_LUNAFLUX: ID = "LEADERBOARD_ID_SPC_LUNAFLUX"; break;
		case BOSS.SPC_UFOO: ID = "LEADERBOARD_ID_SPC_UFOO"; break;
		case BOSS.SPC_PARADYSE: ID = "LEADERBOARD_ID_SPC_PARADYSE"; break;
		case BOSS.SPC_ZODIAX: ID = "LEADERBOARD_ID_SPC_ZODIAX"; break;
		case BOSS.SPC_HELIOZAPPER: ID = "LEADERBOARD_ID_SPC_HELIOZAPPER"; break;
		case BOSS.SPC_DETOO: ID = "LEADERBOARD_ID_SPC_DETOO"; break;
		case BOSS.SPC_HYPERIN: ID = "LEADERBOARD_ID_SPC_HYPERIN"; break;
		case BOSS.SPC_FENIKS: ID = "LEADERBOARD_ID_SPC_FENIKS"; break;
		case BOSS.SPC_OOFU: ID = "LEADERBOARD_ID_SPC_OOFU"; break;
		case BOSS.SPC_SPARC: ID = "LEADERBOARD_ID_SPC_SPARC"; break;
		}
		return ID;
	}

	/// <summary>
	/// Maps a boss to its defeat-achievement ID, returning string.Empty for any value without a
	/// case.
	/// </summary>
	string getAchievementDefeatBossID (BOSS _boss) {
		string ID = string.Empty;
		
		switch (_boss)
		{
		case BOSS.BLU_MOORISH: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_MOORISH"; break;
		case BOSS.BLU_DEADBONEZ: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_DEADBONEZ"; break;
		case BOSS.BLU_GAMBALAZER: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_GAMBALAZER"; break;
		case BOSS.BLU_SQUIZZO: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_SQUIZZO"; break;
		case BOSS.BLU_GHOSTIN: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_GHOSTIN"; break;
		case BOSS.BLU_STEVIL: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_STEVIL"; break;
		case BOSS.BLU_UJELLI: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_UJELLI"; break;
		case BOSS.BLU_NINJASHELL: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_NINJASHELL"; break;
		case BOSS.BLU_BLO_BROS: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_BLO_BROS"; break;
		case BOSS.BLU_CRABBLES: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_CRABBLES"; break;
		case BOSS.BLU_TRIBONEZ: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_TRIBONEZ"; break;
		case BOSS.BLU_THE_HALLOWED: ID = "ACHIEVEMENT_ID_DEFEAT_BLU_THE_HALLOWED"; break;
			
		case BOSS.AIR_BEEZEE: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_BEEZEE"; break;
		case BOSS.AIR_PREYLINE: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_PREYLINE"; break;
		case BOSS.AIR_THE_CLOUD: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_THE_CLOUD"; break;
		case BOSS.AIR_DRAGONFLIRE: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_DRAGONFLIRE"; break;
		case BOSS.AIR_BRUCE: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_BRUCE"; break;
		case BOSS.AIR_CHOCOBOSS: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_CHOCOBOSS"; break;
		case BOSS.AIR_LOOPAER: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_LOOPAER"; break;
		case BOSS.AIR_ORLY: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_ORLY"; break;
		case BOSS.AIR_SVALORS: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_SVALORS"; break;
		case BOSS.AIR_DRACARIS: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_DRACARIS"; break;
		case BOSS.AIR_THE_STORM: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_THE_STORM"; break;
		case BOSS.AIR_PREYBOX: ID = "ACHIEVEMENT_ID_DEFEAT_AIR_PREYBOX"; break;
			
		case BOSS.JUN_PACU: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_PACU"; break;
		case BOSS.JUN_SPITTER: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_SPITTER"; break;
		case BOSS.JUN_ARANA: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_ARANA"; break;
		case BOSS.JUN_TERRORDAX: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_TERRORDAX"; break;
		case BOSS.JUN_RIBBETZ: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_RIBBETZ"; break;
		case BOSS.JUN_KHAA: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_KHAA"; break;
		case BOSS.JUN_JHONNY: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_JHONNY"; break;
		case BOSS.JUN_GORDON: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_GORDON"; break;
		case BOSS.JUN_RAPHAEL: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_RAPHAEL"; break;
		case BOSS.JUN_KIFUU: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_KIFUU"; break;
		case BOSS.JUN_INSECTO: ID = "ACHIEVEMENT_ID_DEFEAT_JUN_INSECTO"; break;
			
		case BOSS.SPC_MIMAS: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_MIMAS"; break;
		case BOSS.SPC_ZIGNAL: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_ZIGNAL"; break;
		case BOSS.SPC_LUNAFLUX: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_LUNAFLUX"; break;
		case BOSS.SPC_UFOO: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_UFOO"; break;
		case BOSS.SPC_PARADYSE: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_PARADYSE"; break;
		case BOSS.SPC_ZODIAX: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_ZODIAX"; break;
		case BOSS.SPC_HELIOZAPPER: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_HELIOZAPPER"; break;
		case BOSS.SPC_DETOO: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_DETOO"; break;
		case BOSS.SPC_HYPERIN: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_HYPERIN"; break;
		case BOSS.SPC_FENIKS: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_FENIKS"; break;
		case BOSS.SPC_OOFU: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_OOFU"; break;
		case BOSS.SPC_SPARC: ID = "ACHIEVEMENT_ID_DEFEAT_SPC_SPARC"; break;
		}

		return ID;
	}

	/// <summary>
	/// Maps a general achievement to its ID, returning string.Empty for any value without a case.
	/// </summary>
	string getAchievementID (ACHIEV _achiev) {
		string ID = string.Empty;
	
		switch (_achiev)
		{
		case ACHIEV.SURESHOT: ID = "ACHIEVEMENT_ID_SURESHOT"; break;
		case ACHIEV.TOOSOON: ID = "ACHIEVEMENT_ID_TOOSOON"; break;
		case ACHIEV.MONEYINDABANK: ID = "ACHIEVEMENT_ID_MONEYINDABANK"; break;
		case ACHIEV.CLOSECALL: ID = "ACHIEVEMENT_ID_CLOSECALL"; break;
		case ACHIEV.TLDP: ID = "ACHIEVEMENT_ID_TLDP"; break;

		case ACHIEV.DEFEAT_C1: ID = "ACHIEVEMENT_ID_DEFEAT_C1"; break;
		case ACHIEV.DEFEAT_C2: ID = "ACHIEVEMENT_ID_DEFEAT_C2"; break;
		case ACHIEV.DEFEAT_C3: ID = "ACHIEVEMENT_ID_DEFEAT_C3"; break;
		case ACHIEV.DEFEAT_C4: ID = "ACHIEVEMENT_ID_DEFEAT_C4"; break;

		case ACHIEV.DEFEAT_C_10TRIES_NODEATH: ID = "ACHIEVEMENT_ID_DEFEAT_C_10TRIES_NODEATH"; break;
		case ACHIEV.DEFEAT_C_13TRIES_NODEATH: ID = "ACHIEVEMENT_ID_DEFEAT_C_13TRIES_NODEATH"; break;
		case ACHIEV.DEFEAT_C_ACC90: ID = "ACHIEVEMENT_ID_DEFEAT_C_ACC90"; break;
		case ACHIEV.DEFEAT_C_LESS4DEATH: ID = "ACHIEVEMENT_ID_DEFEAT_C_LESS4DEATH"; break;
		case ACHIEV.DEFEAT_C_NODEATH: ID = "ACHIEVEMENT_ID_DEFEAT_C_NODEATH"; break;
		case ACHIEV.DEFEAT_C_NODEATH_80ACC: ID = "ACHIEVEMENT_ID_DEFEAT_C_NODEATH_80ACC"; break;
		case ACHIEV.DEFEAT_C_MAX3UPGRADE: ID = "ACHIEVEMENT_ID_DEFEAT_C_MAX3UPGRADE"; break;
		case ACHIEV.DEFEAT_C_MAX6UPGRADE: ID = "ACHIEVEMENT_ID_DEFEAT_C_MAX6UPGRADE"; break;
		case ACHIEV.DEFEAT_C_MAX9UPGRADE: ID = "ACHIEVEMENT_ID_DEFEAT_C_MAX9UPGRADE"; break;

		case ACHIEV.DEFEAT_B_LEVEL: ID = "ACHIEVEMENT_ID_DEFEAT_B_LEVEL"; break;
		case ACHIEV.DEFEAT_B_MAX10UPGRADE: ID = "ACHIEVEMENT_ID_DEFEAT_B_MAX10UPGRADE"; break;
		case ACHIEV.DEFEAT_B_NOXTRALIVES: ID = "ACHIEVEMENT_ID_DEFEAT_B_NOXTRALIVES"; break;
		}

		return ID;
	}
	#endregion

	#region EVENTS
	/// <summary>
	/// Attaches one handler to each plugin event; this list must match the one in OnDisable so each
	/// handler added here is removed there.
	/// </summary>
	void enableEventListeners()
	{
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		GPGManager.userSignedOutEvent += userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
	}

	/// <summary>
	/// Detaches every handler added in enableEventListeners. Handlers are attached only in Awake,
	/// so if the component is enabled again they stay detached and plugin replies no longer reach
	/// this object.
	/// </summary>
	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}
	
	
	/// <summary>
	/// On sign-in the menu hides its login prompt and shows the result text.
	/// </summary>
	void authenticationSucceededEvent( string param )
	{
		Menu2.i.hideGPGLogin();
		Menu2.i.setGPGDebugText("authenticationSucceededEvent: " + param);
	}
	
	
	/// <summary>
	/// On a failed sign-in the menu shows its login prompt again along with the error text.
	/// </summary>
	void authenticationFailedEvent( string error )
	{
		Debug.Log("authenticationFailedEvent: " + error);
		Menu2.i.showGPGLogin();
		Menu2.i.setGPGDebugText("authenticationFailedEvent: " + error);
	}
	
	
	void licenseCheckFailedEvent()
	{
		Debug.Log("licenseCheckFailedEvent");
		Menu2.i.setGPGDebugText("licenseCheckFailedEvent");
	}
	
	
	/// <summary>
	/// After sign-out the menu ends its sign-out loading state and offers login again.
	/// </summary>
	void userSignedOutEvent()
	{
		Debug.Log("userSignedOutEvent");
		Menu2.i.setGPGDebugText("userSignedOutEvent");
		Menu2.i.hideGPGSignoutLoading();
		Menu2.i.showGPGLogin();
	}
	
	
	void reloadDataForKeyFailedEvent( string error )
	{
		Debug.Log("reloadDataForKeyFailedEvent: " + error);
		Menu2.i.setGPGDebugText("reloadDataForKeyFailedEvent: " + error);
	}
	
	
	void reloadDataForKeySucceededEvent( string param )
	{
		Menu2.i.setGPGDebugText("reloadDataForKeySucceededEvent: " + param);
	}
	
	
	/// <summary>
	/// The failure counts toward the batch but leaves the ID in savedAchievements for a later
	/// retry.
	/// </summary>
	void unlockAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);

		handleEvent (false, 2, achievementId);
	}
	
	
	/// <summary>
	/// Any success counts as confirmed, whether or not the achievement was newly unlocked;
	/// newlyUnlocked is only logged.
	/// </summary>
	void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
		
		handleEvent (true, 2, achievementId);
	}
	
	
	/// <summary>
	/// Increment and reveal replies are only logged; sumbitAll never issues these calls, so they do
	/// not touch the reply counter.
	/// </summary>
	void incrementAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	
	void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}
	
	
	void revealAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	
	void revealAchievementSucceededEvent( string achievementId )
	{
		Debug.Log("revealAchievementSucceededEvent: " + achievementId);
	}
	
	
	/// <summary>
	/// The failure counts toward the batch but leaves the leaderboard entry pending for a later
	/// retry.
	/// </summary>
	void submitScoreFailedEvent( string leaderboardId, string error )
	{
		Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);

		handleEvent (false, 1, leaderboardId);
	}
	
	
	/// <summary>
	/// The score report is only logged; the leaderboard ID alone decides which pending entry is
	/// removed.
	/// </summary>
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport )
	{
		Debug.Log("submitScoreSucceededEvent");
		Prime31.Utils.logObject( scoreReport );
		handleEvent (true, 1, leaderboardId);
	}
	
	
	void loadScoresFailedEvent( string leaderboardId, string error )
	{
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	/// <summary>
	/// Scores requested by loadScores end up here and are only written to the log.
	/// </summary>
	void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		Debug.Log("loadScoresSucceededEvent");
		Prime31.Utils.logObject( scores );
	}
	
	
	/// <summary>
	/// The cloud-data handlers only log, and the load and reload ones also pass their text to the
	/// menu; none of them changes pending scores or achievements.
	/// </summary>
	void loadCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
		Menu2.i.setGPGDebugText("loadCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void loadCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log("loadCloudDataForKeySucceededEvent:" + data);
		Menu2.i.setGPGDebugText("loadCloudDataForKeySucceededEvent:" + data);
	}
	
	
	void updateCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void updateCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log("updateCloudDataForKeySucceededEvent: " + data);
	}
	
	
	void clearCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
	}
	
	
	void clearCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log("clearCloudDataForKeySucceededEvent: " + param );
	}
	
	
	void deleteCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log("deleteCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void deleteCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log("deleteCloudDataForKeySucceededEvent: " + param );
	}
	#endregion
	
}

/// <summary>
/// Plain data holder, built on Prime31.DTOBase, for one leaderboard's title, sort order, ID and
/// icon URL.
/// </summary>
public class GPGLeaderboardMetadata : Prime31.DTOBase
{
	public string title;
	public double order;
	public string leaderboardId;
	public string iconUrl;

	public GPGLeaderboardMetadata()
	{}
}

/// <summary>
/// Plain data holder, built on Prime31.DTOBase, for one achievement's details; the numeric fields
/// are stored as double, including counts such as numberOfSteps and completedSteps.
/// </summary>
public class GPGAchievementMetadata : Prime31.DTOBase
{
	public string formattedCompletedSteps;
	public string achievementId;
	public string achievementDescription;
	public double numberOfSteps;
	public double type;
	public double lastUpdatedTimestamp;
	public string formattedNumberOfSteps;
	public double state;
	public double progress;
	public string revealedIconUrl;
	public string unlockedIconUrl;
	public string name;
	public double completedSteps;
	
	public GPGAchievementMetadata()
	{}
}
