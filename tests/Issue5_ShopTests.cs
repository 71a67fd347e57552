/*
 * Opens the shop from a new game with 1000 gold and checks its two tabs, equipment bought with
 * gold, and gift packs. Gift packs go through a store request whose printed line ends in paid or
 * not paid. Bought equipment is checked on screen and again after the prefs are reloaded. A gold
 * shortfall leads to an offer to buy gold through the store. After PayEverything, the store lines
 * end in paid, which the gift pack purchases rely on.
 */
using Xunit;
using static Saves;

public class Issue5_ShopTests
{
    /// <summary>
    /// These are the suffixes of the store lines the host prints for a purchase request, one per
    /// outcome.
    /// </summary>
    private const string Paid = "-> paid";
    private const string NotPaid = "-> not paid";

    /// <summary>A new game (1000 gold) with the shop open on its item tab.</summary>
    private static GameRun OpenShop()
    {
        GameRun game = NewGame();
        game.Type("click BtnShop", "wait 1");
        return game;
    }

    [Fact]
    public void OpenShopShowsTheGiftPacksWithTheirPrices()
    {
        GameRun game = OpenShop();
        string screen = game.Screen();
        Assert.Contains("TabItem \"Items\"", screen);
        Assert.Contains("0.ItemNewPlayerGift\n", screen.Replace("\r", ""));
        Assert.Contains("6.ItemStoneGift3", screen);
        Assert.Contains("Price \"30\"", screen);
        Assert.DoesNotContain("0.Equip001", screen);
    }

    [Fact]
    public void SwitchTabShowsTheEquipmentWithTheirPrices()
    {
        GameRun game = OpenShop();
        game.Type("click TabEquip");
        string screen = game.Screen();
        Assert.Contains("11.Equip012", screen);
        Assert.Contains("Price \"1500\"", screen);
        Assert.DoesNotContain("0.ItemNewPlayerGift", screen);
        game.Type("click TabItem");
        Assert.DoesNotContain("0.Equip001", game.Screen());
    }

    [Fact]
    public void ChoosingAnEquipmentShowsItsPreview()
    {
        GameRun game = OpenShop();
        game.Type("click TabEquip", "click 0.Equip001");
        string screen = game.Screen();
        Assert.Contains("Title \"Shop\"", screen);
        Assert.Contains("Content \"Blue weapon.\"", screen);
    }

    [Fact]
    public void BuyingEquipmentWithEnoughGoldTakesThePriceAndKeepsTheItem()
    {
        GameRun game = OpenShop();
        Assert.Equal("Gold \"1000\"", Gold(game.Screen()));
        string printed = game.Type("click TabEquip", "click 0.Equip001", "click BtnBuy");
        // A gold purchase is reported on the Umeng GA.Buy line and prints no store line.
        Assert.Contains("[Umeng] GA.Buy OrdinaryWeapon 1 0", printed);
        Assert.DoesNotContain("[Store]", printed);
        string screen = game.Screen();
        Assert.Equal("Gold \"500\"", Gold(game.Screen()));
        Assert.Contains("EquipDetail", screen);
        Assert.Contains("Blue Weapon[-]", screen);
        // Shop equipment rolls in the upper half of its quality's range (blue weapon 10-50) and
        // has one stone slot more than its quality index.
        System.Text.RegularExpressions.Match attack =
            System.Text.RegularExpressions.Regex.Match(screen, @"Attack: (\d+)-(\d+)");
        int min = int.Parse(attack.Groups[1].Value);
        int max = int.Parse(attack.Groups[2].Value);
        // Blue weapons span 10-50, so the upper half is 30-50, and max must not fall below min.
        Assert.InRange(min, 30, 50);
        Assert.InRange(max, min, 50);
        // Blue has quality index 1, hence two slots: Slot2 is present and Slot3 is not.
        Assert.Contains("Slot2", screen);
        Assert.DoesNotContain("Slot3", screen);

        // The bag and the lower gold are saved: a restarted game loads a weapon into the bag
        // (the bag names each item "<quality order>.<item type>.<Guid>").
        GameRun again = Loaded(game.Prefs);
        again.Type("click BtnBag", "wait 1");
        screen = again.Screen().Replace("\r", "");
        Assert.Equal("Gold \"500\"", Gold(again.Screen()));
        // A weapon has item type 0, so its row reads <quality order>.0.<36-character Guid>.
        Assert.Matches(@"Grid\n +\d+\.0\.[0-9a-f-]{36}\n", screen);
    }

    [Fact]
    public void TooLittleGoldAsksToBuyGoldAndTheStoreAnswersUnpaid()
    {
        GameRun game = OpenShop();
        // Equip012 at 1500 gold costs more than the 1000 a new game holds, so the buy turns into
        // the get-gold question.
        game.Type("click TabEquip", "click 11.Equip012", "click BtnBuy");
        string screen = game.Screen();
        Assert.Contains("Content \"Not enough gold to buy it. Get gold?\"", screen);
        Assert.Equal("Gold \"1000\"", Gold(game.Screen()));

        // Enter on that question requests the first money gift from the store; while unpaid, the
        // gold stays at 1000.
        string printed = game.Type("click Type1/BtnEnter");
        Assert.Contains(".shop_moneygift1 " + NotPaid, printed);
        Assert.Equal("Gold \"1000\"", Gold(game.Screen()));
    }

    [Fact]
    public void AskingForAGiftPackUnpaidChangesNothing()
    {
        GameRun game = OpenShop();
        string printed = game.Type("click 0.ItemNewPlayerGift", "click BtnBuy");
        // An unpaid gift pack prints no Umeng line and leaves the pack in the list.
        Assert.Contains(".shop_newgift " + NotPaid, printed);
        Assert.DoesNotContain("[Umeng]", printed);
        Assert.Equal("Gold \"1000\"", Gold(game.Screen()));
        Assert.Contains("0.ItemNewPlayerGift", game.Screen());
    }

    [Fact]
    public void PaidGiftPacksGrantGoldAndStones()
    {
        GameRun game = OpenShop();
        PayEverything(game);

        string printed = game.Type("click 1.ItemMoneyGift1", "click BtnBuy");
        Assert.Contains("shop_moneygift1 " + Paid, printed);
        // Each money pack adds to the gold: 1000 + 10000 = 11000, then + 30000 = 41000, then +
        // 100000 = 141000.
        Assert.Equal("Gold \"11000\"", Gold(game.Screen()));
        game.Type("click 2.ItemMoneyGift2", "click BtnBuy");
        Assert.Equal("Gold \"41000\"", Gold(game.Screen()));
        game.Type("click 3.ItemMoneyGift3", "click BtnBuy");
        Assert.Equal("Gold \"141000\"", Gold(game.Screen()));
        game.Type("click 4.ItemStoneGift1", "click BtnBuy", "click 5.ItemStoneGift2", "click BtnBuy",
            "click 6.ItemStoneGift3", "click BtnBuy");
        Assert.Contains("You got 20 level-3 rubies and 20 sapphires!", game.Screen());

        game.Type("click 0.ItemNewPlayerGift", "click BtnBuy");
        // The new-player gift adds 5000 gold (141000 to 146000) and leaves the list once it has
        // been bought.
        Assert.Equal("Gold \"146000\"", Gold(game.Screen()));
        Assert.DoesNotContain("0.ItemNewPlayerGift", game.Screen());

        // Stones: new game 2 each, new-player gift +5 to tier 1, small pack +5 to tier 1,
        // pack +10 to tier 3, big pack +20 to tier 5 (rubies 0-4, sapphires 5-9).
        game.Type("click BtnBag", "wait 1");
        string screen = game.Screen();
        Assert.Contains("Attack1 \"12\"", screen);
        Assert.Contains("Attack3 \"10\"", screen);
        Assert.Contains("Attack5 \"20\"", screen);
        Assert.Contains("Hp1 \"12\"", screen);
        Assert.Contains("Hp3 \"10\"", screen);
        Assert.Contains("Hp5 \"20\"", screen);
    }
}
