using UnityEngine;

/// <summary>
/// One hero portrait of the in-game screen (UI_InGameUI.pStates): the hero's type and attributes,
/// its head, and its HP and MP in the level (full before the hero has come in).
/// </summary>
public class UI_RoleState : MonoBehaviour
{
    public PlayerAttribute pAttr;
    public PlayerType pType = PlayerType.NONE;
    public UISprite head;
    public UILabel hpLabel;
    public UILabel mpLabel;

    public void UpdateRoleInfo(PlayerAttribute attr, PlayerType type)
    {
        pAttr = attr;
        pType = type;
        head.spriteName = "Head_" + type;
        Update();
    }

    void Update()
    {
        if (pAttr == null)
            return;

        Player player = PlayerManager.Instance.GetPlayer(pType);
        hpLabel.text = Utility.I18NText("UI_069") + " " + Points(player != null ? player.CurrentHP : pAttr.Hp) + "/" + pAttr.Hp;
        mpLabel.text = Utility.I18NText("UI_076") + " " + Points(player != null ? player.CurrentMP : pAttr.Mp) + "/" + pAttr.Mp;
    }

    /// <summary>
    /// Rounded up, so a hero still alive never shows 0.
    /// </summary>
    static int Points(float value)
    {
        return (int)System.Math.Ceiling(value);
    }
}
