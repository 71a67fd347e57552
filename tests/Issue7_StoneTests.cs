/*
 * Drives the stone-combining and socketing windows by typed commands, then checks the text the
 * screen prints. Every test builds a new prefs file from the same Stones counts and opens the bag.
 * Part then cuts out one object's lines, so each check only sees that window. The expected strings
 * include exact newlines and indentation, so a change to the screen layout breaks them. The checks
 * show gold starting at 1000: 900 after a 100-gold action, and 1000 still when every action is
 * refused.
 */
using Xunit;
using static Saves;

/// <summary>
/// Issue 7: combining stones and socketing them, typed through the host. Stones and items come
/// from a prepared prefs file (BagSave in Saves.cs).
/// </summary>
public class Issue7_StoneTests
{
    // Stone counts: 4 of the first attack tier, 3 of the last attack tier, 1 of the first defence tier.
    private static readonly int[] Stones = { 4, 0, 0, 0, 3, 1, 0, 0, 0, 0 };

    /// <summary>
    /// Loads the stone-only save, opens the bag, then clicks the bag's combine button to show the
    /// CombineStone window.
    /// </summary>
    private static GameRun OpenCombine()
    {
        GameRun game = OpenBag(BagSave(Stones));
        game.Type("click BtnCombineStone");
        return game;
    }

    /// <summary>The bag with a purple weapon (attack 90) with three slots, the second holding a first-tier attack stone.</summary>
    private static GameRun OpenSetStone()
    {
        // A purple (quality 4) warrior weapon with attack 90, worth 300 gold. Its slots are empty,
        // kind 0, empty, so only the second slot starts filled.
        GameRun game = OpenBag(BagSave(Stones, Equip("p1", 4, 0, 0, 90, 300, new[] { -1, 0, -1 })));
        // Clicks the bag item by its screen name, which ends in the guid, then opens the socketing
        // window for it from the bag.
        game.Type("click 10.0.p1", "click Bag(Clone)/BtnAddStone");
        return game;
    }

    [Fact]
    public void CombiningOpensFromTheBagWithTheStoneCounts()
    {
        string screen = OpenCombine().Screen();
        string combine = Part(screen, "CombineStone(Clone)");
        // Label and count are matched together with the indentation between them. A1 shows
        // Stones[0] = 4, and H1 shows Stones[5] = 1.
        Assert.Contains("A1 [SA01]\n            Num \"4\"", combine);
        Assert.Contains("H1 [SH01]\n            Num \"1\"", combine);
        Assert.Contains("Stone [Icon-Quest]", combine);
    }

    [Fact]
    public void CombineTurnsThreeStonesIntoOneOfTheNextTierForGoldAfterTheSpin()
    {
        GameRun game = OpenCombine();
        game.Type("click CombineStone(Clone)/Stones/A1", "click BtnCombine");
        Assert.Contains("Content \"Combine for 100 gold?\"", game.Screen());
        // After 1.5 s the spin is still running, so A1 still reads 4. The counts change only after
        // the further 0.6 s.
        game.Type("click Type1/BtnEnter", "wait 1.5");
        Assert.Contains("Num \"4\"", Part(game.Screen(), "A1"));
        game.Type("wait 0.6");
        string screen = game.Screen();
        // 3 of the 4 first-tier stones make one second-tier stone: A1 goes from 4 to 1, A2 from 0
        // to 1, and gold from 1000 to 900. The bag's stone labels show the same counts.
        Assert.Contains("HUDText entry \"You got Ruby II!\"", screen);
        Assert.Contains("Num \"1\"", Part(screen, "A1"));
        Assert.Contains("Num \"1\"", Part(screen, "A2"));
        Assert.Contains("Stone [SA02]", Part(screen, "Result"));
        Assert.Contains("Gold \"900\"", screen);
        string bagStones = Part(screen, "Stones");
        Assert.Contains("Attack1 \"1\"", bagStones);
        Assert.Contains("Attack2 \"1\"", bagStones);
    }

    [Fact]
    public void TheConfirmedStoneIsCombinedWhateverIsChosenDuringTheSpin()
    {
        GameRun game = OpenCombine();
        // A5 is clicked while the spin runs. Afterwards A1 still loses three and A5 keeps its 3,
        // so the stone that counts is the one chosen at confirm time.
        game.Type("click CombineStone(Clone)/Stones/A1", "click BtnCombine", "click Type1/BtnEnter",
            "click CombineStone(Clone)/Stones/A5", "wait 2.1");
        string screen = game.Screen();
        Assert.Contains("Num \"1\"", Part(screen, "A1"));
        Assert.Contains("Num \"1\"", Part(screen, "A2"));
        Assert.Contains("Num \"3\"", Part(screen, "A5"));
    }

    [Fact]
    public void CombineIsRefusedWithTooFewStonesWithNoneChosenAndForTheLastTier()
    {
        GameRun game = OpenCombine();
        // Three refusals in a row. StartCombine is sent with no stone chosen. Then H1 is tried
        // with only 1 stone, then A5, the last attack tier, with 3. The HUD lines must appear in
        // that order.
        game.Type("send CombineStone(Clone) StartCombine", "click CombineStone(Clone)/Stones/H1", "click BtnCombine",
            "click CombineStone(Clone)/Stones/A5", "click BtnCombine");
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Select a stone first.\"\n          HUDText entry \"Not enough stones to combine.\"\n"
            + "          HUDText entry \"This stone is already the best.\"", screen);
        // No Type1 confirm dialog was opened by any of the three attempts.
        Assert.DoesNotContain("Type1", screen);
        Assert.Contains("Num \"3\"", Part(screen, "A5"));
    }

    [Fact]
    public void SocketingOpensForTheSelectedItemWithItsSlots()
    {
        string setStone = Part(OpenSetStone().Screen(), "SetStone(Clone)");
        Assert.Contains("Name \"[FF3399]p1[-]\"", setStone);
        // The shown attack includes the socketed stone: base 90 plus 5 from the first-tier attack
        // stone gives 95.
        Assert.Contains("PhyAttack \"95\"", setStone);
        Assert.Contains("Slot2 [Slot]\n            Stone [SA01]", setStone);
        Assert.Contains("Slot3", setStone);
        // The slot rows follow the item's three-entry slot array, so there is no fourth.
        Assert.DoesNotContain("Slot4", setStone);
    }

    [Fact]
    public void AStoneGoesIntoAnEmptySlotForGold()
    {
        GameRun game = OpenSetStone();
        // No slot is clicked here, yet the stone ends up in Slot1.
        game.Type("click SetStone(Clone)/Stones/A1", "click SetStone(Clone)/BtnAddStone");
        Assert.Contains("Content \"Set the stone for 100 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter", "wait 2.1");
        string screen = game.Screen();
        string setStone = Part(screen, "SetStone(Clone)");
        // The chosen A1 stone drops from 4 to 3, gold from 1000 to 900, and the item's bag entry
        // now counts 2 of 3 slots filled.
        Assert.Contains("Slot1 [Slot]\n            Stone [SA01]", setStone);
        Assert.Contains("Num \"3\"", Part(setStone, "A1"));
        Assert.Contains("Gold \"900\"", screen);
        Assert.Contains("Stones \"2/3\"", Part(screen, "10.0.p1"));
        Assert.Contains("Attack1 \"3\"", screen);
    }

    [Fact]
    public void SocketingIsRefusedWithNothingChosenATakenSlotAndNoStoneLeft()
    {
        GameRun game = OpenSetStone();
        // Three refusals. Adding with nothing chosen; then Slot2, which already holds a stone,
        // with A1; then the empty Slot1 with A3, whose count is 0. Gold stays 1000, so none of
        // them charged.
        game.Type("click SetStone(Clone)/BtnAddStone", "click SetRoot/Slot2", "click SetStone(Clone)/Stones/A1",
            "click SetStone(Clone)/BtnAddStone", "click SetRoot/Slot1", "click SetStone(Clone)/Stones/A3", "click SetStone(Clone)/BtnAddStone");
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Select a slot and a stone first.\"\n          HUDText entry \"Remove the old stone first.\"\n"
            + "          HUDText entry \"No stone of that kind left.\"", screen);
        Assert.DoesNotContain("Type1", screen);
        Assert.Contains("Gold \"1000\"", screen);
    }

    [Fact]
    public void AfterClosingNoStoneIsChosenAnyMore()
    {
        GameRun game = OpenSetStone();
        // Closing the window and reopening it from the bag must clear the earlier A1 choice, so
        // the add is refused.
        game.Type("click SetStone(Clone)/Stones/A1", "click SetStone(Clone)/BtnClose",
            "click Bag(Clone)/BtnAddStone", "click SetStone(Clone)/BtnAddStone");
        string screen = game.Screen();
        Assert.Contains("HUDText entry \"Select a slot and a stone first.\"", screen);
        Assert.DoesNotContain("Type1", screen);
    }

    [Fact]
    public void AStoneIsTakenOutOfItsSlotForGold()
    {
        GameRun game = OpenSetStone();
        // Removing costs 50 gold (1000 to 950). The removed stone goes back to the bag: Attack1
        // goes from 4 to 5, and the item shows 0/3.
        game.Type("click SetRoot/Slot2", "click BtnReduceStone");
        Assert.Contains("Content \"Remove the stone for 50 gold?\"", game.Screen());
        game.Type("click Type1/BtnEnter");
        string screen = game.Screen();
        Assert.Contains("Slot2 [Slot]\n            Stone []", Part(screen, "SetStone(Clone)"));
        Assert.Contains("Gold \"950\"", screen);
        Assert.Contains("Attack1 \"5\"", screen);
        Assert.Contains("Stones \"0/3\"", Part(screen, "10.0.p1"));
    }

    [Fact]
    public void TheRoleViewComparisonFollowsTheStones()
    {
        GameRun game = OpenSetStone();
        // The role view compares the selected item with the hero. Adding a second first-tier
        // attack stone raises the bonus by 5, from 95 to 100.
        Assert.Contains("Attack \"Attack: 20-30 [00FF00]+95[-]\"", game.Screen());
        game.Type("click SetStone(Clone)/Stones/A1", "click SetStone(Clone)/BtnAddStone", "click Type1/BtnEnter", "wait 2.1");
        Assert.Contains("Attack \"Attack: 20-30 [00FF00]+100[-]\"", game.Screen());
    }

    [Fact]
    public void ADefenceStoneAddsDefenceAndStaysOverARestart()
    {
        // Warrior clothes of quality 1 with defence 30, worth 80 gold, and a single empty slot.
        string prefs = BagSave(Stones, Equip("c1", 1, 1, 0, 30, 80, new[] { -1 }));
        GameRun game = OpenBag(prefs);
        game.Type("click 13.1.c1", "click Bag(Clone)/BtnAddStone", "click SetStone(Clone)/Stones/H1", "click SetStone(Clone)/BtnAddStone",
            "click Type1/BtnEnter", "wait 2.1");
        // The first defence-tier stone adds 5 to the shown defence: 30 becomes 35.
        Assert.Contains("PhyDefence \"35", Part(game.Screen(), "SetStone(Clone)"));
        game.Type("click SetStone(Clone)/BtnClose", "click BtnEquip");
        // A new run is loaded from the same prefs file. The equipped, socketed clothes and the H1
        // count dropping from 1 to 0 must have been saved there.
        string screen = OpenBag(prefs).Screen();
        Assert.Contains("Defence \"Defence: 55\"", Part(screen, "RoleView(Clone)"));
        Assert.Contains("Hp1 \"0\"", screen);
    }
}
