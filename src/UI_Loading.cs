/*
 * Runs the loading screen. On each enable it shows a banner ad, picks a random tip, resets the
 * progress bar and places a preload model under an offscreen holder, whose camera renders into a
 * texture shown on the UI; disabling reverses the ad and the model. Every frame the bar fills over
 * MaxTime seconds and any pending countdown is checked. CountDown makes the screen hide itself one
 * real-time second later and show the in-game UI.
 */
using UnityEngine;
using DBSystem;
using System;
using DBC;

public class UI_Loading : MonoBehaviour {
	public static UI_Loading Instance;
    /// <summary>
    /// Seconds the progress bar takes to reach 1.
    /// </summary>
    const float MaxTime = 10;
    public UILabel lblTips;
    public UISlider slider;

    public Transform modelOriginalRoot1;  //摆放模型的位置1(天空盒)
    public Transform modelOriginalRoot2;  //摆放模型的位置2（预加载需要的位置）
    GameObject modelParent = null;        //我是NGUI相机的父节点
    public Camera modelCam;               //NGUI相机
    public UITexture modelView;           //输出图片
    /// <summary>
    /// Real-time deadline for hiding; 0 means no countdown is pending.
    /// </summary>
    private float hideTime = 0;
    GameObject monster;                   //怪物容器
    GameObject goPreLoad;                 //预加载容器
    void Awake()
    {
		Instance = this;
        InitModelParent();
    }


    float elapsedTime;
    void Update()
    {
        UpdateProgress();
        UpdateCountDown();
    }

    void OnEnable()
    {
		InitializeAd.instance.adsPresent.showBannerAD();
        ReInit();
		ShowPreLoading();
    }

    void OnDisable()
    {
		InitializeAd.instance.adsPresent.hideBannerAd();
		HidePreLoading();
    }  

	/// <summary>
	/// 初始化NGUI模型的父节点（NGUI相机）
	/// </summary>
	void InitModelParent()
	{
		// Builds the holder once: it is placed at (1000, 1000, 1000) away from the scene, given a
		// DontDestroy component and gets root1 reparented at zero offset and unit scale. A
		// 1024x512 render texture with a 16-bit depth buffer carries modelCam's output to
		// modelView.
		if (modelParent == null)
		{
			modelParent = new GameObject("UIModelViewParent");
			modelParent.transform.position = new Vector3(1000, 1000, 1000);
			modelParent.AddComponent<DontDestroy>();
			
			modelOriginalRoot1.transform.parent = modelParent.transform;

			// 初始化图片缓存器
			modelOriginalRoot1.transform.localPosition = Vector3.zero;
			modelOriginalRoot1.transform.localScale = Vector3.one;
			
			// 设置输出贴图
			RenderTexture rt = new RenderTexture(1024, 512, 16);
			modelCam.targetTexture = rt;
			modelView.mainTexture = rt;
		}
	}
  
    internal void CountDown()
    {
        // Uses realtimeSinceStartup, so the one-second delay is not affected by Time.timeScale.
        hideTime = Time.realtimeSinceStartup + 1;
    }

    void UpdateCountDown()
    {
        // Example: CountDown at 12.0 s hides the screen on the first frame after 13.0 s, then
        // resets hideTime so this fires once.
        if (hideTime != 0 && Time.realtimeSinceStartup > hideTime)
        {
            this.gameObject.SetActive(false);
            UIManager.ShowInGameUI();
            hideTime = 0;
        }
    }

    //显示loading怪物（旋转的怪在左上角）
    void ShowLoadingMonster()
    {
		modelParent.SetActive(true);
        //随机
        COMMON_DBC dbc = CDataBaseSystem.Instance.GetDataBase((int)DATA_TABLE.DT_MONSTER_CFG);
        // A random id in [0, Count) of the monster table; a missing row or a prefab that fails to
        // load falls back to id 0.
        int rndID = UnityEngine.Random.Range(0, dbc.Dicts.Count);
        DBC_MONSTER_CFG cfg = dbc.Search_Index_EQU<DBC_MONSTER_CFG>(rndID);

        if(cfg == null)
        {
            cfg = dbc.Search_Index_EQU<DBC_MONSTER_CFG>(0);
        }

        UnityEngine.Object objLoad = Resources.Load(cfg.prefabPath);
        if (objLoad == null)
        {
            cfg = dbc.Search_Index_EQU<DBC_MONSTER_CFG>(0);
            objLoad = Resources.Load(cfg.prefabPath);
        }

        monster = Instantiate(objLoad) as GameObject;
        monster.transform.parent = modelOriginalRoot2;
        monster.transform.localPosition = Vector3.zero;
        monster.transform.localScale = Vector3.one;
        monster.transform.localRotation = Quaternion.identity;

        SkinnedMeshRenderer mesh = monster.GetComponentInChildren<SkinnedMeshRenderer>();
        if (mesh != null)
        {
            mesh.useLightProbes = false;
        }

        // Removing the agent and rigidbody keeps navigation and physics from moving the displayed
        // copy.
        NavMeshAgent agent =  monster.GetComponent<NavMeshAgent>();
        if(agent != null)
            Destroy(agent);

        Rigidbody rig = monster.GetComponent<Rigidbody>();
        if(rig !=null)
            Destroy(rig);

    }
    //结束预加载
    void HideLoadingMonster()
    {
        Destroy(monster);
        modelParent.SetActive(false);
    }

    //显示预加载怪物
    void ShowPreLoading()
    {
		modelParent.SetActive(true);
        UnityEngine.Object loadObj = Resources.Load("Others/PreLoadMonster");

        // Every enable creates a new copy under root2, and HidePreLoading destroys it on disable.
        goPreLoad = Instantiate(loadObj) as GameObject;
        goPreLoad.transform.parent = modelOriginalRoot2;
        goPreLoad.transform.localPosition = Vector3.zero;
        goPreLoad.transform.localScale = Vector3.one;
    }

    void HidePreLoading()
    {
        Destroy(goPreLoad);
		modelParent.SetActive(false);
    }

    void ReInit()
    {
        ChangeTips();
        elapsedTime = 0;

    }

    void ChangeTips()
    {
        string countStr = Utility.I18NText("Tips_Count");
        // A missing count, or a lookup that returns the key itself, leaves the previous tip in
        // place.
        if (string.IsNullOrEmpty(countStr) || countStr == "Tips_Count")
            return;

        // The count text must be numeric. Example: a count of 12 and a roll of 7 load Tips_07,
        // since D2 pads to two digits.
        int count = System.Convert.ToInt32(countStr);
        int rnd = UnityEngine.Random.Range(0, count);
        string text = Utility.I18NText("Tips_" + rnd.ToString("D2"));
        lblTips.text = text;
    }

    void UpdateProgress()
    {
        elapsedTime += Time.deltaTime;
        // Example: after 5 s the bar shows 0.5; the ratio keeps rising past 1 after 10 s.
        slider.value =  elapsedTime / MaxTime;
    }
}
