/// <summary>
/// Game values that may be changed while the game runs (plain static fields).
/// </summary>
public class DynamicDefine
{
    /// <summary>
    /// Most blood or mana bottles a player may hold.
    /// </summary>
    public static int Max_BottleNum = 5;

    /// <summary>
    /// Gold for one bottle bought in the bag.
    /// </summary>
    public static int Gold_Once4Bottle = 100;
}
