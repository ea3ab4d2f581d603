/*
 * Wires the child "stats_button" so a click records this chapter as the current menu chapter and
 * opens the stats popup with its stats, but only while Menu2's _clickable flag is set.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class MenuChapter : MonoBehaviour
{
    public CHAPTER chapter;
    public float y;
    private tk2dButton button;
    private tk2dButton resetButton;

    private void Awake () {
        // y is kept 35 units below the object's position at Awake.
        y = transform.position.y - 35;
        button = transform.FindChild("stats_button").GetComponent<tk2dButton>();
        button.ButtonPressedEvent += onClick;
    }

    private void onClick(tk2dButton source) {
        if(Menu2.i._clickable)
        {
            GameSettings.i.setCurrentMenuChapter(chapter);
            Menu2.i.showStatsPopup(GameSettings.i.getStats(chapter));
        }
    }
}
