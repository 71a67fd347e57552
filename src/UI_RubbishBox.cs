using UnityEngine;

/// <summary>
/// The rubbish box screen that UIManager.ShowRubbishBox opens from the bag: how many items of each
/// quality have been melted.
/// </summary>
public class UI_RubbishBox : MonoBehaviour
{
    // Melted items by quality (index = (int)EquipQuality).
    public UILabel[] counts = new UILabel[5];

    void OnEnable()
    {
        for (int i = 0; i < counts.Length; i++)
        {
            counts[i].text = Utility.I18NText(((EquipQuality)i).ToString()) + ": " + RubbishBoxSystem.Instance.Counts[i];
        }
    }

    public void Hide()
    {
        UIManager.HideRubbishBox();
    }
}
