/// <summary>
/// Fixed game values: the sounds the UI and combat play (paths under Resources) and the stone and
/// rubbish minimums, the lock on dropped items.
/// </summary>
public class Define
{
    /// <summary>
    /// Stones of one kind that combine into one of the next tier.
    /// </summary>
    public const int CombineStoneMinNum = 3;

    /// <summary>
    /// White items in the rubbish box above which melting them is offered.
    /// </summary>
    public const int CombineRubbishMinNum = 5;

    /// <summary>
    /// Hours that an item dropped in a level stays locked, unless the lock is bought off.
    /// </summary>
    public const int DropLockHours = 1;

    public const string Sound_BrokenBody = "Sound/BrokenBody";
    public const string Sound_UI_BG = "Sound/UI_BG";
    public const string Sound_UI_AddStone = "Sound/UI_AddStone";
    public const string Sound_UI_Buy = "Sound/UI_Buy";
    public const string Sound_UI_ChangeHero = "Sound/UI_ChangeHero";
    public const string Sound_UI_CombineStone = "Sound/UI_CombineStone";
    public const string Sound_UI_Fail = "Sound/UI_Fail";
    public const string Sound_UI_HeartBeat = "Sound/UI_HeartBeat";
    public const string Sound_UI_HpBottle = "Sound/UI_HpBottle";
    public const string Sound_UI_MpBottle = "Sound/UI_MpBottle";
    public const string Sound_UI_RubbishBox = "Sound/UI_RubbishBox";
    public const string Sound_UI_Sell = "Sound/UI_Sell";
    public const string Sound_UI_Success = "Sound/UI_Success";
    public const string Sound_UI_XuanZhuan = "Sound/UI_XuanZhuan";
}
