/*
 * Gives the header text a two-tone colour pair, one dark and one bright, for the current chapter,
 * once, on Awake.
 */
using UnityEngine;

public class ColorChangerHeader : MonoBehaviour 
{
	private tk2dTextMesh text;
	
	void Awake() 
	{
		text = GetComponent<tk2dTextMesh>();
		setColor();
	}
	
	void setColor()
	{
		if(GameSettings.i != null)
		{
		switch(GameSettings.i.getCurrentLevel().chapter)
		{
		case CHAPTER.BLU:
			text.color = new Color(.0f,.26f,.27f);
			text.color2 = new Color(.03f,.6f,.72f);
			break;
		case CHAPTER.AIR:
			text.color = new Color(.26f,.27f,.0f);
			text.color2 = new Color(.86f,.92f,.0f);
			break;
		case CHAPTER.JUN:
			text.color = new Color(0.0f, .23f, 0.0f);
			text.color2 = new Color(0.26f, 1.0f, .0f);
			break;
		case CHAPTER.SPC:
			text.color = new Color(.21f,.0f,.27f);
			text.color2 = new Color(.78f,.0f,.92f);
			break;
		}
		// The text mesh shows the new colours only after Commit. Commit runs for every chapter,
		// including MENU, which has no case.
		text.Commit();
		}
	}
}
