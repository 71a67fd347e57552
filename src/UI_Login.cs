/*
 * Runs the login screen. Each time the panel is enabled it loads the "Landed" scene, shows Load or
 * New buttons depending on whether a save exists, and opens the settings panel. Each Show...Desc
 * call stores the previous and new role type and the chosen Player, then refills and toggles the
 * role panel, parking one shared selection particle under that Player. A second path slides the
 * four description labels in one after another and back out again, chaining each tween through its
 * finish callback, and hides them on a real-time timer. Language comes from the system setting or
 * the last choice saved in PlayerPrefs.
 */
using UnityEngine;

public class UI_Login : MonoBehaviour
{
    /// <summary>
    /// Tween durations, in seconds, for each label's slide in and slide out.
    /// </summary>
    private const float fadeInSpeed = 0.5f;
    private const float fadeOutSpeed = 0.2f;
    /// <summary>
    /// PlayerPrefs key under which the chosen SystemLanguage is stored as an int.
    /// </summary>
    private const string langKey = "LastLanguage";
    /// <summary>
    /// Seconds of real time after the last label lands before StartFadeOut runs by itself.
    /// </summary>
    private const float autoFadeOutDelay = 5f;

    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one reached from outside.
    /// </summary>
    public static UI_Login Instance;
    public UISprite btnSound;
    public UISprite btnMusic;
    /// <summary>
    /// Set to true only by the scene-load callback.
    /// </summary>
    public bool isLoaded;
    /// <summary>
    /// Public and set from outside; ShowSelectLight reads it once, rebuilds the particle and clears
    /// it.
    /// </summary>
    public bool firstClick;
    public GameObject btnLoadGame;
    public GameObject btnNewGame;
    public GameObject btnReStart;
    public UILabel desc1;
    public UILabel desc2;
    public UISprite skillIcon1;
    public UILabel desc3;
    public UISprite skillIcon2;
    public UILabel desc4;
    public UISprite skillIcon3;
    public UISprite headIcon;
    /// <summary>
    /// Comparing lastPType with pType tells a click on the same role apart from a switch to another
    /// role.
    /// </summary>
    private PlayerType lastPType;
    private PlayerType pType;
    Player currPlayer;

    public GameObject UIRoleTips;
    /// <summary>
    /// True from StartFadeIn until StartFadeOut; the auto fade-out only fires while it is set.
    /// </summary>
    bool isFadeIn;
    /// <summary>
    /// Real-time deadline for the auto fade-out; 0 means no timer is armed.
    /// </summary>
    float autoFadeOutTime;
    /// <summary>
    /// Set when the role changes while the labels are shown, so FinishTweenOut slides the new role
    /// in after the old one leaves.
    /// </summary>
    bool needFadeIn;

    /// <summary>
    /// One particle instance, fetched lazily and moved between roles instead of being created per
    /// role.
    /// </summary>
    private GameObject selectParticle;

    private void Awake()
    {
        Instance = this;
        // Loads save and player data in Awake, before OnEnable and Start, so later handlers see
        // loaded data; if there is no save, nothing is loaded here.
        LoadData();
    }

    void Start()
    {
        UpdateSoundBtns();
        InitDefaultLanguage();
        Utility.NeedGuide(GuideType.RoleDesc01);
        AudioManager.PlayMusicUI(Define.Sound_UI_BG);
    }

    private void Update()
    {
        UpdateAutoFadeOut();
    }

    private void UpdateSoundBtns()
    {
        // The button colours mirror AudioManager's flags: white when enabled, black when disabled.
        EnableSound(AudioManager.IsEnableSound());
        EnableMusic(AudioManager.IsEnableMusic());
    }

    public void ToggleSound()
    {
        AudioManager.ToggleSound();
        // The icons are refreshed from AudioManager after the toggle rather than flipped locally,
        // so they cannot drift from the real state.
        UpdateSoundBtns();
    }

    public void ToggleMusic()
    {
        AudioManager.ToggleMusic();
        UpdateSoundBtns();
    }

    void EnableSound(bool enable)
    {
        btnSound.color = enable ? Color.white : Color.black;
    }

    void EnableMusic(bool enable)
    {
        btnMusic.color = enable ? Color.white : Color.black;
    }

    void OnEnable()
    {
        // A load is requested on every enable; onLoadFinish sets isLoaded when it completes.
        LoadScene.Instance.LoadSceneByName("Landed", onLoadFinish);

        CheckShowBtns();

        ShowSetting();
    }

    private void onLoadFinish()
    {
        isLoaded = true;
    }

    private void CheckShowBtns()
    {
        // With a save, Load and Restart are shown and New is hidden; without a save, only New is
        // shown.
        if (GameInfoManager.Instance.CheckSaveExist())
        {
            btnLoadGame.SetActive(true);
            btnNewGame.SetActive(false);
            btnReStart.SetActive(true);
        }
        else
        {
            btnLoadGame.SetActive(false);
            btnNewGame.SetActive(true);
            btnReStart.SetActive(false);
        }
    }

    private void EnterMainUI()
    {
        UIManager.HideGameInfo();
        // StartEnterMainUI is handed to UIPassing.Show as its callback, so the login panel is
        // swapped for the main UI through that transition.
        UIPassing.Inst.Show(StartEnterMainUI);
    }

    private void StartEnterMainUI()
    {
        UIManager.HideLoginUI();
        UIManager.ShowTop();
        UIManager.ShowLevel();
    }

    public void LoadGame()
    {
        EnterMainUI();
    }

    private void LoadData()
    {
        if (!GameInfoManager.Instance.CheckSaveExist())
        {
            return;
        }
        GameInfoManager.Instance.LoadGameInfo();
        PlayerManager.Instance.LoadPlayerInfo();
    }

    /// <summary>
    /// 新游戏
    /// </summary>
    public void NewGame()
    {
        // New game data must exist before the player info is loaded from it. The initial game
        // event is pushed before the UI switches to the main screens.
        GameInfoManager.Instance.StartNewGame();
        PlayerManager.Instance.LoadPlayerInfo();
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_GAME_INITIAL);
        EnterMainUI();
    }

    public void ReStart()
    {
        // Restart takes exactly the same path as a new game.
        NewGame();
    }

    public void ResetGuide()
    {
        GameInfoManager.Instance.ResetGuide();
    }

    #region 角色说明
    public void ShowWarriorDesc(Player p)
    {
        // Each Show...Desc method follows the same pattern: remember the old role, set the new one
        // and the Player whose model is used, then toggle.
        lastPType = pType;
        pType = PlayerType.WARRIOR;
        currPlayer = p;
        ToggleUIRoleTips();
    }

    internal void ShowBoxerDesc(Player p)
    {
        lastPType = pType;
        pType = PlayerType.BOXER;
        currPlayer = p;
        ToggleUIRoleTips();
    }

    internal void ShowWizardDesc(Player p)
    {
        lastPType = pType;
        pType = PlayerType.WIZARD;
        currPlayer = p;
        ToggleUIRoleTips();
    }

    internal void ShowSummonerDesc(Player p)
    {
        lastPType = pType;
        pType = PlayerType.SUMMONER;
        currPlayer = p;
        ToggleUIRoleTips();
    }

    /// <summary>
    /// 显示角色描述
    /// </summary>
    void ToggleUIRoleTips()
    {
        ChangeDesc();
        // The panel opens if it is hidden or a different role was picked, and closes only when the
        // same role is picked while it is shown. For example, Warrior opens it, Warrior again
        // closes it, and Boxer reopens it.
        if (!UIRoleTips.activeSelf || lastPType != pType)
        {
            UIRoleTips.SetActive(true);
            // Starts a cross-fade to the "XiuXian" state on layer 0, taking 0.3 of the state's
            // length and starting from its beginning.
            currPlayer.MyAnimator.CrossFade("XiuXian", 0.3f, 0, 0f);
            ShowSelectLight(currPlayer.transform);
            // Showing a role completes the RoleDesc01 guide step and requests the LoginBtns step.
            Utility.FinishGuide(GuideType.RoleDesc01);
            Utility.NeedGuide(GuideType.LoginBtns);
        }
        else
        {
            UIRoleTips.SetActive(false);
            HideSelectLight();
        }
    }

    private void ChangeDesc()
    {
        // Skill icon sprite names are also read through I18NText, so they can differ per language.
        // Any other role type leaves the labels unchanged.
        switch (pType)
        {
            case PlayerType.WARRIOR:
                desc1.text = Utility.I18NText("RoleDesc_Warrior1");
                desc2.text = Utility.I18NText("RoleDesc_Warrior2");
                desc3.text = Utility.I18NText("RoleDesc_Warrior3");
                desc4.text = Utility.I18NText("RoleDesc_Warrior4");
                skillIcon1.spriteName = Utility.I18NText("RoleDesc_WarriorSkillIcon1");
                skillIcon2.spriteName = Utility.I18NText("RoleDesc_WarriorSkillIcon2");
                skillIcon3.spriteName = Utility.I18NText("RoleDesc_WarriorSkillIcon3");
                headIcon.spriteName = "touxiang3";
                break;
            case PlayerType.WIZARD:
                desc1.text = Utility.I18NText("RoleDesc_Wizard1");
                desc2.text = Utility.I18NText("RoleDesc_Wizard2");
                desc3.text = Utility.I18NText("RoleDesc_Wizard3");
                desc4.text = Utility.I18NText("RoleDesc_Wizard4");
                skillIcon1.spriteName = Utility.I18NText("RoleDesc_WizardSkillIcon1");
                skillIcon2.spriteName = Utility.I18NText("RoleDesc_WizardSkillIcon2");
                skillIcon3.spriteName = Utility.I18NText("RoleDesc_WizardSkillIcon3");
                headIcon.spriteName = "touxiang4";
                break;
            case PlayerType.SUMMONER:
                desc1.text = Utility.I18NText("RoleDesc_Summoner1");
                desc2.text = Utility.I18NText("RoleDesc_Summoner2");
                desc3.text = Utility.I18NText("RoleDesc_Summoner3");
                desc4.text = Utility.I18NText("RoleDesc_Summoner4");
                skillIcon1.spriteName = Utility.I18NText("RoleDesc_SummonerSkillIcon1");
                skillIcon2.spriteName = Utility.I18NText("RoleDesc_SummonerSkillIcon2");
                skillIcon3.spriteName = Utility.I18NText("RoleDesc_SummonerSkillIcon3");
                headIcon.spriteName = "touxiang2";
                break;
            case PlayerType.BOXER:
                desc1.text = Utility.I18NText("RoleDesc_Boxer1");
                desc2.text = Utility.I18NText("RoleDesc_Boxer2");
                desc3.text = Utility.I18NText("RoleDesc_Boxer3");
                desc4.text = Utility.I18NText("RoleDesc_Boxer4");
                skillIcon1.spriteName = Utility.I18NText("RoleDesc_BoxerSkillIcon1");
                skillIcon2.spriteName = Utility.I18NText("RoleDesc_BoxerSkillIcon2");
                skillIcon3.spriteName = Utility.I18NText("RoleDesc_BoxerSkillIcon3");
                headIcon.spriteName = "touxiang1";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// If the labels are shown, they slide out, and needFadeIn is set when the role changed so
    /// FinishTweenOut brings the new one in. Otherwise they slide in.
    /// </summary>
    private void CheckFadeState()
    {
        if (isFadeIn)
        {
            //淡出
            if (lastPType != pType)
            {
                needFadeIn = true;
            }
            StartFadeOut();
        }
        else
        {
            StartFadeIn();
        }
    }

    void StartFadeIn()
    {
        // Only desc1 starts visible; FadeIn2, FadeIn3 and FadeIn4 enable the other labels one at a
        // time as each previous tween finishes.
        isFadeIn = true;
        ChangeDesc();
        desc1.gameObject.SetActive(true);
        desc2.gameObject.SetActive(false);
        desc3.gameObject.SetActive(false);
        desc4.gameObject.SetActive(false);

        currPlayer.MyAnimator.CrossFade("XiuXian", 0.3f, 0, 0f);
        ShowSelectLight(currPlayer.transform);

        // The label starts half the screen width to the right, for example x = 960 on a
        // 1920-pixel-wide screen, and ends at x = -350, with desc1 at the top row.
        TweenDesc(desc1.gameObject,
            new Vector3(Screen.width / 2, 222, 0),
            new Vector3(-350, 222, 0),
            fadeInSpeed,
            FadeIn2);


        Utility.FinishGuide(GuideType.RoleDesc01);
        Utility.NeedGuide(GuideType.LoginBtns);
    }

    /// <summary>
    /// Each FadeIn step enables its label and tweens it, passing the next step as the finish
    /// callback. The end points step right and down with each label.
    /// </summary>
    public void FadeIn2()
    {
        desc2.gameObject.SetActive(true);

        TweenDesc(desc2.gameObject,
            new Vector3(Screen.width / 2, 158, 0),
            new Vector3(-250, 150, 0),
            fadeInSpeed,
            FadeIn3);
    }

    public void FadeIn3()
    {
        desc3.gameObject.SetActive(true);

        TweenDesc(desc3.gameObject,
            new Vector3(Screen.width / 2, 116, 0),
            new Vector3(-200, 100, 0),
            fadeInSpeed,
            FadeIn4);
    }

    public void FadeIn4()
    {
        desc4.gameObject.SetActive(true);

        TweenDesc(desc4.gameObject,
            new Vector3(Screen.width / 2, 74, 0),
            new Vector3(-150, 50, 0),
            fadeInSpeed,
            FinishTweenIn);
    }

    public void FinishTweenIn()
    {
        // Uses realtimeSinceStartup, so the 5-second countdown also runs when Time.timeScale is 0.
        autoFadeOutTime = Time.realtimeSinceStartup + autoFadeOutDelay;
    }

    void UpdateAutoFadeOut()
    {
        // Because StartFadeOut resets autoFadeOutTime to 0, this check fires once per slide-in.
        if (autoFadeOutTime > 0 && isFadeIn && Time.realtimeSinceStartup > autoFadeOutTime)
        {
            StartFadeOut();
        }

    }

    public void StartFadeOut()
    {
        // Clears the timer at once, so an auto fade-out and a manual one cannot both start the
        // chain.
        isFadeIn = false;
        autoFadeOutTime = 0;

        // The target is past the left edge by twice the label's width. For example, on a
        // 1920-pixel screen with a 300-pixel label: -960 - 600 = -1560.
        TweenDesc(desc1.gameObject,
            new Vector3(-300, 222, 0),
            new Vector3(-Screen.width / 2 - desc1.width * 2, 222, 0),
            fadeOutSpeed,
            FadeOut2);
    }
    /// <summary>
    /// The FadeOut steps chain in the same order as the fade-in, ending in FinishTweenOut.
    /// </summary>
    public void FadeOut2()
    {
        TweenDesc(desc2.gameObject,
            new Vector3(-250, 158, 0),
            new Vector3(-Screen.width / 2 - desc2.width * 2, 158, 0),
            fadeOutSpeed,
            FadeOut3);
    }

    public void FadeOut3()
    {
        TweenDesc(desc3.gameObject,
            new Vector3(-200, 116, 0),
            new Vector3(-Screen.width / 2 - desc3.width * 2, 116, 0),
            fadeOutSpeed,
            FadeOut4);
    }

    public void FadeOut4()
    {
        TweenDesc(desc4.gameObject,
            new Vector3(-150, 74, 0),
            new Vector3(-Screen.width / 2 - desc4.width * 2, 74, 0),
            fadeOutSpeed,
            FinishTweenOut);
    }

    public void FinishTweenOut()
    {
        HideSelectLight();
        // needFadeIn is cleared after StartFadeIn, which sets isFadeIn again for the new role.
        if (needFadeIn)
        {
            StartFadeIn();
            needFadeIn = false;
        }
    }


    private void ShowSelectLight(Transform parent)
    {
        // Fetched only on first use; later calls reuse the same particle and just reparent it.
        if (selectParticle == null)
        {
            selectParticle = GameGoManager.Instance.GetParticleByName("States/SelectRoleLight");
        }

        // The particle is parented to the model with a zeroed local transform, so it sits at the
        // model's origin at unit scale.
        selectParticle.transform.parent = parent;
        selectParticle.transform.localPosition = Vector3.zero;
        selectParticle.transform.localRotation = Quaternion.identity;
        selectParticle.transform.localScale = Vector3.one;

        //第一次点击显示，有些错乱 所以删了重建
        if (firstClick)
        {
            Destroy(selectParticle);
            selectParticle = GameGoManager.Instance.GetParticleByName("States/SelectRoleLight");
            selectParticle.transform.parent = parent;
            selectParticle.transform.localPosition = Vector3.zero;
            selectParticle.transform.localRotation = Quaternion.identity;
            selectParticle.transform.localScale = Vector3.one;
            firstClick = false;
        }

        // Reactivated on every show because HideSelectLight only deactivates it.
        selectParticle.SetActive(true);
    }

    private void HideSelectLight()
    {
        // Safe to call before any role was shown, when no particle has been fetched yet.
        if (selectParticle != null)
        {
            selectParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Requires a TweenPosition on go. Reset returns the tweener to its start before new from/to
    /// values are set, so the same tweener can be reused for both slide in and slide out. The
    /// callback is added as one-shot, so it fires once and does not pile up across repeated tweens.
    /// </summary>
    void TweenDesc(GameObject go, Vector3 from, Vector3 to, float tweenSpeed, EventDelegate.Callback callBack)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.Reset();
        tp.from = from;
        tp.to = to;
        tp.duration = tweenSpeed;
        tp.PlayForward();
        EventDelegate.Add(tp.onFinished, callBack, true);
    }
    #endregion

    #region 语言相关
    public UISprite CurrentLanguageIcon;

    public SystemLanguage language;

    private void InitDefaultLanguage()
    {
        // The system language is reduced to Chinese or English: both Simplified and Traditional
        // Chinese become Chinese, and any other language becomes English. A saved choice in
        // PlayerPrefs overrides both.
        language = Application.systemLanguage;
        if (language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            language = SystemLanguage.Chinese;
        }
        if (language != SystemLanguage.Chinese)
        {
            language = SystemLanguage.English;
        }
        if (PlayerPrefs.HasKey(langKey))
        {
            language = (SystemLanguage)PlayerPrefs.GetInt(langKey);
        }
        UpdateGameLanguage(language);
    }

    private void UpdateGameLanguage(SystemLanguage language)
    {
        // Saves the choice first. The enum name, such as "Chinese" or "English", is used both as
        // the flag sprite name and as the Localization language name.
        PlayerPrefs.SetInt(langKey, (int)language);
        CurrentLanguageIcon.spriteName = language.ToString();
        Localization.instance.currentLanguage = language.ToString();
    }

    public GameObject LangListGo;
    bool isShowLangList;
    public void ToggleLangList()
    {
        // The flag is flipped here, and Show/Hide then write the same value again.
        isShowLangList = !isShowLangList;
        if (isShowLangList)
        {
            ShowLangList();
        }
        else
        {
            HideLangList();
        }

    }

    private void HideLangList()
    {
        // Show and Hide set the flag themselves, so a direct call keeps ToggleLangList in step.
        isShowLangList = false;
        LangListGo.SetActive(isShowLangList);
    }

    void ShowLangList()
    {
        isShowLangList = true;
        LangListGo.SetActive(isShowLangList);
    }

    public void SetlanguageCN()
    {
        language = SystemLanguage.Chinese;
        UpdateGameLanguage(language);
        // Picking a language also closes the list.
        HideLangList();
    }

    public void SetLanguageEN()
    {
        language = SystemLanguage.English;
        UpdateGameLanguage(language);
        HideLangList();
    }

    #endregion

    #region 设置
    public GameObject SettingButtons;
    bool isShowSettingBtns;
    public void ToggleSetting()
    {
        // Works the same way as ToggleLangList; ShowSetting and HideSetting keep the flag in step.
        isShowSettingBtns = !isShowSettingBtns;
        if (isShowSettingBtns)
        {
            ShowSetting();
        }
        else
        {
            HideSetting();
        }
    }

    private void HideSetting()
    {
        isShowSettingBtns = false;
        SettingButtons.SetActive(isShowSettingBtns);
    }

    void ShowSetting()
    {
        isShowSettingBtns = true;
        SettingButtons.SetActive(isShowSettingBtns);
        // Opening the settings always closes the language list.
        HideLangList();
    }
    #endregion


    public void ShowGameInfo()
    {
        // The settings buttons are closed before the game info panel opens.
        HideSetting();
        UIManager.ShowGameInfo();

    }
}
