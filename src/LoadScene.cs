using UnityEngine;

/// <summary>
/// Loads engine scenes by name and keeps the level being loaded.
/// </summary>
public class LoadScene
{
    public int levelIndex;
    public DBC_SCENE_CONFIG currentSceneCfg;

    public static readonly LoadScene Instance = new LoadScene();
    private LoadScene()
    {
    }

    public void LoadSceneByName(string sceneName)
    {
        LoadSceneByName(sceneName, null);
    }

    /// <summary>
    /// Loads the scene, then calls onFinish (if any).
    /// </summary>
    public void LoadSceneByName(string sceneName, System.Action onFinish)
    {
        Application.LoadLevel(sceneName);
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
