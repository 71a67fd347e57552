/// <summary>
/// Game values that may be changed while the game runs (plain static fields).
/// </summary>
public class DynamicDefine
{
    /// <summary>
    /// What a full blood or mana bottle holds: points of HP or MP, one restored per point drunk
    /// (a new warrior's whole HP).
    /// </summary>
    public static int Max_BottleNum = 500;

    /// <summary>
    /// Gold for filling a bottle in the bag.
    /// </summary>
    public static int Gold_Once4Bottle = 100;
}
