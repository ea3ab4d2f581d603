/*
 * Runs a boss that eases to startPath[1] and then teleports forever. A separate marker object
 * travels to a random spot near one of four fixed positions, taken in turn, and the boss shrinks,
 * grows and jumps onto it. Meanwhile two repeating invokes drop feathers alternately from two x
 * ranges at a fixed height. Phases change the marker's travel time and the feather interval.
 * deactivate stops the shots and tweens, hides the marker and rewinds the position index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossOrly : Boss{
	
	private float featherShootRateP1 = 1.1f;
	private float featherShootRateP2 = 0.95f;
	private float featherShootRateP3 = 0.7f;
	private float teleportRate;
	private float teleportRateP1 = 2.9f;
	private float teleportRateP2 = 2.3f;
	private float teleportRateP3 = 1.7f;
	
	public Vector3[] path;
	public Vector3[] startPath;
	public Projectile featherProjectile;
	public Transform teleportProjectile;
	public tk2dSprite teleportMiddleColor;
	public Transform spawnFeathers;
	public Transform rightWing;
	public Transform leftWing;
	
	Tweener tween;
	Tweener tweenScale;
	Tweener tweenTeleport;
	Tweener tweenTeleportColor;
	Tweener tweenLeftWing;
	Tweener tweenRightWing;
	
	
	List<Projectile> featherProjectiles =  new List<Projectile>();
	
	int indexTeleporter;
	
	float pathSpeed = 4;
	
	Vector3[] teleportPositions = new Vector3[4];
	
	void Start()
	{
		init();
		initTweens();
		for(int i = 0;i<28;i++){
			featherProjectiles.Add((Projectile)Instantiate(featherProjectile,Vector3.zero,Quaternion.identity));
		}		
		// Unparenting lets the marker move in world space, so it does not follow the boss when the
		// boss jumps.
		teleportProjectile.parent = null;
		//################################ IN VIEW
		teleportPositions[0] = new Vector3(360,230,0);
		teleportPositions[1] = new Vector3(360,600,0);
		teleportPositions[2] = new Vector3(120,230,0);
		teleportPositions[3] = new Vector3(120,600,0);
	}
	
	void shootFeatherProjectile1()
	{
		// The shared spawnFeathers transform is moved before activation, so the projectile starts
		// at this random x. shootFeatherProjectile2 differs only in its x range.
		spawnFeathers.position = new Vector3(Random.Range(-29f,158f),805,0);
		foreach(Projectile p in featherProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnFeathers);
				break;
			}
		}
	}
	
	void shootFeatherProjectile2()
	{
		spawnFeathers.position = new Vector3(Random.Range(235f,400f),805,0);
		foreach(Projectile p in featherProjectiles){
			if(!p.gameObject.active){
				p.activate(spawnFeathers);
				break;
			}
		}
	}
	
	void startMovingPath()
	{
		setCanHitTrue();
		startTeleportCoroutine();
	}
	
	void startTeleportCoroutine()
	{
		Utils.hideAllChilds(teleportProjectile);
		StartCoroutine("teleportCoroutine");
	}
	
	/// <summary>
	/// One teleport cycle is 0.5 + (2.9 − 0.2) + 0.2 = 3.4 s, because the wait always uses
	/// teleportRateP1, while the marker's travel time follows the current teleportRate.
	/// </summary>
	IEnumerator teleportCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		teleportProjectile.transform.position = trans.position;
		Utils.showAllChilds(teleportProjectile);
		float currentRate = teleportRateP1;
		
		// The random offset lies within 110 units of the chosen fixed position.
		Vector3 newPos = (Vector3)(Random.insideUnitCircle*110)+teleportPositions[indexTeleporter];
		tweenTeleport = HOTween.To(teleportProjectile,teleportRate,new TweenParms().Prop("position",new PlugVector3(newPos)).Ease(EaseType.EaseInQuad));
		
		tweenTeleportColor.Restart();
		// Wraps after the fourth position, so the marker visits the four fixed positions in order.
		indexTeleporter ++;
		if(indexTeleporter>=teleportPositions.Length)
			indexTeleporter = 0;
		yield return new WaitForSeconds(currentRate-0.2f);
		// tweenScale goes to 0.2 scale in 0.2 s and back (two yoyo loops). Starting it 0.2 s
		// before the jump makes the boss smallest at the moment it moves.
		tweenScale.Restart();
		
		yield return new WaitForSeconds(0.2f);
		teleport();
	}
	
	/// <summary>
	/// Moving to the marker and starting the next coroutine keeps the cycle going with no external
	/// trigger.
	/// </summary>
	void teleport(){
		trans.position = teleportProjectile.transform.position;
		startTeleportCoroutine();
	}
	
	void initTweens()
	{
		tweenLeftWing = HOTween.To(leftWing,0.2f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(20,true)).Loops(-1,LoopType.Yoyo).Delay(Random.Range(0,0.15f)).Ease(EaseType.Linear)
			.Pause().AutoKill(false));
			
		tweenRightWing = HOTween.To(rightWing,0.2f,new TweenParms()
			.Prop("localEulerAngles",new PlugVector3Z(20,true)).Loops(-1,LoopType.Yoyo).Delay(Random.Range(0,0.15f)).Ease(EaseType.Linear)
			.Pause().AutoKill(false));
			
			
		tweenTeleportColor = HOTween.To(teleportMiddleColor,0.25f,new TweenParms()
			.Prop("color",new PlugColor(Color.red)).Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseInOutQuad)
			.Pause().AutoKill(false));
			
		// AutoKill is off so the scale pulse can be Restarted on every teleport.
		tweenScale = HOTween.To(trans,0.2f,new TweenParms()
			.Prop("localScale",new PlugVector3(new Vector3(0.2f,0.2f,0.2f))).Loops(2,LoopType.Yoyo)
			.Pause().AutoKill(false));
	}
	
	// PHASES
	public override void activatePhase1()
	{
		GUIManager.i.setBossHealthMax();
		trans.position = startPath[0];
		Utils.showAllChilds(trans);
		startMoving();
		teleportRate = teleportRateP1;
		// Both invokes share a period of 2.2 s, and the second starts 1.1 s later, so feathers
		// alternate sides every 1.1 s.
		InvokeRepeating("shootFeatherProjectile1",0.001f,featherShootRateP1*2);
		InvokeRepeating("shootFeatherProjectile2",featherShootRateP1,featherShootRateP1*2);
	}
	
	public override void activatePhase2()
	{
		Debug.Log("************* activatePhase2");
		teleportRate = teleportRateP2;
		CancelInvoke("shootFeatherProjectile1");
		CancelInvoke("shootFeatherProjectile2");
		// Same half-period offset at 0.95 s, giving one feather every 0.95 s.
		InvokeRepeating("shootFeatherProjectile1",0.001f,featherShootRateP2*2);
		InvokeRepeating("shootFeatherProjectile2",featherShootRateP2,featherShootRateP2*2);
	}
	
	public override void activatePhase3()
	{
		Debug.Log("************* activatePhase3");
		teleportRate = teleportRateP3;
		CancelInvoke("shootFeatherProjectile1");
		CancelInvoke("shootFeatherProjectile2");
		InvokeRepeating("shootFeatherProjectile1",0.01f,featherShootRateP3*2);
		InvokeRepeating("shootFeatherProjectile2",featherShootRateP3,featherShootRateP3*2);
	}
	
	public override void deactivate()
	{
		base.deactivate();
		CancelInvoke("shootFeatherProjectile1");
		CancelInvoke("shootFeatherProjectile2");
		tween.timeScale = 1f;
		tween.Kill();
		// tweenTeleport exists only after the coroutine has passed its first wait.
		if(tweenTeleport!=null)
			tweenTeleport.Kill();
		
		Utils.hideAllChilds(teleportProjectile);
		// Rewinding the index makes the next fight start again at the first fixed position.
		indexTeleporter = 0;
	}
	
	public override void resetProjectiles()
	{
		foreach(Projectile p in featherProjectiles){
			p.disable();
		}
	}
	
	public override void startMoving()
	{
		tween = HOTween.To(trans,startDuration,new TweenParms()
			.Prop("position",new PlugVector3(startPath[1])).Ease(EaseType.EaseOutQuad)
			.OnComplete(startMovingPath));
		tweenLeftWing.Restart();
		tweenRightWing.Restart();
	}
	
}
