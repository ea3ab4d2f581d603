/*
 * Tints the life icon sprite with the current chapter's colour, once, on Awake.
 */
using UnityEngine;

public class ColorChangerLife : MonoBehaviour 
{
	private tk2dSprite sprite;
	
	void Awake() 
	{
		sprite = GetComponent<tk2dSprite>();
		setColor();
	}
	
	void setColor()
	{
		// Nothing changes if GameSettings is missing or the chapter is MENU.
		if(GameSettings.i != null)
		{
		switch(GameSettings.i.getCurrentLevel().chapter)
		{
		case CHAPTER.BLU:
			sprite.color = new Color(.43f,.84f,.94f);
			break;
		case CHAPTER.AIR:
			sprite.color = new Color(.89f,.97f,.0f);
			break;
		case CHAPTER.JUN:
			sprite.color = new Color(0.0f, 1.0f, 0.09f);
			break;
		case CHAPTER.SPC:
			sprite.color = new Color(.76f,.13f,.81f);
			break;
		}
		}
	}
}
