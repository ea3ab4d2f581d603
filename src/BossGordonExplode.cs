/*
 * A bomb flies to a random point, alternating sides on each launch, then circles while turning
 * red. After a delay it bursts into a ring of pooled fragments. Awake hides it and builds the
 * fragment pool. activate starts the flight and a slow spin, and arrival calls circulate, which
 * schedules explode and starts the circling, a faster spin and the color fade. Enough hits defuse
 * it first, because disable cancels the pending explode and kills all three tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class BossGordonExplode : Projectile
{
	//OBJETCS
	public	int				amountProjectiles;
	public	float			rotateSpeed;
	public	int				difuseHits;
	public	float			timeBeforeExplosion;
	public	Vector3[]		path;
	public	Transform		spawn;
	public 	Projectile		projectile;
	
	private List<Projectile> projectiles		=	new List<Projectile>();
	/// <summary>
	/// Reset to zero on each activation. With difuseHits 3, the fourth hit disables the bomb.
	/// </summary>
	private float			hitsTaken;
	/// <summary>
	/// Flips on each activation, so consecutive launches alternate between the two target ranges.
	/// </summary>
	private bool			_leftOrRight;
	
	private	Tweener			tweenRotate;
	private	Tweener			tweenColor;
	
	private	tk2dSprite		sprite;
	
	// METHODS	
	#region LOCAL METHODS			
		void Awake(){
			
			trans		=	transform;
			sprite		=	GetComponent<tk2dSprite>();
			Utils.hideAllChilds(trans);
			
			for(int i = 0; i < amountProjectiles; i++)
				projectiles.Add((Projectile)Instantiate(projectile, Vector3.zero, Quaternion.identity));
						
		}
	
		private	void	explode(){
			
			// For example, 8 fragments give 45°, fired at 0, 45 and so on up to 315. With an empty
			// pool the loop never runs and the bomb only disables.
			float _angleStep	=	360f/projectiles.Count;
			
			for(int i = 0; i < projectiles.Count; i++){
				spawn.localEulerAngles		=	new Vector3(0,0,_angleStep * i);
				foreach(Projectile _p in projectiles)
					if(!_p.gameObject.active){
						_p.activate(spawn);
						break;
					}
			}
			
			disable();
		}
		
		void OnTriggerEnter(Collider _col){

			switch (_col.gameObject.layer) {
				
				case 10:
					hitsTaken ++;
					if(hitsTaken > difuseHits)
						disable();
						
					// This still runs on the defusing hit, so the hitting projectile is consumed
					// and the explosion is shown then too.
					_col.GetComponent<Projectile>().disableHIT();
					
					Player.i.showMainExplosion(trans.position+Vector3.back);
					break;
			}	
		}
	#endregion
		
	#region OVERIDE METHODS
		public 	override	void	activate(Transform _t){
			
			trans.position		=	_t.position;
			trans.rotation		=	_t.rotation;
			
			// Black is restored because circulate fades the sprite toward red.
			sprite.color		=	Color.black;
			hitsTaken 			=	0;
			
			// The two x ranges overlap between 220 and 260, and both sides share the same y range.
			Vector3 _target;
			
			if(_leftOrRight)
				_target 		=	new Vector3(Random.Range(220f, 435f), Random.Range(140f, 500f), 0);
			else
				_target 		=	new Vector3(Random.Range(45f, 260f), Random.Range(140f, 500f), 0);
		
			_leftOrRight		=	!_leftOrRight;
			
			Utils.showAllChilds(trans);
			
			// Speed based, so speed is in units per second; arrival triggers circulate.
			tweener		=	HOTween.To(trans, speed, 
				                       	new TweenParms()
				                        .Prop("position", new PlugVector3(_target))
				                        .SpeedBased()
				                        .OnComplete(circulate)
									   );
			
			tweenRotate		=	HOTween.To(trans, rotateSpeed*0.25f, 
				                       	new TweenParms()
				                        .Prop("localEulerAngles", new PlugVector3(new Vector3(0,0,360), true))
				                        .Loops(-1)
				                        .Ease(EaseType.Linear)
				                        .SpeedBased()
									   );									   
		}
		
		private	void	circulate(){
			
			// The color tween below uses the same timeBeforeExplosion, so the sprite reaches red
			// as it bursts.
			Invoke("explode", timeBeforeExplosion);
			
			tweener		=	HOTween.To(trans, speed *0.25f, 
				                       	new TweenParms()
				                        .Prop("position", new PlugVector3Path(path, true, PathType.Curved))
				                        .SpeedBased()
				                        .Loops(-1, LoopType.Restart)
									   );
			// rotation						   
			tweenRotate.Kill();
			// The quarter-speed spin from activate is killed just above, so only this full-speed
			// spin drives the rotation.
			tweenRotate		=	HOTween.To(trans, rotateSpeed, 
				                       	new TweenParms()
				                        .Prop("localEulerAngles", new PlugVector3(new Vector3(0,0,360), true))
				                        .Loops(-1)
				                        .Ease(EaseType.Linear)
				                        .SpeedBased()
									   );		
			// color				
			tweenColor		=	HOTween.To(sprite, timeBeforeExplosion, 
				                       	new TweenParms()
				                        .Prop("color", new PlugColor(Color.red))
				                        .Ease(EaseType.EaseInSine)
									   );					   
		}
		
		public	override	void	disable(){
			CancelInvoke("explode");
			Utils.hideAllChilds(trans);
			if(tweener != null)
				tweener.Kill();
			if(tweenRotate != null)
				tweenRotate.Kill();
			if(tweenColor != null)
				tweenColor.Kill();
		}
		
		/// <summary>
		/// Called from the boss's resetProjectiles to disable every fragment in this pool.
		/// </summary>
		public	void	resetProjectiles(){
			foreach(Projectile _p in projectiles)
				_p.disable();
		}
		#endregion
}
