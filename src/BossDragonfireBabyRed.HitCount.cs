/*
 * Counts hits on a red dragonfire baby. The first four hits each turn one of the child balls "1"
 * to "4" red. The maxHit-th hit (5 by default) makes the boss spawn a red baby at this spot and
 * resets the count and the balls to black. disable also blackens the balls but keeps timesHit.
 */
using UnityEngine;


public partial class BossDragonfireBabyRed : BossDragonfireBaby
{
	
	public int timesHit;
	public int maxHit = 5;
	
	private tk2dSprite[] colorBalls = new tk2dSprite[4];
	
	void Awake()
	{
		trans = transform;
		
		colorBalls = new tk2dSprite[4]; 
		for (int i = 0; i < 4; i++)
		{
			colorBalls[i] = trans.FindChild((i + 1).ToString()).GetComponent<tk2dSprite>();
		}
		
		Utils.hideAllChilds(trans);		
	}
	
	public override void disable()
	{
		base.disable();
		resetColors();
	}
	
	private void resetColors()
	{
		for (int i = 0; i < colorBalls.Length; i++)
		{
			colorBalls[i].color = Color.black;
		}
	}
	
	void hit()
	{
		if (timesHit < colorBalls.Length)
		{
			colorBalls[timesHit].color = Color.red;
		}
		timesHit++;
		
		if (timesHit >= maxHit)
		{	
			boss.spawnRedBaby(trans.position, trans.rotation);
			timesHit = 0;
			resetColors();
		}
	}
	

	
}
