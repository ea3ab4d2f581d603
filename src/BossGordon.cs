/*
 * Drives a boss that flies in along one curved path, then patrols a second path forever while
 * firing from two projectile pools. The firing rate speeds up with each phase. Start builds both
 * pools and an aim transform that Update eases toward the player. Both movement tweens turn the
 * boss to face that aim point. activatePhase1 starts the entry tween, and its completion starts
 * the patrol and the first firing schedule. Later phases restart those schedules by method name,
 * and deactivate cancels them and kills the tween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class BossGordon : Boss
{
	
	//OBJETCS
	public Projectile		mainProjectile;
	public Projectile		ballProjectile;
	public Transform		spawnBallProjectile;
	public	Vector3[]		startPath;	
	public	Vector3[]		path;
		
	//VARIABLES
	
	private	float			ballShootRateP1		=	1.4f;
	private	float			ballShootRateP2		=	1.1f;
	private	float			ballShootRateP3		=	0.75f;
	
	private	float			mainShootRateP1		=	1.0f;
	private	float			mainShootRateP2		=	0.8f;
	private	float			mainShootRateP3		=	0.6f;
	
	/// <summary>
	/// Seconds for one pass along path, because the patrol tween is not speed based.
	/// </summary>
	private	float			pathSpeed		=	50f;

	
	/// <summary>
	/// Fixed pools filled in Start with 11 balls and 6 main shots. If every pooled projectile is
	/// active, that shot is skipped.
	/// </summary>
	private List<Projectile> mainProjectiles	=	new List<Projectile>();
	private List<Projectile> ballProjectiles	=	new List<Projectile>();
	
	private	Tweener			tween;
	
	/// <summary>
	/// Shared aim point for both movement tweens.
	/// </summary>
	private Transform 		lookAt;

	// METHODS	
	#region LOCAL METHODS			
		void Start(){
		
			init();
			
			//Adding ballProjectiles
			for(int i = 0; i < 11; i++)
				ballProjectiles.Add((Projectile)Instantiate(ballProjectile, Vector3.zero, Quaternion.identity));
			
			//Adding mainProjectiles
			for(int i = 0; i < 6; i++)
				mainProjectiles.Add((Projectile)Instantiate(mainProjectile, Vector3.zero, Quaternion.identity));
						
			lookAt = new GameObject("LOOKAT_GORDON").transform;
		}
		
		private	void	shootBallProjectile(){
			
			foreach(Projectile _p in ballProjectiles)
				if(!_p.gameObject.active){
					_p.activate(spawnBallProjectile);
					break;
				}
		}
		
		private	void	shootMainProjectile(){
			
			foreach(Projectile _p in mainProjectiles)
				if(!_p.gameObject.active){
					_p.activate(spawnBallProjectile);
					break;
				}
		}
		
		private	void	startMovingPath(){
			setCanHitTrue();
			tween		=	HOTween.To(trans, pathSpeed, 
				                       	new TweenParms()
				                        .Prop("position", new PlugVector3Path(path, PathType.Curved).LookAt(lookAt))
				                        .Ease(EaseType.Linear)
										.Loops(-1, LoopType.Yoyo)
									   );
										
			// Firing begins only after the entry tween completes. Scheduling uses method names as
			// strings, so renaming those methods stops firing without an error.
			InvokeRepeating("shootBallProjectile", 0.01f, ballShootRateP1);		
		    InvokeRepeating("shootMainProjectile", 0.1f, mainShootRateP1);		
		}
		
		private 	void	Update(){
			// Closes deltaTime*5 of the gap each frame, about 0.08 at 60 fps, so the boss turns
			// smoothly instead of snapping onto the player.
			lookAt.position	=	Vector3.Lerp( lookAt.position, Player.i.trans.position, Time.deltaTime*5);
		}
		
	#endregion
		
	#region OVERIDE METHODS
		public	override	void	activatePhase1(){
			GUIManager.i.setBossHealthMax();			
			trans.position		=	startPath[0];
			Utils.showAllChilds(trans);
			startMoving();	
		}
		
		public	override	void	activatePhase2(){
			Debug.Log("************* activatePhase2");
			CancelInvoke("shootBallProjectile");
			CancelInvoke("shootMainProjectile");
			// Cancelling first keeps only one schedule per method. The first shot waits half the
			// old rate (1.4*0.5 = 0.7 s), then repeats every 1.1 s.
			InvokeRepeating("shootBallProjectile", ballShootRateP1*.5f, ballShootRateP2);			
			InvokeRepeating("shootMainProjectile", mainShootRateP1*.5f, mainShootRateP2);

		}
		
		public	override	void	activatePhase3(){
			Debug.Log("************* activatePhase3");
			CancelInvoke("shootBallProjectile");
			CancelInvoke("shootMainProjectile");
			// For example, the first ball comes after 0.55 s and then every 0.75 s; the first main
			// shot comes after 0.4 s and then every 0.6 s.
			InvokeRepeating("shootBallProjectile", ballShootRateP2*.5f, ballShootRateP3);			
			InvokeRepeating("shootMainProjectile", mainShootRateP2*.5f, mainShootRateP3);

		}
		
		public	override	void	deactivate(){
			base.deactivate();
			CancelInvoke("shootBallProjectile");
			CancelInvoke("shootMainProjectile");
			if(tween != null){
				tween.timeScale = 1;
				tween.Kill();
			}
		}
		
		public	override	void	resetProjectiles(){
			// The explicit cast requires the ball prefab to be a BossGordonExplode. Each ball
			// disables its own fragments before itself.
			foreach(BossGordonExplode _p in ballProjectiles){
				_p.resetProjectiles();
				_p.disable();
			}
			foreach(Projectile _p in mainProjectiles)
				_p.disable();
		}

		public	override	void	startMoving(){
			// On completion, startMovingPath switches to the looping patrol and starts firing.
			tween		=	HOTween.To(trans, startDuration, 
				                       	new TweenParms()
				                        .Prop("position", new PlugVector3Path(startPath, PathType.Curved).LookAt(lookAt))
				                        .Ease(EaseType.EaseOutQuad)
				                        .OnComplete(startMovingPath)
									   );
		}
		#endregion

}
