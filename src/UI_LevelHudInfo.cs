/*
 * Puts a floating name-and-stars label over one level on the map and relays its selection to
 * UI_Level. Start loads the scene config for SceneID and builds the label only if that level is
 * unlocked. OnEnable retries for a level that was locked, and UI_LevelDragCamera calls Selected
 * and UnSelected on clicks.
 */
using UnityEngine;
using DBSystem;
using DBC;

public class UI_LevelHudInfo : MonoBehaviour
{
    private const string particleName = "SelectLevel";

    public int SceneID;
    public DBC_SCENE_CONFIG SceneCfg;
    public GameObject HudTarget;

    #region HUD INFO

    /// <summary>
    /// Set by initHudInfo; while it is false, Selected and UnSelected do nothing and clicks on this
    /// level are ignored.
    /// </summary>
    public bool isOpen;
    private UILabel labelInfo;
    private UISprite starIcon;

    #endregion

    // Use this for initialization
    void Start()
    {
        PreLoadConfig();
        initHudInfo();
    }

    void OnEnable()
    {
        // The first OnEnable runs before Start, while SceneCfg is still null, so only later
        // enables reach initHudInfo.
        if (!isOpen && SceneCfg != null)
            initHudInfo();
    }

    void PreLoadConfig()
    {
        COMMON_DBC dbc = CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_SCENE_CONFIG);
        SceneCfg = dbc.Search_Index_EQU<DBC_SCENE_CONFIG>(SceneID);

        if(SceneCfg == null)
            Debug.LogError("找不到场景配置表，ID：" + SceneID);
    }

    void initHudInfo()
    {
        isOpen = GameInfoManager.Instance.GetLevelEnable(SceneCfg.id);
        if (!isOpen)
            return;

        // The label is a copy of the UIManager prefab, kept over HudTarget by UIFollowTarget; its
        // label and sprite are drawn at depth -1, and the sprite is emptied when the level has no
        // record.
        GameObject sceneHudInfo = Instantiate(UIManager.Instance.GetLevelTitle()) as GameObject;
        sceneHudInfo.transform.localPosition = Vector3.zero;
        sceneHudInfo.SetActive(true);
        labelInfo = sceneHudInfo.GetComponentInChildren<UILabel>();
        labelInfo.depth = -1;
        starIcon = sceneHudInfo.GetComponentInChildren<UISprite>();
        starIcon.depth = -1;

        sceneHudInfo.AddComponent<UIFollowTarget>().target = HudTarget.transform;
        
        ShowText(Localization.instance.Get(SceneCfg.name));
        if (GameInfoManager.Instance.IsLevelHaveRecord(SceneCfg.id))
        {
            int star = GameInfoManager.Instance.GetLevelStar(SceneCfg.id);
            starIcon.spriteName = Utility.GetSpriteName4Star(star);
        }
        else
        {
            starIcon.spriteName = string.Empty;
        }
    }


    void ShowText(string text)
    {
        labelInfo.text = text;
    }

    public void Selected()
    {
        if (!isOpen)
            return;

        ShowParticle();
        labelInfo.color = Color.yellow;
        UI_Level.Instance.SelectedScene(SceneCfg);

    }

    public void UnSelected()
    {
        if (!isOpen)
            return;

        labelInfo.color = Color.white;
        UI_Level.Instance.UnSelectedScene();
    }




    #region Find Particle And Show
    /// <summary>
    /// Static, so all levels share one selection particle: it is created on the first selection and
    /// afterwards only moved to the selected level.
    /// </summary>
    private static GameObject checkParticle;


    void ShowParticle()
    {
        Vector3 position = this.transform.position;

        if (checkParticle == null)
        {
            checkParticle = GameGoManager.Instance.GetParticleByName(particleName, position);
        }

        checkParticle.transform.position = position;
    }

    #endregion
}
