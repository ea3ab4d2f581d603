/*
 * Drives a level-select menu where one camera is tweened between fixed screen regions (start,
 * options, credits, level info, stats, loading). In the main state the camera instead scrolls
 * vertically over the level map, by touch drag with fling deceleration. Awake finds the scene's
 * level and chapter objects, caches the popup text meshes and makes sure the settings,
 * play-services and in-app-billing singletons exist; a coroutine one frame later picks the first
 * state. changeState is the single path between states: it picks a camera target, kills the
 * previous tween and starts a new one whose completion re-enables clicking or scrolling, or loads
 * the game scene. The _clickable, _scrollable and _canGoBack flags gate input while tweens run,
 * and popup texts read from GameSettings and IAB are redrawn with Commit after each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class Menu2 : MonoBehaviour
{
    //singleton
    public static Menu2 i;
    //properties
    public MENUSTATE2 currentState;
    /// <summary>
    /// Copied from currentState just before each switch, so back() and hideGPGLogin can return from
    /// the play-services popup to whatever state opened it.
    /// </summary>
    public MENUSTATE2 prevState;
    /// <summary>
    /// Camera y while in MAIN, kept inside [minY, maxY] by the scroll code and reseeded by
    /// changeState so the first drag starts where the camera tween ended.
    /// </summary>
    public float scrollPosition;
    /// <summary>
    /// Fling speed in units per second, taken from the last move sample when a touch ends; zeroed
    /// once the fling has decayed or scrolling is turned off.
    /// </summary>
    public float scrollVelocity;
    public float timeTouchPhaseEnded;
    public float deltaPos;
    public float deltaTime;
    /// <summary>
    /// Set in Awake from the positions of levels 38 and 0 (minY with 400 extra below), so the map
    /// cannot scroll past its end levels.
    /// </summary>
    public float maxY;
    public float minY;
    Touch touch;
    public bool _scrollable = false;
    /// <summary>
    /// Mouse-drag anchor: pointer y plus camera y at the press, so subtracting the current pointer
    /// y keeps the map under the cursor.
    /// </summary>
    float startTouchy;
    Camera cam;
    /// <summary>
    /// Only one camera tween is kept; changeState kills it before starting the next so two tweens
    /// never drive the camera at once.
    /// </summary>
    Tweener tween;
    //UI
    //popup container
    public Transform transLevelPopup;
    public Transform transLevelChallenge;
    public Transform transLevelPlay;
    public Transform transLevelContactingStore;
    public Transform transLevelBuy;
    public Transform transLevelIABStatusMSG;

    tk2dTextMesh levelPopupIsChallengeName;
    tk2dTextMesh levelPopupName;
    tk2dSprite levelPopupIcon;
    tk2dTextMesh levelPopupIndex;
    tk2dTextMesh levelPopupStars2;
    tk2dTextMesh levelPopupStars3;
    tk2dTextMesh levelPopupYourScore;
    tk2dTextMesh levelPopupChallenge;
    tk2dTextMesh levelPopupIAB_price;
    tk2dTextMesh levelPopupIAB_statusmsg;
    /// <summary>
    /// Looping colour tween on the challenge text, built paused in initLevelPopup and restarted or
    /// paused per popup.
    /// </summary>
    Tweener tweenPopupChallenge;
    public Transform transStatsPopup;

    tk2dTextMesh statsChapterName;
    tk2dTextMesh statsTime;
    tk2dTextMesh statsDeaths;
    tk2dTextMesh statsLevelsCompleted;
    tk2dTextMesh statsAccuracy;
    tk2dTextMesh statsMaxUpgradesUsed;
    tk2dTextMesh statsMoneyCollected;
    tk2dTextMesh statsCurrentProgress;

    public GameSettings gameSettings;
    public GPG gpg;
    public Transform transGPGPopup;
    public Transform transGPGSignin;
    public Transform transGPGLoading;
    public tk2dTextMesh debugGPG;
    public tk2dAnimatedSprite gpgSignoutLoading;
    public tk2dSprite gpgSignoutController;

    public IAB iab;

    public Transform transRatePopup;

    //OPTIONS MENU ITEMS
    public tk2dTextMesh optionsVibrate;
    public tk2dTextMesh optionsMusic;
    public tk2dTextMesh optionsSoundFX;
    public tk2dTextMesh optionsInstructions;
    public tk2dTextMesh optionsTouchInput;
    public Transform arrow;

    public Transform transDoodas;
    Transform doodasLevel1;
    Transform doodasLevel2;
    Transform doodasLevel3;
    public Transform transPromoSucces;
    public tk2dUITextInput promoInputText;
    public tk2dTextMesh promoTextSucces;
  
    //data
    //dictionary with level and levelgameobject
    public Dictionary<int, LevelGameObject> levelGameObjects2 = new Dictionary<int, LevelGameObject>();
    /// <summary>
    /// Filled in chapter order 1..N; setBGColor walks it backwards and relies on that order.
    /// </summary>
    public List<MenuChapter> menuChapters = new List<MenuChapter>();
    //methods
    void Awake()
    {
        // Assigned before anything else so code reached from the instantiations below can already
        // use Menu2.i.
        i = this;

        // Each singleton prefab is instantiated only when no instance exists yet, so reloading
        // this scene doesn't create a second copy.
        if (GameSettings.i == null)
        {
            Instantiate(gameSettings);
        }

        if (GPG.i == null)
        {
            Instantiate(gpg);
        }

        if (IAB.i == null)
        {
            Instantiate(iab);
        }

        // Restores normal time in case the menu is entered while the game was paused or slowed.
        Time.timeScale = 1;
        initLevelPopup();
        initStatsPopup();
        initDoodas();
        disableArrow();
        Utils.hideAllChilds(transPromoSucces);

        //get LevelGameObjects from scene
        foreach (BOSS boss in System.Enum.GetValues(typeof(BOSS)))
        {
            // Level objects are named after the integer value of their BOSS member, e.g. the
            // object "5" for the member with value 5; values with no such object are only logged.
            GameObject go = GameObject.Find(((int)boss).ToString());
            if (go != null)
            {
                levelGameObjects2.Add((int)go.GetComponent<LevelGameObject>()._boss, go.GetComponent<LevelGameObject>());
            }
            else
            {
                Debug.Log("cant find" + (int)boss + 1);
            }
        }

        // Chapter objects carry single quotes in their names, 'chapter1' through 'chapterN' with N
        // the number of CHAPTER members, so the loop runs 1..N inclusive.
        for (int i = 1; i < System.Enum.GetNames(typeof(CHAPTER)).Length+1; i++)
        {
            GameObject go = GameObject.Find("'chapter" + i + "'");
            if (go != null)
            {
                menuChapters.Add(go.GetComponent<MenuChapter>());
               
            }
            else
            {
                Debug.Log("cant find'chapter" + i + "'");
            }

        }
        
        //set scrollable variables
        maxY = levelGameObjects2[38].transform.position.y;
        // Both bounds require levels 38 and 0 to be in the dictionary; below the first level the
        // map gets 400 units of slack.
        minY = levelGameObjects2[0].transform.position.y - 400;
        cam = Camera.mainCamera;

        // Input starts blocked: scrolling stays off until the first MAIN tween finishes, and back
        // is ignored for 0.55 s.
        setScrollableFALSE();
        setCanGoBackFalse();

        // The first state is chosen in init rather than here.
        StartCoroutine(init());
      
    }
    IEnumerator init () {
        // Yielding a plain value resumes the coroutine on the next frame.
        yield return 9;
        // A fresh launch shows the start screen; coming back from a played level goes straight to
        // the map.
        if (GameSettings.i.getJustPlayed() == false)
        {
            changeState(MENUSTATE2.START);
            // The rate prompt needs more than six recorded plays (seven or more) and no previous
            // rating; the play counter is then reset before the prompt can return.
            if (GameSettings.i.getHasRated() == false && GameSettings.i.getTimesPlayed() > 6)
            {
                showRatePopup();
                GameSettings.i.resetTimesPlayed();
            }
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogScreen("START SCREEN ");
            }
        }
        else
        {
            changeState(MENUSTATE2.MAIN);
        }
        //clean gameobject holder
        Resources.UnloadUnusedAssets();
     
        // The progress arrow animates only when GameSettings reports that the last play advanced
        // progress.
        if (GameSettings.i.justProgressed())
        {
            StartCoroutine(animateProgress());
        }

        setOptions();
        // Signed in: sign-in and loading widgets are hidden. Not signed in after a play: the
        // sign-in button replaces the loading indicator. Otherwise both are left as they are.
        if (GPG.i.isSignedIn ())
        {
            hideGPGLogin();
        }
        else if (GameSettings.i.getJustPlayed())
        {
            hideGPGLoading();
            Utils.showAllChilds(transGPGSignin);
        } 

        // The background tint follows the camera through a 0.5 s poll rather than every frame.
        InvokeRepeating("setBGColor", 0.01f, 0.5f);

    }
    /// <summary>
    /// A single-finger drag moves the map 1:1, opposite to the finger's y motion, and releasing
    /// after a fast move starts a fling that decays linearly to zero over 0.5 s. Called every
    /// Update but acts only in MAIN after scrolling has been enabled.
    /// </summary>
    void scrollANDROID()
    {
        if (currentState == MENUSTATE2.MAIN && _scrollable)
        {
            if (Input.touchCount == 1) // user is touching the screen with a single touch
            {

                touch = Input.GetTouch(0); // get the touch

                if (touch.phase == TouchPhase.Moved) // check is the touch moved
                {
                    deltaPos = touch.deltaPosition.y;
                    deltaTime = touch.deltaTime;
                    scrollPosition -= deltaPos;
                }
                else if (touch.phase == TouchPhase.Ended)
                { // touch ended 
                    // A final move under 10 units starts no fling. Example: a last move of 20
                    // units in 0.02 s gives scrollVelocity 1000 units/s, truncated to a whole
                    // number by the int cast.
                    if (Mathf.Abs(deltaPos) >= 10)
                    { // if the deltaPosition is higher than 10(this is optional but whithout this check the object can be slided with any velocity)
                        scrollVelocity = (int)(deltaPos / deltaTime); // apply evelocity based on touch phase ended deltaTouchPosition
                        timeTouchPhaseEnded = Time.time; // store the time when the touch phase ended
                        deltaPos = 0;
                        deltaTime = 0;
                    }
                }
            }
            else if (scrollVelocity != 0) // slows down over 0.5f seconds
            {
                // Decay trace: 0.25 s after release timeDifference is 0.5, so a 1000 units/s fling
                // moves at 500 that frame; at 0.5 s Lerp reaches 0 and the velocity is cleared.
                float smoothTime = 0.5f;
                float timeDifference = (Time.time - timeTouchPhaseEnded) / smoothTime;
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0, timeDifference);
                scrollPosition -= frameVelocity * Time.deltaTime;
                if (timeDifference >= 1) // after the slide has stopped, velocity's value is set to 0
                {
                    scrollVelocity = 0;
                }
            }
            // The clamp covers both drag and fling, so neither can push the camera past the end
            // levels.
            scrollPosition = Mathf.Clamp(scrollPosition, minY, maxY);
            cam.transform.position = new Vector3(0, scrollPosition, -11);



        }
    }
    /// <summary>
    /// Mouse variant of the drag: no fling, position follows the pointer directly while the button
    /// is held.
    /// </summary>
    void scrollMouse () {

        
        if (currentState == MENUSTATE2.MAIN && _scrollable)
        {
            if (Input.GetMouseButton(0)) {
                if (Input.GetMouseButtonDown(0)) {
                    // Taken only on the press frame; the rest of the same hold reuses it.
                    startTouchy = Input.mousePosition.y + cam.transform.position.y ;
                }
                scrollPosition = startTouchy - Input.mousePosition.y;
                scrollPosition = Mathf.Clamp(scrollPosition, minY, maxY);
                cam.transform.position = new Vector3(0, scrollPosition, -11);
            }
        }
    }
    void scrollDoodas(){
        // InverseLerp clamps to 0..1, e.g. a camera halfway between minY and maxY gives 0.5.
        float diffFactor = Mathf.InverseLerp(minY,maxY,cam.transform.position.y);

        // Each layer is placed at x 0, z 0 at a height proportional to scroll progress; at 0.5 the
        // layers sit at 305, 180 and 97.5, so the first layer moves most (parallax).
        doodasLevel1.position = diffFactor * Vector3.up * 610f;
        doodasLevel2.position = diffFactor * Vector3.up * 360f;
        doodasLevel3.position = diffFactor * Vector3.up * 195f;
    }
    /// <summary>
    /// Layers are looked up by child name under transDoodas and must be found before scrollDoodas
    /// runs in Update.
    /// </summary>
    void initDoodas () {
        doodasLevel1 = transDoodas.FindChild("level_1");
        doodasLevel2 = transDoodas.FindChild("level_2");
        doodasLevel3 = transDoodas.FindChild("level_3");
    }
    void Update()
    {
        // In Unity the Android hardware back button reports as Escape, so both use the same
        // navigation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
        scrollANDROID();
        scrollDoodas();
      
    }

    void changeState(MENUSTATE2 _newState)
    {
        // Defaults put the camera at (0, 0, -10) over 1 s; each case overrides only what differs.
        float x = 0;
        float y = 0;
        float z = -10;
        float time = 1;
       
        switch (_newState)
        {
            case MENUSTATE2.MAIN:
                setScrollableFALSE();
                //if coming from info or stats
                if (currentState == MENUSTATE2.LEVEL_INFO || currentState == MENUSTATE2.STATS)
                {
                    // Leaving the side panels keeps the camera's current height, so the map comes
                    // back where the player left it.
                    time = 0.7f;
                    y = cam.transform.position.y;
                    scrollPosition = y;
                }
                else
                {
                    // From INIT the camera takes a slower 2.6 s sweep.
                    if (currentState == MENUSTATE2.INIT)
                    { time = 2.6f; }
                    int level = (int)GameSettings.i.getLastPlayed();
                    // Otherwise the map is framed 400 units below the last played level, e.g. a
                    // level at y 3000 puts the camera at 2600.
                    y = levelGameObjects2[level].gameObject.transform.position.y - 400;
                    scrollPosition = y;
                }    
                break;
            case MENUSTATE2.START:
                setScrollableFALSE();
                // The start screen sits at (0, -800); OPTIONS and CREDITS extend that row sideways
                // to x -480 and -960.
                y = -800;
       
                break;
            case MENUSTATE2.OPTIONS:
                setScrollableFALSE();
                y = -800;
                x = -480;
            
                break;
            case MENUSTATE2.LEVEL_INFO:
                time = 0.7f;
                setScrollableFALSE();
                // LEVEL_INFO, STATS and LOADING slide right at the current height (x 480, 480 and
                // 960), matching where the show*Popup methods place their panels.
                x = 480;
                y = cam.transform.position.y;
                // When returning from the play-services popup the level panel is already filled,
                // so its visibility is left alone.
                if (currentState != MENUSTATE2.GPG_POPUP)
                {
                Utils.showAllChilds(transLevelPopup);
                Utils.hideAllChilds(transStatsPopup);
                }
               
                break;
            case MENUSTATE2.STATS:
                time = 0.7f;
                setScrollableFALSE();
                x = 480;
                y = cam.transform.position.y;

                Utils.showAllChilds(transStatsPopup);
                Utils.hideAllChilds(transLevelPopup);
    
               
                break;
            case MENUSTATE2.LOADING:
                time = 0.7f;
                setScrollableFALSE();
                x = 960;
                y = cam.transform.position.y;
                break;
            case MENUSTATE2.GPG_POPUP:
                // GPG_POPUP moves nothing: the overlay is shown and no tween is started.
                showGPGPopup();
                break;
            case MENUSTATE2.CREDITS:
                x = -960;
                y = -800;
                break;
            default:
                break;
        }
       
        // Clicks stay blocked until the new tween's completion callback runs.
        setClickableFALSE();
        if (_newState != MENUSTATE2.GPG_POPUP)
        {
        // The completion callback depends on the target: MAIN enables scrolling and clicking,
        // LOADING loads the game scene, any other state only enables clicking.
        if (_newState == MENUSTATE2.MAIN)
            {   
            if (tween != null)
            tween.Kill();
            tween = HOTween.To(cam.transform, time, new TweenParms().Prop("position", new PlugVector3(new Vector3(x, y, z), EaseType.EaseOutExpo)).OnComplete(setScrollableTRUE));
            }
        else
            if (_newState == MENUSTATE2.LOADING)
            {   
            if (tween != null)
            tween.Kill();
            tween = HOTween.To(cam.transform, time, new TweenParms().Prop("position", new PlugVector3(new Vector3(x, y, z), EaseType.EaseOutExpo)).OnComplete(loadScene));
            }
        else
            {
            if (tween != null)
            tween.Kill();
            tween = HOTween.To(cam.transform, time, new TweenParms().Prop("position", new PlugVector3(new Vector3(x, y, z), EaseType.EaseOutExpo)).OnComplete(setClickableTRUE));
            }
        }
        // Recorded after the tween is set up so prevState holds the state being left.
        prevState = currentState;
        currentState = _newState;
    }

    void setClickableTRUE()
    {

        _clickable = true;
    }
    void setClickableFALSE()
    {

        _clickable = false;
    }

    /// <summary>
    /// MAIN's tween callback, so arriving on the map unlocks both kinds of input together.
    /// </summary>
    void setScrollableTRUE()
    {
        setClickableTRUE();
        _scrollable = true;
    }
    void setScrollableFALSE()
    {

        // Clearing the velocity keeps a leftover fling from moving the camera when scrolling is
        // enabled again.
        scrollVelocity = 0;
        _scrollable = false;
    }

    /// <summary>
    /// Back map: START quits, MAIN goes to START, LEVEL_INFO and STATS go to MAIN, OPTIONS goes to
    /// START, CREDITS goes to OPTIONS, GPG_POPUP returns to prevState. Each accepted press locks
    /// back for 0.55 s.
    /// </summary>
    void back()
    {
        if (_canGoBack) {
            setCanGoBackFalse();

            // Any back press stops the level popup's store polling.
            CancelInvoke("checkIAB");

            if (currentState == MENUSTATE2.START)
            {
                Application.Quit();
                return;
            }
            if (currentState == MENUSTATE2.MAIN)
            {
                changeState(MENUSTATE2.START);
                return;
            }
            if (currentState == MENUSTATE2.LEVEL_INFO || currentState == MENUSTATE2.STATS)
            {
                changeState(MENUSTATE2.MAIN);
                return;
            }
            if (currentState == MENUSTATE2.OPTIONS)
            {
                Utils.hideAllChilds(transPromoSucces);
                changeState(MENUSTATE2.START);
                return;
            }
            if (currentState == MENUSTATE2.CREDITS)
            {
                changeState(MENUSTATE2.OPTIONS);
                return;
            }
            if (currentState == MENUSTATE2.GPG_POPUP)
            {
                hideGPGPopup();

                changeState(prevState);
                return;
            }
    
        }
    }

    public bool _canGoBack = true;
    public bool _clickable = true;
    void setCanGoBackFalse () {
        _canGoBack = false;
        // Re-enabled by name after 0.55 s; every call schedules its own Invoke.
        Invoke("setCanGoBackTrue", 0.55f);
    }
    void setCanGoBackTrue () {
        _canGoBack = true;
    }



    void initStatsPopup(){
        statsAccuracy = transStatsPopup.FindChild("accuracy/text").GetComponent<tk2dTextMesh>();
        statsChapterName = transStatsPopup.FindChild("namechapter/value").GetComponent<tk2dTextMesh>();
        statsDeaths = transStatsPopup.FindChild("deaths/text").GetComponent<tk2dTextMesh>();
        statsLevelsCompleted = transStatsPopup.FindChild("levelscompleted/text").GetComponent<tk2dTextMesh>();
        statsMaxUpgradesUsed = transStatsPopup.FindChild("maxupgradesused/text").GetComponent<tk2dTextMesh>();
        statsMoneyCollected = transStatsPopup.FindChild("moneycollected/text").GetComponent<tk2dTextMesh>();
        statsTime = transStatsPopup.FindChild("time/text").GetComponent<tk2dTextMesh>();
        statsCurrentProgress = transStatsPopup.FindChild("progress/text").GetComponent<tk2dTextMesh>();
    }

    public void showStatsPopup (Stats _stats) {
        // The panel is moved to the camera's current height at x 480, the spot the STATS state
        // targets; its content is read from GameSettings in setStatsPopup.
        transStatsPopup.position = new Vector3(480,cam.transform.position.y,0);
        changeState(MENUSTATE2.STATS);
        setStatsPopup();
    }
    void setStatsPopup(){
        Stats _stats = GameSettings.i.getCurrentMenuStats();
   
        statsLevelsCompleted.text = "levels completed: " +  _stats.totalLevelsCompleted.ToString();
        statsChapterName.text = "" + (int)_stats.chapter;
        statsDeaths.text = "total deaths: " + _stats.totalDeaths.ToString();
        statsTime.text = "total time: " + _stats.time.ToString() + "s";
        statsAccuracy.text = "total accuracy: " + _stats.accuracy.ToString() + "%";
        statsMaxUpgradesUsed.text = "max upgrades used: " + _stats.maxUpgradesUsed.ToString();
        statsMoneyCollected.text = "money collected: " + _stats.moneyCollected + "$";
        // Progress is shown one-based, e.g. a stored 0 displays "current boss: 1".
        statsCurrentProgress.text = "current boss: " + (_stats.currentProgress + 1);
        // A tk2dTextMesh shows new text only after Commit, so each changed mesh is committed.
        statsChapterName.Commit();
        statsLevelsCompleted.Commit();
        statsDeaths.Commit();
        statsTime.Commit();
        statsAccuracy.Commit();
        statsMaxUpgradesUsed.Commit();
        statsMoneyCollected.Commit();
        statsCurrentProgress.Commit();
    }

    void initLevelPopup(){
        levelPopupIcon = transLevelPopup.FindChild("icon").GetComponent<tk2dSprite>();
        levelPopupName = transLevelPopup.FindChild("name/text").GetComponent<tk2dTextMesh>();
        levelPopupIsChallengeName = transLevelPopup.FindChild("challenge/nametext").GetComponent<tk2dTextMesh>();
        levelPopupIndex = transLevelPopup.FindChild("index/text").GetComponent<tk2dTextMesh>();
        levelPopupStars2 = transLevelPopup.FindChild("2stars/text").GetComponent<tk2dTextMesh>();
        levelPopupStars3 = transLevelPopup.FindChild("3stars/text").GetComponent<tk2dTextMesh>();
        levelPopupYourScore = transLevelPopup.FindChild("4score/score").GetComponent<tk2dTextMesh>();
        levelPopupChallenge = transLevelPopup.FindChild("challenge/c_text").GetComponent<tk2dTextMesh>();
        levelPopupIAB_price = transLevelPopup.FindChild("iab_unlock_chapter/c_text/price").GetComponent<tk2dTextMesh>();
        levelPopupIAB_statusmsg = transLevelPopup.FindChild("iab_statusmsg/msg").GetComponent<tk2dTextMesh>();
    
        // Built once as an endless (-1) yellow yoyo loop, paused, with AutoKill(false) so
        // showLevelPopup can Restart or Pause the same tween again and again.
        tweenPopupChallenge = HOTween.To(levelPopupChallenge,0.3f,new TweenParms().Prop("color",new PlugColor(Color.yellow)).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear).Pause().AutoKill(false).OnUpdate(flashChallengeText));
    }
    /// <summary>
    /// Colour changes on a tk2dTextMesh appear only after Commit, so the tween commits on every
    /// update.
    /// </summary>
    void flashChallengeText () {
        levelPopupChallenge.Commit();
    }

    public void showLevelPopup (int _id, string _bossName, string _bossInfo, int _icon, float _stars2, float _stars3, float _score, bool _isChallenge,CHAPTER _chapter) {
        // Placed at the camera's height at x 480, where the LEVEL_INFO state slides the camera.
        transLevelPopup.position = new Vector3(480,cam.transform.position.y,0);
        changeState(MENUSTATE2.LEVEL_INFO);
        if (_isChallenge) {
            levelPopupIsChallengeName.text = _bossName;
            levelPopupIsChallengeName.Commit();
            Utils.showAllChilds(transLevelChallenge);
            tweenPopupChallenge.Restart();
        } else {
            tweenPopupChallenge.Pause();
            Utils.hideAllChilds(transLevelChallenge);
        }

        // Buttons: free chapter shows play only; store loaded and CHAPTER.JUN unpurchased hides
        // play and sets the price; purchased leaves play; store not yet loaded leaves the
        // contacting message and polls checkIAB every 0.5 s until it loads.
        if (!IAB.i.isChapterFreeToPlay(_chapter))
        {
            if (IAB.i.isIABLoaded())
            {
                if (IAB.i.isChapterPurchased(CHAPTER.JUN) == false)
                {
                    Utils.hideAllChilds(transLevelPlay);
                    Utils.hideAllChilds(transLevelContactingStore);
                    Utils.hideAllChilds(transLevelIABStatusMSG);
                    levelPopupIAB_price.text = IAB.i.getChapterPrice(CHAPTER.JUN);
                    levelPopupIAB_price.Commit();
                }
                else
                {
                    Utils.hideAllChilds(transLevelContactingStore);
                    Utils.hideAllChilds(transLevelBuy);
                    Utils.hideAllChilds(transLevelIABStatusMSG);
                }
            }
            else
            {
                Utils.hideAllChilds(transLevelPlay);
                Utils.hideAllChilds(transLevelBuy);
                Utils.hideAllChilds(transLevelIABStatusMSG);
                InvokeRepeating("checkIAB", 0.2f, 0.5f);
            }
        }
        else
        {
            Utils.hideAllChilds(transLevelContactingStore);
            Utils.hideAllChilds(transLevelBuy);
            Utils.hideAllChilds(transLevelIABStatusMSG);
        }

        levelPopupName.text = _bossName;
        levelPopupName.Commit();
        levelPopupIndex.text = _id.ToString();
        levelPopupIndex.Commit();
        levelPopupStars2.text = _stars2.ToString();
        levelPopupStars2.Commit();
        levelPopupStars3.text = _stars3.ToString();
        levelPopupStars3.Commit();
        levelPopupYourScore.text = _score.ToString();
        levelPopupYourScore.Commit();
        levelPopupIcon.SetSprite(_icon);
      
    }

    /// <summary>
    /// Stops the store polling and swaps buy and contacting for the play button.
    /// </summary>
    public void setSuccesfullyPurchased () {
        CancelInvoke("checkIAB");
        Utils.hideAllChilds(transLevelContactingStore);
        Utils.hideAllChilds(transLevelBuy); 
        Utils.showAllChilds(transLevelPlay);
    }
    public void setIABStatusMsg(string _msg) {
        levelPopupIAB_statusmsg.text = _msg;
        levelPopupIAB_statusmsg.Commit();
        // The message stays until the next showLevelPopup or checkIAB hides it.
        Utils.showAllChilds(transLevelIABStatusMSG);
    }
    public void showRatePopup () {
        Utils.showAllChilds(transRatePopup);
    }
    public void hideRatePopup () {
        Utils.hideAllChilds(transRatePopup);
    }



    public void showGPGPopup() {
        Utils.showAllChilds(transGPGPopup);
    }
    public void hideGPGPopup () {
        Utils.hideAllChilds(transGPGPopup);
    }
    public void showGPGSignoutLoading () {
        // Swaps the sign-out button for a spinner; hideGPGSignoutLoading reverses the swap.
        gpgSignoutController.gameObject.SetActive(false);
        gpgSignoutLoading.gameObject.SetActive(true);
    }

    public void hideGPGSignoutLoading () {
        gpgSignoutController.gameObject.SetActive(true);
        gpgSignoutLoading.gameObject.SetActive(false);
    }

    public void hideGPGLogin () {
        hideGPGLoading();
        Utils.hideAllChilds(transGPGSignin);

        // If the sign-in popup was open, a successful login closes it and returns to the state
        // that opened it.
        if (currentState == MENUSTATE2.GPG_POPUP)
        {
            hideGPGPopup();
            changeState(prevState);
        }

    }
    public void hideGPGLoading() {
        Utils.hideAllChilds(transGPGLoading);
    }
    public void showGPGLogin() {
        hideGPGLoading();
        Utils.showAllChilds(transGPGSignin);
    }

    IEnumerator animateProgress () {
        // Waits for one physics step before placing the arrow.
        yield return new WaitForFixedUpdate();
        arrow.gameObject.SetActive(true);
        int justProgressedBoss = (int)GameSettings.i.justProgressedBoss();
        // A negative value means no boss path is animated.
        if (justProgressedBoss >= 0)
        {

            // The arrow starts at the first path point so it doesn't slide in from its old
            // position.
            arrow.position = levelGameObjects2[justProgressedBoss].path[0];

            // Travels the level's curved path over 3.5 s after a 0.2 s delay, turned along its
            // direction, then hides.
            HOTween.To(arrow, 3.5f, new TweenParms().Prop("position", new PlugVector3Path(levelGameObjects2[justProgressedBoss].path, PathType.Curved).OrientToPath()).Ease(EaseType.Linear).Delay(0.2f).OnComplete(disableArrow));
        }

    }

    void disableArrow () {
        arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mirrors five settings into option labels; each onClickOPTIONS_* toggle repeats the same
    /// mapping for its setting.
    /// </summary>
    void setOptions()
    {
        if (GameSettings.i.getVibrate())
        {
            optionsVibrate.text = "on";
        }
        else
        {
            optionsVibrate.text = "off";
        }
        optionsVibrate.Commit();

        if (GameSettings.i.getMusic())
        {
            optionsMusic.text = "on";
        }
        else
        {
            optionsMusic.text = "off";
        }
        optionsMusic.Commit();

        if (GameSettings.i.getSoundFX())
        {
            optionsSoundFX.text = "on";
        }
        else
        {
            optionsSoundFX.text = "off";
        }
        optionsSoundFX.Commit();

        if (GameSettings.i.getShowInstructions())
        {
            optionsInstructions.text = "on";
        }
        else
        {
            optionsInstructions.text = "off";
        }
        optionsInstructions.Commit();

        if (GameSettings.i.getTouchInputDefault())
        {
            optionsTouchInput.text = "default";
        }
        else
        {
            optionsTouchInput.text = "anywhere";
        }
        optionsTouchInput.Commit();
    }

    void onClickMain () {
        changeState(MENUSTATE2.MAIN);
    }

    void onClickLoadLevel () {
        changeState(MENUSTATE2.LOADING);
    }
    void onClickOPTIONS () {
        changeState(MENUSTATE2.OPTIONS);
    }
    void onClickOPTIONS_VIBRATE () {
        // Writes the inverted value, then reads it back to choose the label.
        GameSettings.i.setVibrate(!GameSettings.i.getVibrate());

        if (GameSettings.i.getVibrate())
        {
            optionsVibrate.text = "on";
        }
        else
        {
            optionsVibrate.text = "off";
        }

        optionsVibrate.Commit();
    }
    void onClickOPTIONS_MUSIC () {
        GameSettings.i.setMusic(!GameSettings.i.getMusic());
        if (GameSettings.i.getMusic())
        {
            optionsMusic.text = "on"; 
        }
        else
        {
            optionsMusic.text = "off";
        }
        optionsMusic.Commit();

    }
    void onClickOPTIONS_SOUNDFX () {
        GameSettings.i.setSoundFX(!GameSettings.i.getSoundFX());
        if (GameSettings.i.getSoundFX())
        {
            optionsSoundFX.text = "on";
        }
        else
        {
            optionsSoundFX.text = "off";
        }
        optionsSoundFX.Commit();
    }
    void onClickOPTIONS_INSTRUCIONS () {
        GameSettings.i.setShowInstructions(!GameSettings.i.getShowInstructions());
        if (GameSettings.i.getShowInstructions())
        {
            optionsInstructions.text = "on";
        }
        else
        {
            optionsInstructions.text = "off";
        }
        optionsInstructions.Commit();
    }
    void onClickOPTIONS_TOUCHINPUT () {
        GameSettings.i.setTouchInputDefault(!GameSettings.i.getTouchInputDefault());
        if (GameSettings.i.getTouchInputDefault())
        {
            optionsTouchInput.text = "default";
        }
        else
        {
            optionsTouchInput.text = "anywhere";
        }
        optionsTouchInput.Commit();
    }
    void onClickOPTIONS_SIGNOUT()
    {
        if (GPG.i.isSignedIn())
        {
            showGPGSignoutLoading();
            GPG.i.signOut();
            // Polls every 0.5 s; checkIfLoggedOut restores the button, shows sign-in and stops the
            // polling once signed out.
            InvokeRepeating("checkIfLoggedOut", 0.01f, 0.5f);
        }
    }
    void onClickOPTIONS_RESET () {
        // Removes every PlayerPrefs key of the app.
        PlayerPrefs.DeleteAll();
    }

    void onClickOPTIONS_REFUND () {
        IAB.i.consumeProductChapter3Test();
    }

    void onClickOPTIONS_CREDITS () {
        changeState(MENUSTATE2.CREDITS);
    }
    void onClickGPG_SIGNIN () {
        GPG.i.authenticate();
    }
    void onClickGPG_ACHIEVEMENTS () {
        // Without sign-in the play-services popup state opens instead.
        if (GPG.i.isSignedIn())
            GPG.i.showAchievements();
        else
            changeState(MENUSTATE2.GPG_POPUP);
            
    }
    void onClickGPG_LEADERBOARDS () {
        if (GPG.i.isSignedIn())
            GPG.i.showLeaderboard(GameSettings.i.getCurrentLevel());
        else
            changeState(MENUSTATE2.GPG_POPUP);
    }

    void onClickIAP_BUYCHAPTER()
    {
        IAB.i.purchaseProduct(CHAPTER.JUN);
    }

    void onClickRateHide () {
        hideRatePopup();
    }
    void onClickRateOpenMarket () {
        hideRatePopup();
        // Marks the game as rated so init's prompt no longer appears.
        GameSettings.i.setHasRatedTrue();
        Application.OpenURL("market://details?id=com.example.rockets");
    }
    void onClickFeedback () {
        Application.OpenURL("mailto:feedback@rockets.example?subject=[Feedback The Rockets]");
    }
    void onClickResetChapter () {
        // Resets stats, redraws the stats panel, then re-evaluates unlocked state and colours of
        // every level.
        GameSettings.i.resetStats();
        setStatsPopup();
        foreach (KeyValuePair<int, LevelGameObject> go in levelGameObjects2)
        { 
            go.Value.checkIfUnlocked();
            go.Value.setColors();
        }
    }

    void onClickPromoCode () {
        string code = promoInputText.Text;
        // A matching code sets the promo flag and shows the success panel, which back from options
        // hides again; any other input is only logged.
        if ( code == "BEXIERDHSEW" || code == "AEXISJXHSEH")
        {
            Debug.Log("succes");
            GameSettings.i.setPromoCodeTrue();
            promoTextSucces.text = "succesfully unlocked all chapters!";
            promoTextSucces.Commit();
            Utils.showAllChilds(transPromoSucces);
        }
        else
        {
            Debug.Log("fail");
        }
    }
    void onClickConsumeC3 () {
        IAB.i.consumeProductChapter3Test();
    }

    void setBGColor () {
        // Walks chapters from last to first and takes the first whose y is below camera y + 400.
        // E.g. chapters at 0, 1000, 2000 with the camera at 1200: 1600 > 2000 fails, 1600 > 1000
        // passes, so the second chapter's tint is used. If none passes the tint is unchanged.
        for (int i = menuChapters.Count - 1; i >= 0; i-- ) {
            if (cam.transform.position.y + 400 > menuChapters[i].y) {
                BG.i.setColorMenu(menuChapters[i].chapter);
                return;
            }
        }
    }
    public void setGPGDebugText(string _text)
    {
        debugGPG.text = _text;
        debugGPG.Commit();
    }
    void checkIAB () {
        // Does nothing until the store loads; then shows buy with price or play, hides the rest
        // and cancels its own polling.
        if (IAB.i.isIABLoaded()) {
            if (IAB.i.isChapterPurchased(CHAPTER.JUN) == false) {
                Utils.hideAllChilds(transLevelPlay);
                Utils.hideAllChilds(transLevelContactingStore);
                Utils.showAllChilds(transLevelBuy);
                Utils.hideAllChilds(transLevelIABStatusMSG);
                levelPopupIAB_price.text = IAB.i.getChapterPrice(CHAPTER.JUN);
                levelPopupIAB_price.Commit();
            } else {
                Utils.hideAllChilds(transLevelContactingStore);
                Utils.hideAllChilds(transLevelBuy);
                Utils.showAllChilds(transLevelPlay);
                Utils.hideAllChilds(transLevelIABStatusMSG);
            }

            CancelInvoke("checkIAB");
        }
    }

    /// <summary>
    /// After a purchase every level re-evaluates its unlocked state and colours.
    /// </summary>
    public void IAB_chapterPurchased () {
        foreach (KeyValuePair<int, LevelGameObject> go in levelGameObjects2)
        {
            go.Value.checkIfUnlocked();
            go.Value.setColors();
        }
    }

    void checkIfLoggedOut () {
        if (GPG.i.isSignedIn() == false) {
            // Goes through the singleton rather than this instance.
            i.hideGPGSignoutLoading();
            i.showGPGLogin();
            CancelInvoke("checkIfLoggedOut");
        }
    }

    void loadScene()
    {
        // Runs as the LOADING tween's callback, so the scene switch follows the camera slide.
        Application.LoadLevel("_scene");
    }
}
