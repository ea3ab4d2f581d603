/*
 * Drives a two-body boss: a moon and a sun transform are moved along HOTween paths while
 * coroutines fire pooled projectiles. Each activatePhase method copies that phase's constants into
 * the working rate fields, then starts a movement chain whose OnComplete callbacks begin the
 * looping paths and the shooting coroutines. The coroutines read the working fields every cycle
 * and restart themselves by name, so a phase change alters the pattern on the next cycle and
 * StopCoroutine with the same name ends a chain. The projectile pools are filled once in Start,
 * and an inactive pooled object counts as free.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using System.Collections.Generic;

public class BossLunalux : Boss {

	/// <summary>
	/// Working values read by the shooting coroutines; only the activatePhase methods set them,
	/// from the P1, P2 and P3 constants below.
	/// </summary>
	private float moonShootRate;
	private float amountMoon;
	private float sunShootRate;
	private float amountSun;
	private int spawnSun;
	private float lineShootRate;
		
	private float moonShootRateP1 = 0.65f;
	private float moonShootRateP3 = 1f;
	private int amountMoonP1 = 1;
	private int amountMoonP3 = 2;
	/// <summary>
	/// Pause after each single moon shot inside a burst, added on top of moonShootRate. Phase 1:
	/// one shot, 0.2 s, then 0.65 s, so a burst starts about every 0.85 s; phase 3: two shots (0.4
	/// s) plus 1 s, about 1.4 s.
	/// </summary>
	private float timeBetweenMoon = 0.2f;
	private float sunShootRateP2 = 1f;
	private float sunShootRateP3 = 0.9f;
	private int amountSunP2 = 2;
	private int amountSunP3 = 2;
	private int spawnSunP2 = 3;
	private int spawnSunP3 = 3;
	private float timeBetweenSun = 0.2f;
	/// <summary>
	/// Duration in seconds of the non-looping moves between phases, unlike the speed-based looping
	/// paths.
	/// </summary>
	private float transitionTime = 2.2f;

	private float lineShootRateP1 = 3.6f;
	private float lineShootRateP2 = 3.1f;
	private float lineShootRateP3 = 2.9f;

	public Vector3[] startPathMoon;
	public Vector3[] pathMoonP1;
	public Vector3 endPathMoonP1;
	public Vector3[] startPathSun;
	public Vector3[] pathSunP2;
	public Vector3[] pathMoonP3;
	public Vector3[] pathSunP3;
	
	private List<Projectile> moonProjectiles = new List<Projectile>();
	private List<Projectile> sunProjectiles = new List<Projectile>();
	private List<Projectile> lineProjectiles = new List<Projectile>();
	public Projectile moonProjectile;
	public Projectile sunProjectile;
	public Projectile lineProjectile;
	
	public Transform moon;
	public Transform sun;
	public Transform sunSpikesBig;
	public Transform sunSpikesSmall;
	Tweener tweenMoon;
	Tweener tweenSun;
	Tweener tweenSunSpikeBig;
	Tweener tweenSunSpikeSmall;
	public Transform spawnMoonProjectile;
    public Transform[] spawnSunProjectile;
	Transform spawnLineProjectile;
	
	public tk2dSprite[] ambientStars;
	/// <summary>
	/// One tween per entry of ambientStars, same index; built in initTweens.
	/// </summary>
	Tweener[] tweenAmbientStar;

	/// <summary>
	/// Local spawn position as it was in Start; each moon shot offsets from this stored value
	/// rather than from the last randomised one, so offsets do not accumulate.
	/// </summary>
	public Vector3 spawnMoonPosition;
		
	void Start () {
		init();
		initTweens();

		// Pools of 20 moon, 20 sun and 10 line projectiles. A coroutine that finds no inactive
		// entry simply fires fewer shots that cycle.
		for(int i = 0; i < 20; i++){
			moonProjectiles.Add((Projectile)Instantiate(moonProjectile, Vector3.zero, Quaternion.identity));
			sunProjectiles.Add((Projectile)Instantiate(sunProjectile, Vector3.zero, Quaternion.identity));
		}
		for(int i = 0; i < 10; i++){
			lineProjectiles.Add((Projectile)Instantiate(lineProjectile, Vector3.zero, Quaternion.identity));
		}
		spawnMoonPosition = spawnMoonProjectile.localPosition;
		
		// Helper transform that is positioned and rotated before each line shot and passed to
		// activate as its spawn point.
		spawnLineProjectile = new GameObject("spawnLineProjectile").transform;
	}
	
	void startMovingMoonP1(){

		// Runs as the OnComplete of startMoving, so setCanHitTrue is called only after the entry
		// along startPathMoon has finished.
		setCanHitTrue();
		// Loops(-1, Yoyo) runs pathMoonP1 forward then backward forever; SpeedBased makes speed a
		// units-per-second value rather than a duration, and LookAt keeps the moon facing a fixed
		// point.
		tweenMoon = HOTween.To(moon, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(pathMoonP1, PathType.Curved).LookAt(new Vector3(240,330,0)))
					.Ease(EaseType.Linear)
					.Loops(-1, LoopType.Yoyo)
					.SpeedBased()
					);
		StartCoroutine("shootMoonProjectile");
		StartCoroutine("shootLineProjectile");
		HOTween.showPathGizmos = true;
	}

	void startMovingSunP2(){
		// Moon firing stops for all of phase 2, while the line coroutine keeps running at the
		// phase 2 rate. The looping moon tween is killed before the new one is assigned so two
		// tweens do not drive the same position.
		StopCoroutine("shootMoonProjectile");
		tweenMoon.Kill();
		tweenMoon = HOTween.To(moon, transitionTime, 
					new TweenParms()
					.Prop("position", new PlugVector3(endPathMoonP1))
					.Ease(EaseType.EaseOutSine)
					);
		// The sun enters along startPathSun; only when that finishes does startPathSunP2 start its
		// loop and its shooting.
		tweenSun = HOTween.To(sun, transitionTime, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(startPathSun, PathType.Curved))
					.Ease(EaseType.EaseOutSine)
					.OnComplete(startPathSunP2)
					);
	}

	void startPathSunP2(){
		// Plain Loops(-1) restarts pathSunP2 from its first point each time, unlike the yoyo moves
		// of phases 1 and 3.
		tweenSun = HOTween.To(sun, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(pathSunP2, PathType.Curved))
					.Ease(EaseType.Linear)
					.Loops(-1)
					.SpeedBased()
				);
		StartCoroutine("shootSunProjectile");
	}

	void startP3(){
		// Both bodies first move to the first point of their phase 3 path so the looping paths
		// start without a jump. Only the moon tween calls startPathP3; the sun firing begun in
		// phase 2 keeps running and picks up the phase 3 rates.
		tweenMoon.Kill();
		tweenMoon = HOTween.To(moon, transitionTime, 
					new TweenParms()
					.Prop("position", new PlugVector3(pathMoonP3[0]))
					.Ease(EaseType.EaseOutSine)
					.OnComplete(startPathP3)
					);
		tweenSun.Kill();
		tweenSun = HOTween.To(sun, transitionTime, 
					new TweenParms()
					.Prop("position", new PlugVector3(pathSunP3[0]))
					.Ease(EaseType.EaseOutSine)
					);
	}

	
	void startPathP3(){
		// Restarts the moon firing stopped in phase 2, now with amountMoonP3 shots per burst.
		StartCoroutine("shootMoonProjectile");
		tweenMoon = HOTween.To(moon, speed, 
			    new TweenParms()
			    .Prop("position", new PlugVector3Path(pathMoonP3, PathType.Curved).LookAt(new Vector3(240,330,0)))
			    .Ease(EaseType.Linear)
			    .Loops(-1, LoopType.Yoyo)
			    .SpeedBased()
			    );
		tweenSun = HOTween.To(sun, speed, 
			    new TweenParms()
			    .Prop("position", new PlugVector3Path(pathSunP3, PathType.Curved))
			    .Ease(EaseType.Linear)
			    .Loops(-1, LoopType.Yoyo)
			    .SpeedBased()
			    );
	}
	
	IEnumerator shootLineProjectile() {
		
		// At most one line projectile per cycle: the first inactive one is fired from the helper,
		// given a random z rotation of 70 to 110 degrees and a random y of 135 to 475 at x = -60.
		// With none free, nothing fires until the next cycle.
		foreach(Projectile p in lineProjectiles){
			if(!p.gameObject.active){
				spawnLineProjectile.eulerAngles = new Vector3(0, 0, Random.Range(70f, 110f));
				spawnLineProjectile.position = new Vector3(-60, Random.Range(135f, 475f), 0);
				p.activate(spawnLineProjectile);
				break;
			}
		}
		
		yield return new WaitForSeconds(lineShootRate);
		// Restarts by name rather than looping, so StopCoroutine with the same string can end the
		// chain.
		StartCoroutine("shootLineProjectile");
		
	}
	
	IEnumerator shootMoonProjectile() {
		
		
		// Each burst takes the first inactive projectile per shot; the yield sits before break, so
		// the gap follows every shot. If the whole pool is active, that iteration fires nothing
		// and does not wait.
		for(int i = 0; i < amountMoon ; i ++){
			foreach(Projectile p in moonProjectiles){
				if(!p.gameObject.active){
					// Random horizontal offset of up to 20 either way around the stored spawn
					// position, with rotation reset to zero.
					spawnMoonProjectile.localPosition = spawnMoonPosition + new Vector3(Random.Range(-20f, 20f), 0, 0);
					spawnMoonProjectile.eulerAngles = new Vector3(0, 0, 0);
					p.activate(spawnMoonProjectile);
					yield return new WaitForSeconds(timeBetweenMoon);
					break;
				}
			}
		}
		
		yield return new WaitForSeconds(moonShootRate);
		StartCoroutine("shootMoonProjectile");
	}
	
	IEnumerator shootSunProjectile() {
		
		// amountSun volleys, each firing one projectile from each of the first spawnSun entries of
		// spawnSunProjectile, so that array needs at least spawnSun entries. Phase 2: 2 volleys of
		// 3 shots 0.2 s apart, then 1 s, about 1.4 s per cycle.
		for(int i = 0; i < amountSun ; i ++){
			for(int j = 0; j < spawnSun ; j ++){
				foreach(Projectile p in sunProjectiles){
					if(!p.gameObject.active){
						p.activate(spawnSunProjectile[j]);
						break;
					}
				}
			}
			yield return new WaitForSeconds(timeBetweenSun);
		}
		yield return new WaitForSeconds(sunShootRate);
		StartCoroutine("shootSunProjectile");
	}
	
	void initTweens() {
		// Built paused with AutoKill(false) so the tweens stay alive until rotateSunSpikes
		// restarts them in phase 2. The big ring turns a relative 180 degrees every 20 s, adding
		// on each Incremental loop; the small ring turns 360 degrees every 2.3 s.
		tweenSunSpikeBig = HOTween.To(sunSpikesBig, 20.0f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(180, true)).Loops(-1, LoopType.Incremental).Ease(EaseType.Linear).Pause().AutoKill(false));
		tweenSunSpikeSmall = HOTween.To(sunSpikesSmall, 2.3f, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(360, true)).Loops(-1).Ease(EaseType.Linear).Pause().AutoKill(false));

		tweenAmbientStar = new Tweener[ambientStars.Length];

		for(int i = 0; i < ambientStars.Length; i++){
			// Each star fades toward transparent black over a random 2 to 4 s after a random delay
			// of up to 1 s, so stars do not pulse in step; paused until startAmbientStars.
			tweenAmbientStar[i] = HOTween.To(ambientStars[i], Random.Range(2f, 4f), 
				new TweenParms()
				.Prop("color", new PlugColor(new Color(0, 0, 0, 0)))
				.Loops(-1)
				.Delay(Random.Range(0, 1.0f))
				.Ease(EaseType.EaseInOutBounce)
				.Pause()
				.AutoKill(false));
		}
	}

	void rotateSunSpikes() {
		tweenSunSpikeBig.Restart();
		tweenSunSpikeSmall.Restart();
	}

	void startAmbientStars() {
		foreach(Tweener t in tweenAmbientStar){
			t.Restart();
		}
	}
	
	public override void activatePhase1() {
		GUIManager.i.setBossHealthMax();
		// Both bodies are placed at the first point of their entry paths before any tween starts;
		// the sun stays there until phase 2.
		moon.position = startPathMoon[0];
		sun.position = startPathSun[0];
		moonShootRate = moonShootRateP1;
		amountMoon = amountMoonP1;
		lineShootRate = lineShootRateP1;
		startAmbientStars();
		Utils.showAllChilds(trans);
		startMoving();
	}
	
	
	public override void activatePhase2() {
		Debug.Log("************* activatePhase2");
		spawnSun = spawnSunP2;
		sunShootRate = sunShootRateP2;
		amountSun = amountSunP2;
		lineShootRate = lineShootRateP2;
		rotateSunSpikes();
		startMovingSunP2();
	}

	public override void activatePhase3() {
		Debug.Log("************* activatePhase3");
		moonShootRate = moonShootRateP3;
		amountMoon = amountMoonP3;
		spawnSun = spawnSunP3;
		sunShootRate = sunShootRateP3;
		amountSun = amountSunP3;
		lineShootRate = lineShootRateP3;
		startP3();
	}
	
	public override void deactivate(){
		StopCoroutine("shootMoonProjectile");
		StopCoroutine("shootSunProjectile");
		base.deactivate();
		
		// tweenSun stays null until phase 2 begins, so both tweens are checked before Kill.
		if(tweenSun != null)
			tweenSun.Kill();
		if(tweenMoon != null)
			tweenMoon.Kill();
	}
	
	public override void resetProjectiles(){
		// Disables every pooled projectile in all three pools, whether active or not.
		foreach(Projectile p in moonProjectiles){
			p.disable();
		}
		foreach(Projectile p in sunProjectiles){
			p.disable();
		}
		foreach(Projectile p in lineProjectiles){
			p.disable();
		}
	}
	
	public override void startMoving() {
		// Single pass along startPathMoon, not looped; its OnComplete begins phase 1 movement and
		// firing.
		tweenMoon = HOTween.To(moon, speed, 
					new TweenParms()
					.Prop("position", new PlugVector3Path(startPathMoon, PathType.Curved).LookAt(new Vector3(240,330,0)))
					.Ease(EaseType.Linear)
					.SpeedBased()
					.OnComplete(startMovingMoonP1)
					);
	}
}
