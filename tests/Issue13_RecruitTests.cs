using System;
using System.IO;
using Xunit;

/// <summary>
/// Issue 13: recruiting heroes on the recruit tab and picking a hero. The "Landed" scene's heroes
/// and camera rig come from the scene fragment Scenes/Landed, placed after the login screen loaded
/// that scene.
/// </summary>
public class Issue13_RecruitTests
{
    private static readonly string Landed = Path.Combine(AppContext.BaseDirectory, "Scenes", "Landed");

    /// <summary>A game on the recruit tab: a new game, or the saved one when prefs are given.</summary>
    private static GameRun OpenRecruit(string prefs = null)
    {
        GameRun game = new GameRun(prefs);
        game.Type("place " + Landed, prefs == null ? "click BtnNewGame" : "click BtnLoadGame", "wait 2", "click BtnRecruit", "wait 2");
        return game;
    }

    /// <summary>The lines under the screen line that ends with name, one level deeper or more.</summary>
    private static string Under(string screen, string name)
    {
        string[] lines = screen.Split('\n');
        string found = "";
        for (int i = 0; i < lines.Length; i++)
        {
            if (!lines[i].TrimEnd().EndsWith(name))
                continue;
            int indent = lines[i].Length - lines[i].TrimStart().Length;
            for (int j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > indent; j++)
                found += lines[j].Trim() + "\n";
            break;
        }
        return found;
    }

    private static void PayEverything(GameRun game)
    {
        game.SetStatic("Soomla.StoreController", "PaymentAnswer", (Func<string, bool>)(code => true));
    }

    [Fact]
    public void TheRecruitTabOpensOnTheFirstLockedHero()
    {
        string screen = OpenRecruit().Screen();
        Assert.Contains("Desc1 \"Calls spirits.\"", screen);
        Assert.Contains("Tip \"Recruit the summoner?\"", Under(screen, "BtnBuy"));
        Assert.Contains("SelectRoleLight(Clone)", Under(screen, "Summoner_2"));
    }

    [Fact]
    public void TappingAnotherHeroShowsItAndTappingItAgainClosesThePanel()
    {
        GameRun game = OpenRecruit();
        string screen = game.Type("send Employ(Clone) SetHero WIZARD", "screen");
        Assert.Contains("Desc1 \"A fire mage.\"", screen);
        Assert.Contains("SelectRoleLight(Clone)", Under(screen, "Wizard_5"));
        Assert.Equal("", Under(screen, "Summoner_2"));

        screen = game.Type("send Employ(Clone) SetHero WIZARD", "screen");
        Assert.DoesNotContain("RoleTips", screen);
        Assert.DoesNotContain("SelectRoleLight", screen);
        Assert.Contains("RoleHint", screen);
    }

    [Fact]
    public void AnUnpaidPurchaseLeavesTheHeroLocked()
    {
        GameRun game = OpenRecruit();
        string printed = game.Type("click BtnBuy");
        Assert.Contains("BuyMarketItem cn.pritavio.thesaints2.managed_shop_hero_summoner -> not paid", printed);
        Assert.Contains("Tip \"Recruit the summoner?\"", Under(game.Screen(), "BtnBuy"));
    }

    [Fact]
    public void APaidPurchaseUnlocksTheHeroAndIsSaved()
    {
        GameRun game = OpenRecruit();
        PayEverything(game);
        string screen = game.Type("click BtnBuy", "screen");
        Assert.Contains("Desc1 \"Calls spirits.\"", screen);
        Assert.DoesNotContain("BtnBuy", screen);

        string again = OpenRecruit(game.Prefs).Screen();
        Assert.Contains("Tip \"Recruit the wizard?\"", Under(again, "BtnBuy"));
    }

    [Fact]
    public void RestoringPurchasesRestoresNothing()
    {
        GameRun game = OpenRecruit();
        Assert.Contains("RestoreTransactions -> nothing restored", game.Type("click BtnRestore"));
        Assert.Contains("Tip \"Recruit the summoner?\"", Under(game.Screen(), "BtnBuy"));
    }

    [Fact]
    public void AnUnlockedHeroShowsNoBuyButton()
    {
        string screen = OpenRecruit().Type("send Employ(Clone) SetHero WARRIOR", "screen");
        Assert.Contains("Desc1 \"A sword fighter.\"", screen);
        Assert.DoesNotContain("BtnBuy", screen);
    }

    [Fact]
    public void WithEveryHeroBoughtTheTabOpensWithNoneChosen()
    {
        GameRun game = OpenRecruit();
        PayEverything(game);
        game.Type("click BtnBuy", "send Employ(Clone) SetHero WIZARD", "click BtnBuy", "send Employ(Clone) SetHero BOXER", "click BtnBuy");

        string screen = OpenRecruit(game.Prefs).Screen();
        Assert.Contains("RoleHint", screen);
        Assert.DoesNotContain("RoleTips", screen);
    }

    [Fact]
    public void LeavingTheTabAndComingBackKeepsTheChosenHero()
    {
        GameRun game = OpenRecruit();
        string screen = game.Type("send Employ(Clone) SetHero BOXER", "click BtnLevel", "wait 2", "click BtnRecruit", "wait 2", "screen");
        Assert.Contains("Tip \"Recruit the boxer?\"", Under(screen, "BtnBuy"));
    }
}
