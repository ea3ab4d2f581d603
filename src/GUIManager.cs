/*
 * Drives the game's HUD and overlay screens from one component, which other code reaches through
 * the static field i set in Awake. Most screens are Transforms whose children are toggled with
 * Utils.showAllChilds and Utils.hideAllChilds, and most slide in by being placed at x=-480 and
 * tweened with HOTween back to the origin. Rolling numbers and countdown effects work by tweening
 * this component's own fields by name (_score, _currentMoney, lerpValue, lerpValue2,
 * tempTickingSound), with OnUpdate callbacks copying the values into text meshes or sprite scales.
 * setFinishedStats stores the values that showFinishedWonScreen and showFinishedLostScreen later
 * read, so it has to be called before them. The boss and powerup name banners chain tweens that
 * slide in, hold, slide out and then reset the banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using System;
public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is null until this component has woken; if several instances wake,
	/// the last one is kept.
	/// </summary>
	public static GUIManager i;
	public Transform countdownScreen;
	public Transform pauseScreen;
	public Transform upgradeScreen;
	public Transform livesScreen;
	public Transform finishedScreen;
	public Transform instructionScreen;

	public Transform bossNameScreen;

	public Transform gpgScreen;

	public Transform powerupScreen;
	public Transform powerupInfoScreen;
	public Transform powerupNameScreen;

	public Transform statsScreen;

	public tk2dSprite countdownLeftbar;
	public tk2dSprite countdownRightbar;
	public tk2dTextMesh countdownText;


	public tk2dTextMesh bossNameText;

	public tk2dSprite pauseBG;
	public tk2dTextMesh pauseStats;
	

	/// <summary>
	/// Nine life icons built in Awake; setLives turns on the first N of them, and index 0 is the
	/// rightmost icon.
	/// </summary>
	private List<tk2dSprite> lives = new List<tk2dSprite>();

	public tk2dSprite healthbar;
	public Transform healthbarTransform;
	/// <summary>
	/// Created once in a paused state with AutoKill off, so flashHealthBar can Restart the same
	/// tween every time.
	/// </summary>
	private Tweener healthbarTween;

	public tk2dTextMesh moneyTextUpgrade;
	public tk2dSprite life;

	public tk2dTextMesh scoreText;

	public Transform winButtons;
	public Transform lostButtons;

	public tk2dTextMesh yourScoreText;
	public tk2dTextMesh stars2Text;
	public tk2dTextMesh stars3Text;
	public tk2dTextMesh[] goldCollected;
	public tk2dTextMesh[] goldCurrent;
	public tk2dTextMesh highscore;

	public tk2dSprite[] starsSprites = new tk2dSprite[3];

	public Instruction instruction;

	public tk2dAnimatedSprite gpgLoading;
	public tk2dSprite gpgSucces;
	public tk2dSprite gpgFail;

	public tk2dTextMesh powerupInfoHeader;
	public tk2dTextMesh powerupInfoDescription;
	public tk2dSprite powerupInfoIcon;
	
	public tk2dTextMesh powerupActiveName;
	public tk2dSprite powerupActiveIcon;
	public tk2dTextMesh moneyTextPowerup;

	public tk2dTextMesh powerupNameText;
	public tk2dSprite powerupNameIcon;

	public tk2dSprite powerupIconIngame;

	public tk2dTextMesh statsChapter;
	public tk2dTextMesh statsDeaths;
	public tk2dTextMesh statsLevelsCompleted;
	public tk2dTextMesh statsTime;
	public tk2dTextMesh statsAccuracy;
	public tk2dTextMesh statsMaxUpgradesUsed;
	public tk2dTextMesh statsMoneyCollected;

	private Tweener bossNameTween;

	public HoldHerePulse holdHerePulse;

	/// <summary>
	/// Tween targets for the countdown: lerpValue runs between 0 and 1 for the bar width, and
	/// lerpValue2 runs from 0 to 0.6 for the text bounce.
	/// </summary>
	public float lerpValue=0;
	public float lerpValue2=0;
	public float lerpValue3=0;

	private Tweener powerupNameTween;

	/// <summary>
	/// These fields hold both the stored result and the value being animated, because the finished
	/// screens zero them and then tween them back up to the stored value.
	/// </summary>
	public int _score=0;
	public float _collectedMoney=0;
	public float _currentMoney=0;

	private float _stars2=0;
	private float _stars3=0;
	
	/// <summary>
	/// Its value is never displayed; only the loop count of its tween matters, because each
	/// completed loop plays one tick sound.
	/// </summary>
	public int tempTickingSound=0;
	
	private void Awake()
	{
		i = this;
		// create lives
		float lifeWidth = life.GetBounds().size.x;
		float lifeY = 800 - life.GetBounds().size.y*0.5f - 8;
		for(int lp=0;lp<9;lp++)
		{
			lives.Add((tk2dSprite)Instantiate(life,new Vector3(480 - lp*lifeWidth - lifeWidth*0.5f,lifeY,0f),Quaternion.identity));
			lives[lp].transform.parent = livesScreen;
			lives[lp].gameObject.SetActive(false);
		}
		// Fades to red in 0.12 s, 12 yoyo loops, which is six red-and-back flashes in about 1.44
		// s; it runs independent of Time.timeScale, so a time scale of 0 does not stop it.
		healthbarTween = HOTween.To(healthbar,0.12f,new TweenParms().Prop("color",new PlugColor(Color.red)).TimeScale(1f).Ease(EaseType.EaseInQuad).Loops(12,LoopType.Yoyo).UpdateType(UpdateType.TimeScaleIndependentUpdate).Pause().AutoKill(false));
		gpgHideAll();
		
	}

	public void showPauseScreen()
	{
		Debug.Log("showPauseScreen");
		// The stats text is only rebuilt while the current boss object is active; otherwise the
		// previous text stays on screen.
		if(BossManager.i.currentBoss.gameObject.activeSelf)
		{
			// Accuracy shows 0 when no shots were fired, which avoids dividing by zero; for
			// example 7 hits out of 9 shots gives 77.8%.
			pauseStats.text = "accuracy="+(Player.i.shotsFired > 0 ? Math.Round((float)Player.i.shotsHit/Player.i.shotsFired*100f,1) : 0)+"%\ntime="+Math.Round(Player.i.gameTime,1)+"s\ndps="+Math.Round(Player.i.dps,1)+"  (*"+Math.Round(Player.i.moneyMultiplier,2)+")";
			pauseStats.Commit();
		}
		holdHerePulse.activate(Player.i.trans.position);
		Utils.showAllChilds(pauseScreen);
	}

	/// <summary>
	/// Builds the same text as showPauseScreen, but without the active-boss check.
	/// </summary>
	public void resetPauseStats()
	{
		pauseStats.text = "accuracy="+(Player.i.shotsFired > 0 ? Math.Round((float)Player.i.shotsHit/Player.i.shotsFired*100f,1) : 0)+"%\ntime="+Math.Round(Player.i.gameTime,1)+"s\ndps="+Math.Round(Player.i.dps,1)+"  (*"+Math.Round(Player.i.moneyMultiplier,2)+")";
		pauseStats.Commit();
	}

	private void animatePauseBars()
	{
		float xLeft = (Player.i.trans.position.x-68)/4*lerpValue3;
		float xRight = (480-Player.i.trans.position.x-64)/4*lerpValue3;
	}

	public void addUpgradeButton(int index,Transform t)
	{
		t.parent = upgradeScreen;
		// Buttons stack downward in 55-unit steps from y=580 in the upgrade screen's local space,
		// so index 2 lands at y=470.
		t.localPosition = new Vector3(20,580-index*55,0);
	}

	public void addPowerupButton(int index,Transform t)
	{
		t.parent = powerupScreen;
		// Same stacking as the upgrade buttons, but starting at y=435.
		t.localPosition = new Vector3(20,435-index*55,0);
	}

	/// <summary>
	/// Each line is a new Instruction instance placed by setText at 40-unit steps below (20,580): a
	/// heading, two fixed lines, then, when extra instructions are given, a blank line at -120 and
	/// extra line lp at -(160+lp*40).
	/// </summary>
	public void showInstructionScreen(List<string> instructions)
	{
		Vector3 instructionPos = new Vector3(20,580,0);

		Instruction firstInstruction = (Instruction)Instantiate(instruction,Vector3.zero,Quaternion.identity);
		firstInstruction.setText("defeat "+GameSettings.i.getCurrentBossName()+" by:",instructionScreen,instructionPos);

		Instruction instr2 = (Instruction)Instantiate(instruction,instructionPos,Quaternion.identity);
		instr2.setText("- avoiding projectiles!",instructionScreen,instructionPos-new Vector3(0,40,0));

		Instruction instr3 = (Instruction)Instantiate(instruction,instructionPos,Quaternion.identity);
		instr3.setText("- hit it with your own rockets!",instructionScreen,instructionPos-new Vector3(0,80,0));

		if(instructions.Count>0)
		{
			Instruction instr1 = (Instruction)Instantiate(instruction,instructionPos,Quaternion.identity);
			instr1.setText("",instructionScreen,instructionPos-new Vector3(0,120,0));

			for(int lp=0;lp<instructions.Count;lp++)
			{
				Instruction teacherInstruction = (Instruction)Instantiate(instruction,Vector3.zero,Quaternion.identity);
				teacherInstruction.setText(instructions[lp],instructionScreen,instructionPos-new Vector3(0,160+lp*40,0));
			}
		}

		float x1 = 0;
		float y1 = 0;
		float z1 = 0;

		float x2 = x1;
		float y2 = y1;
		float z2 = z1;

		float moveTime = 0.5f;

		// Starts 480 units to the left and eases in to the origin over 0.5 s with EaseInCubic.
		instructionScreen.position = new Vector3(-480,y2,z2);
		HOTween.To(instructionScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));
		Utils.showAllChilds(instructionScreen);
	}

	public void hideInstructionScreen()
	{
		Utils.hideAllChilds(instructionScreen);
	}

	public void showFinishedWonScreen()
	{
		// display finished screen
		float x1 = 0;
		float y1 = 0;
		float z1 = 0;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.5f;

		// The gpg panel slides in together with the finished screen, but only on a win.
		finishedScreen.position = new Vector3(-480,y2,z2);
		gpgScreen.position = new Vector3(-480,y2,z2);

		stars2Text.text=_stars2.ToString();
		stars2Text.Commit();

		stars3Text.text=_stars3.ToString();
		stars3Text.Commit();

		HOTween.To(finishedScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));
		HOTween.To(gpgScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));

		Utils.showAllChilds(finishedScreen);
		Utils.hideAllChilds(lostButtons);

		// Every star is first reset to zero scale and hidden, then only the first getStarsAmount()
		// stars are reactivated.
		for(int lp=0;lp<starsSprites.Length;lp++)
		{
			starsSprites[lp].scale = new Vector3(0,0,1);
			starsSprites[lp].gameObject.SetActive(false);
		}

		for(int lp=0;lp<GameSettings.i.getStarsAmount();lp++)
		{
			starsSprites[lp].gameObject.SetActive(true);
		}

		float timeRolling = 2.4f;

		// The fraction of the three stars that were earned; for two stars this is about 0.667.
		float delayedStars = GameSettings.i.getStarsAmount()/3f;

		int chainsPerSec = 15;
		// Length of one tick loop: 2.4 / 15 = 0.16 s.
		float rollSeconds =(timeRolling)/chainsPerSec;

		// The final score is kept, the field is zeroed, and then it is tweened back to the final
		// score over 2.4 s while animateScoreText redraws the text on each update.
		float tempScore = _score;
		_score = 0;

		HOTween.To(this,timeRolling, new TweenParms().Prop("_score",new PlugInt(tempScore,EaseType.EaseInCubic)).OnUpdate(animateScoreText));

		tempTickingSound = 0;
		// The loop count is (int)(15 * stars / 3); three stars give 15 ticks over the full 2.4 s
		// and one star gives 5 ticks over 0.8 s.
		HOTween.To(this,rollSeconds,new TweenParms().Prop("tempTickingSound",new PlugInt(50,EaseType.EaseInCubic)).Loops((int)(chainsPerSec*delayedStars)).OnStepComplete(playTickingSound));

		for(int lp=0;lp<GameSettings.i.getStarsAmount();lp++)
		{
			// Each star grows over 0.8 s and starts 0.8 s after the one before it, at 0, 0.8 and
			// 1.6 s, so the third star finishes with the 2.4 s score roll.
			HOTween.To(starsSprites[lp],timeRolling/3,new TweenParms().Prop("scale",new PlugVector3(Vector3.one,EaseType.EaseInBack)).Delay(timeRolling/3*lp));
		}

		// The money rolls up from 0 only when money was collected; otherwise the value written by
		// setFinishedStats is left as it is.
		if(_collectedMoney>0)
		{
			float _tempCurrentMoney= _currentMoney;
			_currentMoney=0;
			HOTween.To(this,2f,new TweenParms().Prop("_currentMoney",new PlugInt(_tempCurrentMoney,EaseType.EaseInCubic)).OnUpdate(animateMoneyText));
		}
		hideScoreLives();
	}

	/// <summary>
	/// Same slide-in as the win screen, but with no gpg panel, no stars and no score roll; the
	/// money roll takes 1.8 s, and the win buttons are hidden instead of the lost ones.
	/// </summary>
	public void showFinishedLostScreen()
	{
		// display finished screen
		float x1 = 0;
		float y1 = 0;
		float z1 = 0;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.5f;
		
		finishedScreen.position = new Vector3(-480,y2,z2);

		stars2Text.text=_stars2.ToString();
		stars2Text.Commit();

		stars3Text.text=_stars3.ToString();
		stars3Text.Commit();

		HOTween.To(finishedScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));

		if(_collectedMoney>0)
		{
			float _tempCurrentMoney= _currentMoney;
			_currentMoney=0;
			HOTween.To(this,1.8f,new TweenParms().Prop("_currentMoney",new PlugInt(_tempCurrentMoney,EaseType.EaseInCubic)).OnUpdate(animateMoneyText));
		}
		
		Utils.showAllChilds(finishedScreen);
		Utils.hideAllChilds(winButtons);
		hideScoreLives();
	}

	private void playTickingSound()
	{
		SoundManager.i.playFX(SOUND.counter);
	}
    
	private void animateScoreText()
	{
		yourScoreText.text = _score.ToString();
		yourScoreText.Commit();
	}
	private void animateMoneyText()
	{
		// Every mesh in goldCurrent shows the same rolling value.
		foreach(tk2dTextMesh text in goldCurrent)
		{
			text.text = _currentMoney.ToString()+"$";
			text.Commit();
		}
	}

	public void hideFinishedScreen()
	{
		gpgHideAll();
		Utils.hideAllChilds(finishedScreen);
		// The gpg panel is put back at x=-480, so the next win slide starts from the left again.
		gpgScreen.position = new Vector3(-480,0,0);
	}

	public void hidePauseScreen()
	{
		holdHerePulse.disable();
		Utils.hideAllChilds(pauseScreen);
	}

	public void showUpgradeScreen()
	{
		float x1 = 0;
		float y1 = 0;
		float z1 = 0;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.5f;
		
		upgradeScreen.position = new Vector3(-480,y2,z2);
		HOTween.To(upgradeScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));
		Utils.showAllChilds(upgradeScreen);
		// The upgrade screen also shows the boss health bar.
		Utils.showAllChilds(healthbarTransform);
		hideScoreLives();
	}

	/// <summary>
	/// showPowerupScreen passes false, so switching to the powerup screen does not bring the score
	/// back.
	/// </summary>
	public void hideUpgradeScreen(bool _showScoreLives)
	{
		Utils.hideAllChilds(upgradeScreen);
		if(_showScoreLives)
		{
			showScoreLives();
		}
	}

	public void hideScoreLives()
	{
		scoreText.gameObject.SetActive(false);
		hideLives();
	}

	public void showHPbar()
	{
		Utils.showAllChilds(healthbarTransform);
	}

	public void showScoreLives()
	{
		// Only the score text comes back; the life icons are shown again only through setLives.
		scoreText.gameObject.SetActive(true);
	}

	/// <summary>
	/// The banner reads "index. name", or "b. name" for a challenge; it starts at (500,700), slides
	/// to x=200 in 0.75 s, and then hideBossName takes over.
	/// </summary>
	public void showBossName(int _index,string _name,bool _isChallenge)
	{
		if(!_isChallenge)
		{
			bossNameText.text = _index+". "+_name;
		}
		else
		{
			bossNameText.text="b. "+_name;
		}

		bossNameText.Commit();

		bossNameScreen.position = new Vector3(500,700,bossNameScreen.position.z);
		
		Utils.showAllChilds(bossNameScreen);

		bossNameTween = HOTween.To(bossNameScreen,0.75f,new TweenParms().Prop("position",new PlugVector3X(200)).Ease(EaseType.EaseOutQuad).OnComplete(hideBossName));
		
	}

	public void hideBossName()
	{
		// Waits 2 s, slides back out to x=500 in 0.75 s, and then disableBossName resets the
		// banner.
		bossNameTween = HOTween.To(bossNameScreen,0.75f,new TweenParms().Prop("position",new PlugVector3X(500)).Ease(EaseType.EaseOutQuad).Delay(2f).OnComplete(disableBossName));
	}


	public void disableBossName()
	{
		// Killing the stored tween first means an early call cancels any slide that is still
		// pending before the banner is hidden and moved back.
		if(bossNameTween!=null)
		{
			bossNameTween.Kill();

		}
		Utils.hideAllChilds(bossNameScreen);
		bossNameScreen.position = new Vector3(500,700,bossNameScreen.position.z);
	}

	/// <summary>
	/// A coroutine, so it must be started with StartCoroutine; it runs for about 4 s: three
	/// 1-second counts, then 1 s of "GO!".
	/// </summary>
	public IEnumerator startCountdown()
	{
		float moveTime = 3;

		Utils.showAllChilds(countdownScreen);
		// animate bars to middle
		lerpValue = 0;
		// The bars widen over the whole 3 s of the count.
		HOTween.To(this,moveTime,new TweenParms().Prop("lerpValue",1f).OnUpdate(animateCountdownBar));

		// animate bounce of number
		lerpValue2 = 0;
		HOTween.To(this,1,new TweenParms().Prop("lerpValue2",0.6f).OnUpdate(animateCountdownText));
		// "3" appears with no sound; "2" and "1" play beep, and "GO!" plays beep2.
		countdownText.text = "3";
		countdownText.Commit();

		yield return new WaitForSeconds(1);

		countdownText.text = "2";
		countdownText.Commit();
		lerpValue2 = 0;
		HOTween.To(this,1,new TweenParms().Prop("lerpValue2",0.6f).OnUpdate(animateCountdownText));
		SoundManager.i.playFX(SOUND.beep);

		yield return new WaitForSeconds(1);

		countdownText.text = "1";
		countdownText.Commit();
		lerpValue2 = 0;
		HOTween.To(this,1,new TweenParms().Prop("lerpValue2",0.6f).OnUpdate(animateCountdownText));
		SoundManager.i.playFX(SOUND.beep);

		yield return new WaitForSeconds(1);

		SoundManager.i.playFX(SOUND.beep2);
		countdownText.text = "GO!";
		countdownText.Commit();
		lerpValue2 = 0;
		HOTween.To(this,1,new TweenParms().Prop("lerpValue2",0.6f).OnUpdate(animateCountdownText));
		// animate bars to outside
		lerpValue = 1;

		HOTween.To(this,1,new TweenParms().Prop("lerpValue",0f).OnUpdate(animateCountdownBar));

		yield return new WaitForSeconds(1);

		Utils.hideAllChilds(countdownScreen);

	}

	private void animateCountdownBar()
	{
		// With lerpValue at 0.5, each bar's x scale is 25; the right bar's y scale of -1 flips it
		// vertically.
		float width = 50*lerpValue;
		countdownLeftbar.scale = new Vector3(width,1,1);
		countdownRightbar.scale = new Vector3(width,-1,1);
	}

	private void animateCountdownText()
	{
		// Text scale grows from 0.5 to 1.1 over each second of the count.
		float scale = 0.5f+lerpValue2;
		countdownText.scale = new Vector3(scale,scale,1);
		countdownText.Commit();
	}

	public void setBossHealthMax()
	{
		healthbar.scale = new Vector3(120,2,1);
	}

	public void setBossHealth(float _perc)
	{
		// _perc is a fraction of the 120-unit full width, so 0.25 gives a scale of 30.
		healthbar.scale = new Vector3(_perc*120,2,1);
	}

	public void setMoney(float _money)
	{
		moneyTextUpgrade.text = _money.ToString()+"$";
		moneyTextUpgrade.Commit();
		moneyTextPowerup.text = _money.ToString()+"$";
		moneyTextPowerup.Commit();
	}

	public void setScore(int _score)
	{
		scoreText.text = _score.ToString();
		scoreText.Commit();
	}

	public void flashHealthBar()
	{
		healthbarTween.Restart();
	}

	/// <summary>
	/// Stores the score, star thresholds and money for the finished-screen methods; goldCurrent
	/// shows the final amount right away, until a roll-up zeroes it.
	/// </summary>
	public void setFinishedStats(float _accuracy,int __score,Level _level,float __collectedMoney,float __currentMoney,float __highscore)
	{
		_score = __score;
		_stars2 = _level.stars2;
		_stars3 = _level.stars3;
		_currentMoney = __currentMoney;
		_collectedMoney = __collectedMoney;


		foreach(tk2dTextMesh text in goldCollected)
		{
			text.text = _collectedMoney.ToString()+"$";
			text.Commit();
		}

		foreach(tk2dTextMesh text in goldCurrent)
		{
			text.text = __currentMoney.ToString()+"$";
			text.Commit();
		}

		highscore.text = __highscore.ToString();
		highscore.Commit();
	}

	/// <summary>
	/// Shows the first _amount icons and hides the rest, so _amount is expected to be between 0 and
	/// 9, the number of icons built in Awake.
	/// </summary>
	public void setLives(int _amount)
	{
		Debug.Log("setLives"+_amount);
		for(int lp=0;lp<_amount;lp++)
		{
			lives[lp].gameObject.SetActive(true);
		}
		for(int lp=_amount;lp<lives.Count;lp++)
		{
			lives[lp].gameObject.SetActive(false);
		}
	}

	public void hideLives()
	{
		for(int lp=0;lp<lives.Count;lp++)
		{
			lives[lp].gameObject.SetActive(false);
		}
	}

	public void gpgHideAll()
	{
		Utils.hideAllChilds(gpgScreen);
	}

	/// <summary>
	/// Each gpg state method activates the panel and exactly one of the loading, success and fail
	/// sprites.
	/// </summary>
	public void gpgShowLoading()
	{
		gpgScreen.gameObject.SetActive(true);
		gpgFail.gameObject.SetActive(false);
		gpgLoading.gameObject.SetActive(true);
		gpgSucces.gameObject.SetActive(false);
	}

	public void gpgShowSucces()
	{
		gpgScreen.gameObject.SetActive(true);
		gpgFail.gameObject.SetActive(false);
		gpgLoading.gameObject.SetActive(false);
		gpgSucces.gameObject.SetActive(true);
	}

	public void gpgShowFailed()
	{
		gpgScreen.gameObject.SetActive(true);
		gpgFail.gameObject.SetActive(true);
		gpgLoading.gameObject.SetActive(false);
		gpgSucces.gameObject.SetActive(false);
	}

	public void gpgHideParent()
	{
		gpgScreen.gameObject.SetActive(false);
	}

	public void gpgShowParent()
	{
		gpgScreen.gameObject.SetActive(true);
	}

	/// <summary>
	/// Slides to z=-2 instead of 0; only the spriteId is copied, so that id is looked up in
	/// powerupInfoIcon's own sprite collection.
	/// </summary>
	public void showPowerupInfoScreen(string _headerName,string _description,tk2dSprite _icon)
	{
		float x1 = 0;
		float y1 = 0;
		float z1 = -2;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.4f;
		
		powerupInfoScreen.position = new Vector3(-480,y2,z2);
		HOTween.To(powerupInfoScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));
		

		powerupInfoHeader.text = _headerName;
		powerupInfoHeader.Commit();

		powerupInfoDescription.text = _description;
		powerupInfoDescription.Commit();

		powerupInfoIcon.SetSprite(_icon.spriteId);

		Utils.showAllChilds(powerupInfoScreen);
	}

	public void showPowerupScreen()
	{
		hideUpgradeScreen(false);

		float x1 = 0;
		float y1 = 0;
		float z1 = -2;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.4f;
		
		powerupScreen.position = new Vector3(-480,y2,z2);
		HOTween.To(powerupScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));
		
		Utils.showAllChilds(powerupScreen);
	}

	public void hidePowerupScreen()
	{
		// Leaving the powerup screen slides the upgrade screen back in before the powerup screen
		// is hidden.
		showUpgradeScreen();
		Utils.hideAllChilds(powerupScreen);
	}

	public void setPowerupName(string _name,tk2dSprite _icon)
	{
		powerupActiveName.text = _name;
		powerupActiveName.Commit();

		if(_icon!=null)
		{
			powerupActiveIcon.SetSprite(_icon.spriteId);
		}
		else
		{
			// Sprite id 2 is used when there is no icon.
			powerupActiveIcon.SetSprite(2);
		}
	}

	public void showPowerupIconIngame(tk2dSprite _icon)
	{
		powerupIconIngame.SetSprite(_icon.spriteId);
		powerupIconIngame.gameObject.SetActive(true);
	}

	public void hidePowerupIconIngame()
	{
		powerupIconIngame.gameObject.SetActive(false);
	}

	/// <summary>
	/// Any running banner tween is killed so a new powerup restarts the banner; the hold time
	/// passed to hidePowerupName is _duration - 1.6, so a 10 s powerup holds for 8.4 s and the
	/// banner is gone after about 9.9 s.
	/// </summary>
	public void showPowerupName(tk2dSprite _icon,string _name,float _duration)
	{
		if(powerupNameTween!=null)
		{
			powerupNameTween.Kill();
		}
		powerupNameIcon.SetSprite(_icon.spriteId);
		powerupNameText.text = _name;
		powerupNameText.Commit();
		
		
		powerupNameScreen.position = new Vector3(500,750,powerupNameScreen.position.z);

		float durationLeft = _duration-1.6f;
		
		Utils.showAllChilds(powerupNameScreen);
		
		powerupNameTween = HOTween.To(powerupNameScreen,0.75f,new TweenParms().Prop("position",new PlugVector3X(200)).Ease(EaseType.EaseOutQuad).OnComplete(hidePowerupName,durationLeft));
		

	}

	public void hidePowerupName(TweenEvent data)
	{
		float delay = 1;
		// Without a parameter from OnComplete, the banner holds for 1 s.
		if(data.parms!=null)
		{
			delay = (float)data.parms[0];
		}
		
		powerupNameTween = HOTween.To(powerupNameScreen,0.75f,new TweenParms().Prop("position",new PlugVector3X(500)).Ease(EaseType.EaseOutQuad).Delay(delay).OnComplete(disablePowerupName));
	}

	public void disablePowerupName()
	{
		if(powerupNameTween!=null)
		{
			powerupNameTween.Kill();
			
		}
		Utils.hideAllChilds(powerupNameScreen);
		// The y value is reset to 700, but showPowerupName always places the banner at y=750
		// before showing it.
		powerupNameScreen.position = new Vector3(500,700,powerupNameScreen.position.z);
	}

	public void setStats(Stats _stats)
	{
		// The chapter value is cast to int before it is turned into text.
		statsChapter.text = ""+(int)_stats.chapter;
		statsLevelsCompleted.text = "levels completed: "+_stats.totalLevelsCompleted;
		statsDeaths.text = "total deaths: "+_stats.totalDeaths;
		statsTime.text = "total time: "+_stats.time+"s";
		statsAccuracy.text = "total accuracy: "+_stats.accuracy+"%";
		statsMaxUpgradesUsed.text = "max upgrades used: "+_stats.maxUpgradesUsed;
		statsMoneyCollected.text = "money collected: "+_stats.moneyCollected+"$";

		statsChapter.Commit();
		statsLevelsCompleted.Commit();
		statsDeaths.Commit();
		statsTime.Commit();
		statsAccuracy.Commit();
		statsMaxUpgradesUsed.Commit();
		statsMoneyCollected.Commit();
	}

	/// <summary>
	/// The finished screen slides from x=0 to x=480 to make room for the stats, and the gpg panel
	/// is switched off; hideStatsScreen reverses both steps.
	/// </summary>
	public void showStatsScreen()
	{
		float x1 = 480;
		float y1 = 0;
		float z1 = 0;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.4f;
		
		finishedScreen.position = new Vector3(0,y2,z2);
		
		gpgHideParent();
		HOTween.To(finishedScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));

	}

	public void hideStatsScreen()
	{
		float x1 = 0;
		float y1 = 0;
		float z1 = 0;
		
		float x2 = x1;
		float y2 = y1;
		float z2 = z1;
		
		float moveTime = 0.4f;
		
		finishedScreen.position = new Vector3(480,y2,z2);
		
		gpgShowParent();
		HOTween.To(finishedScreen,moveTime,new TweenParms().Prop("position",new PlugVector3(new Vector3(x1,y1,z1),EaseType.EaseInCubic)));

	}

	public void disableStatsScreen()
	{
		// The stats screen's own visibility is toggled separately from the sliding done by
		// showStatsScreen and hideStatsScreen.
		Utils.hideAllChilds(statsScreen);
	}

	public void enableStatsScreen()
	{
		Utils.showAllChilds(statsScreen);
	}
}
