using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads engine scenes by name and keeps the level being loaded. GE_LOAD_SCENE ([0] scene id)
/// starts a level: the loading screen, the level's scene (named by its config), then, once it is
/// loaded, the current hero at the start point, GE_START_GAME and the first wave.
/// </summary>
public class LoadScene
{
    public int levelIndex;
    public DBC_SCENE_CONFIG currentSceneCfg;

    public static readonly LoadScene Instance = new LoadScene();
    private LoadScene()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_LOAD_SCENE, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_LOAD_SCENE)
        {
            LoadLevel(System.Convert.ToInt32(vParam[0]));
        }
    }

    void LoadLevel(int sceneId)
    {
        DBC_SCENE_CONFIG cfg = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DB_SCENE_CONFIG).Search_Index_EQU<DBC_SCENE_CONFIG>(sceneId);
        if (cfg == null)
        {
            LogManager.LogError("No scene config: " + sceneId);
            return;
        }
        levelIndex = sceneId;
        currentSceneCfg = cfg;

        UIManager.ShowLoading();
        LevelManager.Instance.ClearLevelCfg();
        PlayerManager.Instance.ClearCurrentPlayer();
        BulletTimeSystem.Instance.Stop();
        BulletTimeSystem.Instance.TimeEnergy = 0f;
        LoadSceneByName(cfg.name, StartLevel);
    }

    void StartLevel()
    {
        LevelManager.Instance.LoadLevelCfg(levelIndex);
        PlayerManager.Instance.SpawnCurrentPlayer(Vector3.zero);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_GAME);
        LevelManager.Instance.FlashNextWave();
    }

    public void LoadSceneByName(string sceneName)
    {
        LoadSceneByName(sceneName, null);
    }

    /// <summary>
    /// Loads the scene, then calls onFinish (if any) once it has been loaded: the scene is
    /// swapped at the end of the frame, which takes away a marker left in the old one.
    /// </summary>
    public void LoadSceneByName(string sceneName, System.Action onFinish)
    {
        Application.LoadLevel(sceneName);
        if (onFinish != null)
        {
            GameObject go = new GameObject("SceneLoadWaiter");
            Object.DontDestroyOnLoad(go);
            SceneLoadWaiter waiter = go.AddComponent<SceneLoadWaiter>();
            waiter.oldSceneMarker = new GameObject("OldSceneMarker");
            waiter.onFinish = onFinish;
        }
    }
}

/// <summary>
/// Calls onFinish in the first frame after oldSceneMarker is gone, then goes away.
/// </summary>
public class SceneLoadWaiter : MonoBehaviour
{
    public GameObject oldSceneMarker;
    public System.Action onFinish;

    void Update()
    {
        if (oldSceneMarker != null)
            return;

        Destroy(gameObject);
        onFinish();
    }
}
