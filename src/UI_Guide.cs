/*
 * Drives one tutorial step, chosen by GuideID; every instance hears every show and hide guide
 * event but acts only on its own id. Showing raises the depth of the highlighted widgets and the
 * guide's own widgets by 100 above the mask, and pauses the game if it was running. Hiding fades
 * everything to alpha 0.11 over two seconds, deactivates GuideGo when the fade ends, restores
 * widget depths and resumes the game only if this guide paused it. Hiding one of the AutoGuides
 * then requests the next guide type in enum order.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Guide : MonoBehaviour
{
    const float finalAlpha = 0.11f;
    const int DepthAdd = 100;
    bool alreadyShow = false;
    bool pausedGame = false;
    public GuideType GuideID;
    public GameObject GuideGo;
    public UILabel Desc;
    public TweenPosition ArrowTp;
    public GameObject skipBtn;
    public Transform ArrowFrom;
    public Transform ArrowTo;
    public GameObject HightLightUI;
    public GameObject HightLightMask;

    /// <summary>
    /// Guide types whose completion automatically requests the guide numbered one above them.
    /// </summary>
    GuideType[] AutoGuides = new GuideType[] {
        GuideType.SuccessReward,
        GuideType.RubbishSelectItem,
        GuideType.RubbishSelectWhite,
        GuideType.CombStoneSelectStone,
        GuideType.BtnCommonAttack,
    };
    void Awake()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_SHOW_GUIDE, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_HIDE_GUIDE, HandlerEvents);
        GuideGo.SetActive(false);
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Stops running fades; if the guide is not currently showing, GuideGo is deactivated right
    /// away, so a fade cut short still ends hidden.
    /// </summary>
    void OnDisable()
    {
        TweenAlpha[] tweens = this.gameObject.GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha tween in tweens)
        {
            tween.enabled = false;
        }
        if (!alreadyShow) HideWhenFinish();
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        // The guide id arrives as a numeric string in vParam[0]; Convert.ToInt32 throws if it is
        // not numeric.
        GuideType id = (GuideType)System.Convert.ToInt32(vParam[0]);
        if (id != GuideID)
        {
            return;
        }
        if (gameEventId == GAME_EVENT_ID.GE_SHOW_GUIDE)
        {
            // alreadyShow blocks repeated shows and also ignores hide requests for a guide that is
            // not showing.
            if (alreadyShow)
            {
                return;
            }
            ShowGuide();
        }
        else if (gameEventId == GAME_EVENT_ID.GE_HIDE_GUIDE)
        {
            if (!alreadyShow)
            {
                return;
            }
            HideGuide();
            UpdateAutoGuide();
        }
    }

    private void ShowGuide()
    {
        alreadyShow = true;
        GuideGo.SetActive(true);
        ShowHighlight();
        if (GameInfoManager.Instance.IsGameRunning())
        {
            pausedGame = true;
            GameInfoManager.Instance.PauseGame();
        }
    }

    private void HideGuide()
    {
        if (!GuideGo.activeSelf)
        {
            return;
        }
        alreadyShow = false;
        skipBtn.SetActive(false);
        //消失
        UISprite[] allUI = GuideGo.GetComponentsInChildren<UISprite>();
        foreach (UISprite widget in allUI)
        {
            // Every sprite and label is faded, not only GuideGo, because each widget's alpha is
            // tweened separately.
            TweenAlpha.Begin(widget.gameObject, 2, finalAlpha);
        }
        UILabel[] allLabel = GuideGo.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in allLabel)
        {
            TweenAlpha.Begin(label.gameObject, 2, finalAlpha);
        }
        TweenAlpha fade = TweenAlpha.Begin(GuideGo, 2, finalAlpha);
        EventDelegate.Add(fade.onFinished, HideWhenFinish, true);

        HideHighlight();
        // Only the pause done in ShowGuide is undone.
        if (pausedGame)
        {
            pausedGame = false;
            GameInfoManager.Instance.ResumeGame();
        }
    }
    private void HideWhenFinish()
    {
        GuideGo.SetActive(false);
    }

    void Init()
    {
        // The text key is "Guide_" followed by the numeric value of GuideID.
        Desc.text = Utility.I18NText("Guide_" + (int)GuideID);
        Desc.overflowMethod = UILabel.Overflow.ShrinkContent;
        Desc.width = 450;
        Desc.height = 70;

        if (ArrowFrom != null && ArrowTo != null)
        {
            ArrowTp.from = ArrowFrom.localPosition;
            ArrowTp.to = ArrowTo.localPosition;
        }
        else
        {
            // Without arrow endpoints, the arrow bobs between its current position and 20 units
            // below it.
            ArrowTp.from = ArrowTp.transform.localPosition;
            ArrowTp.to = ArrowTp.transform.localPosition - new Vector3(0, 20, 0);
        }
    }

    public void AskSkipAllGuide()
    {
        // The message box calls SkipAllGuide on this object by name when confirmed.
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_024"), Utility.I18NText("Msg_056"), gameObject, "SkipAllGuide");
    }

    public void SkipAllGuide()
    {
        Utility.FinishGuide(GuideID);
        GameInfoManager.Instance.FinishAllGuide();
    }

    public void SkipMe()
    {
        Utility.FinishGuide(GuideID);
    }

    public void ShowHighlight()
    {
        if (HightLightUI == null)
        {
            if (HightLightMask != null)
                HightLightMask.SetActive(false);
            return;
        }
        List<UIWidget> allUIWidget = new List<UIWidget>();
        allUIWidget.AddRange(HightLightUI.GetComponentsInChildren<UIWidget>());
        allUIWidget.AddRange(GuideGo.GetComponentsInChildren<UIWidget>());
        foreach (UIWidget widget in allUIWidget)
        {
            if (widget.gameObject == HightLightMask)
            {
                continue;
            }
            // Raising depth by DepthAdd lifts these widgets above the mask; the mask itself is
            // skipped so it stays underneath.
            widget.depth += DepthAdd;
        }
        if (HightLightMask != null)
        {
            HightLightMask.SetActive(true);
        }
    }
    public void HideHighlight()
    {
        if (HightLightUI == null)
        {
            return;
        }
        List<UIWidget> allUIWidget = new List<UIWidget>();
        allUIWidget.AddRange(HightLightUI.GetComponentsInChildren<UIWidget>());
        allUIWidget.AddRange(GuideGo.GetComponentsInChildren<UIWidget>());
        foreach (UIWidget widget in allUIWidget)
        {
            // Widgets below depth 100 are skipped, e.g. 105 becomes 5 but 30 is left alone, so
            // widgets that were never raised are not pushed negative.
            if (widget.gameObject == HightLightMask || widget.depth < DepthAdd)
            {
                continue;
            }
            widget.depth -= DepthAdd;
        }
        if (HightLightMask != null)
        {
            HightLightMask.SetActive(false);
        }
    }

    void UpdateAutoGuide()
    {
        for (int i = 0; i < AutoGuides.Length; ++i)
        {
            if (AutoGuides[i] == this.GuideID)
            {
                // Enum arithmetic: the next guide is whichever GuideType has the numeric value one
                // above this one.
                GuideType newGuideType = GuideID + 1;
                Utility.NeedGuide(newGuideType);
            }
        }
    }
}
