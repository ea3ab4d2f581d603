/*
 * Shows a "hold here" hint in one of two modes, chosen once from the touch-input setting. Start
 * hides both hint groups and the finger collider, then init stores the matching show and hide
 * routines in the activate and disable delegate fields. Callers run activate with a position and
 * later disable. The fields stay unset until Start has run.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class HoldHerePulse : MonoBehaviour {
    public Transform transDEFAULT,
                     transANYWHERE;

    public tk2dSprite holdHerePulse;
    public Transform text;
    public tk2dSprite[] lines;
    public Transform fingerCollider;

    public tk2dSprite[] linesDefault;

    public Activate activate;
    public Disable disable;

	// Use this for initialization
	void Start () {
        Utils.hideAllChilds(transDEFAULT);
        Utils.hideAllChilds(transANYWHERE);
        Utils.hideAllChilds(fingerCollider);
        gameObject.SetActive(true);       
      
        init();

	}


    /// <summary>
    /// Filled only in the anywhere branch of init; the default routines never read it.
    /// AutoKill(false) keeps both tweens alive so later Restart and Pause calls can reuse them.
    /// </summary>
    Tweener[] tweens=new Tweener[2];

    void init() {
        if (!GameSettings.i.getTouchInputDefault()) {
            Color _col=new Color(1, 1, 1, 0);
            // Fades alpha to 0 and back forever (Yoyo) on unscaled time, so the pulse keeps
            // running when Time.timeScale is 0; it stays paused until activateANYWHERE restarts
            // it.
            tweens[0] = HOTween.To(holdHerePulse, 1.8f, new TweenParms().Prop("color", new PlugColor(_col))
                .Loops(-1,LoopType.Yoyo).Ease(EaseType.EaseInCubic)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate).Pause().AutoKill(false));

            tweens[1] = HOTween.To(holdHerePulse, 1.8f, new TweenParms().Prop("scale", new PlugVector3(new Vector3(1.2f, 1.2f, 1)))
                .Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInCubic)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate).Pause().AutoKill(false));

            Utils.showAllChilds(fingerCollider);
            
            activate = activateANYWHERE;
            disable = disableANYWHERE;
        } else {
            Utils.hideAllChilds(fingerCollider);
            activate = activateDEFAULT;
            disable = disableDEFAULT;
        }
    }

    public delegate void Activate(Vector3 _pos);
    public delegate void Disable();

    public void activateDEFAULT(Vector3 _pos) {

        linesDefault[0].scale = new Vector3(0,1,1);
        linesDefault[1].scale = new Vector3(0, 1, 1);
        // Each line grows from zero width to fill one side of the touch, e.g. _pos.x = 200 gives
        // (480-200-66)*.25 = 53.5 for linesDefault[0] and (200-66)*.25 = 33.5 for linesDefault[1].
        HOTween.To(linesDefault[0], .3f, new TweenParms().Prop("scale", 
            new PlugVector3X((480-_pos.x-66)* .25f))
            .Ease(EaseType.EaseInCubic).TimeScale(1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        HOTween.To(linesDefault[1], .3f, new TweenParms().Prop("scale",
            new PlugVector3X((_pos.x - 66) * .25f))
            .Ease(EaseType.EaseInCubic).TimeScale(1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));

        // The hint sits 67 units below the touch point, at z -27.
        transDEFAULT.position = new Vector3(_pos.x, _pos.y- 67, -27);
        Utils.showAllChilds(transDEFAULT);
    }

    public void activateANYWHERE(Vector3 _pos) {
        foreach (tk2dSprite sprite in lines) {
            sprite.scale = new Vector3(1,0, 1);
            HOTween.To(sprite, .3f, new TweenParms().Prop("scale",new PlugVector3(new Vector3(1,17, 1)))
                .Ease(EaseType.EaseInCubic).TimeScale(1f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }

        holdHerePulse.transform.position = new Vector3(_pos.x, _pos.y, -27);
        // The text goes to y 630 when the touch is below 580 and to y 500 otherwise.
        if (_pos.y < 580) {
            text.position = new Vector3(240, 630, -27);
        } else {
            text.position = new Vector3(240, 500, -27);
        }
        Utils.showAllChilds(transANYWHERE);

        // Restart rewinds both pulse tweens to their start on every activation.
        foreach (Tweener _t in tweens) {
            _t.Restart();
        }
    }

    public void disableANYWHERE() {
        Utils.hideAllChilds(transANYWHERE);
        // Pause rather than kill, so the next activation can restart the same tweens.
        foreach (Tweener _t in tweens) {
            _t.Pause();
        }
    }
    public void disableDEFAULT() {
        Utils.hideAllChilds(transDEFAULT);
    }
}
