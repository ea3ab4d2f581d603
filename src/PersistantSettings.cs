/*
 * Saves the game's options, flags, per-chapter money, level progress, chapter unlocks, high
 * scores, statistics, upgrades and power-ups in PlayerPrefs, and builds Resources paths from the
 * current level's boss to load prefabs, music and decorations. One GameSettings instance registers
 * itself in Awake, survives scene loads and reads saved values into fields once. After that, each
 * setter updates its field and writes the matching PlayerPrefs key. Most level, money, stats,
 * upgrade and power-up methods key off the Level passed to setCurrentLevel, so that call must come
 * first. Stats carries one run's results into saveStats and brings chapter totals back out of
 * getStats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class GameSettings : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake; a later instance waking would overwrite it.
	/// </summary>
	public static GameSettings i;
	BOSS progress;
	public int timesPlayed;
	public bool hasRated;
	public bool isPre120;
	public bool promoCode;
	
	/// <summary>
	/// Session-only flags set by saveChapterProgress so a later screen can tell whether the last
	/// run unlocked a new boss; they are never saved and nothing here clears them.
	/// </summary>
	bool _justPlayed;
	bool _justProgressed;
	BOSS _justProgressedBoss;
	public int starsAmount;

	Level currentLevel;
	CHAPTER currentMenuChapter;

	bool music = true;
	bool soundFX = true;
	bool vibrate = true;
	bool showInstructions = true;
	bool touchInputDefault = true;
	/// <summary>
	/// One balance per chapter, filled for every CHAPTER in preloadSavedVars so the indexer in
	/// saveMoney and getMoney always finds the key.
	/// </summary>
	public Dictionary<CHAPTER, float> money = new Dictionary<CHAPTER, float>();
	/// <summary>
	/// Starting balance for a chapter with no saved money, restored by resetMoney and also used as
	/// the base of the collected-money statistic.
	/// </summary>
	float defaultMoney = 200f;

	/// <summary>
	/// DontDestroyOnLoad keeps this object and its loaded state across scene changes, and loading
	/// in Awake has values ready before other scripts' Start.
	/// </summary>
	void Awake(){
		i = this;
		DontDestroyOnLoad (this);

		preloadSavedVars ();
	}

	void preloadSavedVars(){
		// Booleans are stored as ints 0 or 1; a missing key defaults to 1, so music, sound effects
		// and vibration start on.
		music = 		System.Convert.ToBoolean(PlayerPrefs.GetInt("OPTION_MUSIC", 1));
		soundFX = 		System.Convert.ToBoolean(PlayerPrefs.GetInt("OPTION_SOUNDFX", 1));
		vibrate = 		System.Convert.ToBoolean(PlayerPrefs.GetInt("OPTION_VIBRATE", 1));
		progress = (BOSS)PlayerPrefs.GetInt("PROGRESS", (int)BOSS.BLU_MOORISH);
		showInstructions = 	System.Convert.ToBoolean(PlayerPrefs.GetInt("SHOWINSTRUCTIONS", 1));
		touchInputDefault = System.Convert.ToBoolean(PlayerPrefs.GetInt("TOUCHINPUT", 1));
		hasRated = 			System.Convert.ToBoolean(PlayerPrefs.GetInt("HASRATED", 0));

		// These helpers also write: unlockFirstChapter sets its unlock key on every start, and
		// setTimesPlayed adds one to the saved count each time this runs.
		checkIfPromoUnlocked ();
		checkIfPre120();
		unlockFirstChapter();
		setTimesPlayed();
		
		// A chapter never saved gets defaultMoney, so a first launch gives each of the five
		// chapters 200.
		foreach(CHAPTER _chapter in System.Enum.GetValues(typeof(CHAPTER))){
			money[_chapter] = PlayerPrefs.GetFloat("MONEY"+_chapter.ToString(), defaultMoney);
		}
	}

	//================ OPTIONS FUNCTIONS START =================//
	#region OPTIONS
	public void setVibrate(bool _vibrate){
		// Each option setter writes 0 or 1 right away so the next launch reads it back in
		// preloadSavedVars.
		vibrate = _vibrate;
		PlayerPrefs.SetInt("OPTION_VIBRATE", System.Convert.ToInt32(vibrate));
	}

	public bool getVibrate(){
		return vibrate;
	}


	public void setMusic(bool _music){
		music = _music;
		PlayerPrefs.SetInt("OPTION_MUSIC", System.Convert.ToInt32(music));
	}
	public bool getMusic(){
		return music;
	}
	
	public void setSoundFX(bool _soundFX){
		soundFX = _soundFX;
		PlayerPrefs.SetInt("OPTION_SOUNDFX", System.Convert.ToInt32(soundFX));
	}
	public bool getSoundFX(){
		return soundFX;
	}
	
	public void setShowInstructions(bool _show){
		showInstructions = _show;
		PlayerPrefs.SetInt("SHOWINSTRUCTIONS", System.Convert.ToInt32(_show));
	}
	public bool getShowInstructions(){
		return showInstructions;
	}
	#endregion
	//================ OPTIONS FUNCTIONS END =================//

	//================ RATE FUNCTIONS START =================//
	#region RATE
	public void setTimesPlayed(){
		// Reads the stored count, not the field, then increments and writes it back, so each call
		// adds exactly one; resetTimesPlayed sets both to 0.
		timesPlayed = PlayerPrefs.GetInt("TIMES_PLAYED", 0);
		timesPlayed+=1;
		PlayerPrefs.SetInt("TIMES_PLAYED", timesPlayed);
	}

	public bool getTouchInputDefault(){
		return touchInputDefault;
	}
	
	public void setTouchInputDefault(bool _touch){
		touchInputDefault = _touch;
		PlayerPrefs.SetInt("TOUCHINPUT", System.Convert.ToInt32(_touch));
	}

	public int getTimesPlayed(){
		return timesPlayed;
	}

	public void resetTimesPlayed(){
		PlayerPrefs.SetInt("TIMES_PLAYED", 0);
		timesPlayed = 0;
	}

	/// <summary>
	/// The flag only goes one way here; nothing in this class clears HASRATED.
	/// </summary>
	public void setHasRatedTrue(){
		hasRated = true;
		PlayerPrefs.SetInt("HASRATED", 1);
	}

	public bool getHasRated(){
		return hasRated;
	}
	#endregion
	//================ RATE FUNCTIONS END =================//

	//================ PROMO FUNCTIONS START =================//
	#region PROMO
	public void setPromoCodeTrue(){
		// Records the unlock both in PlayerPrefs and in a marker file under persistentDataPath,
		// which checkIfPromoUnlocked reads when the PlayerPrefs flag is missing; a failed file
		// write is only logged, and the PlayerPrefs flag stays set.
		promoCode = true;
		PlayerPrefs.SetInt("PROMOCODE", 1);

		try{
			Debug.Log("saving log.txt...");
			byte[] toBytes = UTF8Encoding.UTF8.GetBytes("ja87123%612");
			File.WriteAllBytes(Application.persistentDataPath+"/log.txt", toBytes);
		}catch(System.Exception e){
			Debug.Log("couldnt save log.txt..."+e.Message);
		}
	}
	
	public bool getPromoCode(){
		return promoCode;
	}
	
	/// <summary>
	/// Falls back to the marker file only when the PROMOCODE flag is unset. A missing file makes
	/// ReadAllBytes throw, which the catch logs, so the "no file found" branch is reached only by
	/// an empty file; content other than the exact marker leaves promoCode false.
	/// </summary>
	void checkIfPromoUnlocked(){
		promoCode = System.Convert.ToBoolean(PlayerPrefs.GetInt("PROMOCODE", 0));

		try{
			Debug.Log("trying...");
			if(!promoCode){
				byte[] txtBytes = File.ReadAllBytes(Application.persistentDataPath+"/log.txt");
				
				if(txtBytes != null && txtBytes.Length > 0){
					string s = UTF8Encoding.UTF8.GetString(txtBytes, 0, txtBytes.Length);
					if(s == "ja87123%612"){
						PlayerPrefs.SetInt("PROMOCODE", 1);
						promoCode = true;

						Debug.Log("unlocked...");
					}
				}else{
					Debug.Log("no file found.");
				}
			}
		}catch(System.Exception e){
			Debug.Log("couldnt acces sdcard..."+e.Message);
		}
	}
	#endregion
	//================ PROMO FUNCTIONS END =================//

	//================ LEVEL FUNCTIONS START =================//
	#region LEVEL
	public CHAPTER getCurrentChapter(){
		return currentLevel.chapter;
	}

	/// <summary>
	/// Strictly greater, so tying the saved score is not a new high score; an unsaved boss reads as
	/// 0, so any positive score wins.
	/// </summary>
	bool checkIfNewHighscore(float _score){
		if( _score > getHighScore(currentLevel.type)){
			return true;
		}
		return false;
	}
	
	public void setCurrentMenuChapter(CHAPTER _chapter){
		currentMenuChapter = _chapter;
	}

	public void setCurrentLevel(Level _level){
		currentLevel = _level;
	}

	public Level getCurrentLevel(){
		return currentLevel;
	}

	public int getCurrentBoss(){
		return (int)currentLevel.type;
	}
	
	public int getBoss(BOSS _boss){
		return (int)_boss;
	}

	public string getCurrentBossName(){
		return currentLevel.name;
	}
	
	/// <summary>
	/// Level within the chapter, 0 to 9: SPC_PARADYSE (34) gives 4.
	/// </summary>
	public float getCurrentBossLevel(){
		return (int)currentLevel.type % 10;
	}
	
	public float getBossLevelFloat(BOSS _boss){
		return (int)_boss % 10;
	}

	public int getBossLevelINT(BOSS _boss){
		return (int)_boss % 10;
	}

	public int getCurrentBossLevelINT(){
		return (int)currentLevel.type % 10;
	}
	
	public bool isCurrentBossChallenge(){
		return currentLevel.isChallenge;
	}

	public Boss loadCurrentLevelBoss(){
		// Remove(3) keeps the first three letters and Remove(0,4) drops them and the underscore,
		// so JUN_JHONNY gives "bosses/jun/jhonny/boss_jhonny"; if no Boss prefab is at that path,
		// Resources.Load returns null and Instantiate throws.
		string chapterName = currentLevel.type.ToString ().ToLowerInvariant ().Remove(3);
		string bossName = currentLevel.type.ToString ().ToLowerInvariant ().Remove(0,4);
		string prefabPath = "bosses/"+chapterName+"/"+bossName+"/boss_"+bossName;

		Boss boss = (Boss)Instantiate (Resources.Load(prefabPath, typeof(Boss)));

		return boss;
	}
	
	public List<Boss> loadCurrentHardcoreLevels(){
		// minIndex is ten below the current chapter's first BOSS value, clamped at 0, and the ten
		// bosses from there are all instantiated at once: AIR (2) gives 10, loading AIR_BEEZEE
		// to AIR_DRACARIS, and MENU gives -10 clamped to 0, loading BLU_MOORISH to BLU_CRABBLES.
		int minIndex = Mathf.Clamp((int)getCurrentChapter()*10-10, 0, System.Enum.GetValues (typeof(CHAPTER)).Length * 10);
		
		List<Boss> bosses = new List<Boss>();

		Debug.Log(minIndex);
		
		for(int i = minIndex; i < minIndex+10; i++){
			string chapterName = ((BOSS)i).ToString ().ToLowerInvariant ().Remove(3);
			string bossName = ((BOSS)i).ToString ().ToLowerInvariant ().Remove(0,4);
			string prefabPath = "bosses/"+chapterName+"/"+bossName+"/boss_"+bossName;
			
			Boss boss = (Boss)Instantiate (Resources.Load(prefabPath, typeof(Boss)));
			
			bosses.Add(boss);
		}
		
		return bosses;
	}

	public void loadCurrentPlayer(){
		// The Level's player value, lowercased, names both the folder and the prefab; the new
		// instance is not returned.
		string prefabName = currentLevel.player.ToString ().ToLowerInvariant ();
		string prefabPath = "players/"+prefabName+"/player_"+prefabName;
		
		Instantiate (Resources.Load(prefabPath));
	}
	#endregion
	//================ LEVEL FUNCTIONS END =================//

	//================ MONEY FUNCTIONS START =================//
	#region MONEY
	public void saveMoney(float _money){
		// Adds to the current chapter's balance and saves the new total, e.g. 200 plus 35.5 stores
		// 235.5; a negative amount lowers it, with no floor here.
		money[currentLevel.chapter] += _money;
		PlayerPrefs.SetFloat("MONEY"+currentLevel.chapter.ToString(), money[currentLevel.chapter]);
	}

	public float getMoney(){
		return money[currentLevel.chapter];
	}

	public void resetMoney(CHAPTER _chapter){
		money[_chapter] = defaultMoney;
		PlayerPrefs.SetFloat("MONEY"+_chapter.ToString(), defaultMoney);
	}
	#endregion
	//================ MONEY FUNCTIONS END =================//

	//================ BOSS PROGRESS FUNCTIONS START =================//
	#region BOSS PROGRESS
	public void saveChapterProgress(){
		// The last-played boss is saved first, then progress only for a non-challenge boss past
		// the stored progress, and finally isChapterCompleted runs for its side effect of writing
		// the next chapter's unlock key once progress reaches 9.
		setJustPlayed();
		setLastPlayed();

		if(!currentLevel.isChallenge){
			if(isNewlyUnlockedBoss()){
				Debug.Log("saving chapter progress..");
				
				_justProgressed = true;
				_justProgressedBoss = currentLevel.type;
				
				// Stores the level within the chapter (0 to 9), not the BOSS value: finishing
				// AIR_DRAGONFLIRE for the first time stores 3 under PROGRESSAIR.
				PlayerPrefs.SetInt("PROGRESS"+currentLevel.chapter.ToString(), getBossLevelINT(currentLevel.type));
			}
		}
		
		isChapterCompleted(currentLevel.chapter);
	}

	int getChapterProgress(CHAPTER _chapter){
		// -1 means no level of the chapter has been finished yet.
		return PlayerPrefs.GetInt("PROGRESS"+_chapter.ToString(), -1);
	}

	int getCurrentChapterProgress(){
		return PlayerPrefs.GetInt("PROGRESS"+currentLevel.chapter.ToString(), -1);
	}
	
	public bool isLevelUnlocked(CHAPTER _chapter, BOSS _boss){
		// With progress -1 only level 0 is open; once progress 3 is stored, levels 0 to 4 are
		// open.
		if(getBossLevelINT(_boss) <= getChapterProgress(_chapter) + 1){ // +1 to unlock the next level.
			return true;
		}
		return false;
	}

	public bool isNewlyUnlockedBoss(){
		if(!currentLevel.isChallenge){
			// True only when this level lies past the stored progress, so replaying a finished
			// level returns false.
			if(getCurrentChapterProgress() < getCurrentBossLevelINT()){
				return true;
			}
			return false;
		}
		return false;
	}
	
	public bool isChapterCompleted(CHAPTER _chapter){
		// Level 9 is the last in a chapter, so progress 9 means all ten are done; each call that
		// returns true writes the unlock key again.
		if(getChapterProgress(_chapter) >= 9){
			saveChapterUnlocked(_chapter);
			return true;
		}
		return false;
	}
	
	public bool isLevelCurrentProgress(CHAPTER _chapter, BOSS _boss){
		// Marks the single next playable level, e.g. progress 3 marks level 4.
		if(getBossLevelINT(_boss) == getChapterProgress(_chapter) + 1){
			return true;
		}
		return false;
	}


	public int getHighestProgress(){
		// Picks the unlocked chapter with the greatest stored progress and encodes it as
		// chapter*10+progress, e.g. AIR at progress 4 gives 24; strict > keeps the earlier
		// chapter on ties, and -1 comes back when no chapter is unlocked.
		int highestProgress = -1, result = -1;
		foreach(CHAPTER _chapter in System.Enum.GetValues(typeof(CHAPTER))){
			if(isChapterUnlocked(_chapter)){
				int prog = PlayerPrefs.GetInt("PROGRESS"+_chapter.ToString(), 0);
				if(prog > highestProgress){
					highestProgress = prog;
					result = ((int)_chapter*10)+prog;
				}
			}
		}
		return result;
	}


	//Resets level progress in a chapter.
	public void resetProgress(CHAPTER _chapter){
		PlayerPrefs.SetInt("PROGRESS"+_chapter.ToString(), -1);
	}


	public void saveChapterUnlocked(CHAPTER _chapter){
		// Writes the key that isChapterUnlocked reads for the following chapter, e.g. completing
		// BLU (1) writes CHAP_UNLOCKED2, the key checked for AIR.
		PlayerPrefs.SetInt("CHAP_UNLOCKED"+((int)_chapter + 1), 1);
	}

	public void saveChapterUnlockedIAB(CHAPTER _chapter){
		PlayerPrefs.SetInt("CHAP_UNLOCKED"+2, 1);
	}

	void unlockFirstChapter(){
		PlayerPrefs.SetInt("CHAP_UNLOCKED"+1, 1);
	}

	public bool isChapterUnlocked(CHAPTER _chapter){
		// A missing key reads as 0, meaning locked.
		return System.Convert.ToBoolean(PlayerPrefs.GetInt("CHAP_UNLOCKED"+(int)_chapter, 0));
	}

	public bool justProgressed(){
		return _justProgressed;
	}

	public BOSS justProgressedBoss(){
		return _justProgressedBoss;
	}
	
	public void setLastPlayed(){
		// Stores the BOSS value; getLastPlayed returns BLU_MOORISH (0) when nothing is saved.
		PlayerPrefs.SetInt("LASTPLAYED", (int)currentLevel.type);
	}

	public BOSS getLastPlayed(){
		return (BOSS)PlayerPrefs.GetInt("LASTPLAYED", 0);
	}

	public void setJustPlayed(){
		_justPlayed = true;
	}
	public bool getJustPlayed(){
		return _justPlayed;
	}
	#endregion
	//================ BOSS PROGRESS FUNCTIONS END =================//

	//================ HIGHSCORE FUNCTIONS START =================//
	#region HIGHSCORE
	public float getHighScore(BOSS _boss){
		// Keyed by boss name, e.g. HIGHSCORESPC_ZIGNAL, and 0 when never saved.
		return PlayerPrefs.GetFloat("HIGHSCORE"+_boss.ToString(), 0);
	}
	public float getHighScoreCurrent(){
		return PlayerPrefs.GetFloat("HIGHSCORE"+currentLevel.type.ToString(), 0);
	}
	public void saveHighscore(float _score){
		if(checkIfNewHighscore(_score)){
			Debug.Log("YES WE GOT NEW HIGHSCORE");
			PlayerPrefs.SetFloat("HIGHSCORE"+currentLevel.type.ToString(), _score);
		}
	}
	public int getStarsAmount(){
		return starsAmount;
	}

	public void setStarsAmount(float _score){
		// Every run earns at least one star, and each threshold check overwrites the one before,
		// so with stars2 at 500 and stars3 at 800 a score of 600 gives 2 and 900 gives 3.
		starsAmount = 1;

		if(_score >= currentLevel.stars2)
			starsAmount = 2;
		if(_score >= currentLevel.stars3)
			starsAmount = 3;
	}
	#endregion
	//================ HIGHSCORE FUNCTIONS END =================//

	//================ STATS FUNCTIONS START =================//
	#region STATS
	//Save the stats of a level after player dies or gets to the end of a level.
	public void saveStats(Stats _stats){
		// Both counts are read before either is incremented, because the accuracy average below
		// needs the number of earlier runs.
		int totalDeaths = PlayerPrefs.GetInt("STATS_DEATHS"+currentLevel.chapter.ToString(), 0);
		int totalLevelsCompleted = PlayerPrefs.GetInt("STATS_LEVCOMPLETED"+currentLevel.chapter.ToString(), 0);

		if(_stats.death){
			PlayerPrefs.SetInt("STATS_DEATHS"+currentLevel.chapter.ToString(), totalDeaths+1);
		}else{
			PlayerPrefs.SetInt("STATS_LEVCOMPLETED"+currentLevel.chapter.ToString(), totalLevelsCompleted+1);
		}

		// A missing money total starts from defaultMoney, matching getStats and resetStats.
		float totalMoneyCol = PlayerPrefs.GetFloat("STATS_MONEYCOL"+currentLevel.chapter.ToString(), defaultMoney);
		PlayerPrefs.SetFloat("STATS_MONEYCOL"+currentLevel.chapter.ToString(), totalMoneyCol + _stats.moneyCollected);

		float totalTime = PlayerPrefs.GetFloat("STATS_TOTALTIME"+currentLevel.chapter.ToString(), 0);
		PlayerPrefs.SetFloat("STATS_TOTALTIME"+currentLevel.chapter.ToString(), totalTime + _stats.time);

		float totalAccuracy = PlayerPrefs.GetFloat("STATS_TOTALACC"+currentLevel.chapter.ToString(), 0);
		// Running mean over all runs, rounded to one decimal: an average of 80 over 3 earlier runs
		// plus a run of 90 gives (240+90)/4 = 82.5.
		float newAccuracy = (float)System.Math.Round(((totalAccuracy*(totalDeaths+totalLevelsCompleted) + _stats.accuracy)/(totalDeaths+totalLevelsCompleted+1)), 1);
		PlayerPrefs.SetFloat("STATS_TOTALACC"+currentLevel.chapter.ToString(), newAccuracy);

		int totalUpgradesUsed = PlayerPrefs.GetInt("STATS_MAXUPGRADESUSED"+currentLevel.chapter.ToString(), 0);
		// Keeps the largest value seen, not a sum.
		if(_stats.maxUpgradesUsed > totalUpgradesUsed){
			PlayerPrefs.SetInt("STATS_MAXUPGRADESUSED"+currentLevel.chapter.ToString(), _stats.maxUpgradesUsed);
		}
	}

	public Stats getCurrentStats(){
		return getStats(currentLevel.chapter);
	}
	public Stats getCurrentMenuStats(){
		return getStats(currentMenuChapter);
	}
	public Stats getStats(CHAPTER _chapter){
		// Builds a chapter summary rather than a single run; time and accuracy are rounded to one
		// decimal, and death and pixelsMoved stay at their defaults.
		return new Stats(){
			totalDeaths = PlayerPrefs.GetInt("STATS_DEATHS"+_chapter.ToString(), 0),
			totalLevelsCompleted = PlayerPrefs.GetInt("STATS_LEVCOMPLETED"+_chapter.ToString(), 0),
			moneyCollected 		= PlayerPrefs.GetFloat("STATS_MONEYCOL"+_chapter.ToString(), defaultMoney),
			time 				= (float)System.Math.Round(PlayerPrefs.GetFloat("STATS_TOTALTIME"+_chapter.ToString(), 0), 1),
			accuracy 			= (float)System.Math.Round(PlayerPrefs.GetFloat("STATS_TOTALACC"+_chapter.ToString(), 0), 1),
			maxUpgradesUsed 	= PlayerPrefs.GetInt("STATS_MAXUPGRADESUSED"+_chapter.ToString(), 0),
			chapter				= _chapter,
			currentProgress		= getChapterProgress(_chapter)
		};
	}

	public void resetStats(){
		// MENU is logged as "No chapter selected", so this method never resets it; for any
		// other menu chapter it clears the statistics and also resets progress, money, power-up
		// and upgrades.
		if(currentMenuChapter != CHAPTER.MENU){

			if(GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("RESET STATS: " + currentMenuChapter.ToString());

			PlayerPrefs.SetInt("STATS_DEATHS"+currentMenuChapter.ToString(), 0);
			PlayerPrefs.SetInt("STATS_LEVCOMPLETED"+currentMenuChapter.ToString(), 0);
			PlayerPrefs.SetFloat("STATS_MONEYCOL"+currentMenuChapter.ToString(), defaultMoney);
			PlayerPrefs.SetFloat("STATS_TOTALTIME"+currentMenuChapter.ToString(), 0);
			PlayerPrefs.SetFloat("STATS_TOTALACC"+currentMenuChapter.ToString(), 0);
			PlayerPrefs.SetInt("STATS_MAXUPGRADESUSED"+currentMenuChapter.ToString(), 0);
			resetProgress(currentMenuChapter);
			resetMoney(currentMenuChapter);
			resetPowerup(currentMenuChapter);
			resetUpgrades(currentMenuChapter);
		}else{
			Debug.Log("No chapter selected");
		}
	}
	#endregion
	//================ STATS FUNCTIONS END =================//

	//================ UPGRADES START =================//
	#region UPGRADES
	//Save the index of an upgrade.
	public void saveUpgradeIndex(UPGRADE _upgrade, int _index){
		// One index per chapter and upgrade under "UPGRADE_<chapter>_<upgrade>"; getUpgradeIndex
		// returns 0 when unset, the same value resetUpgrades writes.
		PlayerPrefs.SetInt("UPGRADE_"+currentLevel.chapter.ToString()+"_"+_upgrade.ToString(), _index);
	}

	//Returns the index of an upgrade.
	public int getUpgradeIndex(UPGRADE _upgrade){
		return PlayerPrefs.GetInt("UPGRADE_"+currentLevel.chapter.ToString()+"_"+_upgrade.ToString(), 0);
	}

	//Reset all upgrades.
	public void resetUpgrades(CHAPTER _chapter){
		foreach(UPGRADE _upgrade in System.Enum.GetValues(typeof(UPGRADE))){
			PlayerPrefs.SetInt("UPGRADE_"+_chapter.ToString()+"_"+_upgrade.ToString(), 0);
		}
	}
	#endregion
	//================ UPGRADES END =================//

	//================ POWERUP START =================//
	#region POWERUPS
	//Save the powerup.
	public void savePowerup(POWERUP _powerup){
		Debug.Log("********* savePowerup "+_powerup);
		// One power-up name per chapter, so saving another replaces it; "NONE" marks the empty
		// slot for getPowerup and both resets.
		PlayerPrefs.SetString("POWERUP_"+currentLevel.chapter.ToString(), _powerup.ToString());
	}
	
	//Returns the powerup.
	public string getPowerup(){
		return PlayerPrefs.GetString("POWERUP_"+currentLevel.chapter.ToString(), "NONE");
	}
	
	//Reset the powerup.
	public void resetPowerup(){
		PlayerPrefs.SetString("POWERUP_"+currentLevel.chapter.ToString(), "NONE");
	}

	//Reset the powerup.
	public void resetPowerup(CHAPTER _chapter){
		PlayerPrefs.SetString("POWERUP_"+_chapter.ToString(), "NONE");
	}

	#endregion
	//================ POWERUP END =================//

	//================ AUDIO START =================//
	#region AUDIO
	//Returns the background music of a level.
	public AudioClip getBackgroundMusic(){
		string chapterName = currentLevel.type.ToString ().ToLowerInvariant ().Remove(3);
		string prefabPath = "sound_bg/"+chapterName;

		// Loads every clip under sound_bg/<chapter letters> and returns the first; returns null
		// when the folder holds none, so callers must handle a missing clip.
		Object[] audios = Resources.LoadAll(prefabPath, typeof(AudioClip));

		if(audios != null && audios.Length > 0)
			return (AudioClip)audios[0] ;
		return null;
	}
	#endregion
	//================ AUDIO END =================//

	#region LOAD
	//Returns the doodas of a level from resources.
	public List<Dooda> getDoodas(){
		List<Dooda> doodas = new List<Dooda>();

		string chapterName = currentLevel.type.ToString ().ToLowerInvariant ().Remove(3);
		string prefabPath = "doodas/"+chapterName;
		
		// Returns the loaded assets themselves, not scene instances, and an empty list when none
		// exist.
		Object[] objArr = Resources.LoadAll(prefabPath, typeof(Dooda));
		
		if(objArr != null){
			foreach(Object obj in objArr){
				doodas.Add((Dooda)obj);
			}
		}

		return doodas;
	}

	#endregion

	void checkIfPre120(){
		// Only reads the flag; any nonzero value counts as true, and nothing in this class writes
		// it.
		if(PlayerPrefs.GetInt("ISPRE120", 0) == 0){
			isPre120 = false;
			return;
		}
		isPre120 = true;
	}
}

public class HighScore{
	public string chapter;
	public int attempts;
	public float accuracy;
	
	public HighScore(string _chapter, int _attempts, float _accuracy){
		chapter = _chapter;
		attempts = _attempts;
		accuracy = _accuracy;
	}
}

/// <summary>
/// Carries one run's results into saveStats through the six-argument constructor, and a chapter's
/// totals back from getStats with totalDeaths, totalLevelsCompleted, chapter and currentProgress
/// filled in.
/// </summary>
public class Stats{
	public bool death;
	public float moneyCollected;
	public float time;
	public float accuracy;
	public float pixelsMoved;
	public int maxUpgradesUsed;

	public int totalDeaths;
	public int totalLevelsCompleted;

	public CHAPTER chapter;
	public int currentProgress;

	public Stats(){}

	public Stats(bool _death, float _moneyCollected, float _time, float _accuracy, float _pixelsMoved, int _maxUpgradesUsed){
		death = _death;
		moneyCollected = _moneyCollected;
		time = _time;
		accuracy = _accuracy;
		pixelsMoved = _pixelsMoved;
		maxUpgradesUsed = _maxUpgradesUsed;
	}
}

public class HighscoreGameObject : MonoBehaviour{
	public tk2dTextMesh attempts;
	public tk2dTextMesh time;
	public tk2dTextMesh index;

	void Awake(){
		// Caches the text meshes on children named exactly index, attempts and time; if one is
		// missing, FindChild returns null and GetComponent throws.
		index = transform.FindChild("index").GetComponent<tk2dTextMesh>();
		attempts = transform.FindChild("attempts").GetComponent<tk2dTextMesh>();
		time = transform.FindChild("time").GetComponent<tk2dTextMesh>();
	}
}
