/*
 * Opens the bag either after a shop purchase or on a prepared prefs file from BagSave, whose items
 * come from Equip. It checks the grid, the role view and the actions on a selected item. Selling
 * and melting go through a Type4 question: Enter acts on the one item, and Special asks again
 * about the whole quality. Gold, the worn items and the rubbish box are checked on screen and
 * again after the prefs are reopened.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;
using static Saves;

/// <summary>
/// Issue 6: the bag, the role view, the equipment detail and the rubbish box, typed through the host.
/// Items come from the shop (bought with the default gold) or from a prepared prefs file (BagSave in Saves.cs).
/// </summary>
public class Issue6_BagTests
{
    [Fact]
    public void BagOpensWithRoleViewAndTheItemBoughtInTheShop()
    {
        GameRun game = NewGame();
        game.Type("click BtnShop", "wait 2", "click TabEquip", "click 0.Equip001", "click BtnBuy",
            "click BtnClose", "wait 1.1", "click BtnBag", "wait 2");
        string screen = game.Screen();
        string bag = Part(screen, "Bag(Clone)");
        Assert.Matches("Grid\\n +13\\.0\\.[0-9a-f-]+\\n +Child\\n +Name \"\\[00FF7F\\]Blue Weapon\\[-\\]\"", bag);
        Assert.Contains("Stones \"0/2\"", bag);
        string role = Part(screen, "RoleView(Clone)");
        Assert.Contains("Name \"Warrior\"", role);
        Assert.Contains("Hp \"HP: 500\"", role);
    }

    [Fact]
    public void RowsAreNamedByQualityRankAndTheFillerShowsForAnEvenCount()
    {
        // Here Equip takes a name, then a quality (0 White, 1 Blue), an item type (0 weapon, 1
        // clothes), a hero (0 Warrior, 1 Wizard), an attack or defence value and a sale price.
        // Rows are named 14 minus the quality, so p1 with quality 4 becomes row 10.
        string prefs = BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("p1", 4, 1, 0, 90, 300));
        GameRun game = OpenBag(prefs);
        string grid = Part(game.Screen(), "ItemPanel");
        Assert.Contains("14.0.w1", grid);
        Assert.Contains("10.1.p1", grid);
        // Two items make an even count, so the filler cell shows; selling one leaves a single item
        // and the filler goes.
        Assert.Contains("VirtualItemBg", grid);
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnEnter");
        Assert.DoesNotContain("VirtualItemBg", Part(game.Screen(), "ItemPanel"));
    }

    [Fact]
    public void SelectingEnablesTheButtonsAndComparesSelectingAgainTurnsItOff()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click BtnSell");
        // With nothing selected, Sell opens no question.
        Assert.DoesNotContain("Type4", game.Screen());
        game.Type("click 14.0.w1");
        string screen = game.Screen();
        Assert.Contains("Selected [Selected]", screen);
        // 20-30 is the warrior's attack without the weapon, and the green +10 is what w1 would
        // add.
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
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click 14.0.w1", "click BtnEquip");
        string screen = game.Screen();
        Assert.DoesNotContain("14.0.w1", screen);
        string role = Part(screen, "RoleView(Clone)");
        Assert.Contains("WeaponName \"[FFFFFF]w1[-]\"", role);
        // Worn, w1 adds its 10 to the 20-30 shown before.
        Assert.Contains("Attack \"Attack: 30-40\"", role);
    }

    [Fact]
    public void EquipForALockedHeroIsRefusedAndAsksToRecruitIt()
    {
        GameRun game = OpenBag(BagSave(null, Equip("z1", 1, 1, 1, 30, 80)));
        string printed = game.Type("click 13.1.z1", "click BtnEquip");
        // Equipping for the locked Wizard sends a store request to recruit it; left unpaid, the
        // item stays in the bag and the clothes slot stays empty.
        Assert.Contains(".managed_shop_hero_wizard -> not paid", printed);
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Recruit this hero first.\"", screen);
        Assert.Contains("13.1.z1", screen);
        string role = Part(screen, "RoleView(Clone)");
        Assert.Contains("Name \"Wizard\"", role);
        Assert.Contains("Lock \"Locked\"", role);
        Assert.Contains("ClothesName \"\"", role);
    }

    [Fact]
    public void DetailShowsTheItemBesideTheOneWornInItsSlot()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("b1", 1, 0, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnEquip", "click 13.0.b1", "click BtnDetail", "wait 1");
        string detail = Part(game.Screen(), "EquipDetail(Clone)");
        // Curr is the selected b1 with its 30 attack; Compare is w1, already worn in the weapon
        // slot.
        Assert.Contains("Name \"[00FF7F]b1[-]\"", Part(detail, "Curr"));
        Assert.Contains("Attack: 30-30", Part(detail, "Curr"));
        Assert.Contains("Name \"[FFFFFF]w1[-]\"", Part(detail, "Compare"));
    }

    [Fact]
    public void SellingRaisesGoldByThePrice()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50)));
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnEnter");
        string screen = game.Screen();
        // w1 sells for 50, so 1000 + 50 = 1050.
        Assert.Contains("Gold \"1050\"", screen);
        Assert.DoesNotContain("14.0.w1", screen);
    }

    [Fact]
    public void SellAllSellsEveryItemOfTheSelectedQuality()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("w2", 0, 1, 0, 10, 40),
            Equip("b1", 1, 1, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnSpecial");
        Assert.Contains("Content \"Sell all White items?\"", game.Screen());
        game.Type("click Type1/BtnEnter");
        string screen = game.Screen();
        // Special sells both White items, w1 for 50 and w2 for 40, so 1000 + 90 = 1090; the Blue
        // b1 stays.
        Assert.Contains("Gold \"1090\"", screen);
        Assert.Contains("HUDText entry \"Sold 2 White items.\"", screen);
        Assert.DoesNotContain("14.", Part(screen, "ItemPanel"));
        Assert.Contains("13.1.b1", screen);
    }

    [Fact]
    public void MeltingPutsTheItemIntoTheRubbishBox()
    {
        GameRun game = OpenBag(BagSave(null, Equip("b1", 1, 1, 0, 30, 80)));
        Assert.DoesNotContain("RBoxNum", game.Screen());
        game.Type("click 13.1.b1", "click BtnRubbish", "click Type4/BtnEnter");
        string screen = game.Screen();
        Assert.DoesNotContain("13.1.b1", screen);
        // One melted item shows the gauge but not the full mark.
        Assert.Contains("RBoxNum [RubbishGauge]", screen);
        Assert.DoesNotContain("RBoxFull", screen);
        game.Type("click BtnRubbish");
        Assert.Contains("Blue \"Blue: 1\"", Part(game.Screen(), "RubbishBox(Clone)"));
    }

    [Fact]
    public void MeltAllOfAQualityFillsTheGauge()
    {
        List<JsonObject> items = new List<JsonObject>();
        for (int i = 1; i <= 5; i++)
        {
            // i % 4 spreads the five White items over types 1, 2, 3, 0 and 1, so melt-all must
            // reach every row of the quality, not only one type.
            items.Add(Equip("w" + i, 0, i % 4, 0, 10, 50));
        }
        GameRun game = OpenBag(BagSave(null, items.ToArray()));
        // Special on the melt question, confirmed with Type1 Enter, throws all five in at once and
        // fills the box.
        game.Type("click 14.1.w1", "click BtnRubbish", "click Type4/BtnSpecial", "click Type1/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Threw 5 White items into the box.\"", screen);
        Assert.Contains("RBoxFull [RubbishFull]", screen);
        Assert.DoesNotContain("14.", Part(screen, "ItemPanel"));
    }

    [Fact]
    public void ALockedItemAsksToUnlockForGoldAndIsUnlockedWhenPaid()
    {
        // The trailing true makes l1 locked, so Sell first asks to unlock it.
        GameRun game = OpenBag(BagSave(null, Equip("l1", 2, 2, 0, 0, 90, null, true)));
        Assert.Contains("Lock", Part(game.Screen(), "12.2.l1"));
        game.Type("click 12.2.l1", "click BtnSell");
        Assert.Contains("Content \"Unlock [FFFF00]l1[-] for 400 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter", "step");
        string screen = game.Screen();
        // Unlocking costs 400, so 1000 - 400 = 600; after that, Sell asks the ordinary sale
        // question.
        Assert.Contains("Gold \"600\"", screen);
        Assert.Contains("HUDText entry \"[FFFF00]l1[-] unlocked!\"", screen);
        Assert.DoesNotContain("Lock", Part(screen, "12.2.l1"));
        game.Type("click BtnSell");
        Assert.Contains("Content \"Sell l1?\"", game.Screen());
    }

    [Fact]
    public void BottlesAreBoughtWithGold()
    {
        GameRun game = OpenBag(BagSave(null));
        game.Type("click BtnBlood");
        Assert.Contains("Content \"Buy a blood bottle for 100 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter", "click BtnMana", "click Type1/BtnEnter");
        string screen = game.Screen();
        // Each bottle costs 100, so two bottles take the gold from 1000 to 800; each counter then
        // reads full at 500/500.
        Assert.Contains("Num \"500/500\"", Part(screen, "BtnBlood"));
        Assert.Contains("Num \"500/500\"", Part(screen, "BtnMana"));
        Assert.Contains("Gold \"800\"", screen);
    }

    [Fact]
    public void EquippingOverAWornItemPutsTheWornOneBackInTheBag()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("b1", 1, 0, 0, 30, 80)));
        game.Type("click 14.0.w1", "click BtnEquip", "click 13.0.b1", "click BtnEquip");
        string screen = game.Screen();
        Assert.Contains("14.0.w1", Part(screen, "ItemPanel"));
        Assert.DoesNotContain("13.0.b1", screen);
        // b1's 30 replaces w1's 10 on top of the 20-30 base, giving 50-60, and w1 returns to the
        // grid.
        Assert.Contains("Attack \"Attack: 50-60\"", screen);
    }

    [Fact]
    public void ARecruitedHeroCanWearItsItem()
    {
        GameRun game = OpenBag(BagSave(null, Equip("z1", 1, 1, 1, 30, 80)));
        // Once store requests come back paid, the first Equip recruits the Wizard and the second
        // one puts z1 on.
        PayEverything(game);
        game.Type("click 13.1.z1", "click BtnEquip");
        Assert.DoesNotContain("Lock \"Locked\"", game.Screen());
        game.Type("click BtnEquip");
        string role = Part(game.Screen(), "RoleView(Clone)");
        Assert.Contains("ClothesName \"[00FF7F]z1[-]\"", role);
        // Defence 40 includes z1's 30.
        Assert.Contains("Defence \"Defence: 40\"", role);
    }

    [Fact]
    public void TheRubbishBoxAndTheBagAreKeptOverARestart()
    {
        string prefs = BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("b1", 1, 1, 0, 30, 80));
        GameRun game = OpenBag(prefs);
        game.Type("click 14.0.w1", "click BtnRubbish", "click Type4/BtnEnter", "click 13.1.b1", "click BtnEquip");
        // Reopening the same prefs file in a new run shows the melt and the equip were written to
        // it.
        string screen = OpenBag(prefs).Screen();
        Assert.Contains("RBoxNum [RubbishGauge]", screen);
        Assert.DoesNotContain("14.0.w1", screen);
        Assert.Contains("ClothesName \"[00FF7F]b1[-]\"", screen);
        // b1's 30 on the warrior gives Defence 50.
        Assert.Contains("Defence \"Defence: 50\"", screen);
    }
}
