using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Set-up the tests share: games begun through the host, prefs files holding a New Game's save
/// edited in the format the PlayerPrefs stand-in keeps (a JSON object of key -> "s" + text), and
/// parts read off the screen.
/// </summary>
internal static class Saves
{
    /// <summary>A game just begun with New Game, its guides showing.</summary>
    public static GameRun NewGame()
    {
        GameRun game = new GameRun();
        game.Type("click BtnNewGame", "wait 2");
        return game;
    }

    /// <summary>The saved game loaded from the login screen.</summary>
    public static GameRun Loaded(string prefs)
    {
        GameRun game = new GameRun(prefs);
        game.Type("click BtnLoadGame", "wait 2");
        return game;
    }

    /// <summary>A prefs file holding a New Game's save, its GameBaseInfo changed by edit, with the given items in the bag.</summary>
    public static string Save(Action<JsonObject> edit, params JsonObject[] items)
    {
        string path = NewGame().Prefs;
        Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        JsonObject info = JsonNode.Parse(prefs["GameBaseInfo"].Substring(1)).AsObject();
        edit(info);
        prefs["GameBaseInfo"] = "s" + info.ToJsonString();
        prefs["GameItems_Num_"] = "s" + items.Length;
        for (int i = 0; i < items.Length; i++)
        {
            prefs["GameItems_" + i] = "s" + items[i].ToJsonString();
        }
        File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        return path;
    }

    public static void Open(JsonObject info, params int[] levels)
    {
        foreach (int level in levels)
        {
            info["levelsEnable"][level] = 1;
        }
    }

    public static void FinishGuides(JsonObject info)
    {
        JsonArray guides = info["Guides"].AsArray();
        for (int i = 0; i < guides.Count; i++)
        {
            guides[i] = true;
        }
    }

    /// <summary>A save with its guides finished and the given stones (null: New Game's) and items.</summary>
    public static string BagSave(int[] stones, params JsonObject[] items)
    {
        return Save(info =>
        {
            FinishGuides(info);
            if (stones != null)
            {
                info["Stones"] = new JsonArray(Array.ConvertAll(stones, s => (JsonNode)s));
            }
        }, items);
    }

    /// <summary>
    /// An unequipped item named by its guid. quality: 0 white .. 4 purple; type: 0 weapon, 1 clothes,
    /// 2 necklace, 3 ring; hero: 0 warrior, 1 wizard, 2 summoner, 3 boxer, 4 any; value: attack of a
    /// weapon, defence otherwise; stones: the stone kind in each slot, -1 for an empty one.
    /// </summary>
    public static JsonObject Equip(string guid, int quality, int type, int hero, int value, int gold, int[] stones = null, bool locked = false)
    {
        JsonArray slots = new JsonArray();
        foreach (int s in stones ?? new int[0])
        {
            slots.Add(s < 0 ? null : new JsonObject { ["StoneType"] = s });
        }
        return new JsonObject
        {
            ["Guid"] = guid, ["Name"] = guid, ["Gold"] = gold, ["IsLocked"] = locked, ["UnlockTicks"] = 0,
            ["EquipId"] = type * 10 + quality, ["IType"] = type, ["Quality"] = quality, ["EnableRoleType"] = hero,
            ["IsEquiped"] = false, ["EquipedRoleType"] = -1, ["Score"] = value,
            ["AttackMin"] = type == 0 ? value : 0, ["AttackMax"] = type == 0 ? value : 0, ["Defence"] = type == 0 ? 0 : value,
            ["Stones"] = slots,
        };
    }

    /// <summary>Loads the save and opens the bag (with the role view).</summary>
    public static GameRun OpenBag(string prefs)
    {
        GameRun game = Loaded(prefs);
        game.Type("click BtnBag", "wait 2");
        return game;
    }

    public static void PayEverything(GameRun game)
    {
        game.SetStatic("Soomla.StoreController", "PaymentAnswer", (Func<string, bool>)(code => true));
    }

    /// <summary>On the recruit tab, buys the three locked heroes (the store answering paid).</summary>
    public static void RecruitAll(GameRun game)
    {
        PayEverything(game);
        game.Type("click BtnBuy", "send Employ(Clone) SetHero WIZARD", "click BtnBuy", "send Employ(Clone) SetHero BOXER", "click BtnBuy");
    }

    /// <summary>
    /// The lines of the first object of the screen so named: its own line and its children's (with
    /// the further lines of a label's text).
    /// </summary>
    public static string Part(string screen, string name)
    {
        string[] lines = screen.Split('\n');
        int start = Array.FindIndex(lines, l => l.TrimStart(' ') == name || l.TrimStart(' ').StartsWith(name + " "));
        Assert.True(start >= 0, name + " is not on the screen");
        int indent = lines[start].Length - lines[start].TrimStart(' ').Length;
        StringBuilder part = new StringBuilder();
        bool inText = false;
        for (int i = start; i < lines.Length; i++)
        {
            string line = lines[i];
            if (i > start && !inText && (line.Length - line.TrimStart(' ').Length <= indent))
            {
                break;
            }
            part.Append(line).Append('\n');
            if (line.Split('"').Length % 2 == 0)
            {
                inText = !inText;
            }
        }
        return part.ToString();
    }

    /// <summary>The top bar's gold label.</summary>
    public static string Gold(string screen)
    {
        return Regex.Match(screen.Substring(screen.IndexOf("CommonTop")), "Gold \"\\d+\"").Value;
    }
}

/// <summary>
/// Starting and playing a level, typed through the host: a game picks level 1 on the map.
/// </summary>
internal static class Level
{
    /// <summary>
    /// A game on level 1's in-game screen after the wait: a new game whose guides were skipped (or
    /// left to show), or the saved one when prefs are given; with allHeroes the three locked heroes
    /// are bought first (the store answering paid).
    /// </summary>
    public static GameRun Start(string prefs = null, bool allHeroes = false, bool skipGuides = true, int wait = 2)
    {
        GameRun game = new GameRun(prefs);
        if (allHeroes)
        {
            game.Type("place Scenes/Landed");
        }
        if (prefs != null)
        {
            game.Type("click BtnLoadGame", "wait 2");
        }
        else
        {
            game.Type("click BtnNewGame", "wait 2");
            if (skipGuides)
            {
                game.Type("click BtnSkipAll", "click BtnEnter");
            }
        }
        if (allHeroes)
        {
            game.Type("click BtnRecruit", "wait 2");
            Saves.RecruitAll(game);
            game.Type("click BtnLevel", "wait 2");
        }
        game.Type("click Level1", "click Level1", "click BtnStart", "wait " + wait);
        return game;
    }

    /// <summary>
    /// Types the commands again and again (each followed by 0.3 s) until the screen shows text;
    /// the screen then.
    /// </summary>
    public static string Until(GameRun game, string text, int tries, params string[] commands)
    {
        string screen = game.Screen();
        for (int i = 0; i < tries && !screen.Contains(text); i++)
        {
            game.Type(commands);
            game.Type("wait 0.3");
            screen = game.Screen();
        }
        Assert.Contains(text, screen);
        return screen;
    }

    public static int Count(string screen, string text)
    {
        return Regex.Matches(screen, Regex.Escape(text)).Count;
    }

    /// <summary>The hero's HP in the first portrait (the current hero).</summary>
    public static int Hp(string screen)
    {
        return int.Parse(Regex.Match(screen, "Hp \"HP (\\d+)/").Groups[1].Value);
    }
}
