using UnityEngine;
using System.Collections.Generic;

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

    private const string PlayerPrefabPath = "Model/Player/";
    private static readonly string[] prefabNames = { "Warrior", "Wizard", "Summoner", "Boxer" };

    // The heroes brought into the level so far; the current one is active, the others hidden.
    private Dictionary<PlayerType, Player> levelPlayers = new Dictionary<PlayerType, Player>();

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

    /// <summary>
    /// The hero of that type in the level, or null when it has not come in yet.
    /// </summary>
    public Player GetPlayer(PlayerType type)
    {
        Player player;
        levelPlayers.TryGetValue(type, out player);
        return player;
    }

    /// <summary>
    /// The current hero when it lives and stands within distance of pos on the ground, else null.
    /// </summary>
    public Player GetPlayerNear(Vector3 pos, float distance)
    {
        Player player = CurrentPlayer;
        if (player == null || player.IsDead())
            return null;

        Vector3 dir = player.transform.position - pos;
        dir.y = 0f;
        return dir.sqrMagnitude <= distance * distance ? player : null;
    }

    /// <summary>
    /// Brings the current hero (the warrior when that one is locked) into the level at pos.
    /// </summary>
    public void SpawnCurrentPlayer(Vector3 pos)
    {
        if (!CheckEnableRoleType((int)CurrentPlayerType))
        {
            CurrentPlayerType = PlayerType.WARRIOR;
        }
        CurrentPlayer = GetOrCreatePlayer(CurrentPlayerType, pos, Quaternion.identity);
    }

    Player GetOrCreatePlayer(PlayerType type, Vector3 pos, Quaternion rot)
    {
        Player player = GetPlayer(type);
        if (player == null)
        {
            Object prefab = Resources.Load(PlayerPrefabPath + prefabNames[(int)type]);
            GameObject go = Object.Instantiate(prefab, pos, rot) as GameObject;
            go.name = prefabNames[(int)type];
            player = go.GetComponent<Player>();
            player.RoleType = type;
            player.InitAttribute(GetPlayerAttr((int)type));
            levelPlayers[type] = player;
        }
        else
        {
            player.transform.position = pos;
            player.transform.rotation = rot;
            player.gameObject.SetActive(true);
        }
        return player;
    }

    /// <summary>
    /// The next enabled hero that still lives takes over in the current one's place, with its
    /// buffs: GE_CHANGE_PLAYER, and the monsters hear of it. Nothing when there is none.
    /// </summary>
    public void PollPlayer()
    {
        Player origPlayer = CurrentPlayer;
        if (origPlayer == null)
            return;

        for (int i = 1; i < 4; i++)
        {
            PlayerType type = (PlayerType)(((int)CurrentPlayerType + i) % 4);
            Player other = GetPlayer(type);
            if (!CheckEnableRoleType((int)type) || (other != null && other.IsDead()))
                continue;

            origPlayer.Walk(Vector3.zero);
            origPlayer.aiManager.Clear();
            origPlayer.StopMove();
            Player newPlayer = GetOrCreatePlayer(type, origPlayer.transform.position, origPlayer.transform.rotation);
            origPlayer.gameObject.SetActive(false);

            // The buffs' effects (flags, particle, tint) go with the list: taken off the old hero
            // and put on the new one, each keeping its time.
            BuffManager buffs = origPlayer.buffManager;
            foreach (Buff b in buffs.allBuff)
            {
                b.Release();
            }
            origPlayer.buffManager = newPlayer.buffManager;
            origPlayer.buffManager.Me = origPlayer;
            newPlayer.buffManager = buffs;
            buffs.Me = newPlayer;
            foreach (Buff b in buffs.allBuff)
            {
                float start = b.startTime;
                b.Init();
                b.startTime = start;
            }

            CurrentPlayer = newPlayer;
            CurrentPlayerType = type;
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_CHANGE_PLAYER);
            MonsterGenerator.Instance.NotifyChangePlayer(origPlayer, newPlayer);
            newPlayer.PushBloodWarning();
            return;
        }
    }

    /// <summary>
    /// When the current hero falls the next living one takes over; when none is left the level
    /// is lost (GE_GAME_OVER).
    /// </summary>
    public void OnPlayerDead(Player player)
    {
        if (player != CurrentPlayer)
            return;

        PollPlayer();
        if (CurrentPlayer == player)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_GAME_OVER);
        }
    }

    /// <summary>
    /// Takes the level's heroes away. Their commands are released with the game running, so one
    /// that slowed time (the parry fight) puts it back for good.
    /// </summary>
    public void ClearCurrentPlayer()
    {
        bool paused = GameInfoManager.Instance.IsPause();
        if (paused)
        {
            GameInfoManager.Instance.ResumeGame();
        }
        foreach (Player player in levelPlayers.Values)
        {
            if (player != null)
            {
                player.aiManager.Clear();
                player.buffManager.Clear();
                Object.Destroy(player.gameObject);
            }
        }
        levelPlayers.Clear();
        CurrentPlayer = null;
        if (paused)
        {
            GameInfoManager.Instance.PauseGame();
        }
    }

    /// <summary>
    /// The fallen hero gets up with full hp and mp and the level's clock goes on.
    /// </summary>
    public void ReLive()
    {
        if (CurrentPlayer == null)
            return;

        CurrentPlayer.CurrentHP = CurrentPlayer.MaxHp;
        CurrentPlayer.CurrentMP = CurrentPlayer.MaxMp;
        RatingSystem.Instance.ContinueTime();
    }

    /// <summary>
    /// After a won level, while a hero is still locked, the recruit guide is asked for.
    /// </summary>
    public void UpdateUnLockHero()
    {
        GameBaseInfo infos = GameInfoManager.Instance.Infos;
        if (infos != null && !infos.AllHeroUnlock())
            Utility.NeedGuide(GuideType.RecruitHero);
    }

    /// <summary>
    /// The current hero's BrokenBody attribute (from its equipment) is the chance in percent that
    /// a hit takes off a limb; halved against a monster of a higher level than the hero.
    /// </summary>
    public bool IsRandomWeaponBrokenBody(int monsterLevel)
    {
        if (CurrentPlayer == null || CurrentPlayer.Attr == null)
            return false;

        float chance = CurrentPlayer.Attr.BrokenBody / 100f;
        if (monsterLevel > CurrentPlayer.Level)
        {
            chance *= 0.5f;
        }
        return chance > 0f && Utility.Probability(chance);
    }
}
