using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starting and playing a level, typed through the host: a new game picks level 1 on the map.
/// </summary>
internal static class Level
{
    private static readonly string Landed = Path.Combine(AppContext.BaseDirectory, "Scenes", "Landed");

    /// <summary>
    /// A new game whose guides were skipped, on level 1's in-game screen; with allHeroes the three
    /// locked heroes are bought first (the store answering paid).
    /// </summary>
    public static GameRun Start(bool allHeroes = false)
    {
        GameRun game = new GameRun();
        if (allHeroes)
        {
            game.Type("place " + Landed);
        }
        game.Type("click BtnNewGame", "wait 2", "click BtnSkipAll", "click BtnEnter");
        if (allHeroes)
        {
            game.Type("click BtnRecruit", "wait 2");
            game.SetStatic("Soomla.StoreController", "PaymentAnswer", (Func<string, bool>)(code => true));
            game.Type("click BtnBuy", "send Employ(Clone) SetHero WIZARD", "click BtnBuy", "send Employ(Clone) SetHero BOXER", "click BtnBuy", "click BtnLevel", "wait 2");
        }
        game.Type("click Level1", "click Level1", "click BtnStart", "wait 2");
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

public class Issue8_LevelTests
{
    [Fact]
    public void StartShowsTheLoadingScreenThenTheHeroAndTheFirstWave()
    {
        GameRun game = new GameRun();
        game.Type("click BtnNewGame", "wait 2", "click Level1", "click Level1", "click BtnStart", "wait 0.5");
        string screen = game.Screen();
        Assert.Contains("Title \"Loading...\"", screen);
        Assert.Contains("Tips \"", screen);

        screen = game.Type("wait 1.5", "screen");
        Assert.DoesNotContain("Loading(Clone)", screen);
        Assert.Contains("SceneName \"Village Gate\"", screen);
        Assert.Contains("Head [Head_WARRIOR]", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);
        Assert.Contains("BtnCommon [战士--普通攻击]", screen);
        Assert.Contains("\nWarrior", screen);
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)"));
    }

    [Fact]
    public void KillingAWaveBringsTheNextThenTheCountdownEndsInTheWinScreen()
    {
        GameRun game = Level.Start();
        string screen = Level.Until(game, "Monsters 2/4", 40, "click BtnCommon");
        screen = game.Type("wait 1.5", "screen");
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)"));

        screen = Level.Until(game, "Monsters 0/4", 60, "click BtnCommon");
        screen = game.Type("wait 1.5", "screen");
        Assert.Contains("CountDown \"All monsters down! Leaving in", screen);
        Assert.DoesNotContain("Skeleton(Clone)", screen);

        screen = game.Type("wait 10", "screen");
        Assert.Contains("Title \"Victory!\"", screen);
        Assert.DoesNotContain("CountDown", screen);
    }

    [Fact]
    public void PauseStopsTheFightAndSoundToggleAndExitReturnToTheMenus()
    {
        GameRun game = Level.Start();
        string screen = game.Type("wait 1", "click BtnPause", "wait 5", "screen");
        Assert.Contains("Title \"Paused\"", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);

        game.Type("click BtnSound");
        Assert.Contains("\"SoundEnable\": \"i0\"", File.ReadAllText(game.Prefs));

        screen = game.Type("click BtnResume", "wait 5", "screen");
        Assert.DoesNotContain("Paused", screen);
        Assert.True(Level.Hp(screen) < 500);

        screen = game.Type("click BtnPause", "click BtnExit", "wait 1", "screen");
        Assert.DoesNotContain("InGameUI(Clone)", screen);
        Assert.DoesNotContain("Skeleton(Clone)", screen);
        Assert.Contains("Map(Clone)", screen);
        Assert.Contains("Gold \"1000\"", screen);
    }

    [Fact]
    public void AHeroLeftToTheMonstersDiesAndTheFailScreenShows()
    {
        GameRun game = Level.Start();
        string screen = game.Type("wait 70", "screen");
        Assert.Contains("Hp \"HP 0/500\"", screen);
        Assert.Contains("Title \"Defeated\"", screen);
        Assert.DoesNotContain("Victory", screen);
    }

    [Fact]
    public void TheFingerShowsTheStickAndWalksTheHeroAwayFromTheMonsters()
    {
        GameRun game = Level.Start();
        string screen = game.Type("send TouchPad OnPress True", "send TouchPad OnDrag 100,0", "screen");
        Assert.Contains("Joystick [", screen);
        Assert.Contains("Ball [", screen);

        screen = game.Type("wait 8", "send TouchPad OnPress False", "screen");
        Assert.DoesNotContain("Joystick", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)"));
        Assert.Matches("Warrior at \\(4\\d\\.\\d, 0\\.0, 0\\.0\\)", game.Type("pos Warrior"));
    }

    [Fact]
    public void ALevelStartedAgainAfterExitHasOnlyItsOwnMonsters()
    {
        GameRun game = Level.Start();
        game.Type("wait 1", "click BtnPause", "click BtnExit", "wait 1", "click Level1", "click Level1", "click BtnStart", "wait 2");
        string screen = Level.Until(game, "Monsters 2/4", 40, "click BtnCommon");
        Assert.Contains("Hp \"HP", screen);
        screen = Level.Until(game, "Monsters 0/4", 60, "click BtnCommon");
        screen = game.Type("wait 2", "screen");
        Assert.Contains("CountDown \"All monsters down!", screen);
    }
}
