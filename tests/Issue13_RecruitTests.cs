/*
 * Checks the recruit tab through the host: which hero is selected on opening, the hero panel and
 * buy tip, and what buying, restoring and leaving do. OpenRecruit places the Scenes/Landed
 * fragment before starting or loading, so the heroes exist by the time the tab opens. Tests read
 * pieces of the screen through Saves.Part. Passing a run's prefs back into OpenRecruit shows what
 * a purchase or choice left in the save. 'send Employ(Clone) SetHero NAME' selects a hero by name
 * instead of touching it.
 */
using Xunit;
using static Saves;

/// <summary>
/// Issue 13: recruiting heroes on the recruit tab and picking a hero. The "Landed" scene's heroes
/// and camera rig come from the scene fragment Scenes/Landed, placed after the login screen loaded
/// that scene.
/// </summary>
public class Issue13_RecruitTests
{
    /// <summary>A game on the recruit tab: a new game, or the saved one when prefs are given.</summary>
    private static GameRun OpenRecruit(string prefs = null)
    {
        // Null prefs means there is no save, so the new-game button is used; otherwise the saved
        // game is loaded.
        GameRun game = new GameRun(prefs);
        // The fragment is placed first, while the login scene is up, and each 2-second wait lets a
        // screen change finish.
        game.Type("place Scenes/Landed", prefs == null ? "click BtnNewGame" : "click BtnLoadGame", "wait 2", "click BtnRecruit", "wait 2");
        return game;
    }

    [Fact]
    public void TheRecruitTabOpensOnTheFirstLockedHero()
    {
        string screen = OpenRecruit().Screen();
        Assert.Contains("Desc1 \"Calls spirits.\"", screen);
        Assert.Contains("Tip \"Recruit the summoner?\"", Part(screen, "BtnBuy"));
        Assert.Contains("SelectRoleLight(Clone)", Part(screen, "Summoner_2"));
        // Selecting the summoner by name gives the same buy tip as the tab's default choice.
        Assert.Contains("Tip \"Recruit the summoner?\"", Part(OpenRecruit().Type("send Employ(Clone) SetHero SUMMONER", "screen"), "BtnBuy"));
    }

    [Fact]
    public void TappingAnotherHeroShowsItAndTappingItAgainClosesThePanel()
    {
        GameRun game = OpenRecruit();
        string screen = game.Type("touch Scene/JueSe/Wizard_5", "screen");
        Assert.Contains("Desc1 \"A fire mage.\"", screen);
        Assert.Contains("SelectRoleLight(Clone)", Part(screen, "Wizard_5"));
        // The summoner's part holds only its own name, so the selection light has moved to the
        // wizard.
        Assert.Equal("Summoner_2", Part(screen, "Summoner_2").Trim());

        screen = game.Type("touch Scene/JueSe/Wizard_5", "screen");
        // A second tap on the same hero closes the panel and brings back the hint.
        Assert.DoesNotContain("RoleTips", screen);
        Assert.DoesNotContain("SelectRoleLight", screen);
        Assert.Contains("RoleHint", screen);
    }

    [Fact]
    public void AnUnpaidPurchaseLeavesTheHeroLocked()
    {
        GameRun game = OpenRecruit();
        string printed = game.Type("click BtnBuy");
        // The unpaid purchase prints as not paid, and the summoner's buy tip stays.
        Assert.Contains(".managed_shop_hero_summoner -> not paid", printed);
        Assert.Contains("Tip \"Recruit the summoner?\"", Part(game.Screen(), "BtnBuy"));
    }

    [Fact]
    public void APaidPurchaseUnlocksTheHeroAndIsSaved()
    {
        GameRun game = OpenRecruit();
        // With payment on, buying unlocks the summoner: its description stays but the buy button
        // goes.
        PayEverything(game);
        string screen = game.Type("click BtnBuy", "screen");
        Assert.Contains("Desc1 \"Calls spirits.\"", screen);
        Assert.DoesNotContain("BtnBuy", screen);

        // Reopened from the save, the tab lands on the next locked hero, the wizard.
        string again = OpenRecruit(game.Prefs).Screen();
        Assert.Contains("Tip \"Recruit the wizard?\"", Part(again, "BtnBuy"));
    }

    [Fact]
    public void ReturningToTheLoginScreenFromTheTabHidesIt()
    {
        string screen = OpenRecruit().Type("click BtnReturn", "wait 1.5", "screen");
        Assert.Contains("BtnLoadGame", screen);
        Assert.DoesNotContain("Employ(Clone)", screen);
    }

    [Fact]
    public void RestoringPurchasesRestoresNothing()
    {
        GameRun game = OpenRecruit();
        Assert.Contains("RestoreTransactions -> nothing restored", game.Type("click BtnRestore"));
        Assert.Contains("Tip \"Recruit the summoner?\"", Part(game.Screen(), "BtnBuy"));
    }

    [Fact]
    public void AnUnlockedHeroShowsNoBuyButton()
    {
        // The warrior shows no buy button in a new game.
        string screen = OpenRecruit().Type("send Employ(Clone) SetHero WARRIOR", "screen");
        Assert.Contains("Desc1 \"A sword fighter.\"", screen);
        Assert.DoesNotContain("BtnBuy", screen);
    }

    [Fact]
    public void WithEveryHeroBoughtTheTabOpensWithNoneChosen()
    {
        GameRun game = OpenRecruit();
        RecruitAll(game);

        string screen = OpenRecruit(game.Prefs).Screen();
        Assert.Contains("RoleHint", screen);
        Assert.DoesNotContain("RoleTips", screen);
    }

    [Fact]
    public void LeavingTheTabAndComingBackKeepsTheChosenHero()
    {
        GameRun game = OpenRecruit();
        // BtnLevel leaves the tab. On return, the boxer chosen before leaving is still selected.
        string screen = game.Type("send Employ(Clone) SetHero BOXER", "click BtnLevel", "wait 2", "click BtnRecruit", "wait 2", "screen");
        Assert.Contains("Tip \"Recruit the boxer?\"", Part(screen, "BtnBuy"));
    }

    [Fact]
    public void TappingAHeroOnTheLoginScreenShowsItsDescription()
    {
        GameRun game = new GameRun();
        // On the login screen, touching a hero's Background shows its description in RoleTips, and
        // touching it again hides it.
        string screen = game.Type("place Scenes/Landed", "touch Scene/JueSe/Boxer_3 Background", "screen");
        Assert.Contains("Desc1 \"A fist fighter.\"", Part(screen, "RoleTips"));
        Assert.Contains("SelectRoleLight(Clone)", Part(screen, "Boxer_3"));
        Assert.DoesNotContain("RoleTips", game.Type("touch Scene/JueSe/Boxer_3 Background", "screen"));
    }
}
