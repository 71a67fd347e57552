/*
 * Exercises the heroes in level 1 through typed commands and screen text. Mp parses the current MP
 * label, and AssertCoolingDown checks for a cooldown overlay on a skill button. Tests with
 * allHeroes buy the locked heroes first. Each BtnChangeRole press then moves to the next of the
 * four heroes in a cycle.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Issue 9: the heroes' skills, hero change, bullet time and potions in level 1 (see Level in
/// Saves.cs).
/// </summary>
public class Issue9_HeroTests
{
    /// <summary>The current hero's MP and its most.</summary>
    private static int[] Mp(string screen)
    {
        // Groups 1 and 2 are the current and most MP; with no match, int.Parse fails on the empty
        // group.
        Match m = Regex.Match(screen, "Mp \"MP (\\d+)/(\\d+)");
        return new int[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
    }

    private static void AssertCoolingDown(string screen, int skill)
    {
        // The skill_cd overlay must follow directly under that button's line, with only whitespace
        // between.
        Assert.Matches("BtnSkill" + skill + " \\[[^\\]]*\\]\\s+Cd \\[skill_cd\\]", screen);
    }

    [Theory]
    [InlineData(0, "战士")]
    [InlineData(1, "法师")]
    [InlineData(2, "召唤")]
    [InlineData(3, "拳师")]
    public void EachHerosAttackAndSkillsKillTheMonstersWithTheCooldownsShown(int changes, string hero)
    {
        // The theory's changes argument is the number of hero changes. The hero text must start
        // that hero's first skill sprite name.
        GameRun game = Level.Start(allHeroes: true);
        for (int i = 0; i < changes; i++)
        {
            game.Type("click BtnChangeRole");
        }
        string screen = game.Type("wait 1", "click BtnSkill1", "screen");
        Assert.Contains("BtnSkill1 [" + hero, screen);
        AssertCoolingDown(screen, 1);
        int[] mp = Mp(screen);
        // Casting the first skill must have spent MP. The third skill must spend more.
        Assert.True(mp[0] < mp[1]);

        screen = game.Type("wait 1", "click BtnSkill3", "screen");
        AssertCoolingDown(screen, 3);
        Assert.True(Mp(screen)[0] < mp[0]);

        game.Type("wait 2.2", "click BtnSkill2");
        // Attacks until the monster counter label shows, failing after 40 tries.
        Level.Until(game, "NumTips \"Monsters", 40, "click BtnCommon");
    }

    [Fact]
    public void TheSummonersPuppetAndBetrayerKillTheOtherMonster()
    {
        GameRun game = Level.Start(allHeroes: true);
        // Two changes bring in the third hero of the cycle, whose first skill leaves a Puppet.
        string screen = game.Type("click BtnChangeRole", "click BtnChangeRole", "wait 1", "click BtnSkill1", "wait 1.5", "screen");
        Assert.Contains("Puppet(Clone)", screen);

        screen = game.Type("click BtnSkill3", "wait 1", "screen");
        Assert.Contains("Betray", screen);

        screen = game.Type("wait 10", "screen");
        // Ten seconds later one of the four monsters is down, and the Betray effect is still
        // shown.
        Assert.Contains("NumTips \"Monsters 3/4\"", screen);
        Assert.Contains("Betray", screen);
    }

    [Fact]
    public void TheWarriorsParryBlocksTheHitAndStrikesBack()
    {
        GameRun game = Level.Start();
        string screen = game.Type("click BtnSkill3", "wait 4", "screen");
        Assert.Contains("Hp \"HP 500/500\"", screen);
        // The parry costs 10 of the 100 MP and no HP is lost during the 4 s.
        Assert.Contains("Mp \"MP 90/100\"", screen);
        Assert.Contains("NumTips \"Monsters", screen);
    }

    [Fact]
    public void ChangingHeroPutsTheNextOneInPlaceWithItsSkills()
    {
        GameRun game = Level.Start(allHeroes: true);
        string screen = game.Type("click BtnChangeRole", "screen");
        // One change puts the wizard in the first portrait at full 350 HP and moves the warrior to
        // the last. Three more changes bring the warrior back.
        Assert.Matches("Role0\\s+Head \\[Head_WIZARD\\]\\s+Hp \"HP 350/350\"", screen);
        Assert.Matches("Role3\\s+Head \\[Head_WARRIOR\\]", screen);
        Assert.Contains("BtnCommon [法师--普通攻击]", screen);
        Assert.Contains("\nWizard", screen);
        Assert.DoesNotContain("\nWarrior", screen);

        screen = game.Type("click BtnChangeRole", "click BtnChangeRole", "click BtnChangeRole", "screen");
        Assert.Contains("\nWarrior", screen);
        Assert.Matches("Role0\\s+Head \\[Head_WARRIOR\\]", screen);
    }

    [Fact]
    public void WhenTheHeroFallsTheNextOneFightsOn()
    {
        GameRun game = Level.Start(allHeroes: true);
        // After 70 s the warrior's 500 HP is gone, but the wizard has moved to the first portrait
        // and the level is not lost.
        string screen = game.Type("wait 70", "screen");
        Assert.Matches("Role0\\s+Head \\[Head_WIZARD\\]", screen);
        Assert.Contains("Hp \"HP 0/500\"", screen);
        Assert.DoesNotContain("Defeated", screen);
    }

    [Fact]
    public void BulletTimeSlowsTheCooldown()
    {
        GameRun game = Level.Start();
        Level.Until(game, "NumTips \"Monsters", 40, "click BtnCommon");
        string screen = game.Type("click BtnSkill1", "wait 3.1", "screen");
        // Without bullet time the first skill's cooldown is over within 3.1 s.
        Assert.DoesNotContain("Cd [", screen);

        screen = game.Type("click BtnSkill1", "click BtnSpecial", "wait 3.1", "screen");
        // With BtnSpecial pressed, the same 3.1 s leaves the cooldown running.
        Assert.Contains("Cd [skill_cd]", screen);
    }

    [Fact]
    public void PotionsGiveBackHpAndMpOnePointPerBottle()
    {
        GameRun game = Level.Start();
        string screen = game.Type("click BtnSkill1", "click MpBottle", "screen");
        // One MP potion right after the skill brings MP back to 100.
        Assert.Contains("Mp \"MP 100/100\"", screen);

        screen = game.Type("wait 5", "click BtnPause", "screen");
        int hp = Level.Hp(screen);
        Assert.True(hp < 500);
        // The HP potions are used while the game is paused. Two of them restore the full 500.
        screen = game.Type("click HpBottle", "click HpBottle", "screen");
        Assert.Contains("Hp \"HP 500/500\"", screen);
    }

    [Fact]
    public void ABuffPickupPutsItsBuffOnTheHeroForItsTime()
    {
        GameRun game = Level.Start();
        string screen = game.Type("place Scenes/BuffPool", "screen");
        // The placed pickup shows its effect until the hero walks into it.
        Assert.Matches("BuffPool\\s+Effect", screen);

        screen = game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 100,0", "wait 0.5", "send TouchPad OnPress False", "screen");
        Assert.Matches("\nWarrior\\s+Buff_", screen);
        Assert.DoesNotMatch("BuffPool\\s+Effect", screen);

        // The buff is gone after 10.5 s.
        screen = game.Type("wait 10.5", "screen");
        Assert.DoesNotContain("Buff_", screen);
    }

    [Fact]
    public void AQuickFlickRollsTheHeroThatWay()
    {
        GameRun game = Level.Start();
        string printed = game.Type("send TouchPad OnPress True", "send TouchPad OnDrag 0,-100", "send TouchPad OnPress False", "wait 1", "pos Warrior");
        // A downward flick with no wait between press and release moves the warrior along z to
        // between -4.0 and -4.9.
        Assert.Matches("Warrior at \\(-?0\\.0, 0\\.0, -4\\.\\d\\)", printed);
    }
}
