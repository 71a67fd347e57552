using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The drops of each level: dic maps a scene id (with the +20 / +40 difficulty scheme) to the rows
/// of DBC_DROP_ITEMS that it may drop; GenDropList puts the finished level's drops into the
/// temporary bag.
/// </summary>
public class BonusSystem
{
    public Dictionary<int, List<DBC_DROP_ITEMS>> dic = new Dictionary<int, List<DBC_DROP_ITEMS>>();

    public static readonly BonusSystem Instance = new BonusSystem();
    private BonusSystem()
    {
    }

    public void GenDropList()
    {
        // Filled by the end-of-level job.
    }
}
