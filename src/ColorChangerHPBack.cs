/*
 * Sets the health bar's background sprite to a dark colour for the current chapter, once, on
 * Awake.
 */
using UnityEngine;

public class ColorChangerHPBack : MonoBehaviour 
{
	private tk2dSprite sprite;
	
	void Awake() 
	{
		sprite = GetComponent<tk2dSprite>();
		setColor();
	}
	
	void setColor()
	{
		// Without GameSettings, or in the MENU chapter, the sprite keeps its own colour.
		if(GameSettings.i != null)
		{
		switch(GameSettings.i.getCurrentLevel().chapter)
		{
		case CHAPTER.BLU:
			sprite.color = new Color(.0f,.15f,.34f);
			break;
		case CHAPTER.AIR:
			sprite.color = new Color(.61f,.37f,.0f);
			break;
		case CHAPTER.JUN:
			sprite.color = new Color(.02f,.27f,.0f);
			break;
		case CHAPTER.SPC:
			sprite.color = new Color(.33f,.03f,.48f);
			break;
		}
		}
	}
}
