using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the hero gathers during a level (gold, stones, equipment); EndLevel moves it into the save.
/// Emptied when a level starts (GE_START_GAME).
/// </summary>
public class TempBagSystem
{
    public int Gold;
    public int[] Stones = new int[10];
    public List<Item> tempEquips = new List<Item>();

    public static readonly TempBagSystem Instance = new TempBagSystem();
    private TempBagSystem()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_GAME)
        {
            Clear();
        }
    }

    public void Clear()
    {
        Gold = 0;
        Stones = new int[10];
        tempEquips.Clear();
    }

    /// <summary>
    /// Adds the level's gold, stones and items to the save, saves, and empties the temporary bag.
    /// </summary>
    public void EndLevel()
    {
        GameInfoManager gim = GameInfoManager.Instance;
        if (Gold > 0)
        {
            gim.AddGold(Gold);
        }
        for (int i = 0; i < Stones.Length; i++)
        {
            if (Stones[i] > 0)
            {
                gim.AddStone(i, Stones[i]);
            }
        }
        foreach (Item item in tempEquips)
        {
            if (item != null && gim.Bags.GetEquip(item.Guid) == null)
            {
                gim.Bags.AddItem(item);
            }
        }
        Clear();
        gim.SaveGameInfo();
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_BAG);
    }
}
