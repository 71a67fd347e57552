using UnityEngine;

/// <summary>
/// On each hero model of the recruit scene: the model is lit when it is the selected hero
/// (SelectType) or already unlocked, and dark otherwise. ReFresh works it out again.
/// </summary>
public class LightOrDarkRole : MonoBehaviour
{
    public static PlayerType SelectType = PlayerType.NONE;

    public PlayerType RoleType = PlayerType.NONE;
    public bool IsLight;

    void Start()
    {
        ReFresh();
    }

    public void ReFresh()
    {
        IsLight = RoleType == SelectType || PlayerManager.Instance.CheckEnableRoleType((int)RoleType);
    }
}
