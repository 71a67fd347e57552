using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events. Handlers are kept per event id and called in the order they were registered;
/// every parameter reaches them as a List of strings. A push calls the handlers registered when it
/// starts, so a handler may register others (they hear the next push).
/// </summary>
public class CEventSystem
{
    public static readonly CEventSystem Instance = new CEventSystem();
    private CEventSystem()
    {
    }

    private Dictionary<GAME_EVENT_ID, List<Action<GAME_EVENT_ID, List<string>>>> handlers =
        new Dictionary<GAME_EVENT_ID, List<Action<GAME_EVENT_ID, List<string>>>>();

    public void RegisterEventHandle(GAME_EVENT_ID eventId, Action<GAME_EVENT_ID, List<string>> handler)
    {
        if (handler == null)
            return;
        List<Action<GAME_EVENT_ID, List<string>>> list;
        if (!handlers.TryGetValue(eventId, out list))
        {
            list = new List<Action<GAME_EVENT_ID, List<string>>>();
            handlers.Add(eventId, list);
        }
        list.Add(handler);
    }

    public void UnregisterEventHandle(GAME_EVENT_ID eventId, Action<GAME_EVENT_ID, List<string>> handler)
    {
        List<Action<GAME_EVENT_ID, List<string>>> list;
        if (handlers.TryGetValue(eventId, out list))
            list.Remove(handler);
    }

    public void PushEvent(GAME_EVENT_ID eventId)
    {
        PushEvent(eventId, new List<string>());
    }

    public void PushEvent(GAME_EVENT_ID eventId, string param)
    {
        List<string> vParam = new List<string>();
        vParam.Add(param);
        PushEvent(eventId, vParam);
    }

    public void PushEvent(GAME_EVENT_ID eventId, int param)
    {
        PushEvent(eventId, param.ToString());
    }

    public void PushEvent(GAME_EVENT_ID eventId, List<string> vParam)
    {
        List<Action<GAME_EVENT_ID, List<string>>> list;
        if (!handlers.TryGetValue(eventId, out list))
            return;
        if (vParam == null)
            vParam = new List<string>();
        // A copy, so handlers registered during this push do not disturb the loop.
        foreach (Action<GAME_EVENT_ID, List<string>> handler in list.ToArray())
        {
            handler(eventId, vParam);
        }
    }
}
