/*
 * Creates, caches and toggles the game's UI panels and small UI pieces, all parented under
 * allUIRoot. Start runs a fixed sequence: it registers game event handlers, sizes the UI camera,
 * preloads shared panels and shows the login panel. Each panel has a static field and a Show/Hide
 * pair. Show instantiates the prefab from Resources on first use and afterwards only reactivates
 * it; Hide deactivates it if it exists. Instance getters lazily load small prefabs the same way,
 * and two private or public methods (ExitGame, BuyGoldForRequired) are reached by name from
 * message boxes rather than called here.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIManager : MonoBehaviour {
	const float minWidth = 960;
	/// <summary>
	/// maxHeight is the pixel height that maps to an orthographic size of 1. defaultAspect is
	/// height/width of a 960x640 screen (640/960 = 0.667).
	/// </summary>
	const float maxHeight = 640;
	const float defaultAspect = 0.66666666f;

	/// <summary>
	/// A screen exactly this many pixels wide skips the aspect rule and gets ipad3Size as its
	/// orthographic size.
	/// </summary>
	const int ipad3Width = 2048;
	const float ipad3Size = 1.2f;

	#region UI Path
	private const string GameInfoPath = "UI/GameInfo";
	private const string EmployPath = "UI/Employ";
	private const string CombineStonePath = "UI/CombineStone";
	private const string RubbishBoxPath = "UI/RubbishBox";
	private const string LoadingPath = "UI/Loading";
	private const string EquipDetailPath = "UI/EquipDetail";
	private const string DoubleHitPath = "UI/DoubleHit";
	private const string SetStonePath = "UI/SetStone";
	
	/// <summary>
	/// Set in Awake. The static LoadUI reaches allUIRoot through this field, so no panel can be
	/// loaded before this component has woken.
	/// </summary>
	public static UIManager Instance;
	private const string LoginPath = "UI/Login";
	private const string EndGamePath = "UI/EndGame";
	private const string TopPath = "UI/CommonTop";
	private const string RolePath = "UI/RoleView";
	private const string LevelPath = "UI/Level";
	private const string ShopPath = "UI/Shop";
	private const string BagPath = "UI/Bag";
	private const string RankPath = "UI/Rank";
	private const string MapPath = "UI/Map";
	private const string InGameUIPath = "UI/InGameUI";
    private const string BloodWarnUIPath ="UI/BloodWarning";
    private const string GameTipsPath = "UI/GameTips";


    private const string MonsterHpPath = "UI/Small/MonsterHp";
    private const string HudTextPath = "UI/HUDText";
    private const string DamageNumPath = "UI/Small/DamageNum";
    private const string LabelBigPath = "UI/Small/LabelBig";
    private const string levelTitlePath = "UI/Small/LevelTitle";
    private const string LabelNormalPath = "UI/Small/LabelNormal";
    private const string MapSetEffectPath = "UI/Small/MapSetEffect";
    private const string MapBossSelectPath = "UI/Small/BossSelect001"; 
    private const string HpShinePath = "UI/Small/HPShine";
    private const string MpShinePath = "UI/Small/MPShine";
    private const string BossWarnPath = "UI/Small/BossWaring";
    private const string MesChenLunPath = "UI/Small/MessageChenLun";

    #endregion
    /// <summary>
    /// Parent of every object created by LoadUI and of the damage number template.
    /// </summary>
    public GameObject allUIRoot;
	/// <summary>
	/// Cached panel components, one per prefab, each null until its Show method first loads it.
	/// Unity's overloaded null check makes a destroyed panel read as null, so Show would load a
	/// fresh copy.
	/// </summary>
	private static UI_GameInfo gameInfo;
	private static UI_Employ employ;
	private static UI_CombineStone combineStone;
	private static UI_RubbishBox rubbishBox;
	private static UI_Loading loading;
	private static UI_EquipDetail equipDetail;
	private static UI_DoubleHit doubleHit;
	private static UI_SetStone setStone;

	private static UI_Login logicLogin;
	/// <summary>
	/// Outcome passed to the most recent ShowEndGameUI call; true before any game has ended.
	/// </summary>
	public static bool LastGameEnd = true;
	private static UI_EndGame uiEndGame;
    private static UI_CommonTop logicTop;
    private static UI_RoleView logicRole;
    private static UI_Level logicLevel;
	/// <summary>
	/// ShowLevel subtracts this from (100,50,0) to place the current map; nothing in this class
	/// assigns it.
	/// </summary>
	public static Vector3 pos;
	private static UI_Shop logicShop;
    private static UI_Bag logicBag;
	private static UI_Rank logicRank;
    private static UI_Map logicMap;
    private static UI_InGameUI logicInGameUI;
    private static UI_BloodWarning logicBloodWarn;
    private static UI_GameTips logicGameTips;
    // Use this for initialization
	void Awake () {
		Instance = this;
	}

    private void Start()
    {
		// Start runs after Awake, so Instance is already set when PreLoadUI and ShowLoginUI call
		// LoadUI.
		RegSystemEvents();
        AdjustCameraSize();
		PreLoadUI();
		ShowLoginUI();
	}



	/// <summary>
	/// Lazily loaded prefabs for the instance getters below; each is created once and then reused.
	/// </summary>
	GameObject monsterHpTemplate;
	GameObject hudTextPrefab;
	GameObject damageNumTemplate;
	GameObject LabelBig;
	GameObject levelTitle;
	GameObject LabelNormal;
	GameObject MapSetEffect;
	GameObject MapBossSelect;
	GameObject HpShine;
	GameObject MpShine;
	GameObject BossWarnShine;
	GameObject MesChenLun;

	private void RegSystemEvents()
	{
		// All four events go to the same HandlerEvents, which branches on the event id.
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_ESCAPE_KEY, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_MONSTER, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);
	}

	/// <summary>
	/// vParam is not read in any branch.
	/// </summary>
	public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
	{
		if (gameEventId == GAME_EVENT_ID.GE_START_GAME)
		{
            // Requires the loading panel to exist, so ShowLoading must have run before
            // GE_START_GAME fires.
            loading.CountDown();
        }
		else if (gameEventId == GAME_EVENT_ID.GE_ESCAPE_KEY)
		{
			// Only a running game is paused; the quit prompt is shown either way.
			if (GameInfoManager.Instance.IsGameRunning())
			{
				GameInfoManager.Instance.PauseGame();
			}
			
			// The last argument names the method on this gameObject that the message box invokes
			// on confirm: the private ExitGame, which saves and quits.
			UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_001"),  Utility.I18NText("Msg_002"), gameObject, "ExitGame");
		}
		else if (gameEventId == GAME_EVENT_ID.GE_FINISH_MONSTER)
		{
            // Requires ShowInGameUI to have created the in-game panel before this event fires.
            logicInGameUI.StartCountDown();
        }
		else if (gameEventId == GAME_EVENT_ID.GE_GAME_OVER)
		{
			// 挑战失败....

			ShowEndGameUI(false);
		}
	}

    private void AdjustCameraSize()
    {
        // Height over width, so lower values mean wider screens. Example: 1024x768 gives 0.75,
        // 1136x640 gives 0.563.
        float aspect = (float)Screen.height / Screen.width;
        // Example: 2048x1536 would give 1536/640 = 2.4 through the aspect rule; this branch sets
        // 1.2 instead.
        if (Screen.width == ipad3Width)
        {
            UICamera.mainCamera.orthographicSize = ipad3Size;
        }
        else if (aspect > defaultAspect)
        {
            // Example: 1024x768 has aspect 0.75 > 0.667, so size = 768/640 = 1.2. Screens at or
            // wider than 3:2, such as 1136x640, keep the camera's existing size.
            UICamera.mainCamera.orthographicSize = Screen.height / maxHeight;
        }
        Debug.LogWarning("Screen Width:" + Screen.width);
    }

    private static GameObject LoadUI(string uiPath)
    {
        // The path is relative to a Resources folder and has no extension. If nothing is found
        // there, Instantiate receives null and throws.
        GameObject uiObject = (GameObject)GameObject.Instantiate(Resources.Load(uiPath));
		// Assigning parent keeps the world transform, so the next two lines reset local position
		// and scale, making placement independent of the prefab's saved transform.
		uiObject.transform.parent = Instance.allUIRoot.transform;
		uiObject.transform.localPosition = new Vector3(1, 1, 1);
		uiObject.transform.localScale = Vector3.one;
		return uiObject;
	}

	public static void PreLoadUI()
	{
		// These three objects are not cached here. UIPassing, for one, registers itself through
		// its static Inst when it wakes.
		LoadUI("UI/HUDRoot");
		LoadUI("UI/MsgBox");
		LoadUI("UI/UIPassing");
		// Showing and then hiding Bag, Level and Shop instantiates them now and leaves them cached
		// but inactive, so their first real Show only reactivates them. ShowLevel also moves the
		// current map if there is one.
		ShowBag();
		ShowLevel();
		ShowShop();
		HideBag();
		HideLevel();
		HideShop();
	}

	/// <summary>
	/// The Show/Hide pairs below share this shape, with extra steps noted where they differ.
	/// Calling Show twice is harmless, and Hide before any Show does nothing.
	/// </summary>
	public static void ShowGameInfo()
	{
		if (gameInfo == null)
		{
			GameObject newObj = LoadUI(GameInfoPath);
			gameInfo = newObj.GetComponent<UI_GameInfo>();
		}
		else
		{
			gameInfo.gameObject.SetActive(true);
		}
	}

	public static void HideGameInfo()
	{
		if (gameInfo != null)
		{
			gameInfo.gameObject.SetActive(false);
		}
	}

	public static void ShowEmploy()
	{
		if (employ == null)
		{
			GameObject newObj = LoadUI(EmployPath);
            // The guide check runs only when the panel is first created, not when it is reopened.
            Utility.NeedGuide(GuideType.RecruitSure);
			employ = newObj.GetComponent<UI_Employ>();
		}
		else
		{
			employ.gameObject.SetActive(true);
		}
	}

	public static void HideEmploy()
	{
		if (employ != null)
		{
			employ.gameObject.SetActive(false);
		}
	}

	public static void ShowCombineStone()
	{
		if (combineStone == null)
		{
			GameObject newObj = LoadUI(CombineStonePath);
			combineStone = newObj.GetComponent<UI_CombineStone>();
		}
		else
		{
			combineStone.gameObject.SetActive(true);
		}
	}

	public static void HideCombineStone()
	{
		if (combineStone != null)
		{
			combineStone.gameObject.SetActive(false);
		}
	}

	public static void ShowRubbishBox()
	{
		if (rubbishBox == null)
		{
			GameObject newObj = LoadUI(RubbishBoxPath);
			rubbishBox = newObj.GetComponent<UI_RubbishBox>();
		}
		else
		{
			rubbishBox.gameObject.SetActive(true);
		}
	}

	public static void HideRubbishBox()
	{
		if (rubbishBox != null)
		{
			rubbishBox.gameObject.SetActive(false);
		}
	}

	public static void ShowLoading()
	{
		if (loading == null)
		{
			GameObject newObj = LoadUI(LoadingPath);
			loading = newObj.GetComponent<UI_Loading>();
		}
		else
		{
			loading.gameObject.SetActive(true);
		}
	}

	public static void HideLoading()
	{
		if (loading != null)
		{
			loading.gameObject.SetActive(false);
		}
	}

	public static void ShowEquipDetail()
	{
		if (equipDetail == null)
		{
			GameObject newObj = LoadUI(EquipDetailPath);
			equipDetail = newObj.GetComponent<UI_EquipDetail>();
		}
		else
		{
			equipDetail.gameObject.SetActive(true);
		}
	}

	public static void HideEquipDetail()
	{
		if (equipDetail != null)
		{
			equipDetail.gameObject.SetActive(false);
		}
	}

	public static void ShowDoubleHit()
	{
		if (doubleHit == null)
		{
			GameObject newObj = LoadUI(DoubleHitPath);
			doubleHit = newObj.GetComponent<UI_DoubleHit>();
		}
		else
		{
			doubleHit.gameObject.SetActive(true);
		}
	}

	public static void HideDoubleHit()
	{
		if (doubleHit != null)
		{
			doubleHit.gameObject.SetActive(false);
		}
	}


	public static void ShowSetStone()
	{
		if (setStone == null)
		{
			GameObject newObj = LoadUI(SetStonePath);
			setStone = newObj.GetComponent<UI_SetStone>();
		}
		else
		{
			setStone.gameObject.SetActive(true);
		}
	}

	public static void HideSetStone()
	{
		if (setStone != null)
		{
			setStone.gameObject.SetActive(false);
		}
	}



	public static void ShowLoginUI()
	{
		if (logicLogin == null)
		{
			GameObject newObj = LoadUI(LoginPath);
			logicLogin = newObj.GetComponent<UI_Login>();
		}
		else
		{
			logicLogin.gameObject.SetActive(true);
		}
	}
	
	public static void HideLoginUI()
	{
		if (logicLogin != null)
		{
			logicLogin.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// ShowWindow runs on every call, after creation or after reactivation. LastGameEnd is then set
	/// to the outcome; GE_GAME_OVER passes false.
	/// </summary>
	public static void ShowEndGameUI(bool success)
	{
		if (uiEndGame == null)
		{
			GameObject newObj = LoadUI(EndGamePath);
			uiEndGame = newObj.GetComponent<UI_EndGame>();
		}
		else
		{
			uiEndGame.gameObject.SetActive(true);
		}
		
		uiEndGame.ShowWindow(success);
		LastGameEnd = success;
	}
	
	public static void HideEndGameUI()
	{
		if (uiEndGame != null)
		{
			uiEndGame.gameObject.SetActive(false);
		}
	}

	public static void ShowTop()
    {
        if (logicTop== null)
        {
            GameObject newObj = LoadUI(TopPath);
            logicTop = newObj.GetComponent<UI_CommonTop>();
        }
        else
        {
            logicTop.gameObject.SetActive(true);
        }
    }

    public static void HideTop()
    {
        if (logicTop != null)
        {
            logicTop.gameObject.SetActive(false);
        }
	}
	
	public static void ShowRole()
    {
        if (logicRole== null)
        {
            GameObject newObj = LoadUI(RolePath);
            logicRole = newObj.GetComponent<UI_RoleView>();
        }
        else
        {
            logicRole.gameObject.SetActive(true);
        }
    }

    public static void HideRole()
    {
        if (logicRole != null)
        {
            logicRole.gameObject.SetActive(false);
        }
	}

	public static void ShowLevel()
    {
        if (logicLevel== null)
        {
            GameObject newObj = LoadUI(LevelPath);
            logicLevel = newObj.GetComponent<UI_Level>();
        }
        else
        {
            logicLevel.gameObject.SetActive(true);
        }
		// Example: with pos (20,10,0), the current map's local position becomes (80,40,0). The map
		// is left alone when UI_Map has no instance or no current map.
		Vector3 newpos = new Vector3(100,50,0);
		if (UI_Map.Inst != null && UI_Map.Inst.currentMap != null)
		{
			UI_Map.Inst.currentMap.transform.localPosition = newpos - pos;
		}
    }

    public static void HideLevel()
    {
        if (logicLevel != null)
        {
            logicLevel.gameObject.SetActive(false);
        }
	}

	public static void ShowShop()
    {
        if (logicShop== null)
        {
            GameObject newObj = LoadUI(ShopPath);
            logicShop = newObj.GetComponent<UI_Shop>();
        }
        else
        {
            logicShop.gameObject.SetActive(true);
        }
    }

    public static void HideShop()
    {
        if (logicShop != null)
        {
            logicShop.gameObject.SetActive(false);
        }
    }

	public static void ShowBag()
	{
		if (logicBag == null)
		{
			GameObject newObj = LoadUI(BagPath);
			logicBag = newObj.GetComponent<UI_Bag>();
		}
		else
		{
			logicBag.gameObject.SetActive(true);
		}
	}
	
	public static void HideBag()
	{
		if (logicBag != null)
		{
			logicBag.gameObject.SetActive(false);
		}
	}


	public static void ShowRankUI()
	{
		if (logicRank == null)
		{
			GameObject newObj = LoadUI(RankPath);
			logicRank = newObj.GetComponent<UI_Rank>();
		}
		else
		{
			logicRank.gameObject.SetActive(true);
		}
	}
	
	public static void HideRankUI()
	{
		if (logicRank != null)
		{
			logicRank.gameObject.SetActive(false);
		}
	}

    public static void ShowMap()
    {
        if(logicMap == null)
        {
            GameObject newObj = LoadUI(MapPath);
            logicMap = newObj.GetComponent<UI_Map>();
        }
        else
        {
            logicMap.gameObject.SetActive(true);
        }
    }
  
    public static void HideMap()
    {
        if (logicMap != null)
        {
            logicMap.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tips and blood warning panels are shown along with the in-game panel on every call.
    /// HideInGameUI hides all three.
    /// </summary>
    internal static void ShowInGameUI()
    {
        if(logicInGameUI == null)
        {
            GameObject newObj = LoadUI(InGameUIPath);
            logicInGameUI = newObj.GetComponent<UI_InGameUI>();
        }
        else
        {
            logicInGameUI.gameObject.SetActive(true);
        }
        ShowGameTips();
        ShowBloodWarning();
    }

    public static void HideInGameUI()
    {
        if(logicInGameUI != null)
        {
            logicInGameUI.gameObject.SetActive(false);
        }
        HideGameTips();
        HideBloodWarning();
    }
    internal static void ShowBloodWarning()
    {
        if (logicBloodWarn == null)
        {
            GameObject newObj = LoadUI(BloodWarnUIPath);
            logicBloodWarn = newObj.GetComponent<UI_BloodWarning>();
        }
        else
        {
            logicBloodWarn.gameObject.SetActive(true);
        }
    }

    public static void HideBloodWarning()
    {
        if (logicBloodWarn != null)
        {
            logicBloodWarn.gameObject.SetActive(false);
        }
    }

    internal static void ShowGameTips()
    {
        if (logicGameTips == null)
        {
            GameObject newObj = LoadUI(GameTipsPath);
            logicGameTips = newObj.GetComponent<UI_GameTips>();
        }
        else
        {
            logicGameTips.gameObject.SetActive(true);
        }
    }

    public static void HideGameTips()
    {
        if (logicGameTips != null)
        {
            logicGameTips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loaded once and kept inactive so the cached copy itself is not shown. It is returned as
    /// Object even though it is a GameObject.
    /// </summary>
    internal Object GetMonsterHPTemplate()
    {
        if (monsterHpTemplate == null)
        {
            monsterHpTemplate = LoadUI(MonsterHpPath);
            monsterHpTemplate.SetActive(false);
        }

        return monsterHpTemplate;
    }

    /// <summary>
    /// Unlike most getters here, this one leaves the loaded object active.
    /// </summary>
    internal GameObject GetHudText()
    {
        if(hudTextPrefab == null)
        {
            hudTextPrefab = LoadUI(HudTextPath);
        }

        return hudTextPrefab;
    }

    internal Object GetDamageNumTemplate()
    {
        if (damageNumTemplate == null)
        {
            // Built without LoadUI, so its local position is zero rather than (1,1,1). Its scale
            // is whatever reparenting under allUIRoot produced, not reset to one.
            damageNumTemplate = (GameObject)GameObject.Instantiate(Resources.Load(DamageNumPath));
            damageNumTemplate.transform.parent = allUIRoot.transform;
            damageNumTemplate.transform.localPosition = Vector3.zero;
            damageNumTemplate.SetActive(false);
        }

        return damageNumTemplate;
    }

    /// <summary>
    /// LabelBig, levelTitle, LabelNormal, MapSetEffect and MapBossSelect are each loaded once and
    /// kept inactive.
    /// </summary>
    internal GameObject GetLabelBig()
    {
        if(LabelBig == null)
        {
            LabelBig = LoadUI(LabelBigPath);
            LabelBig.SetActive(false);
        }

        return LabelBig;
    }
    
    internal GameObject GetLevelTitle()
    {
        if(levelTitle == null)
        {
            levelTitle = LoadUI(levelTitlePath);
            levelTitle.SetActive(false);
        }

        return levelTitle;
    }
    
    internal GameObject GetLabelNormal()
    {
        if(LabelNormal == null)
        {
            LabelNormal = LoadUI(LabelNormalPath);
            LabelNormal.SetActive(false);
        }

        return LabelNormal;
    }
    
    internal GameObject GetMapSetEffect()
    {
        if(MapSetEffect == null)
        {
            MapSetEffect = LoadUI(MapSetEffectPath);
            MapSetEffect.SetActive(false);
        }

        return MapSetEffect;
    }
	
	internal GameObject GetMapBossSelect()
    {
        if(MapBossSelect == null)
        {
            MapBossSelect = LoadUI(MapBossSelectPath);
            MapBossSelect.SetActive(false);
        }
		
		

        return MapBossSelect;
    }
	
	/// <summary>
	/// HpShine, MpShine, BossWarnShine and MesChenLun are left active after loading, unlike the
	/// inactive templates above.
	/// </summary>
	internal GameObject GetHpShine()
    {
        if(HpShine == null)
        {
            HpShine = LoadUI(HpShinePath);
            HpShine.SetActive(true);
        }

        return HpShine;
    }
	
	internal GameObject GetMpShine()
    {
        if(MpShine == null)
        {
            MpShine = LoadUI(MpShinePath);
			MpShine.SetActive(true);
        }

        return MpShine;
    }
	
	internal GameObject GetBossWarnShine()
    {
		if(BossWarnShine == null)
		{
			BossWarnShine = LoadUI(BossWarnPath);
			BossWarnShine.SetActive(true);
		}
		
		return BossWarnShine;
    }
	
	internal GameObject GetMesChenLun()
    {
		if(MesChenLun == null)
		{
			MesChenLun = LoadUI(MesChenLunPath);
			MesChenLun.SetActive(true);
		}
		
		return MesChenLun;
    }


    /// <summary>
    /// No code in this class calls this directly; the escape-key prompt names it. Saving runs
    /// before Application.Quit, which has no effect in the editor.
    /// </summary>
    private void ExitGame()
    {
        GameInfoManager.Instance.SaveGameInfo();
        Application.Quit();
    }

    /// <summary>
    /// ShowTop runs first, so logicTop is non-null when its ShowLevel is called. The menu scene is
    /// loaded only after the panels are switched and the game info has entered menu mode.
    /// </summary>
    internal static void ShowAllMenuUI()
    {
        HideInGameUI();
        HideEndGameUI();
        ShowTop();
        logicTop.ShowLevel();
		GameInfoManager.Instance.EnterMenu();

		LoadScene.Instance.LoadSceneByName("Landed");
    }

	/// <summary>
	/// Only one pending amount is kept. A second call before the player confirms overwrites
	/// goldRequire, and the first prompt's confirmation then buys the newer amount.
	/// </summary>
	internal void AskBuyGoldForRequired(int gold, string msg)
    {
        goldRequire = gold;
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), msg, gameObject, "BuyGoldForRequired");
    }

    /// <summary>
    /// Read by BuyGoldForRequired, which the message box opened in AskBuyGoldForRequired invokes by
    /// name.
    /// </summary>
    int goldRequire;
    public void BuyGoldForRequired()
    {
        Utility.AutoBuyGold(goldRequire);
    }
}
