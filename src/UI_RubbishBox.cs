using UnityEngine;

/// <summary>
/// The rubbish box screen that UIManager.ShowRubbishBox opens from the bag: how many items of each
/// quality have been melted, and combining them.
/// </summary>
public class UI_RubbishBox : MonoBehaviour
{
    // Melted items by quality (index = (int)EquipQuality).
    public UILabel[] counts = new UILabel[5];

    void OnEnable()
    {
        ShowCounts();
    }

    void ShowCounts()
    {
        for (int i = 0; i < counts.Length; i++)
        {
            counts[i].text = Utility.I18NText(((EquipQuality)i).ToString()) + ": " + RubbishBoxSystem.Instance.Counts[i];
        }
    }

    /// <summary>
    /// Combines the box's items (RubbishBoxSystem.Combine), saves, and shows the bag and the box again.
    /// </summary>
    public void Combine()
    {
        RubbishBoxSystem.Instance.Combine();
        GameInfoManager.Instance.SaveGameInfo();
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_BAG);
        ShowCounts();
    }

    public void Hide()
    {
        UIManager.HideRubbishBox();
    }
}
