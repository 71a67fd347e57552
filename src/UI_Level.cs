/*
 * Drives the stage information panel: a stage picked on the map arrives through SelectedScene,
 * which fills in the title, a typed-out record description and a star icon, and ShowLevelInfo then
 * opens the difficulty panel. Each stage has three tier ids: the base id plus 0, 20 or 40.
 * InitPosition and the ChangeHardTo handlers set one of the easyClick, normalClick and hardClick
 * flags, and the drop items, finish stars and raised button follow it. Role toggles recompute an
 * extra stone cost. StartScene runs a transition whose callback pushes a scene-load event for the
 * chosen tier id and closes the panels, while tutorial guide steps are finished and requested
 * along the way.
 */
using UnityEngine;
using System.Collections.Generic;
using DBSystem;
using DBC;
using System;
public class UI_Level : MonoBehaviour
{


	/// <summary>
	/// Stone type passed to GetStoneNum when ShowCost reports how many stones the player holds.
	/// </summary>
	private const int NeedStoneType =0;
	/// <summary>
	/// Set in Awake to the instance that woke last; UI_LevelHudInfo reaches the panel through it.
	/// </summary>
	public static UI_Level Instance;
	public UILabel infoDetail;
	public UILabel infoTitle;
	
	public UISprite btnStart;

	/// <summary>
	/// Created on the detail label by the first UpdateSceneInfo call that has a stage, and null
	/// until then, which is why the empty-stage branch checks it before stopping.
	/// </summary>
	private TypewriterEffect typeWrite;

	//level base info
	public UISprite starIcon;

    //level hard type
    private bool hasInitLabelHardType;



	private void Awake()
	{
        Instance = this;
		
	}

	private GameObject sceneGo;
	/// <summary>
	/// The stage currently picked on the map, or null; set by SelectedScene and UnSelectedScene.
	/// Most methods below read its id without a null check, so they expect a stage to be selected.
	/// </summary>
	private DBC_SCENE_CONFIG SceneCfg = null;

	/// <summary>
	/// OnEnable has already run once before this, and the button positions cached here are what
	/// InitPosition and the tier handlers restore before raising one button by 30.
	/// </summary>
	private void Start()
	{

		UpdateSceneInfo();

		easyPosition = easy.transform.localPosition;
		normalPosition = normal.transform.localPosition;
		hardPosition = hard.transform.localPosition;
	}

	/// <summary>
	/// Each time the panel is shown, the info panel is closed, the counters are reset and the cost
	/// line is recomputed from the current toggle states.
	/// </summary>
	private void OnEnable()
	{
		Init();
		ShowCost();
	}

	/// <summary>
	/// With no stage it clears both texts and uses the first button sprite. With a stage it shows
	/// the localized name and the second sprite, then either types out the record description or
	/// shows the Msg_060 text with typing stopped. The star icon is hidden here and only comes back
	/// through ShowStarIcon.
	/// </summary>
	void UpdateSceneInfo()
	{
        if (SceneCfg == null)
        {
            infoTitle.text = string.Empty;
            infoDetail.text = string.Empty;
            btnStart.spriteName = "kaishi--anniu";
            if (typeWrite != null)
                typeWrite.Stop();
        }
        else
        {
            starIcon.gameObject.SetActive(false);
            infoTitle.text = Utility.I18NText(SceneCfg.name);
            btnStart.spriteName = "kaishi--anniu--1";

            if (typeWrite == null)
            {
                typeWrite = infoDetail.gameObject.AddComponent<TypewriterEffect>();
				// Triples whatever speed the component starts with; this runs once, because the
				// component is only created once.
				typeWrite.charsPerSecond*=3;
                // ShowStarIcon is passed as a string, so the method's name must stay in step with
                // it.
                typeWrite.RegCallBack(this.gameObject, "ShowStarIcon");
            }
            if (GameInfoManager.Instance.IsLevelHaveRecord(SceneCfg.id))
            {
                string levelRecord = GameInfoManager.Instance.GetLevelRecordDesc(SceneCfg.id);
                infoDetail.text = levelRecord;
                typeWrite.Play();


            }
            else
            {
                infoDetail.text = Utility.I18NText("Msg_060");

                typeWrite.Stop();
            }

        }
	}

    /// <summary>
    /// Reads SceneCfg.id, so it must run while a stage is selected; the stars come from the stage's
    /// base id, not from the chosen tier.
    /// </summary>
    public void ShowStarIcon()
    {
        int starCount = GameInfoManager.Instance.GetLevelStar(SceneCfg.id);
        string star = Utility.GetSpriteName4StarInLevel(starCount);
        this.starIcon.spriteName = star;
        this.starIcon.gameObject.SetActive(true);
    }

	/// <summary>
	/// Game data is saved and play resumed before the load event is queued. The event carries two
	/// strings: the tier scene id and levelHard, which is the constant 1 whatever tier was chosen.
	/// Example: base id 5 on the hard tier sends "45" and "1".
	/// </summary>
	private void EnterScene(int sceneIndex)
	{
		GameInfoManager.Instance.SaveGameInfo();
		GameInfoManager.Instance.ResumeGame();

        List<string> param = new List<string>();
        param.Add(sceneIndex.ToString());
        param.Add(levelHard.ToString());
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_LOAD_SCENE, param);

		HideMainUI();
	}

	void HideMainUI()
	{
		UIManager.HideTop();
        UIManager.HideLevel();
	}




	/// <summary>
	/// Clearing the tier flags leaves no tier selected until ShowLevelInfo or a ChangeHardTo
	/// handler picks one.
	/// </summary>
	void Init()
	{
		HideLevelInfo();
		selectedRoleCount = 0;
		stoneCost = 0;

		InitHardTypeClick();
	}

	#region Hard Type

    private const int levelHard = 1;
	public GameObject easy;
	public GameObject normal;
	public GameObject hard;
	Vector3 easyPosition;
	Vector3 normalPosition;
	Vector3 hardPosition;

	/// <summary>
	/// Tier selection flags; set by InitPosition and the ChangeHardTo handlers, cleared by
	/// InitHardTypeClick.
	/// </summary>
	bool easyClick;
	bool normalClick;
	bool hardClick;
	public UISprite lockNormal;
	public UISprite lockHard;

	/// <summary>
	/// Preselects the lowest unlocked tier: easy if the base id is enabled, else normal if id+20
	/// is, else hard without checking id+40. The chosen button goes to its cached position plus 30
	/// on y and the other two return to theirs. Only the chosen flag is set and the others are left
	/// unchanged, so ShowLevelInfo clears them first.
	/// </summary>
	void InitPosition()
	{
		if(GameInfoManager.Instance.GetLevelEnable(SceneCfg.id))
		{
			easy.transform.localPosition = easyPosition;
			easy.transform.localPosition += new Vector3(0, 30, 0);
			normal.transform.localPosition = normalPosition;
			hard.transform.localPosition = hardPosition;
			easyClick = true;
		}
		else if(GameInfoManager.Instance.GetLevelEnable(SceneCfg.id+20))
		{
			normal.transform.localPosition = normalPosition;
			normal.transform.localPosition += new Vector3(0, 30, 0);
			easy.transform.localPosition = easyPosition;
			hard.transform.localPosition = hardPosition;
			normalClick = true;
		}
		else
		{
			hard.transform.localPosition = hardPosition;
			hard.transform.localPosition += new Vector3(0, 30, 0);
			easy.transform.localPosition = easyPosition;
			normal.transform.localPosition = normalPosition;
			hardClick = true;
		}
	}

	void InitHardTypeClick()
	{
		easyClick = false;
		normalClick = false;
		hardClick = false;
	}

	public UILabel[] dropItemsName;
	public UISprite[] dropItemsIcon;
	public UILabel[] dropItemsAttr;
	/// <summary>
	/// Fills up to three drop slots from the BonusSystem list keyed by the tier id, which must be
	/// present. Each slot gets a color tag, a quality prefix and the type name (separated by a
	/// space only in English), the attribute range and the icon from the equipment table. Slots
	/// from the list's count up to three are hidden; example: two drops fill slots 0 and 1 and hide
	/// slot 2. The arrays need at least as many entries as the list.
	/// </summary>
	void InitDropItems()
	{

		COMMON_DBC dbc = CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_EQUIP);
        int sceneCfgID = SceneCfg.id;
        // Example: base id 5 gives 5 on easy, 25 on normal and 45 otherwise.
        sceneCfgID = easyClick ? sceneCfgID : normalClick ? sceneCfgID+20:sceneCfgID+40;
        List<DBC_DROP_ITEMS> tempList = BonusSystem.Instance.dic[sceneCfgID];
        for (int i = 0;i< tempList.Count;i++)
		{
            dropItemsName[i].transform.parent.gameObject.SetActive(true);
            string colorTag = getEquipColor(tempList[i].itemQuality);
			DBC_EQUIP dbcEquip = dbc.Search_Index_EQU<DBC_EQUIP>(tempList[i].itemIndex);
            string attr = getEquipAttribute(dbcEquip.itemType,tempList[i].itemQuality);
            if(UI_Login.Instance.language == SystemLanguage.English)
            {
                dropItemsName[i].text = colorTag+EquipManager.Instance.PrefixByQuality((EquipQuality)tempList[i].itemQuality)+" "+getEquipType(dbcEquip.itemType);
            }
            else
            {
                dropItemsName[i].text = colorTag+EquipManager.Instance.PrefixByQuality((EquipQuality)tempList[i].itemQuality)+getEquipType(dbcEquip.itemType);
            }
            dropItemsName[i].effectStyle = UILabel.Effect.Outline;
			dropItemsAttr[i].text = attr;
            dropItemsIcon[i].spriteName = dbcEquip.iconName;
		}
        for (int i = 0; i < 3; i++)
        {
            if(i>=tempList.Count)
            {
                dropItemsName[i].transform.parent.gameObject.SetActive(false);
            }
            
        }
	}

    public UILabel[] lblHardType;
    /// <summary>
    /// Guarded by hasInitLabelHardType, because the rotation below is relative and would pile up if
    /// applied a second time.
    /// </summary>
    void InitLabelHardType()
    {
        hasInitLabelHardType = true;
        if (UI_Login.Instance.language == SystemLanguage.Chinese)
        {
            // The Chinese labels are stacked vertically with a line break between the two
            // characters, so they need no rotation.
            lblHardType[0].text = "普\n通";
            lblHardType[1].text = "困\n难";
            lblHardType[2].text = "噩\n梦";
        }
        else
        {
            lblHardType[0].text = Utility.I18NText("UI_032");    //Normal
            lblHardType[1].text = Utility.I18NText("UI_033");    //Hard
            lblHardType[2].text = Utility.I18NText("UI_034");    //Hell
            for (int i = 0; i < 3;i++)
            {
                //label设置
                lblHardType[i].fontSize = 30;
                lblHardType[i].pivot = UIWidget.Pivot.Left;
                // Rotate adds 275 degrees about z to the current rotation, so the horizontal
                // localized text runs along the button.
                lblHardType[i].transform.Rotate(Vector3.forward, 275);
                lblHardType[i].transform.localPosition = new Vector3(-15,75,0);
            }
        }
    }

    /// <summary>
    /// Maps quality 0 to 4 to an NGUI color tag placed before the item name; any other value gives
    /// no tag.
    /// </summary>
    string getEquipColor(int index)
    {
        string color = string.Empty;
        switch(index)
        {
            case 4:
                color = "[FF3399]";
                break;
            case 3:
                color = "[FF9900]";
                break;
            case 2:
                color = "[FFFF00]";
                break;
            case 1:
                color = "[00FF7F]";
                break;
            case 0:
                color = "[FFFFFF]";
                break;
            default:
                break;
        }
        return color;
    }

    /// <summary>
    /// Builds the attribute range from item type and quality and always prefixes it with a color
    /// tag. Types 0 and 1 use their own label keys with integer ranges, while types 2 and 3 share
    /// UI_140 with decimal ranges. Example: type 1 at quality 2 gives the UI_138 text followed by
    /// 20-125. An unknown type or quality leaves only the tag.
    /// </summary>
    string getEquipAttribute(int itemType, int equipQuality)
    {
        string attribute = string.Empty;
        switch (itemType)
        {
            case 0:
                switch(equipQuality)
                {
                    case 0:
                        attribute = Utility.I18NText("UI_139")+" 1-10";
                        break;
                    case 1:
                        attribute = Utility.I18NText("UI_139")+" 10-50";
                        break;
                    case 2:
                        attribute = Utility.I18NText("UI_139")+" 20-88";
                        break;
                    case 3:
                        attribute = Utility.I18NText("UI_139")+" 30-122";
                        break;
                    case 4:
                        attribute = Utility.I18NText("UI_139")+" 60-160";
                        break;
                    default:
                        break;
                }
                break;
            case 1:
                switch(equipQuality)
                {
                    case 0:
                        attribute = Utility.I18NText("UI_138")+" 5-25";
                        break;
                    case 1:
                        attribute = Utility.I18NText("UI_138")+" 10-75";
                        break;
                    case 2:
                        attribute = Utility.I18NText("UI_138")+" 20-125";
                        break;
                    case 3:
                        attribute = Utility.I18NText("UI_138")+" 30-175";
                        break;
                    case 4:
                        attribute = Utility.I18NText("UI_138")+" 80-225";
                        break;
                    default:
                        break;   
                }
                break;
            case 2:
                switch (equipQuality)
                {
                    case 0:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.05";
                        break;
                    case 1:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.07";
                        break;
                    case 2:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.1";
                        break;
                    case 3:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.12";
                        break;
                    case 4:
                        attribute = Utility.I18NText("UI_140")+" 0.06-0.15";
                        break;
                    default:
                        break;   
                }
                break;
            case 3:
                switch (equipQuality)
                {
                    case 0:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.1";
                        break;
                    case 1:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.13";
                        break;
                    case 2:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.16";
                        break;
                    case 3:
                        attribute = Utility.I18NText("UI_140")+" 0.01-0.22";
                        break;
                    case 4:
                        attribute = Utility.I18NText("UI_140")+" 0.1-0.25";
                        break;
                    default:
                        break;   
                }
                break;
            default:
                break;
        }
        return "[000000]"+attribute;
    }

    //根据装备的类型输出对应的类型
    string getEquipType(int itemType)
    {
        // An unknown type gives an empty name, so the drop label then shows only the color tag and
        // the quality prefix.
        string type = string.Empty;
        switch(itemType)
        {
            case 0:
                type = Utility.I18NText("UI_135");
                break;
            case 1:
                type = Utility.I18NText("UI_134");
                break;
            case 2:
                type = Utility.I18NText("UI_136");
                break;
            case 3:
                type = Utility.I18NText("UI_137");
                break;
            default:
                break;
        }
        return type;
    }

    public UISprite finishLevel;

    /// <summary>
    /// Callers pass the id already offset for the tier; the marker shows that tier's stars only
    /// when it has a record.
    /// </summary>
    void InitFinishLevel(int sceneCfgId)
    {
        if (GameInfoManager.Instance.IsLevelHaveRecord(sceneCfgId))
        {
            int starCount = GameInfoManager.Instance.GetLevelStar(sceneCfgId);
            string star = Utility.GetSpriteName4Star(starCount);
            this.finishLevel.spriteName = star;
            this.finishLevel.transform.gameObject.SetActive(true);
        }
        else
        {
            this.finishLevel.transform.gameObject.SetActive(false);
        }
    }

	#endregion

	/// <summary>
	/// Entry point for map clicks: stores the stage, refreshes the texts and moves the tutorial on
	/// from SelectLevel to ShowLevelInfo.
	/// </summary>
	public void SelectedScene(DBC_SCENE_CONFIG cfg)
	{
		this.SceneCfg = cfg;
		UpdateSceneInfo();

		Utility.FinishGuide(GuideType.SelectLevel);
		
		Utility.NeedGuide(GuideType.ShowLevelInfo);
	}

	public void UnSelectedScene()
	{
		this.SceneCfg = null;
		UpdateSceneInfo();
	}

	public void StartScene()
	{
        if (SceneCfg != null)
        {
            // This finishes the StartGame guide step only if the info step is done, but the
            // FinishGuide call at the end of this method finishes it on every path anyway,
            // including when no stage is selected.
            if (Utility.IsFinishGuide(GuideType.ShowLevelInfo))
            {
                Utility.FinishGuide(GuideType.StartGame);
            }

            // StartEnterScene is handed to UIPassing as a callback rather than called here.
            UIPassing.Inst.Show(StartEnterScene);
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_055"));
        }
		Utility.FinishGuide(GuideType.StartGame);
	}

	/// <summary>
	/// Enters the tier id chosen by the flags, checking normal first, then hard, otherwise the base
	/// id. It then closes role selection and the info panel and puts the tier buttons back through
	/// InitPosition.
	/// </summary>
	void StartEnterScene()
	{
		SetRoleEnable();

        if(normalClick)
            EnterScene(SceneCfg.id+20);
        else if(hardClick)
            EnterScene(SceneCfg.id + 40);
        else
            EnterScene(SceneCfg.id);

		HideSelectRole();
		HideLevelInfo();
		InitPosition();
	}

	public GameObject levelinfo;
	public GameObject easylock;
	public GameObject normallock;
	public GameObject hardlock;
	public GameObject easyFinishLevel;
	public GameObject normalFinishLevel;
	public GameObject hardFinishLevel;
	public void HideLevelInfo()
	{
		levelinfo.SetActive(false);
	}

	/// <summary>
	/// Order matters: the flags are cleared, InitPosition picks a tier, and only then do the drop
	/// items and the finish marker read those flags. Each lock icon follows GetLevelEnable for its
	/// tier id. An unlocked normal tier also requests the SelectHardType guide step, which
	/// ChangeHardToNormal finishes.
	/// </summary>
	public void ShowLevelInfo()
	{
        InitHardTypeClick();
		InitPosition();
		InitDropItems();
		InitFinishLevel(normalClick ? SceneCfg.id + 20 : (hardClick ? SceneCfg.id + 40 : SceneCfg.id));
        if(!hasInitLabelHardType)
             InitLabelHardType();

		if(GameInfoManager.Instance.GetLevelEnable(SceneCfg.id))
		{
			easylock.SetActive(false);
		}
		else
		{
			easylock.SetActive(true);
		}
		
		if(GameInfoManager.Instance.GetLevelEnable(SceneCfg.id+20))
		{
			normallock.SetActive(false);
			Utility.NeedGuide(GuideType.SelectHardType);
		}
		else
		{
			normallock.SetActive(true);
		}
		
		if(GameInfoManager.Instance.GetLevelEnable(SceneCfg.id+40))
		{
			hardlock.SetActive(false);
		}
		else
		{
			hardlock.SetActive(true);
		}

		levelinfo.SetActive(true);

		// ShowLevelInfo is completed and StartGame requested only once the SelectLevel step is
		// done.
		if (Utility.IsFinishGuide(GuideType.SelectLevel))
		{
			Utility.FinishGuide(GuideType.ShowLevelInfo);

			Utility.NeedGuide(GuideType.StartGame);
		}
	}

	public UILabel levelName;
	public GameObject goSelectRole;
	public void ShowSelectRole()
	{
		// The role guide moves from SelectRole1 to SelectRole2 only after ShowLevelInfo is done;
		// the panel opens either way.
		if (Utility.IsFinishGuide(GuideType.ShowLevelInfo))
		{
			Utility.FinishGuide(GuideType.SelectRole1);

			Utility.NeedGuide(GuideType.SelectRole2);
		}

		goSelectRole.SetActive(true);
	}

	public void HideSelectRole()
	{
		goSelectRole.SetActive(false);
	}

//总共有几个角色
int selectedRoleCount;
//花费的体力
public UILabel msg;
int stoneCost;

	#region Role
	//选择角色
	public UIToggle tgWarrior;
	public UIToggle tgWizard;
	public UIToggle tgSummoner;
public UIToggle tgBoxer;

	/// <summary>
	/// Every role handler recomputes the cost; the warrior and summoner handlers also move the
	/// guide through SelectRole2, SelectRole3 and StartGame when their toggle is on.
	/// </summary>
	public void SetWarrior()
	{
		ShowCost();

		if (tgWarrior.value)
		{
			Utility.FinishGuide(GuideType.SelectRole2);

			Utility.NeedGuide(GuideType.SelectRole3);
		}
	}

	public void SetWizard()
	{
		ShowCost();
	}

	public void SetSummoner()
	{
		ShowCost();

		if (tgSummoner.value)
		{
			Utility.FinishGuide(GuideType.SelectRole3);

			Utility.NeedGuide(GuideType.StartGame);
		}
	}

	public void SetBoxer()
	{
		ShowCost();
	}

	/// <summary>
	/// Two roles are free and each further role costs 2 stones: four roles give (4-2)*2 = 4 and
	/// three give 2. Two or fewer give zero or less and clear the message. The Msg_065 format
	/// receives the cost and the player's current stone count.
	/// </summary>
	void ShowCost()
	{
		UpdateSelected();

		stoneCost = (selectedRoleCount - 2) * 2;
		if (stoneCost > 0)
		{
				msg.text = string.Format(Localization.instance.Get("Msg_065"), stoneCost, GameInfoManager.Instance.GetStoneNum(NeedStoneType));
			
		}
		else
		{
			msg.text = string.Empty;
		}
	}

	void UpdateSelected()
	{
		// Counts the toggles that are on, from 0 to 4.
		selectedRoleCount = 0;
		selectedRoleCount += tgWarrior.value ? 1 : 0;
		selectedRoleCount += tgWizard.value ?   1 : 0;
		selectedRoleCount += tgSummoner.value ? 1 : 0;
		selectedRoleCount += tgBoxer.value ? 1 : 0;
	}

	void SetRoleEnable()
	{
	}
	#endregion

	public UISprite lockNormalTime;
	public UISprite lockHardTime;

	/// <summary>
	/// A locked easy tier shows Msg_066 and returns, and picking the tier that is already selected
	/// does nothing. Otherwise the flags, button positions, drops and finish marker all switch to
	/// the base id.
	/// </summary>
	public void ChangeHardToEasy()
	{
		if(!GameInfoManager.Instance.GetLevelEnable(SceneCfg.id))
		{
			UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_066"));
			return ;
		}
		if(!easyClick)
		{
			easyClick = true;
			normalClick = false;
			hardClick = false;
			
			easy.transform.localPosition = easyPosition;
			easy.transform.localPosition +=  new Vector3(0, 30, 0);
			hard.transform.localPosition = hardPosition;
			normal.transform.localPosition = normalPosition;
			
			InitDropItems();
			InitFinishLevel(SceneCfg.id);
		}
	}

	public void ChangeHardToNormal()
	{

        // A locked tier shows a message and leaves the current selection unchanged.
        if (!GameInfoManager.Instance.GetLevelEnable(SceneCfg.id+20))
		{
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_066"));
			return ;
		}

		if(!normalClick)
		{
			// Picking normal also completes the SelectHardType guide step that ShowLevelInfo
			// requested.
			Utility.FinishGuide(GuideType.SelectHardType);
			
			easyClick = false;
			normalClick = true;
			hardClick = false;
			
			normal.transform.localPosition = normalPosition;
			normal.transform.localPosition +=  new Vector3(0, 30, 0);
			hard.transform.localPosition = hardPosition;
			easy.transform.localPosition = easyPosition;
			
			InitDropItems();
			InitFinishLevel(SceneCfg.id+20);
		}
	}

	public void ChangeHardToHard()
	{
		// Same pattern as the other two handlers, for the hard tier at id+40.
		if(!GameInfoManager.Instance.GetLevelEnable(SceneCfg.id+40))
		{
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_066"));
			return ;
		}
		
		if(!hardClick)
		{
			easyClick = false;
			normalClick = false;
			hardClick = true;
			
			hard.transform.localPosition = hardPosition;
			hard.transform.localPosition +=  new Vector3(0, 30, 0);
			easy.transform.localPosition = easyPosition;
			normal.transform.localPosition = normalPosition;
			
			InitDropItems();
			InitFinishLevel(SceneCfg.id+40);
		}
	}
}
