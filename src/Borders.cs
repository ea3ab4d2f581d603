/*
 * Sizes four edge sprites to cover the screen area beyond an 800 by 480 layout, with a much larger
 * margin in scene 0.
 */
using UnityEngine;

public class Borders : MonoBehaviour 
{
	public tk2dSprite top,bot,right,left;
	
	void Start()
	{
		float width = tk2dCamera.Instance.ScreenExtents.width;
		float height = Mathf.Abs(tk2dCamera.Instance.ScreenExtents.height);
		float offset = 5f;
		if(Application.loadedLevel == 0)
			offset = 200.0f;
		if(height > 800.0f)
		{	
			// For example, a height of 1000 gives (200/2)/4 + 5 = 30 outside scene 0. In that case
			// the bottom sprite is also moved up to y 56, and its margin is 19 instead.
			top.scale = new Vector3(120.0f,((height - 800.0f)/2f)/4f+offset,1.0f);
			if(Application.loadedLevel == 0)
			{	
				bot.transform.localPosition = new Vector3(0.0f,0.0f,5.0f);
				bot.scale = new Vector3(120.0f,((height - 800.0f)/2f)/4f+offset,1.0f);
			}
			else
			{
				bot.transform.localPosition = new Vector3(0.0f,56.0f,5.0f);
				bot.scale = new Vector3(120.0f,((height - 800.0f)/2f)/4f+19.0f,1.0f);
			}
		}
		
		if(width > 480.0f)
		{
			right.scale = new Vector3(200.0f,((width - 480.0f)/2f)/4f+offset,1.0f);
			left.scale = new Vector3(200.0f,((width - 480.0f)/2f)/4f+offset,1.0f);
		}
	}
}
