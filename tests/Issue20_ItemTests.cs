/*
 * Checks weapon extras, level drops, item locks, the rubbish box and the role view through the
 * host. WinLevelOneAndOpenBag wins level 1, hands the end screen to an optional callback, then
 * finishes and opens the bag. That lets one test check both the end-screen gems and the bag's
 * stones. Other tests build a save with Saves.BagSave and Equip, open it with OpenBag, and click
 * items by grid names ending in the item id, such as 14.0.w1.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;
using static Saves;

/// <summary>
/// Issue 20: limbs from new weapons, stones and locks from a level's drops, the rubbish box combining,
/// the role view comparing on the wearer's tab and its worn-item cards, typed through the host.
/// </summary>
public class Issue20_ItemTests
{
    /// <summary>Level 1 of a new game won and finished (it drops a white weapon and a blue armour), the bag open.</summary>
    private static GameRun WinLevelOneAndOpenBag(Action<string> endScreen = null)
    {
        GameRun game = Level.Start(wait: 3);
        // Repeats the attack click, bounded by 100, until BtnFinish appears.
        Level.Until(game, "BtnFinish", 100, "click BtnCommon");
        // The 8-second wait lets the gems and Finish show before the callback reads the screen.
        endScreen?.Invoke(game.Type("wait 8", "screen"));
        game.Type("click BtnFinish", "wait 2", "click BtnBag", "wait 2");
        return game;
    }

    [Fact]
    public void ABoughtWeaponTakesLimbsOffByItsQuality()
    {
        GameRun game = NewGame();
        game.Type("click BtnShop", "wait 2", "click TabEquip", "click 0.Equip001", "click BtnBuy");
        Assert.Contains("AttrExtra \"Extra\nBroken body: 10%", game.Screen().Replace("\r", ""));
    }

    [Fact]
    public void EachDropOfAWonLevelYieldsAnAttackAndAHealthStoneOfItsQuality()
    {
        GameRun game = WinLevelOneAndOpenBag(end =>
        {
            Assert.Contains("Gem0 \"1\" [SA01]", end);
            Assert.Contains("Gem1 \"1\" [SA02]", end);
            Assert.Contains("Gem2 \"0\" [SA03]", end);
            Assert.Contains("Gem5 \"1\" [SH01]", end);
            Assert.Contains("Gem6 \"1\" [SH02]", end);
        });
        // Only the Stones part of the bag is checked, so counts elsewhere on screen cannot match.
        string stones = Part(game.Screen(), "Stones");
        Assert.Contains("Attack1 \"3\"", stones);
        Assert.Contains("Attack2 \"1\"", stones);
        Assert.Contains("Hp1 \"3\"", stones);
        Assert.Contains("Hp2 \"1\"", stones);
    }

    [Fact]
    public void ItemsALevelDropsArriveLockedForAnHour()
    {
        GameRun game = WinLevelOneAndOpenBag();
        string grid = Part(game.Screen(), "Grid");
        // Both drops carry a lock. A timer just under one hour shows the lock began when the items
        // dropped.
        Assert.Equal(2, Level.Count(grid, "Lock"));
        Assert.Matches("Time \"00:59:5\\d\"", grid);
        // Finds the weapon's grid name by its 14.0. prefix. Trying to equip it asks to unlock it
        // for 100 gold.
        string row = System.Text.RegularExpressions.Regex.Match(grid, "14\\.0\\.[0-9a-f-]+").Value;
        game.Type("click " + row, "click BtnEquip");
        Assert.Contains("Content \"Unlock [FFFFFF]White Weapon[-] for 100 gold?\"", game.Screen());
    }

    [Fact]
    public void TheRubbishBoxCombinesEachFiveOfAQualityIntoANewItemOfTheNext()
    {
        List<JsonObject> items = new List<JsonObject>();
        // Six items of one quality: five combine into one item of the next quality, and one stays
        // behind.
        for (int i = 1; i <= 6; i++)
        {
            items.Add(Equip("w" + i, 0, 1, 0, 10, 50));
        }
        GameRun game = OpenBag(BagSave(null, items.ToArray()));
        // Moves the items into the rubbish box and reopens it, and the box then counts all six
        // whites.
        game.Type("click 14.1.w1", "click BtnRubbish", "click Type4/BtnSpecial", "click Type1/BtnEnter", "click BtnRubbish");
        Assert.Contains("White \"White: 6\"", game.Screen());
        game.Type("click BtnCombine");
        string screen = game.Screen();
        Assert.Contains("White \"White: 1\"", screen);
        Assert.Contains("Blue \"Blue: 0\"", screen);
        Assert.DoesNotContain("RBoxFull", screen);
        // The new blue item appears in the grid under a name starting 13.
        Assert.Matches("Grid\\s+13\\.\\d\\.[0-9a-f-]+\\s+Child\\s+Name \"\\[00FF7F\\]Blue ", screen);

        // Reopening from the saved prefs shows the combination was kept.
        screen = OpenBag(game.Prefs).Type("click BtnRubbish", "screen");
        Assert.Contains("White \"White: 1\"", screen);
        Assert.Matches("Grid\\s+13\\.\\d\\.[0-9a-f-]+\\s", screen);
    }

    [Fact]
    public void TheRoleViewComparesOnlyOnTheTabOfTheHeroWhoWouldWearTheItem()
    {
        GameRun game = OpenBag(BagSave(null, Equip("c1", 1, 1, 1, 25, 80)));
        game.Type("click 13.1.c1");
        // On the wizard's tab the item's 25 defence shows as a green increase. The boxer's tab
        // shows its own defence with no comparison.
        Assert.Contains("Defence \"Defence: 10 [00FF00]+25[-]\"", Part(game.Screen(), "RoleView(Clone)"));
        game.Type("click BtnBoxer");
        Assert.Contains("Defence \"Defence: 16\"", Part(game.Screen(), "RoleView(Clone)"));
        game.Type("click BtnWizard");
        Assert.Contains("Defence \"Defence: 10 [00FF00]+25[-]\"", Part(game.Screen(), "RoleView(Clone)"));
    }

    [Fact]
    public void TappingAWornItemsCardComparesThatItem()
    {
        GameRun game = OpenBag(BagSave(null, Equip("w1", 0, 0, 0, 10, 50), Equip("w2", 0, 0, 0, 15, 50)));
        game.Type("click 14.0.w1", "click BtnEquip", "click 14.0.w2");
        // With w1 worn, selecting w2 shows a +5 attack comparison (15 against 10). Tapping the
        // worn weapon's card removes the comparison markup.
        Assert.Contains("[00FF00]+5[-]\"", Part(game.Screen(), "Attack"));
        game.Type("click Equips/Weapon");
        Assert.DoesNotContain("[-]", Part(game.Screen(), "Attack"));
    }
}
