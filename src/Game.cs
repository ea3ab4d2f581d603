/*
 * Runs a fight's screens and state on top of GameSettings, GUIManager, Player and BossManager.
 * Start builds one upgrade button and one power-up button per enum value from the prefabs, then
 * opens the upgrade screen in STATE.UPGRADE. PLAY leads through the instruction screen, when
 * enabled, into intro, which sets STATE.PLAY three seconds after the countdown and boss spawn
 * begin. Pause freezes time at 0 and resume restores playTimeScale. Purchases spend the saved
 * money and add to moneySpent. finishGame settles the run once, saving money and stats, and on a
 * win also stars, highscore, progress and achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the last Game to wake is the one others reach.
	/// </summary>
	public static Game i;

	public STATE state;

	public tk2dButton upgradeButton;
	public tk2dButton powerupButton;

	public int maxUpgrade = 5;
	public float powerupPrice = 150;
	public float powerupDuration = 8;

	private string[] powerupNames = { "side rockets", "slow time", "sonic burst" };
	private string[] powerupDescriptions = { "fires two more rockets for a while", "slows down time for a while", "clears the boss's projectiles" };

	private Dictionary<tk2dButton, UPGRADE> upgradeButtons = new Dictionary<tk2dButton, UPGRADE>();
	private Dictionary<tk2dButton, POWERUP> powerupButtons = new Dictionary<tk2dButton, POWERUP>();
	private POWERUP selectedPowerup;
	private float moneySpent;
	/// <summary>
	/// The scale restored on resume; slow time sets it to 0.5 so a pause does not lose the effect.
	/// </summary>
	private float playTimeScale = 1;

	void Awake() {
		i = this;
		state = STATE.INIT;
		Time.timeScale = 1;
		GameSettings.i.loadCurrentPlayer();
	}

	void Start() {
		foreach(UPGRADE _upgrade in System.Enum.GetValues(typeof(UPGRADE))) {
			tk2dButton b = makeButton(upgradeButton, _upgrade.ToString(), onClickUpgrade);
			// The button is the key back to its enum value for the click handlers.
			upgradeButtons[b] = _upgrade;
			GUIManager.i.addUpgradeButton((int)_upgrade, b.transform);
			setUpgradeText(b);
		}
		foreach(POWERUP _powerup in System.Enum.GetValues(typeof(POWERUP))) {
			tk2dButton b = makeButton(powerupButton, _powerup.ToString(), onClickPowerup);
			powerupButtons[b] = _powerup;
			GUIManager.i.addPowerupButton((int)_powerup, b.transform);
			// powerupNames is indexed by the POWERUP value, so it needs an entry for each value.
			setText(b, powerupNames[(int)_powerup] + "  " + powerupPrice + "$");
		}
		// Until this point onClickUpgrade and onClickPLAY ignore clicks.
		state = STATE.UPGRADE;
		GUIManager.i.showUpgradeScreen();
		GUIManager.i.hidePowerupIconIngame();
		setMoneyAndPowerup();
	}

	void Update() {
		// Touching again resumes: on the ship with "default" touch input, anywhere otherwise.
		if(state == STATE.PAUSE && Input.GetButtonDown("Fire1") && (!GameSettings.i.getTouchInputDefault() || Player.i.fingerContainsPlayerRect())) {
			state = STATE.PLAY;
			// Resumes at playTimeScale rather than 1, so an active slow time carries on.
			Time.timeScale = playTimeScale;
			GUIManager.i.hidePauseScreen();
		}
	}

	tk2dButton makeButton(tk2dButton _prefab, string _name, tk2dButton.ButtonHandlerDelegate _onClick) {
		tk2dButton b = (tk2dButton)Instantiate(_prefab);
		b.name = _name;
		b.ButtonPressedEvent += _onClick;
		return b;
	}

	void setText(tk2dButton _button, string _text) {
		tk2dTextMesh text = _button.transform.FindChild("text").GetComponent<tk2dTextMesh>();
		text.text = _text;
		text.Commit();
	}

	float getUpgradePrice(int _index) {
		// Buying level 1 costs 100, level 3 costs 300.
		return 100 * (_index + 1);
	}

	// ROCKETS goes as far as it adds a rocket: one on each of the ship's spawn points.
	int getMaxUpgrade(UPGRADE _upgrade) {
		// With four spawn points ROCKETS tops out at 3, which with Player's 1 + index uses all
		// four.
		return _upgrade == UPGRADE.ROCKETS ? Player.i.spawn_4.Length - 1 : maxUpgrade;
	}

	void setUpgradeText(tk2dButton _button) {
		int index = GameSettings.i.getUpgradeIndex(upgradeButtons[_button]);
		int max = getMaxUpgrade(upgradeButtons[_button]);
		string name = upgradeButtons[_button].ToString().ToLowerInvariant() + " " + index + "/" + max;
		// E.g. "damage 2/5  300$"; at the maximum the price is left off.
		setText(_button, index < max ? name + "  " + getUpgradePrice(index) + "$" : name);
	}

	void setMoneyAndPowerup() {
		GUIManager.i.setMoney(GameSettings.i.getMoney());
		// "NONE" is the stored value for no power-up bought.
		if(GameSettings.i.getPowerup() == "NONE") {
			GUIManager.i.setPowerupName("none", null);
		} else {
			POWERUP _powerup = getPowerup();
			GUIManager.i.setPowerupName(powerupNames[(int)_powerup], getPowerupIcon(_powerup));
		}
	}

	POWERUP getPowerup() {
		// Enum.Parse throws for a stored string that names no POWERUP, so callers reach this only
		// with a bought power-up.
		return (POWERUP)System.Enum.Parse(typeof(POWERUP), GameSettings.i.getPowerup());
	}

	tk2dSprite getPowerupIcon(POWERUP _powerup) {
		foreach(KeyValuePair<tk2dButton, POWERUP> pair in powerupButtons) {
			if(pair.Value == _powerup) return pair.Key.GetComponent<tk2dSprite>();
		}
		return null;
	}

	// An upgrade is bought a level at a time with the chapter's money; without enough it is refused.
	void onClickUpgrade(tk2dButton _source) {
		if(state != STATE.UPGRADE) return;
		UPGRADE _upgrade = upgradeButtons[_source];
		int index = GameSettings.i.getUpgradeIndex(_upgrade);
		float price = getUpgradePrice(index);
		// Also refused at the maximum level; both checks come before any money is spent.
		if(index >= getMaxUpgrade(_upgrade) || GameSettings.i.getMoney() < price) return;
		GameSettings.i.saveMoney(-price);
		// moneySpent goes to the achievements in finishGame.
		moneySpent += price;
		GameSettings.i.saveUpgradeIndex(_upgrade, index + 1);
		Player.i.setUpgrades();
		setUpgradeText(_source);
		setMoneyAndPowerup();
	}

	void onClickPowerup(tk2dButton _source) {
		// Remembered for onClickBUY_POWERUP, which buys whichever power-up was last opened.
		selectedPowerup = powerupButtons[_source];
		GUIManager.i.showPowerupInfoScreen(powerupNames[(int)selectedPowerup], powerupDescriptions[(int)selectedPowerup], _source.GetComponent<tk2dSprite>());
	}

	void onClickBUY_POWERUP() {
		// Unlike upgrades, this has no state check.
		if(GameSettings.i.getMoney() < powerupPrice) return;
		GameSettings.i.saveMoney(-powerupPrice);
		moneySpent += powerupPrice;
		GameSettings.i.savePowerup(selectedPowerup);
		setMoneyAndPowerup();
		Utils.hideAllChilds(GUIManager.i.powerupInfoScreen);
	}

	void onClickPOWERUPS() {
		GUIManager.i.showPowerupScreen();
	}

	void onClickPOWERUPS_BACK() {
		Utils.hideAllChilds(GUIManager.i.powerupInfoScreen);
		GUIManager.i.hidePowerupScreen();
	}

	void onClickPLAY() {
		// Only from the upgrade screen, so a second press cannot start a second intro.
		if(state != STATE.UPGRADE) return;
		GUIManager.i.hideUpgradeScreen(true);
		if(GameSettings.i.getShowInstructions()) {
			state = STATE.INSTRUCTIONS;
			GUIManager.i.showInstructionScreen(GameSettings.i.getCurrentLevel().instructions);
		} else {
			StartCoroutine(intro());
		}
	}

	void onClickCONTINUE() {
		GUIManager.i.hideInstructionScreen();
		StartCoroutine(intro());
	}

	IEnumerator intro() {
		state = STATE.INTRO;
		GUIManager.i.setLives(Player.i.lives);
		GUIManager.i.setScore(0);
		StartCoroutine(GUIManager.i.startCountdown());
		StartCoroutine(BossManager.i.spawnBossFirstTime());
		yield return new WaitForSeconds(3);
		// Countdown and boss spawn run alongside; Player starts firing and counting time only once
		// this is set.
		state = STATE.PLAY;
	}

	// Lifting the finger pauses the fight.
	public void pause() {
		state = STATE.PAUSE;
		// At scale 0, deltaTime-driven timers and WaitForSeconds stand still.
		Time.timeScale = 0;
		GUIManager.i.showPauseScreen();
	}

	public void setPlayTimeScale(float _scale) {
		playTimeScale = _scale;
		// Outside play the scale is only stored and applied on resume.
		if(state == STATE.PLAY) Time.timeScale = _scale;
	}

	public void catchPowerup() {
		POWERUP _powerup = getPowerup();
		tk2dSprite icon = getPowerupIcon(_powerup);
		GUIManager.i.showPowerupName(icon, powerupNames[(int)_powerup], powerupDuration);
		GUIManager.i.showPowerupIconIngame(icon);
		// Started on Game, so the coroutine runs on this object, not on the ship.
		StartCoroutine(Player.i.activatePowerup(_powerup, powerupDuration));
	}

	// Ends the run, won when the bosses are done and lost when the player died, and saves it.
	public IEnumerator finishGame() {
		// A second call returns at once, so the run is saved only once.
		if(state == STATE.FINISHEDWON || state == STATE.FINISHEDLOST) yield break;
		bool won = !Player.i.isDead;
		state = won ? STATE.FINISHEDWON : STATE.FINISHEDLOST;
		playTimeScale = 1;
		Time.timeScale = 1;

		Level level = GameSettings.i.getCurrentLevel();
		Player p = Player.i;
		// E.g. 45 hits of 60 shots give 75.0; with no shots fired accuracy is 0.
		float accuracy = p.shotsFired > 0 ? (float)System.Math.Round((float)p.shotsHit / p.shotsFired * 100f, 1) : 0;
		int upgradesUsed = 0;
		foreach(UPGRADE _upgrade in System.Enum.GetValues(typeof(UPGRADE))) {
			// The sum of all upgrade levels bought.
			upgradesUsed += GameSettings.i.getUpgradeIndex(_upgrade);
		}

		// saveMoney takes a change, positive here and negative for purchases.
		GameSettings.i.saveMoney(p.moneyCollected);
		GameSettings.i.saveStats(new Stats(!won, p.moneyCollected, p.gameTime, accuracy, p.pixelsMoved, upgradesUsed));
		// A bought power-up is used up by the run, won or lost.
		GameSettings.i.resetPowerup();
		if(won) {
			GameSettings.i.setStarsAmount(p.score);
			GameSettings.i.saveHighscore(p.score);
			GameSettings.i.saveChapterProgress();
			Achievements.i.unlock(accuracy, p.gameTime, moneySpent, p.lives, GameSettings.i.getCurrentStats(), level, GameSettings.i.getUpgradeIndex(UPGRADE.LIFE));
			GPG.i.submitScore(level.type, p.score, (int)level.type);
			GPG.i.submitAchievementDefeatedBoss(level);
			GPG.i.sumbitAll();
		}
		GUIManager.i.setFinishedStats(accuracy, p.score, level, p.moneyCollected, GameSettings.i.getMoney(), GameSettings.i.getHighScoreCurrent());
		GUIManager.i.setStats(GameSettings.i.getCurrentStats());

		// Stats are set first, one second before the result screen shows.
		yield return new WaitForSeconds(1);

		if(won) {
			GUIManager.i.showFinishedWonScreen();
		} else {
			GUIManager.i.showFinishedLostScreen();
		}
	}

	void onClickMENU() {
		// Scene 0 is the menu; retry reloads "_scene".
		Application.LoadLevel(0);
	}

	void onClickRETRY() {
		Application.LoadLevel("_scene");
	}

	void onClickSTATS() {
		GUIManager.i.enableStatsScreen();
		GUIManager.i.showStatsScreen();
	}

	void onClickSTATS_BACK() {
		GUIManager.i.hideStatsScreen();
	}

	void onClickGPG_RETRY() {
		GPG.i.reSubmit();
	}
}
