// The game's own enums. Orders that the code relies on are noted at each enum.

/// <summary>
/// The four heroes. WARRIOR to BOXER are 0 to 3: skill-icon arrays, cooldown tables and the shop's
/// random hero draw (Random.Range(0, 4)) index by them. NONE and ANY_ONE lie outside that range.
/// </summary>
public enum PlayerType
{
    NONE = -1,
    WARRIOR = 0,
    WIZARD = 1,
    SUMMONER = 2,
    BOXER = 3,
    ANY_ONE = 4,
}

/// <summary>
/// Equipment quality, from worst to best (the drop table's itemQuality 0 to 4).
/// </summary>
public enum EquipQuality
{
    White = 0,
    Blue = 1,
    Yellow = 2,
    DarkGold = 3,
    Purple = 4,
}

/// <summary>
/// Equipment slot (DBC_EQUIP.itemType 0 to 3).
/// </summary>
public enum ItemType
{
    Weapon = 0,
    Clothes = 1,
    Necklace = 2,
    Ring = 3,
}

/// <summary>
/// Whom a monster fights: the heroes, or (as a puppet or betrayer) the other monsters.
/// </summary>
public enum AttackTargetType
{
    PLAYER = 0,
    MONSTER = 1,
}

/// <summary>
/// Layer numbers compared with GameObject.layer.
/// </summary>
public enum ELayerMask
{
    PLAYER = 8,
}

/// <summary>
/// Tutorial steps, in the order a new player meets them. The value indexes GameBaseInfo.Guides and
/// names the text key "Guide_" + value. A step that UI_Guide.AutoGuides chains on (SuccessReward,
/// RubbishSelectItem, RubbishSelectWhite, CombStoneSelectStone, BtnCommonAttack) stands right
/// before the step it leads to (GuideID + 1).
/// </summary>
public enum GuideType
{
    RoleDesc01,
    LoginBtns,
    SelectLevel,
    ShowLevelInfo,
    SelectHardType,
    SelectRole1,
    SelectRole2,
    SelectRole3,
    StartGame,
    BtnCommonAttack,        // -> BtnSkills
    BtnSkills,
    ChangeRole,
    UseBulletTime,
    UseBloodBottle,
    UseManaBottle,
    SuccessReward,          // -> SetStoneSelectItem
    SetStoneSelectItem,
    SetStoneOpenWindow,
    SetStoneSelectSlot,
    SetStoneSelectSelectStone,
    SetStoneGen,
    RubbishSelectItem,      // -> RubbishSelectWhite
    RubbishSelectWhite,     // -> RubbishThrow
    RubbishThrow,
    RubbishOpen,
    CombStoneOpen,
    CombStoneSelectStone,   // -> CombStoneGen
    CombStoneGen,
    FailReLive,
    FailReward,
    RecruitHero,
    RecruitSure,
    ShopChangeTab,
    ShopSetEquip,
    ShopSetWeapon,
    ShopBuyWeapon,
}

/// <summary>
/// Events of CEventSystem. Parameters (always handed on as a List of strings) are noted where the
/// pusher sends any.
/// </summary>
public enum GAME_EVENT_ID
{
    GE_GAME_INITIAL,
    GE_ESCAPE_KEY,
    GE_SHOW_MSG_KEY,        // [0] localization key
    GE_SHOW_MSG_TEXT,       // [0] text
    GE_SHOW_GUIDE,          // [0] (int)GuideType
    GE_HIDE_GUIDE,          // [0] (int)GuideType
    GE_UPDATE_GOLD,         // [0] gold
    GE_UPDATE_BAG,
    GE_UPDATE_STONE,
    GE_RUBBISH_BOX_UPDATE,
    GE_BUY_ASK,             // [0] store item code
    GE_BUY_RESPONSE,        // [0] store item code, paid
    GE_BUY_NEWGIFT,
    GE_LOAD_SCENE,          // [0] scene id, [1] difficulty
    GE_START_GAME,
    GE_NEW_MONSTER,         // [0] scene-monster row id
    GE_MONSTER_DEAD,
    GE_FINISH_MONSTER,      // [0] level index
    GE_DESTROY_BONUS,
    GE_CHANGE_PLAYER,
    GE_FINGER_DOWN,         // [0] x, [1] y (screen pixels)
    GE_FINGER_UP,
    GE_START_MOVE,          // [0] x, [1] y (move direction)
    GE_SHOW_BLOODWARNING,   // [0] HP ratio (0 to 1)
    GE_GAME_OVER,
    GE_EXIT_LEVEL,
    GE_FINISH_LEVEL,
}
