/*
 * Plays short scenes of a started level through the host. It checks the warrior's charge, a buff
 * moving with a hero change and a held attack button, then a blood bottle purchase in the bag.
 */
using Xunit;
using static Saves;

/// <summary>
/// Issue 19: the warrior's charge, buffs on a hero change, holding the attack button, bottle sizes.
/// </summary>
public class Issue19_PlayTests
{
    [Fact]
    public void TheChargeHitsTheMonstersItRunsAt()
    {
        GameRun game = Level.Start();
        string screen = game.Type("click BtnSkill1", "wait 1", "screen");
        // The charge takes 10 of the 100 MP and shows a damage number.
        Assert.Contains("Mp \"MP 90/100\"", screen);
        Assert.Contains("DamageNum(Clone) \"-", screen);
    }

    [Fact]
    public void ABuffGoesWithItsListToTheNextHero()
    {
        GameRun game = Level.Start(allHeroes: true);
        string screen = game.Type("place Scenes/BuffPool", "send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 100,0", "wait 0.5", "send TouchPad OnPress False", "click BtnChangeRole", "screen");
        Assert.Matches("\\nWizard\\s+Buff_", screen);

        // Three more changes bring the warrior back, and after the 10.5-second wait no buff
        // remains on screen.
        screen = game.Type("wait 10.5", "click BtnChangeRole", "click BtnChangeRole", "click BtnChangeRole", "screen");
        Assert.Contains("\nWarrior", screen);
        Assert.DoesNotContain("Buff_", screen);
    }

    [Fact]
    public void HoldingTheAttackButtonAttacksUntilItIsLetGo()
    {
        GameRun game = Level.Start();
        string screen = game.Type("send BtnCommon OnPress True", "wait 2", "screen");
        // The counter reads 2/4 while the button is still held.
        Assert.Contains("NumTips \"Monsters 2/4\"", screen);

        screen = game.Type("send BtnCommon OnPress False", "wait 6", "screen");
        // Once the button is let go, two skeletons remain and the hero is losing HP.
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)\n"));
        Assert.True(Level.Hp(screen) < 500);
    }

    [Fact]
    public void OnePurchaseFillsABottleAndAFullOneIsRefused()
    {
        GameRun game = OpenBag(BagSave(null));
        Assert.Contains("Num \"300/500\"", Part(game.Screen(), "BtnBlood"));
        // One purchase takes the bottle from 300 to 500 and leaves 900 gold. The second click is
        // refused with the full-bottle message.
        game.Type("click BtnBlood", "click Type1/BtnEnter", "click BtnBlood");
        string screen = game.Screen();
        Assert.Contains("Num \"500/500\"", Part(screen, "BtnBlood"));
        Assert.Contains("\"Blood bottles are full.\"", screen);
        Assert.Contains("Gold \"900\"", screen);
    }
}
