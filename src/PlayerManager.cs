using UnityEngine;

/// <summary>
/// Holds the current hero and answers questions about the four heroes from the save data
/// (GameInfoManager.Instance.Infos).
/// </summary>
public class PlayerManager
{
    public Player CurrentPlayer;
    public PlayerType CurrentPlayerType = PlayerType.WARRIOR;

    public DBC_SKILL_CFG wiRoll1;
    public DBC_SKILL_CFG wiRoll2;

    public static readonly PlayerManager Instance = new PlayerManager();
    private PlayerManager()
    {
    }

    /// <summary>
    /// Takes the heroes' state from the loaded or new save: the current hero goes back to the
    /// warrior, the one hero that is always unlocked, and the wizard's two roll skills are read
    /// from the skill table by the ids the save holds.
    /// </summary>
    public void LoadPlayerInfo()
    {
        CurrentPlayerType = PlayerType.WARRIOR;

        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        DBC.COMMON_DBC skillDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_SKILL);
        wiRoll1 = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(infos.Wi_Roll1);
        wiRoll2 = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(infos.Wi_Roll2);
    }

    /// <summary>
    /// The warrior is always enabled; the other three once unlocked in the save.
    /// </summary>
    public bool CheckEnableRoleType(int type)
    {
        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        if (infos == null)
            return false;

        switch ((PlayerType)type)
        {
            case PlayerType.WARRIOR:
                return true;
            case PlayerType.WIZARD:
                return infos.HearoEnableWizard;
            case PlayerType.SUMMONER:
                return infos.HearoEnableSummoner;
            case PlayerType.BOXER:
                return infos.HearoEnableBoxer;
        }
        return false;
    }

    public PlayerAttribute GetPlayerAttr(int type)
    {
        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        if (infos == null)
            return null;

        switch ((PlayerType)type)
        {
            case PlayerType.WARRIOR:
                return infos.W_Attribute;
            case PlayerType.WIZARD:
                return infos.Wi_Attribute;
            case PlayerType.SUMMONER:
                return infos.S_Attribute;
            case PlayerType.BOXER:
                return infos.B_Attribute;
        }
        return null;
    }

    public void PollPlayer()
    {
    }

    public void ClearCurrentPlayer()
    {
    }

    public void ReLive()
    {
    }

    public void UpdateUnLockHero()
    {
    }

    public bool IsRandomWeaponBrokenBody(int monsterLevel)
    {
        return false;
    }
}
