using UnityEngine;

/// <summary>
/// The rubbish box screen that UIManager.ShowRubbishBox opens from the bag.
/// </summary>
public class UI_RubbishBox : MonoBehaviour
{
    public static UI_RubbishBox Instance;

    void Awake()
    {
        Instance = this;
    }
}
