/*
 * Sets the health bar's front sprite to a bright colour for the current chapter, once, on Awake.
 */
using UnityEngine;

public class ColorChangerHPFront : MonoBehaviour 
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
			sprite.color = new Color(.43f,.84f,.94f);
			break;
		case CHAPTER.AIR:
			sprite.color = new Color(.89f,.97f,.0f);
			break;
		case CHAPTER.JUN:
			sprite.color = new Color(.14f,1.0f,.17f);
			break;
		case CHAPTER.SPC:
			sprite.color = new Color(.73f,.16f,.87f);
			break;
		}
		}
	}
}
