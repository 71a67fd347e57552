using System.Collections.Generic;

/// <summary>
/// Joins the game's purchase events to the app store: GE_BUY_ASK asks the store to buy the item
/// code; a purchase the store reports as paid is answered with GE_BUY_RESPONSE carrying that code.
/// An unpaid (cancelled or failed) purchase grants nothing.
/// </summary>
public class StoreBridge
{
    public static readonly StoreBridge Instance = new StoreBridge();
    private bool started;
    private StoreBridge()
    {
    }

    public void Initial()
    {
        if (started)
        {
            return;
        }
        started = true;
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_BUY_ASK, HandlerEvents);
        Soomla.StoreController.OnMarketPurchase += OnMarketPurchase;
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_BUY_ASK && vParam.Count > 0)
        {
            Soomla.StoreController.BuyMarketItem(vParam[0]);
        }
    }

    void OnMarketPurchase(string itemId)
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_RESPONSE, itemId);
    }
}
