/*
 * Drives one map button: Awake caches child components, builds a Level that holds the star score
 * thresholds, records the path points from the "lines" children, then sets the unlocked state, the
 * colors and the stars in that order. setColors reads the _unlocked flag that checkIfUnlocked
 * writes, and setStars needs the thresholds from the Level. A click hands the same Level to
 * GameSettings before the popup opens. flashCurrent and stopFlashCurrent share one tweener, so
 * only one flash runs at a time.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;

public class LevelGameObject : MonoBehaviour
{
	private Transform trans;
	protected tk2dTextMesh index;
	protected tk2dSprite icon;
	protected tk2dSprite bg;

	public Vector3[] path;
	protected tk2dButton button;

	public Renderer[] stars = new Renderer[3];

	public BOSS _boss;
	public string _name;
	public float bossHealth;

	private Level level;
	public PLAYER player;
	public CHAPTER chapter;

	public bool isChallenge;
	public List<string> instructions;
	
	// Player data
	public bool _unlocked;
	public float highscore;

	private Tweener tweenFlash;
	
	void Awake()
	{
		this.trans = this.transform;

		this.index = trans.FindChild("index").GetComponent<tk2dTextMesh>();
		this.icon = GetComponent<tk2dSprite>();
		this.bg = trans.FindChild("bg").GetComponent<tk2dSprite>();
		this.button = GetComponent<tk2dButton>();
		this.button.ButtonPressedEvent += onClick;
		
		// Built here because setStars and onClick read its stars2 and stars3 thresholds.
		this.level = new Level(_boss, chapter, player, _name, bossHealth, instructions, isChallenge);
		
		Transform lines = this.trans.FindChild("lines");
		
		if(lines != null)
		{
			this.path = new Vector3[lines.childCount];
			
			for(int i = 0; i < lines.childCount; i++)
			{
				Transform line = this.trans.Find("lines/l"+(i+1));
				this.path[i] = line.position;
			}
			
			// The positions are read before detaching, since the loop above finds the points by
			// their child paths.
			trans.Find("lines").DetachChildren();
		}

		// checkIfUnlocked must run before setColors, which reads _unlocked.
		checkIfUnlocked();
		setColors();

		initStars();
		setStars();
	}	
	
	void onClick (tk2dButton source)
	{
		// Both checks must pass, so a locked level or a busy menu ignores the click.
		if( _unlocked && Menu2.i._clickable )
		{
			// The level is stored before the popup opens.
			GameSettings.i.setCurrentLevel(level);
			
			// Pass data to popup
			Menu2.i.showLevelPopup(
				(int)_boss + 1, 
				_name, 
				string.Empty,
				icon.spriteId,
				level.stars2, 
				level.stars3,
				GameSettings.i.getHighScore(_boss),
				isChallenge,
				level.chapter
			);
		}
	}
	
	private void initStars()
	{
		for (int i = 0; i < 3; i++)
		{
			string name = "stars/star" + (i + 1);
			stars[i] = trans.FindChild(name).renderer;
		}
	}
	
	private void setStars()
	{
		float h = GameSettings.i.getHighScore(_boss);
		
		highscore = h;
		
		// Stars are only ever switched on here. For example, with stars2 = 370, stars3 = 570 and a
		// high score of 400, the first two stars show.
		if (h > 0)
		{
			stars[0].enabled = true;
		}
		if (h >= level.stars2)
		{
			stars[1].enabled = true;
		}
		if (h >=level.stars3)
		{
			stars[2].enabled = true;
		}
	}
	
	public void checkIfUnlocked()
	{
		if (GameSettings.i.isChapterUnlocked(chapter))
		{
			if (!isChallenge)
			{
				if (GameSettings.i.isLevelUnlocked(chapter, _boss)) // LEVEL UNLOCK
				{
					_unlocked = true;
				}
				else
				{
					_unlocked = false;
				}
			}
			else // CHALLENGE
			{
				if (GameSettings.i.isChapterCompleted(chapter))
				{
					_unlocked = true;
				}
				else
				{
					// A locked challenge is hidden, not just dimmed.
					_unlocked = false;
					
					// Hide the challenge so it cannot be selected
					Utils.hideAllChilds(trans);
				}
			}	
		}
		else
		{
			_unlocked = false;
			
			if (isChallenge)
			{
				Utils.hideAllChilds(trans);
			}
		}	
	}
	
	public void setColors()
	{
		if (_unlocked)
		{
			if (!isChallenge)
			{
				if (GameSettings.i.isLevelCurrentProgress(chapter, _boss))
				{
					// The old tween is killed first so that repeated calls do not stack flashes.
					stopFlashCurrent();
					flashCurrent();
				}
				else
				{
					stopFlashCurrent();
				}
			}

			this.index.color = Color.white;
			this.bg.color = new Color(0, 0, 0, 0f);
		}
		else
		{
			stopFlashCurrent();
			this.index.color = new  Color(1, 1, 1, 0.15f);
			this.bg.color = new Color(0, 0, 0, 0.85f);
		}
		
		this.index.Commit();
	}
	
	
	private void flashCurrent()
	{
		// Loops(-1) with Yoyo fades bg back and forth between its current color and white for as
		// long as the tween lives.
		tweenFlash = HOTween.To (this.bg, 0.7f, new TweenParms ()
		                         .Prop ("color", new Holoville.HOTween.Plugins.Core.PlugColor (new Color (1, 1, 1, 1)))
		                         .Loops (-1, LoopType.Yoyo)
		                         .Ease (EaseType.Linear));
	}
	
	private void stopFlashCurrent()
	{
		if (tweenFlash != null) {
			tweenFlash.Kill ();
		}
	}
}

public class Level
{
	public BOSS type;
	
	public string name;
	public List<string> instructions = new List<string>();
	public CHAPTER chapter;
	public PLAYER player;
	public bool isChallenge;
	
	public float stars2;
	public float stars3;
	
	public Level (BOSS _type, CHAPTER _chapter, PLAYER _player, string _name, float _bossHealth, List<string> _instructions, bool _isChallenge)
	{
		this.type = _type;
		this.chapter = _chapter;
		this.player = _player;
		this.name = _name;
		this.instructions = _instructions;
		this.isChallenge = _isChallenge;
		
		if (!isChallenge)
		{
			// For example, with bossHealth 10 and a boss level float of 2: Round(7.6) = 8, so
			// stars2 = 370. On the next line Round(12.4) = 12, so stars3 = 570.
			this.stars2 = _bossHealth*(29 + Mathf.Round(GameSettings.i.getBossLevelFloat(_type) * 3.8f));
			this.stars3 = _bossHealth*(45 + Mathf.Round(GameSettings.i.getBossLevelFloat(_type) * 6.2f));
		}
		else
		{
			// These are fixed multiples of health: 26 + 28 = 54 here, and 42 + Round(44.8) = 87 on
			// the next line.
			this.stars2 = _bossHealth*(26 + Mathf.Round(28));
			this.stars3 = _bossHealth*(42 + Mathf.Round(44.8f));
		}
	}
}
