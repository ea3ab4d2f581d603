/*
 * Drives a boss made of a chain of star transforms that HOTween slides between three preset
 * formations, drawing beams between neighbouring stars and firing meteors and balls from pooled
 * projectiles. activatePhase1 sets the phase values and calls startMoving, which drops the stars
 * from y 1000 to 720 and invokes startP1 once that tween ends. startP1 runs
 * startTransitionStarMap, which starts the meteor loop, moves to the first formation, then starts
 * the ball loop and transitionStarMap. Each loop coroutine waits and restarts itself by name, so
 * deactivate can stop it with StopCoroutine by name. activatePhase2 and activatePhase3 only swap
 * the timing and speed fields that these loops read on each pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class BossZodiax : Boss
{
    /// <summary>
    /// Per-phase seconds a formation move takes; later phases are shorter, and the other per-phase
    /// groups below likewise make each phase fire faster.
    /// </summary>
    private float transitionTimeP1 = 3.0f;
    private float transitionTimeP2 = 2.7f;
    private float transitionTimeP3 = 2.4f;
                  
    /// <summary>
    /// Seconds a formation is held before the next move; also the lifetime given to each beam.
    /// </summary>
    private float stayTimeP1 = 5.0f;
    private float stayTimeP2 = 4.6f;
    private float stayTimeP3 = 4.2f;
    
    private float fireRateMeteosP1 = 2.1f;
    private float fireRateMeteosP2 = 1.4f;
    private float fireRateMeteosP3 = 0.9f;
    
    private float flySpeedMeteosP1 = 265.0f;
    private float flySpeedMeteosP2 = 280.0f;
    private float flySpeedMeteosP3 = 305.0f;
    
    private int amountMeteosP1 = 4;
    private int amountMeteosP2 = 5;
    private int amountMeteosP3 = 6;
    private float timeBetweenMeteos = 0.3f;
    
    private float ballShootRateP1 = 1.6f;
    private float ballShootRateP2 = 1.3f;
    private float ballShootRateP3 = 1.05f;
    
    private float ballFlySpeedP1 = 175.0f;
    private float ballFlySpeedP2 = 185.0f;
    private float ballFlySpeedP3 = 195.0f;
    
    /// <summary>
    /// Pools of 20 per kind, filled in Start; a shot takes the first inactive entry and is skipped
    /// when every entry is active.
    /// </summary>
    private List<Projectile> meteosProjectiles = new List<Projectile>();
    private List<ProjectileScale> scaleProjectiles = new List<ProjectileScale>();
    private List<Projectile> ballProjectiles = new List<Projectile>();
    private List<Vector3[]> starPositions = new List<Vector3[]>();
    /// <summary>
    /// Sized 7, so stars may hold at most 7 transforms or the tween loops index past the end.
    /// </summary>
    private Tweener[] tweenStar = new Tweener[7];
    private Tweener[] tweenStarRotation = new Tweener[7];
        
    /// <summary>
    /// Current-phase values copied in by activatePhaseN; the loops read them on every pass, so a
    /// phase change applies from the next read.
    /// </summary>
    private int amountMeteos;
    private float fireRateMeteos;
    private float transitionTime;
    private float stayTime;
    private float ballShootRate;
    private float ballFlySpeed;
    private float flySpeedMeteos;
    
    public Projectile meteosProjectile;
    public ProjectileScale scaleProjectile;
    public Projectile ballProjectile;
        
    /// <summary>
    /// The last star gets no beam, ball or flash; it only closes the shape.
    /// </summary>
    public Transform[] stars;
    public Vector3[] starPosition1;
    public Vector3[] starPosition2;
    public Vector3[] starPosition3;
    /// <summary>
    /// Per formation, the index of the star whose randomized position the last star copies.
    /// </summary>
    public int[] lastStarIndex;
    private int starIndex = 0;
    public Transform spawnMeteos;
    private bool spawnMeteosLeft = true;

    private Tweener[] tweenColorStar;
    private int starBallIndex = 0;
    
    /// <summary>
    /// List order makes starIndex 0, 1 and 2 select starPosition1, starPosition2 and starPosition3.
    /// </summary>
    private void Start()
    {
        init();
        initTweens();
        for (int i = 0; i < 20; i++)
        {
            scaleProjectiles.Add((ProjectileScale)Object.Instantiate(scaleProjectile, Vector3.zero, Quaternion.identity));
            meteosProjectiles.Add((Projectile)Object.Instantiate(meteosProjectile, Vector3.zero, Quaternion.identity));
            ballProjectiles.Add((Projectile)Object.Instantiate(ballProjectile, Vector3.zero, Quaternion.identity));
        }

        starPositions.Add(starPosition1);
        starPositions.Add(starPosition2);
        starPositions.Add(starPosition3);
    }

    private IEnumerator startTransitionStarMap() {        
        setCanHitTrue();
        StartCoroutine("shootMeteosProjectile");        
        for (int i = 0; i < stars.Length; i++)
        {
            tweenStar[i] = HOTween.To(stars[i], transitionTime, new TweenParms().Prop("position", new PlugVector3(starPositions[starIndex][i])).Ease(EaseType.EaseOutQuad));
        }
        // Each star except the last turns to face the next: the Atan2 angle in degrees plus 90, so
        // a neighbour straight to the right gives 90 and one straight above gives 180.
        for (int i = 0; i < stars.Length - 1; i++)
        {            
            float _dx = starPositions[starIndex][i+1].x - starPositions[starIndex][i].x;
            float _dy = starPositions[starIndex][i + 1].y - starPositions[starIndex][i].y;
            float _angle = Mathf.Atan2(_dy, _dx) * 180.0f / Mathf.PI + 90.0f;
            tweenStarRotation[i] = HOTween.To(stars[i], transitionTime, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(_angle)).Ease(EaseType.EaseOutQuad));
        }        
        HOTween.showPathGizmos = true;        
        // Wraps 2 back to 0, so transitionStarMap continues with the formation after this one.
        starIndex++;
        if (starIndex >= 3)
        {
            starIndex = 0;
        }       
        // Waiting exactly transitionTime lets the move tweens finish, so the beams span the final
        // star positions.
        yield return new WaitForSeconds(transitionTime);        
        shootScaleProjectile();
        StartCoroutine("shootBallProjectile");
        StartCoroutine("transitionStarMap");
    }

    private IEnumerator transitionStarMap()
    {                        
        yield return new WaitForSeconds(stayTime);

        Vector3[] starRANDOMPositions = new Vector3[starPositions[starIndex].Length];        
        for (int i = 0; i < stars.Length-1; i++)
        {
            // Each star except the last lands at a random point within 35 units of its formation
            // point.
            starRANDOMPositions[i] = starPositions[starIndex][i] + (Vector3)Random.insideUnitCircle*35.0f;
        }
        // The last star copies an already chosen position, for example index 0 puts it on top of
        // the first star.
        starRANDOMPositions[starRANDOMPositions.Length-1] = starRANDOMPositions[lastStarIndex[starIndex]];
        for (int i = 0; i < stars.Length; i++)
        {
            tweenStar[i] = HOTween.To(stars[i], transitionTime, new TweenParms().Prop("position", new PlugVector3(starRANDOMPositions[i])).Ease(EaseType.EaseOutQuad));
        }
        for (int i = 0; i < stars.Length - 1; i++)
        {
            float _dx = starRANDOMPositions[i+1].x - starRANDOMPositions[i].x;
            float _dy = starRANDOMPositions[i + 1].y - starRANDOMPositions[i].y;
            float _angle = Mathf.Atan2(_dy, _dx) * 180.0f / Mathf.PI + 90.0f;
            tweenStarRotation[i] = HOTween.To(stars[i], transitionTime, new TweenParms().Prop("localEulerAngles", new PlugVector3Z(_angle)).Ease(EaseType.EaseOutQuad));
        }
        HOTween.showPathGizmos = true;
        starIndex++;
        if (starIndex >= 3)
        {
            starIndex = 0;
        }        
        yield return new WaitForSeconds(transitionTime);        
        shootScaleProjectile();
        // Restarting by name instead of looping keeps this stoppable with
        // StopCoroutine("transitionStarMap").
        StartCoroutine("transitionStarMap");
    }
    
    private void shootScaleProjectile()
    {
        // One beam per neighbouring pair, its length set to the distance between the two stars and
        // its duration to stayTime so it lasts until the next move.
        for (int i = 0; i < stars.Length - 1; i++)
        {
            foreach (ProjectileScale projectile in scaleProjectiles)
            {
                if (!projectile.gameObject.active)
                {                                        
                    projectile.duration = stayTime;
                    float _scaleX = (stars[i].position - stars[i+1].position).magnitude;
                    projectile.activate(stars[i], _scaleX);
                    break;
                }
            }
        }        
    }
    
    private IEnumerator shootMeteosProjectile()
    {
        // Volleys alternate between x -80 and x 500 at a random height from 350 to 760.
        if (spawnMeteosLeft)
        {
            spawnMeteos.position = new Vector3(-80.0f, Random.Range(760.0f, 350.0f), 0);
        }
        else
        {
            spawnMeteos.position = new Vector3(500.0f, Random.Range(760.0f, 350.0f), 0);
        }
        // Aims at the player's y and at the player's x clamped to 55..425; the whole volley shares
        // this one angle.
        float _dx = Mathf.Clamp(Player.i.trans.position.x, 55.0f, 425.0f) - spawnMeteos.position.x;
        float _dy = Player.i.trans.position.y - spawnMeteos.position.y;
        float _angle = Mathf.Atan2(_dy,_dx) * 180.0f / Mathf.PI + 90.0f;
        spawnMeteos.eulerAngles = new Vector3(0, 0, _angle);
        for(int i = 0; i < amountMeteos; i++)
        {
            foreach (Projectile projectile in meteosProjectiles)
            {
                if (!projectile.gameObject.active)
                {
                    projectile.speed = flySpeedMeteos;
                    projectile.activate(spawnMeteos);
                    break;
                }
            }
            yield return new WaitForSeconds(timeBetweenMeteos);
        }
        spawnMeteosLeft = !spawnMeteosLeft;
        // One cycle lasts amountMeteos times timeBetweenMeteos plus fireRateMeteos, e.g. 4 * 0.3 +
        // 2.1 = 3.3 s in phase 1.
        yield return new WaitForSeconds(fireRateMeteos);
        StartCoroutine("shootMeteosProjectile");
    }

    private IEnumerator shootBallProjectile()
    {
        // The firing star flashes red as its ball leaves.
        flashBall();
        foreach (Projectile projectile in ballProjectiles)
        {
            if (!projectile.gameObject.active)
            {
                projectile.speed = ballFlySpeed;
                projectile.activate(stars[starBallIndex]);
                break;
            }
        }
        starBallIndex++;
        // starBallIndex cycles 0..stars.Length-2, matching tweenColorStar's length, e.g. 0..5 with
        // 7 stars.
        if (starBallIndex > (stars.Length - 2))
        {
            starBallIndex = 0;
        }
        yield return new WaitForSeconds(ballShootRate);
        StartCoroutine("shootBallProjectile");
    }
    
    private void initTweens()
    {        
        // Tweens are paused and not auto-killed so flashBall can Restart them; 6 yoyo loops of
        // 0.08 s go red and back three times in 0.48 s.
        tweenColorStar = new Tweener[stars.Length-1];
        for (int i = 0; i < (stars.Length - 1); i++)
        {            
            tweenColorStar[i] = HOTween.To(stars[i].GetComponent<tk2dSprite>(), 0.08f, new TweenParms().Prop("color", new PlugColor(Color.red)).Loops(6, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad).Pause().AutoKill(false));
        }
    }   

    private void flashBall()
    {
        tweenColorStar[starBallIndex].Restart();
    }

    public override void activatePhase1()
    {
        GUIManager.i.setBossHealthMax();
        spawnMeteosLeft = true;
        transitionTime = transitionTimeP1;
        stayTime = stayTimeP1;
        amountMeteos = amountMeteosP1;        
        fireRateMeteos = fireRateMeteosP1;
        ballShootRate = ballShootRateP1;
        ballFlySpeed = ballFlySpeedP1;
        flySpeedMeteos = flySpeedMeteosP1;
        // Stars start in a row above the view at x 40, 120, 200 and so on, y 1000; startMoving
        // drops them straight down to y 720.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].position = new Vector3(40.0f + i*80.0f, 1000, 0);
        }
        Utils.showAllChilds(trans);
        startMoving();
    }
        
    public override void activatePhase2()
    {
        Debug.Log("************* activatePhase2");
        // Only values change here; no coroutine restarts, and the meteor side and starIndex carry
        // on from where they are.
        transitionTime = transitionTimeP2;
        stayTime = stayTimeP2;
        amountMeteos = amountMeteosP2;
        fireRateMeteos = fireRateMeteosP2;
        ballShootRate = ballShootRateP2;
        ballFlySpeed = ballFlySpeedP2;
        flySpeedMeteos = flySpeedMeteosP2;
       
    }
    public override void activatePhase3()
    {
        Debug.Log("************* activatePhase3");
        transitionTime = transitionTimeP3;
        stayTime = stayTimeP3;
        amountMeteos = amountMeteosP3;
        fireRateMeteos = fireRateMeteosP3;
        ballShootRate = ballShootRateP3;
        ballFlySpeed = ballFlySpeedP3;
        flySpeedMeteos = flySpeedMeteosP3;
        
    }
    public override void deactivate()
    {
        // CancelInvoke covers deactivation before startP1 has fired; the position and rotation
        // tweens are killed afterwards so the stars stop moving.
        CancelInvoke("startP1");
        StopCoroutine("startTransitionStarMap");
        StopCoroutine("transitionStarMap");
        StopCoroutine("shootBallProjectile");
        StopCoroutine("shootMeteosProjectile");
        base.deactivate();
        foreach (Tweener tween in tweenStar)
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }
        foreach (Tweener tween in tweenStarRotation)
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }
    }

    /// <summary>
    /// Every pooled projectile goes through disable, active or not.
    /// </summary>
    public override void resetProjectiles()
    {
        foreach (Projectile meteo in meteosProjectiles)
        {
            meteo.disable();
        }
        foreach (ProjectileScale scale in scaleProjectiles)
        {
            scale.disable();
        }
        foreach (Projectile ball in ballProjectiles)
        {
            ball.disable();
        }
    }

    public override void startMoving()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            tweenStar[i] = HOTween.To(stars[i], startDuration, new TweenParms().Prop("position", new PlugVector3(new Vector3(40.0f + i * 80.0f, 720, 0))).Ease(EaseType.EaseOutQuad));
        }
        // The extra 0.1 s makes startP1 run after the drop tween has ended.
        Invoke("startP1", startDuration + 0.1f);
    }

    private void startP1()
    {
        StartCoroutine("startTransitionStarMap");
    }
}
