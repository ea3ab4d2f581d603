/*
 * Colours the background sprite by chapter and exposes it through a static instance. Outside scene
 * 0, Awake sets the current chapter's colour at once. In scene 0, Awake starts a near-instant red
 * tween, and setColorMenu later replaces any running tween with a 0.49-second fade to the chosen
 * chapter's colour.
 */
using UnityEngine;

public class BG : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several BG objects wake, the last one is the one other code reaches.
	/// </summary>
	public static BG i;
	
	private tk2dSprite sprite;

	private Holoville.HOTween.Tweener tween;
	
	private void Awake() 
	{
		i = this;
		sprite = GetComponent<tk2dSprite>();
		if(Application.loadedLevel == 0)
		{
			tween = Holoville.HOTween.HOTween.To(sprite, .001f, new Holoville.HOTween.TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(Color.red)));
		}else setColor();
	}
	
	void setColor()
	{
		if(GameSettings.i != null)
		{
		switch(GameSettings.i.getCurrentLevel().chapter)
		{
		case CHAPTER.MENU:
			sprite.color = new Color(.22f,.83f,.0f);
			break;
		case CHAPTER.BLU:
			sprite.color = new Color(0.370f, 0.870f, 1.0f);
			break;
		case CHAPTER.AIR:
			sprite.color = new Color(.92f,1.0f,.0f);
			break;
		case CHAPTER.JUN:
			sprite.color = new Color(0.0f, 1.0f, .06f);
			break;
		case CHAPTER.SPC:
			sprite.color = new Color(.76f,.0f,1.0f);
			break;
		}
		}
	}
	
	public void setColorMenu(CHAPTER _newChapter)
	{
		// Killing the old tween first stops two tweens from writing the colour at the same time.
		if(tween != null)
			tween.Kill();
		// CHAPTER.MENU has no case here, so the old tween is killed and the colour stays where it
		// stopped.
		switch(_newChapter)
		{
		case CHAPTER.BLU:
			tween = Holoville.HOTween.HOTween.To(sprite, .49f, new Holoville.HOTween.TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(new Color(0.370f, 0.870f, 1.0f))));
			break;
		case CHAPTER.AIR:
			tween = Holoville.HOTween.HOTween.To(sprite, .49f, new Holoville.HOTween.TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(new Color(.92f,1.0f,.0f))));
			break;
		case CHAPTER.JUN:
			tween = Holoville.HOTween.HOTween.To(sprite, .49f, new Holoville.HOTween.TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(new Color(0.0f, 1.0f, .06f))));
			break;
		case CHAPTER.SPC:
			tween = Holoville.HOTween.HOTween.To(sprite, .49f, new Holoville.HOTween.TweenParms().Prop("color", new Holoville.HOTween.Plugins.Core.PlugColor(new Color(.76f,.0f,1.0f))));
			break;
		}
	}
	
	public tk2dSprite getBG()
	{
		return sprite;
	}
}
