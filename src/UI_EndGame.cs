/*
 * Runs the end-of-level screen in two variants: a win panel and a fail panel. ShowWindow computes
 * the star rating and picks a panel. Each panel types out its stats with a TypewriterEffect, and
 * that effect calls back by method name to reveal the rating icon, the reward item icons and the
 * gem counts. On a win, the gold total is raised by a star bonus; FixedUpdate then counts the
 * displayed gold up to the new total once StartRating4Score is called. The win panel exits through
 * Finish, the fail panel through ExitLevel; a relive purchase confirmed through GE_BUY_RESPONSE
 * hides the screen and revives the player instead.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


public class UI_EndGame : MonoBehaviour
{
    public GameObject WinGo;
    public GameObject FailGo;
    public GameObject ItemTemplate;
    /// <summary>
    /// Shows the win statistics. The typewriter first types it out, and later it is rewritten on
    /// every FixedUpdate while the gold figure counts up.
    /// </summary>
    public UILabel lblWinScoreData; //结算文字加停顿效果
    public UISprite winScoreIcon;
    public UIGrid winItemGrid;
    private TweenScale winIconScale;
    private TweenRotation winIconRotation;
    public GameObject btnVote;
    public GameObject btnFinish;
    public UILabel lblWinTitle;

    public UIGrid failItemGrid;
    public GameObject failIcon;
    public UILabel lblFailScoreData;
    private TweenScale failIconScale;

    public UILabel[] winGems;
    public UILabel[] failGems;

    /// <summary>
    /// maxGold, currGold and goldDelta are all set in CalcWinScore. currGold starts at the
    /// pre-bonus gold and rises by goldDelta per FixedUpdate until it reaches maxGold.
    /// </summary>
    private float maxGold;
    private float currGold;
    private float goldDelta;
    /// <summary>
    /// True only while the gold count-up is running; UpdateRating4Score clears it once maxGold is
    /// shown.
    /// </summary>
    private bool startRating4Score = false;

    /// <summary>
    /// Every item icon created by ShowItems for either grid, so ClearOldItems can destroy them
    /// before the next showing.
    /// </summary>
    List<GameObject> allBonusItem = new List<GameObject>();
    /// <summary>
    /// The win text up to and including the gold caption, kept so each count-up step only appends a
    /// new number.
    /// </summary>
    string preDesc = string.Empty;

    public UISprite winScoreIconMove;
    private TweenScale winIconMoveScale;
    /// <summary>
    /// Native function linked into the iOS player; Vote calls it only on iPhone.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void jumpToComment(string id);
    // Use this for initialization
    void Start()
    {
        lblWinTitle.text = Utility.I18NText("UI_001");

        winIconScale = winScoreIcon.GetComponent<TweenScale>();
        winIconScale.enabled = false;
        winIconRotation = winScoreIcon.GetComponent<TweenRotation>();
        winIconRotation.enabled = false;
        winIconMoveScale = winScoreIconMove.GetComponent<TweenScale>();
        winIconMoveScale.enabled = false;

        failIconScale = failIcon.GetComponent<TweenScale>();
        failIconScale.enabled = false;

        // Registering here means a relive purchase answered while this component exists reaches
        // HandlerEvents.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_BUY_RESPONSE, HandlerEvents);
    }

    void OnDisable()
    {
        // An interstitial ad is requested every time this component is disabled, whichever panel
        // was shown.
        InitializeAd.instance.adsPresent.showInterstitialAd();
    }

    void FixedUpdate()
    {
        // Uses the fixed timestep, so the count-up speed does not depend on frame rate.
        UpdateRating4Score();
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_BUY_RESPONSE)
        {
            string pItemID = vParam[0];
            // Only the relive product reacts; responses for any other purchase are ignored.
            if (pItemID == "cn.pritavio.thesaints2.shop_relive")
            {
                Umeng.GA.Buy("Relive", 1, 0);
                Umeng.GA.Use("Relive", 1, 0);
                // The panels are hidden before the player is revived, so play resumes without the
                // end screen on top.
                HideWindow();
                PlayerManager.Instance.ReLive();
            }
        }
    }

    // is success?
    public void ShowWindow(bool success)
    {
        // Must run first: CalcWinScore reads RatingSystem.Instance.LevelStar, which this call
        // computes.
        RatingSystem.Instance.CalcStarNum();
        WinGo.SetActive(success);
        FailGo.SetActive(!success);
        // Gem labels read "0" until ShowItems fills them in after the text animation ends.
        ClearGems();

        if (success)
        {
            InitWinWindow();
            AudioManager.PlaySoundUI(Define.Sound_UI_Success);
        }
        else
        {
            InitFailWindow();
            AudioManager.PlaySoundUI(Define.Sound_UI_Fail);
        }

        System.GC.Collect();
    }

    void HideWindow()
    {
        WinGo.SetActive(false);
        FailGo.SetActive(false);
    }

    /// <summary>
    /// Common exit for both panels: clears level, player and monster state, shows the menus, and
    /// pushes GE_FINISH_LEVEL last so handlers see the cleared state.
    /// </summary>
    void ExitEndUI()
    {
        //Clear Data
        LevelManager.Instance.ClearLevelCfg();
        PlayerManager.Instance.ClearCurrentPlayer();
        MonsterGenerator.Instance.Clear();
        // Show UI
        UIManager.ShowAllMenuUI();
        // Event
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINISH_LEVEL);
    }
    // Win
    public void Finish()
    {
        // Win exit: reports the finish, refreshes unlocked heroes and ends the level in
        // TempBagSystem before the common exit.
        Umeng.GA.FinishLevel("level" + LevelManager.Instance.CurrentLevelIndex.ToString());
        PlayerManager.Instance.UpdateUnLockHero();
        TempBagSystem.Instance.EndLevel();
        ExitEndUI();
    }

    public void Vote()
    {
        // iPhone uses the native call and Android opens a market URL; on any other platform
        // nothing happens.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string pAPPID = "YOUR_APP_STORE_ID";
            jumpToComment(pAPPID);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string pAPPID = "YOUR_ANDROID_PACKAGE_NAME";
            Application.OpenURL("market://details?id=" + pAPPID);
        }
    }

    /// <summary>
    /// Invoked by name by the typewriter registered in CalcWinScore; Reset restarts the star icon's
    /// scale tween from its start.
    /// </summary>
    void FinishTypeWriteEffect()
    {
        winScoreIcon.gameObject.SetActive(true);
        winIconScale.enabled = true;
        winIconScale.Reset();
    }

    /// <summary>
    /// Second stage of the win reveal: starts the rotation and the moving star icon, then shows the
    /// rewards and buttons.
    /// </summary>
    public void FinishIconTweenScale()
    {
        winIconRotation.enabled = true;
        winIconRotation.Reset();
        //5星图标
        winScoreIconMove.gameObject.SetActive(true);
        winIconMoveScale.enabled = true;
        winIconMoveScale.Reset();

        ShowAllBonus();
    }

    void ShowAllBonus()
    {
        // items
        ShowItems(winItemGrid);
        ShowBtns();
    }

    void ShowBtns()
    {
        btnVote.SetActive(true);
        btnFinish.SetActive(true);
    }

    public void ClickWinItems()
    {
        Utility.FinishGuide(GuideType.SuccessReward);
    }

    // Fail
    public void ExitLevel()
    {
        // Fail exit: also requests the RecruitHero guide and saves game info before the common
        // exit.
        Umeng.GA.FailLevel("level" + LevelManager.Instance.CurrentLevelIndex.ToString());
        Utility.NeedGuide(GuideType.RecruitHero);
        GameInfoManager.Instance.SaveGameInfo();
        ExitEndUI();
    }

    public void AskReLive()
    {
        Utility.FinishGuide(GuideType.FailReLive);
        // Only sends the purchase request; a successful answer comes back through HandlerEvents.
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_relive");
    }

    void InitFailWindow()
    {
        HideOldFailUI();
        CalcFailScore();
    }
    void HideOldFailUI()
    {
        failIcon.gameObject.SetActive(false);
        ClearOldItems(failItemGrid);
    }
    void CalcFailScore()
    {
        string txt = Utility.I18NText("UI_002") + RatingSystem.Instance.GetCostTimeDesc();
        txt += "\n\r" + Utility.I18NText("UI_003") + RatingSystem.Instance.GetDoubleHitNum();
        txt += "\n\r" + Utility.I18NText("UI_004") + RatingSystem.Instance.GetHitDamage();
        txt += "\n\r" + Utility.I18NText("UI_005") + TempBagSystem.Instance.Gold;
        lblFailScoreData.text = txt;
        // Same flow as the win text but typed at twice the default speed, calling back
        // FinishTypeWriteEffect_FailWindow.
        TypewriterEffect typewriter = lblFailScoreData.gameObject.AddComponent<TypewriterEffect>();
        typewriter.charsPerSecond *= 2;
        typewriter.RegCallBack(this.gameObject, "FinishTypeWriteEffect_FailWindow");
    }

    void FinishTypeWriteEffect_FailWindow()
    {
        failIcon.gameObject.SetActive(true);
        failIconScale.enabled = true;
        failIconScale.Reset();

        ShowItems(failItemGrid);
        // The relive guide is requested only after the fail icon and rewards are visible.
        Utility.NeedGuide(GuideType.FailReLive);
    }

    public void ClickFailItems()
    {
        Utility.FinishGuide(GuideType.FailReward);
    }
    void HideAllWinUI()
    {
        // Resets the win panel so the star icons and finish button stay hidden until the reveal
        // sequence shows them.
        btnVote.SetActive(true);
        btnFinish.SetActive(false);
        winScoreIcon.gameObject.SetActive(false);
        winScoreIconMove.gameObject.SetActive(false);
        ClearOldItems(winItemGrid);
    }
    void InitWinWindow()
    {
        HideAllWinUI();
        CalcWinScore();

		GameInfoManager.Instance.RecordLevelInfo(LoadScene.Instance.levelIndex);
		// The entry 20 past the current level index is set only while the index is at most 39, so
		// the largest index written is 59.
		if (LoadScene.Instance.levelIndex <= 39)
			GameInfoManager.Instance.Infos.levelsEnable[LoadScene.Instance.levelIndex + 20] = 1;
    }

    void CalcWinScore()
    {
        // Built without the gold value so UpdateRating4Score can append the changing number to it.
        preDesc = Utility.I18NText("UI_002") + RatingSystem.Instance.GetCostTimeDesc() + "\n\r" + Utility.I18NText("UI_003") + RatingSystem.Instance.GetDoubleHitNum() + "\n\r" + Utility.I18NText("UI_004") + RatingSystem.Instance.GetHitDamage() + "\n\r" + Utility.I18NText("UI_005");
        string txt = preDesc + TempBagSystem.Instance.Gold;
        lblWinScoreData.text = txt;
        TypewriterEffect typewriter = lblWinScoreData.gameObject.AddComponent<TypewriterEffect>();
        // FinishTypeWriteEffect is named as a string, so renaming that method silently breaks the
        // reveal chain.
        typewriter.RegCallBack(this.gameObject, "FinishTypeWriteEffect");
        int starNum = RatingSystem.Instance.LevelStar;
        string spriteName = Utility.GetSpriteName4StarInLevel(starNum);
        winScoreIcon.spriteName = spriteName;
        winScoreIconMove.spriteName = spriteName;
        currGold = TempBagSystem.Instance.Gold;
        // Star bonus of 10% per star, e.g. 200 gold with 3 stars becomes Convert.ToInt32(200 *
        // 1.3) = 260; with 0 stars gold is unchanged.
        TempBagSystem.Instance.Gold = System.Convert.ToInt32(TempBagSystem.Instance.Gold * (1 + starNum * 0.1f));
        maxGold = TempBagSystem.Instance.Gold;
        // The count-up step is 1/150 of the final total, e.g. 260 / 150 ≈ 1.73 per step, so going
        // from 200 to 260 takes about 35 fixed updates.
        goldDelta = maxGold / 150f;
    }

    void ShowItems(UIGrid grid)
    {
        for (int i = 0; i < TempBagSystem.Instance.tempEquips.Count; i++)
        {
            Item pItem = TempBagSystem.Instance.tempEquips[i];
            Equipment pEquip = pItem as Equipment;
            // Equipment already worn is not shown as a reward; items that are not Equipment are
            // always shown.
            if (pEquip != null && pEquip.IsEquiped)
            {
                continue;
            }
            GameObject go = Instantiate(ItemTemplate) as GameObject;
            go.name = "1." + pItem.Guid;
            go.transform.parent = grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            UI_ItemDetailSimple info = go.GetComponent<UI_ItemDetailSimple>();
            info.UpdateInfo(pItem);
            allBonusItem.Add(go);
        }
        // Reposition lays the new children out in the grid after all of them have been added.
        grid.Reposition();

        UpdateGems();
    }
    void UpdateGems()
    {
        // Assumes both label arrays and TempBagSystem.Instance.Stones hold at least ten entries.
        for (int i = 0; i < 10; ++i)
        {
            winGems[i].text = TempBagSystem.Instance.Stones[i].ToString();
            failGems[i].text = TempBagSystem.Instance.Stones[i].ToString();
        }
    }
    void ClearGems()
    {
        for (int i = 0; i < 10; ++i)
        {
            winGems[i].text = "0";
            failGems[i].text = "0";
        }
    }

    void ClearOldItems(UIGrid grid)
    {
        foreach (GameObject go in allBonusItem)
        {
            Destroy(go);
        }
        grid.Reposition();
    }
    public void StartRating4Score()
    {
        // The count-up starts only if the star bonus raised the gold; with 0 stars or 0 gold the
        // label already shows the final value.
        if (maxGold > currGold)
        {
            startRating4Score = true;
        }
    }
    void UpdateRating4Score()
    {
        if (startRating4Score)
        {
            // Each step shows the truncated current value before adding goldDelta, so the last
            // step may overshoot internally; the else branch then shows the exact maxGold and
            // stops.
            if (currGold < maxGold)
            {
                lblWinScoreData.text = preDesc + ((int)currGold);
                currGold += goldDelta;
            }
            else
            {
                lblWinScoreData.text = preDesc + ((int)maxGold);
                startRating4Score = false;
            }
        }
    }
}
