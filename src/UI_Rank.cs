using UnityEngine;

/// <summary>
/// The rank screen that UIManager.ShowRankUI opens.
/// </summary>
public class UI_Rank : MonoBehaviour
{
}
