/*
 * Each level node on the map. In Awake it looks up its scene config by SceneID, registers itself
 * in a static ID table, hides its "PathToPre" child and runs Init. It runs Init again whenever
 * GE_FINISH_LEVEL fires. Init decides visibility, labels and stars, and may auto-select the node.
 * All nodes share a static selected ID and two static markers that are reparented to whichever
 * node is selected. The call order in Awake matters because Init reads SceneCfg.
 */
using DBSystem;
using System.Collections.Generic;
using UnityEngine;

public class UI_MapItem : MonoBehaviour
{
    /// <summary>
    /// Shared by all nodes and reparented to the selected one.
    /// </summary>
    private static GameObject setEffect;
    private static GameObject bossSelectMarker;
    public int SceneID;
    public DBC_SCENE_CONFIG SceneCfg;

    public UILabel labelName;
    public UISprite starIcon;
    public UISprite selectBg;

    private GameObject pathGo;
    /// <summary>
    /// 开放关卡 包括未通过
    /// </summary>
    public bool isOpen;
    private bool nextLevelOpen;

    /// <summary>
    /// Maps SceneID to its node. With a duplicate ID, the first node stays registered and a warning
    /// is logged.
    /// </summary>
    private static Dictionary<int, UI_MapItem> AllLevels = new Dictionary<int, UI_MapItem>();
    /// <summary>
    /// ID of the selected node, or -1 when nothing is selected.
    /// </summary>
    private static int lastSelectId = -1;

    private void Awake()
    {
        PreLoadConfig();//放到awake开头
        InitPath();
        Init();
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, EventHandler);
    }

    private void EventHandler(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        // The event parameters are ignored; the node simply recomputes its state.
        Init();
    }

    /// <summary>
    /// A destroyed node leaves the static lookup, the selection and the event, so a map loaded
    /// again starts afresh.
    /// </summary>
    private void OnDestroy()
    {
        AllLevels.Remove(SceneID);
        lastSelectId = -1;
        CEventSystem.Instance.UnregisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, EventHandler);
    }

    private void UncheckLastOne()
    {
        if (lastSelectId != -1)
        {
            // Relies on the previous ID still being in AllLevels; OnDestroy resets lastSelectId
            // whenever a node is removed.
            AllLevels[lastSelectId].UnSelected();
        }
        lastSelectId = SceneID;
    }
    void PreLoadConfig()
    {
        var DB = CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DB_SCENE_CONFIG);
        // A missing config is only logged; Awake carries on with SceneCfg null.
        SceneCfg = DB.Search_Index_EQU<DBC_SCENE_CONFIG>(SceneID);
        if (SceneCfg == null)
        {
            LogManager.LogError("找不到场景配置表，ID：" + SceneID);
        }
        if (!AllLevels.ContainsKey(SceneID))
        {
            AllLevels.Add(SceneID, this);
        }
        else
        {
            LogManager.LogWarning(gameObject.name + "输入了重复的场景ID：" + SceneID);
        }
    }

    private void InitHudInfo()
    {
        labelName.text = Localization.instance.Get(SceneCfg.name);
        // Grey marks an unselected node; Selected switches to a reddish tone.
        labelName.color = new Color(0.45f, 0.45f, 0.45f);
        // Stars are shown only for levels that have a record.
        if (GameInfoManager.Instance.IsLevelHaveRecord(SceneCfg.id))
        {
            int starNum = GameInfoManager.Instance.GetLevelStar(SceneCfg.id);
            starIcon.spriteName = Utility.GetSpriteName4Star(starNum);
            starIcon.gameObject.SetActive(true);
        }
        else
        {
            starIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 地图格子被选中
    /// </summary>
    public void Selected()
    {
        if (!isOpen)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_047"));//关卡未开放！
            return;
        }

        // Clicking the node that is already selected opens the level info instead of selecting it
        // again.
        if (lastSelectId == SceneID)
        {
            UI_Level.Instance.ShowLevelInfo();
            return;
        }

        UI_Level.Instance.levelName.text = Localization.instance.Get(SceneCfg.name);
        UncheckLastOne();
        labelName.color = new Color(0.45f, 0.15f, 0.09f);
        ToggleSetEffect(true);
        if (levelIsBoss(SceneCfg.id))
        {
            ToggleBossSelect(true);
        }
        UI_Level.Instance.SelectedScene(SceneCfg);
        UIManager.pos = gameObject.transform.localPosition;
        // Moves the map so this node ends up at (100, 50). For example, a node at (400, -200) puts
        // the map at (-300, 250).
        Vector3 v = new Vector3(100, 50, 0);
        if (UI_Map.Inst.currentMap != null)
        {
            UI_Map.Inst.currentMap.transform.localPosition = v - gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// 地图格子被取消选中
    /// </summary>
    public void UnSelected()
    {
        ToggleBossSelect(false);
        labelName.color = new Color(0.45f, 0.45f, 0.45f);
        ToggleSetEffect(false);
        UI_Level.Instance.UnSelectedScene();
    }

    private void InitPath()
    {
        // GetComponentsInChildren includes inactive children only if asked, and includes this
        // object itself; the first child named "PathToPre" is used and hidden until UpdateNextPath
        // runs.
        Transform[] transArray = gameObject.GetComponentsInChildren<Transform>();
        foreach (var item in transArray)
        {
            if (item.name == "PathToPre")
            {
                pathGo = item.gameObject;
                pathGo.SetActive(false);
                break;
            }
        }
    }


    private void UpdateNextPath()
    {
        if (SceneCfg != null && pathGo != null)
        {
            // The path is shown when level id + 1 is enabled.
            nextLevelOpen = GameInfoManager.Instance.GetLevelEnable(SceneCfg.id + 1);//下一关是否打开
            pathGo.SetActive(nextLevelOpen);
        }
    }

    /// <summary>
    /// 初始化关卡，判断是否要显示
    /// 如果才玩完的一关之后的关卡，不显示
    /// 显示的话，之前的通关也显示
    /// </summary>
    private void Init()
    {
        isOpen = GameInfoManager.Instance.GetLevelEnable(SceneCfg.id);
        //开放设置为true，关卡可以被显示
        if (isOpen)
        {
            InitHudInfo();
            //这关通过了，下一关没通过 显示当前关的信息
            if (lastSelectId == -1 || !GameInfoManager.Instance.GetLevelEnable(SceneCfg.id + 1))
            {
                // The node already selected stays as it is; Selected would open its level info.
                if (Utility.IsFinishGuide(GuideType.ShowLevelInfo) && lastSelectId != SceneID)
                {
                    Selected();
                }
            }
        }
        else
        {
            labelName.text = "???";
        }
        // A closed node deactivates itself but keeps its event handler, so a later GE_FINISH_LEVEL
        // can run Init and reactivate it.
        gameObject.SetActive(isOpen);
        UpdateNextPath();
    }

    private void ToggleSetEffect(bool isShow)
    {
        // Fetched and activated on first use. A false argument does nothing, so the effect stays
        // on the old node until another node is selected.
        if (setEffect == null)
        {
            setEffect = UIManager.Instance.GetMapSetEffect();
            setEffect.SetActive(true);
        }

        if (isShow)
        {
            setEffect.transform.parent = gameObject.transform;
            setEffect.transform.localPosition = new Vector3(3, -56, 0);
            setEffect.transform.localScale = Vector3.one;
        }
    }
    private void ToggleBossSelect(bool isShow)
    {
        if (bossSelectMarker == null)
        {
            bossSelectMarker = UIManager.Instance.GetMapBossSelect();
            bossSelectMarker.SetActive(false);
        }

        if (isShow)
        {
            bossSelectMarker.SetActive(true);
            bossSelectMarker.transform.parent = gameObject.transform;
            bossSelectMarker.transform.localPosition = Vector3.zero;
            // Depth 5 keeps the marker sprite drawn at that depth under its new parent.
            bossSelectMarker.GetComponent<UISprite>().depth = 5;
        }
        else
        {
            bossSelectMarker.SetActive(false);
        }
    }
    
    /// <summary>
    /// Returns true only for the IDs listed in the cases; any other ID gives false.
    /// </summary>
    private bool levelIsBoss(int id)
    {
        bool isBoss = false;
        switch (id)
        {
            case 3:
                isBoss = true;
                break;
            case 5:
                isBoss = true;
                break;
            case 7:
                isBoss = true;
                break;
            case 11:
                isBoss = true;
                break;
            case 13:
                isBoss = true;
                break;
            case 16:
                isBoss = true;
                break;
            case 19:
                isBoss = true;
                break;
            case 20:
                isBoss = true;
                break;
            case 24:
                isBoss = true;
                break;
            case 29:
                isBoss = true;
                break;
            case 34:
                isBoss = true;
                break;
            case 35:
                isBoss = true;
                break;
            case 37:
                isBoss = true;
                break;
            case 39:
                isBoss = true;
                break;
            case 40:
                isBoss = true;
                break;
            case 44:
                isBoss = true;
                break;
            case 45:
                isBoss = true;
                break;
            case 48:
                isBoss = true;
                break;
            case 52:
                isBoss = true;
                break;
            case 56:
                isBoss = true;
                break;
            case 58:
                isBoss = true;
                break;
            case 60:
                isBoss = true;
                break;
            default:
                break;
        }
        return isBoss;
    }
}
