using UnityEngine;

/// <summary>
/// One hero portrait of the in-game screen (UI_InGameUI.pStates): the hero's type and attributes.
/// </summary>
public class UI_RoleState : MonoBehaviour
{
    public PlayerAttribute pAttr;
    public PlayerType pType = PlayerType.NONE;

    public void UpdateRoleInfo(PlayerAttribute attr, PlayerType type)
    {
        pAttr = attr;
        pType = type;
    }
}
