/*
 * Counts GE_MONSTER_DEAD events since the panel was last enabled and flashes the remaining monster
 * count against the level total. For example, with 20 monsters and 3 killed, UI_011 is formatted
 * with 17 and 20. Each kill restarts the fade tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GameTips : MonoBehaviour
{
    int deadMonsterNum = 0;
    public UILabel gNumTips;
    public TweenAlpha gNumAlpha;

    void Start()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_MONSTER_DEAD, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_MONSTER_DEAD)
        {
            deadMonsterNum++;
            ShowNumTips();
        }
    }

    /// <summary>
    /// Resets the kill count on every enable, so the count restarts whenever the panel is shown
    /// again.
    /// </summary>
    void OnEnable()
    {
        deadMonsterNum = 0;
    }

    void ShowNumTips()
    {
        gNumTips.gameObject.SetActive(true);
        int levelTotal = LevelManager.Instance.LevelMonsterNum;
        gNumTips.text = string.Format(Utility.I18NText("UI_011"), levelTotal - deadMonsterNum, levelTotal);
        gNumAlpha.Reset();
        gNumAlpha.enabled = true;
    }
}
