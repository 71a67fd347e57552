using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// A prefs file holding a New Game's save (made through the host) with its guides finished and the
/// given stones and items written into it, in the format the PlayerPrefs stand-in keeps.
/// </summary>
internal static class BagSave
{
    public static string Make(int[] stones, params JsonObject[] items)
    {
        GameRun first = new GameRun(Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".prefs"));
        first.Type("click BtnNewGame", "wait 2");
        Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(first.Prefs));
        JsonObject info = JsonNode.Parse(prefs["GameBaseInfo"].Substring(1)).AsObject();
        JsonArray guides = info["Guides"].AsArray();
        for (int i = 0; i < guides.Count; i++)
        {
            guides[i] = true;
        }
        if (stones != null)
        {
            info["Stones"] = new JsonArray(System.Array.ConvertAll(stones, s => (JsonNode)s));
        }
        prefs["GameBaseInfo"] = "s" + info.ToJsonString();
        prefs["GameItems_Num_"] = "s" + items.Length;
        for (int i = 0; i < items.Length; i++)
        {
            prefs["GameItems_" + i] = "s" + items[i].ToJsonString();
        }
        File.WriteAllText(first.Prefs, JsonSerializer.Serialize(prefs));
        return first.Prefs;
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
        GameRun game = new GameRun(prefs);
        game.Type("click BtnLoadGame", "wait 2", "click BtnBag", "wait 2");
        return game;
    }

    /// <summary>
    /// The lines of the first object of the screen so named: its own line and its children's (with
    /// the further lines of a label's text).
    /// </summary>
    public static string Part(string screen, string name)
    {
        string[] lines = screen.Split('\n');
        int start = System.Array.FindIndex(lines, l => l.TrimStart(' ') == name || l.TrimStart(' ').StartsWith(name + " "));
        Assert.True(start >= 0, name + " is not on the screen");
        int indent = lines[start].Length - lines[start].TrimStart(' ').Length;
        System.Text.StringBuilder part = new System.Text.StringBuilder();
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
}

/// <summary>
/// Issue 6: the bag, the role view, the equipment detail and the rubbish box, typed through the host.
/// Items come from the shop (bought with the default gold) or from a prepared prefs file (BagSave).
/// </summary>
public class Issue6_BagTests
{
    [Fact]
    public void BagOpensWithRoleViewAndTheItemBoughtInTheShop()
    {
        GameRun game = new GameRun(Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".prefs"));
        game.Type("click BtnNewGame", "wait 2", "click BtnShop", "wait 2", "click TabEquip", "click 0.Equip001", "click BtnBuy",
            "click BtnClose", "wait 1.1", "click BtnBag", "wait 2");
        string screen = game.Screen();
        string bag = BagSave.Part(screen, "Bag(Clone)");
        Assert.Matches("Grid\\n +13\\.0\\.[0-9a-f-]+\\n +Child\\n +Name \"\\[00FF7F\\]Blue Weapon\\[-\\]\"", bag);
        Assert.Contains("Stones \"0/2\"", bag);
        string role = BagSave.Part(screen, "RoleView(Clone)");
        Assert.Contains("Name \"Warrior\"", role);
        Assert.Contains("Hp \"HP: 500\"", role);
    }

    [Fact]
    public void RowsAreNamedByQualityRankAndTheFillerShowsForAnEvenCount()
    {
        string prefs = BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50), BagSave.Equip("p1", 4, 1, 0, 90, 300));
        GameRun game = BagSave.OpenBag(prefs);
        string grid = BagSave.Part(game.Screen(), "ItemPanel");
        Assert.Contains("14.0.w1", grid);
        Assert.Contains("10.1.p1", grid);
        Assert.Contains("VirtualItemBg", grid);
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnEnter");
        Assert.DoesNotContain("VirtualItemBg", BagSave.Part(game.Screen(), "ItemPanel"));
    }

    [Fact]
    public void SelectingEnablesTheButtonsAndComparesSelectingAgainTurnsItOff()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click BtnSell");
        Assert.DoesNotContain("Type4", game.Screen());
        game.Type("click 14.0.w1");
        string screen = game.Screen();
        Assert.Contains("Selected [Selected]", screen);
        Assert.Contains("Attack \"Attack: 20-30 [00FF00]+10[-]\"", screen);
        game.Type("click BtnSell");
        Assert.Contains("Content \"Sell w1?\"", game.Screen());
        game.Type("click Type4/BtnCancel", "click 14.0.w1");
        screen = game.Screen();
        Assert.DoesNotContain("Selected [Selected]", screen);
        Assert.Contains("Attack \"Attack: 20-30\"", screen);
    }

    [Fact]
    public void EquipPutsTheItemOnTheHeroAndUpdatesTheAttributes()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click 14.0.w1", "click BtnEquip");
        string screen = game.Screen();
        Assert.DoesNotContain("14.0.w1", screen);
        string role = BagSave.Part(screen, "RoleView(Clone)");
        Assert.Contains("WeaponName \"[FFFFFF]w1[-]\"", role);
        Assert.Contains("Attack \"Attack: 30-40\"", role);
    }

    [Fact]
    public void EquipForALockedHeroIsRefusedAndAsksToRecruitIt()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("z1", 1, 1, 1, 30, 80)));
        string printed = game.Type("click 13.1.z1", "click BtnEquip");
        Assert.Contains("BuyMarketItem cn.pritavio.thesaints2.managed_shop_hero_wizard -> not paid", printed);
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Recruit this hero first.\"", screen);
        Assert.Contains("13.1.z1", screen);
        string role = BagSave.Part(screen, "RoleView(Clone)");
        Assert.Contains("Name \"Wizard\"", role);
        Assert.Contains("Lock \"Locked\"", role);
        Assert.Contains("ClothesName \"\"", role);
    }

    [Fact]
    public void DetailShowsTheItemBesideTheOneWornInItsSlot()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50), BagSave.Equip("b1", 1, 0, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnEquip", "click 13.0.b1", "click BtnDetail", "wait 1");
        string detail = BagSave.Part(game.Screen(), "EquipDetail(Clone)");
        Assert.Contains("Name \"[00FF7F]b1[-]\"", BagSave.Part(detail, "Curr"));
        Assert.Contains("Attack: 30-30", BagSave.Part(detail, "Curr"));
        Assert.Contains("Name \"[FFFFFF]w1[-]\"", BagSave.Part(detail, "Compare"));
    }

    [Fact]
    public void SellingRaisesGoldByThePrice()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("Gold \"1050\"", screen);
        Assert.DoesNotContain("14.0.w1", screen);
    }

    [Fact]
    public void SellAllSellsEveryItemOfTheSelectedQuality()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50), BagSave.Equip("w2", 0, 1, 0, 10, 40),
            BagSave.Equip("b1", 1, 1, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnSpecial");
        Assert.Contains("Content \"Sell all White items?\"", game.Screen());
        game.Type("click Type1/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("Gold \"1090\"", screen);
        Assert.Contains("HUDText entry \"Sold 2 White items.\"", screen);
        Assert.DoesNotContain("14.", BagSave.Part(screen, "ItemPanel"));
        Assert.Contains("13.1.b1", screen);
    }

    [Fact]
    public void MeltingPutsTheItemIntoTheRubbishBox()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("b1", 1, 1, 0, 30, 80)));
        Assert.DoesNotContain("RBoxNum", game.Screen());
        game.Type("click 13.1.b1", "click BtnRubbish", "click Type4/BtnEnter");
        string screen = game.Screen();
        Assert.DoesNotContain("13.1.b1", screen);
        Assert.Contains("RBoxNum [RubbishGauge]", screen);
        Assert.DoesNotContain("RBoxFull", screen);
        game.Type("click BtnRubbish");
        Assert.Contains("Blue \"Blue: 1\"", BagSave.Part(game.Screen(), "RubbishBox(Clone)"));
    }

    [Fact]
    public void MeltAllOfAQualityFillsTheGauge()
    {
        List<JsonObject> items = new List<JsonObject>();
        for (int i = 1; i <= 5; i++)
        {
            items.Add(BagSave.Equip("w" + i, 0, i % 4, 0, 10, 50));
        }
        GameRun game = BagSave.OpenBag(BagSave.Make(null, items.ToArray()));
        game.Type("click 14.1.w1", "click BtnRubbish", "click Type4/BtnSpecial", "click Type1/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Threw 5 White items into the box.\"", screen);
        Assert.Contains("RBoxFull [RubbishFull]", screen);
        Assert.DoesNotContain("14.", BagSave.Part(screen, "ItemPanel"));
    }

    [Fact]
    public void ALockedItemAsksToUnlockForGoldAndIsUnlockedWhenPaid()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("l1", 2, 2, 0, 0, 90, null, true)));
        Assert.Contains("Lock", BagSave.Part(game.Screen(), "12.2.l1"));
        game.Type("click 12.2.l1", "click BtnSell");
        Assert.Contains("Content \"Unlock [FFFF00]l1[-] for 400 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter", "step");
        string screen = game.Screen();
        Assert.Contains("Gold \"600\"", screen);
        Assert.Contains("HUDText entry \"[FFFF00]l1[-] unlocked!\"", screen);
        Assert.DoesNotContain("Lock", BagSave.Part(screen, "12.2.l1"));
        game.Type("click BtnSell");
        Assert.Contains("Content \"Sell l1?\"", game.Screen());
    }

    [Fact]
    public void BottlesAreBoughtWithGold()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null));
        game.Type("click BtnBlood");
        Assert.Contains("Content \"Buy a blood bottle for 100 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter", "click BtnMana", "click Type1/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("Num \"4/5\"", BagSave.Part(screen, "BtnBlood"));
        Assert.Contains("Num \"4/5\"", BagSave.Part(screen, "BtnMana"));
        Assert.Contains("Gold \"800\"", screen);
    }

    [Fact]
    public void EquippingOverAWornItemPutsTheWornOneBackInTheBag()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50), BagSave.Equip("b1", 1, 0, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnEquip", "click 13.0.b1", "click BtnEquip");
        string screen = game.Screen();
        Assert.Contains("14.0.w1", BagSave.Part(screen, "ItemPanel"));
        Assert.DoesNotContain("13.0.b1", screen);
        Assert.Contains("Attack \"Attack: 50-60\"", screen);
    }

    [Fact]
    public void ARecruitedHeroCanWearItsItem()
    {
        GameRun game = BagSave.OpenBag(BagSave.Make(null, BagSave.Equip("z1", 1, 1, 1, 30, 80)));
        game.SetStatic("Soomla.StoreController", "PaymentAnswer", (System.Func<string, bool>)(code => true));
        game.Type("click 13.1.z1", "click BtnEquip");
        Assert.DoesNotContain("Lock \"Locked\"", game.Screen());
        game.Type("click BtnEquip");
        string role = BagSave.Part(game.Screen(), "RoleView(Clone)");
        Assert.Contains("ClothesName \"[00FF7F]z1[-]\"", role);
        Assert.Contains("Defence \"Defence: 40\"", role);
    }

    [Fact]
    public void TheRubbishBoxAndTheBagAreKeptOverARestart()
    {
        string prefs = BagSave.Make(null, BagSave.Equip("w1", 0, 0, 0, 10, 50), BagSave.Equip("b1", 1, 1, 0, 30, 80));
        GameRun game = BagSave.OpenBag(prefs);
        game.Type("click 14.0.w1", "click BtnRubbish", "click Type4/BtnEnter", "click 13.1.b1", "click BtnEquip");
        string screen = BagSave.OpenBag(prefs).Screen();
        Assert.Contains("RBoxNum [RubbishGauge]", screen);
        Assert.DoesNotContain("14.0.w1", screen);
        Assert.Contains("ClothesName \"[00FF7F]b1[-]\"", screen);
        Assert.Contains("Defence \"Defence: 50\"", screen);
    }
}
