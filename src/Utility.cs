using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers shared by the whole game: localized text, the tutorial guide flags, gold checks, random
/// picks, star sprites, and the small object and effect helpers of combat.
/// </summary>
public class Utility
{
    #region 文本
    /// <summary>
    /// The text of a localization key in the current language (the key itself when missing).
    /// </summary>
    public static string I18NText(string key)
    {
        return Localization.instance.Get(key);
    }
    #endregion

    #region 新手引导
    /// <summary>
    /// Shows the guide step (GE_SHOW_GUIDE) when it is not finished (without loaded progress no
    /// step is); true when shown.
    /// </summary>
    public static bool NeedGuide(GuideType type)
    {
        if (IsFinishGuide(type))
            return false;
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_GUIDE, (int)type);
        return true;
    }

    /// <summary>
    /// Marks the guide step finished in the loaded progress (saved), if any, and hides it (GE_HIDE_GUIDE).
    /// </summary>
    public static void FinishGuide(GuideType type)
    {
        bool[] guides = GetGuides(type);
        if (guides != null && !guides[(int)type])
        {
            guides[(int)type] = true;
            GameInfoManager.Instance.SaveGameInfo();
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_HIDE_GUIDE, (int)type);
    }

    public static bool IsFinishGuide(GuideType type)
    {
        bool[] guides = GetGuides(type);
        return guides != null && guides[(int)type];
    }

    /// <summary>
    /// The loaded progress's guide flags, or null when there is none or it has no flag for type.
    /// </summary>
    static bool[] GetGuides(GuideType type)
    {
        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        if (infos == null || infos.Guides == null)
            return null;
        if ((int)type < 0 || (int)type >= infos.Guides.Length)
            return null;
        return infos.Guides;
    }
    #endregion

    #region 金币
    /// <summary>
    /// True when the player has this much gold; otherwise asks whether to buy gold.
    /// </summary>
    public static bool CheckGoldEnough(int gold)
    {
        if (GameInfoManager.Instance.Infos.Gold >= gold)
            return true;
        if (UIManager.Instance != null)
            UIManager.Instance.AskBuyGoldForRequired(gold, I18NText("UI_120"));
        return false;
    }

    /// <summary>
    /// Asks the store (GE_BUY_ASK) for the smallest gold pack that covers the gold still missing,
    /// or the biggest one when none does.
    /// </summary>
    public static void AutoBuyGold(int gold)
    {
        string[] codes = {
            "cn.pritavio.thesaints2.shop_moneygift1",
            "cn.pritavio.thesaints2.shop_moneygift2",
            "cn.pritavio.thesaints2.shop_moneygift3",
        };
        string[] amountKeys = { "Msg_2002_1", "Msg_2003_1", "Msg_2004_1" };

        int missing = gold;
        if (GameInfoManager.Instance.Infos != null)
            missing = gold - GameInfoManager.Instance.Infos.Gold;

        string code = codes[codes.Length - 1];
        for (int i = 0; i < codes.Length; i++)
        {
            int amount;
            if (int.TryParse(I18NText(amountKeys[i]), out amount) && amount >= missing)
            {
                code = codes[i];
                break;
            }
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, code);
    }
    #endregion

    #region 装备
    /// <summary>
    /// Whether the hero that would wear the item (UI_RoleView.GetWearer) is unlocked.
    /// </summary>
    public static bool EquipHeroUnlocked(Item item)
    {
        Equipment equip = item as Equipment;
        if (equip == null)
            return false;
        return PlayerManager.Instance.CheckEnableRoleType((int)UI_RoleView.Instance.GetWearer(equip));
    }
    #endregion

    #region 星级图标
    /// <summary>
    /// The small star sprite for a level's star count (0 to 3), as the maps show it.
    /// </summary>
    public static string GetSpriteName4Star(int star)
    {
        return "Star" + Mathf.Clamp(star, 0, 3);
    }

    /// <summary>
    /// The big star sprite for a star count (0 to 3), as the level info and end screens show it.
    /// </summary>
    public static string GetSpriteName4StarInLevel(int star)
    {
        return "LevelStar" + Mathf.Clamp(star, 0, 3);
    }
    #endregion

    #region 随机
    /// <summary>
    /// True with the given chance (0 to 1); 1 is always true, 0 never.
    /// </summary>
    public static bool Probability(float chance)
    {
        if (chance >= 1f)
            return true;
        return Random.Range(0f, 1f) < chance;
    }

    /// <summary>
    /// A random unit direction in the horizontal (XZ) plane.
    /// </summary>
    public static Vector3 getRandomHorizonDir()
    {
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
    }
    #endregion

    /// <summary>
    /// A vector from text such as "1,0,2" or "(1, 0, 2)"; missing parts are 0.
    /// </summary>
    public static Vector3 ParseVector3(string text)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(text))
            return v;
        string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
        float[] values = new float[3];
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out values[i]);
        }
        return new Vector3(values[0], values[1], values[2]);
    }

    /// <summary>
    /// True while the game is paused: per-frame game logic then skips its tick.
    /// </summary>
    public static bool SkipTick()
    {
        return GameInfoManager.Instance.IsPause();
    }

    #region 对象与特效
    /// <summary>
    /// An instance of the object at this Resources path (an empty object so named when the path has
    /// none).
    /// </summary>
    public static GameObject createGameObject(string path)
    {
        GameObject go = GameGoManager.Instance.InstantGo(path);
        if (go == null)
            go = new GameObject(path);
        return go;
    }

    /// <summary>
    /// The object's component of type T, added when it has none.
    /// </summary>
    public static T addComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>
    /// The ground height under (x, z): the first hit of a ray cast down from high above, 0 when
    /// nothing is hit.
    /// </summary>
    public static float getSceneHeight(float x, float z)
    {
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(x, 100f, z), Vector3.down, out hit, 200f, 1))
            return hit.point.y;
        return 0f;
    }

    /// <summary>
    /// A blood decal on the ground at pos, removed after its lifetime by Blood.
    /// </summary>
    public static void generateRandomBlood(Vector3 pos)
    {
        GameObject go = createGameObject("Particles/Blood");
        go.transform.position = pos;
        addComponent<Blood>(go);
    }

    public static AudioClip GetAudioClip(string path)
    {
        return Resources.Load(path, typeof(AudioClip)) as AudioClip;
    }

    /// <summary>
    /// The shared material that a runtime copy ("Name (Instance)") was made from.
    /// </summary>
    public static Material LoadOriginalMaterial(string materialName)
    {
        string name = materialName.Replace(" (Instance)", "");
        return Resources.Load("Materials/" + name, typeof(Material)) as Material;
    }

    public static void ChangeTagsRecursively(Transform root, string tag)
    {
        foreach (Transform t in root.GetComponentsInChildren<Transform>())
        {
            t.gameObject.tag = tag;
        }
    }

    /// <summary>
    /// Draws the object's particles in front of the UI. Nothing is drawn here, so there is no draw
    /// order to change.
    /// </summary>
    public static void ChangeRQFront(GameObject go)
    {
    }

    /// <summary>
    /// Starts the dissolve of a dying body's meshes in the given edge colour.
    /// </summary>
    public static void SetMeshDissolve(GameObject go, Color color)
    {
        SetDissolve(go, color);
    }

    public static void SetSkinnedMeshDissolve(GameObject go, Color color)
    {
        SetDissolve(go, color);
    }

    static void SetDissolve(GameObject go, Color color)
    {
        if (go == null)
            return;
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            r.material.SetColor("_DissolveColor", color);
        }
    }
    #endregion
}
