/*
 * Plays level 1 through the GameRun host to its win or fail screen, then checks what that screen
 * shows and what it leaves in the save. WinUntilEndScreen taps attack until the countdown appears
 * and then polls for the end screen. LoseUntilFailScreen idles until the relive button shows.
 * ReadScore and Stars pull numbers out of the screen dump with regular expressions, so the tests
 * can compare the typed score, the star count and the counted-up gold. Prefs passed from one run
 * into a later run or a reload show which record and rewards the save kept.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using static Saves;

/// <summary>
/// Issue 11: the end of a level (the win and fail screens, the rating, the rewards, the record,
/// relive). Level 1 (two waves of two skeletons) is played through the in-game buttons.
/// </summary>
public class Issue11_EndTests
{
    /// <summary>
    /// Group 1 is the mm:ss time and groups 2 to 4 are combo, hits taken and gold. The \s+ between
    /// fields lets the label span lines, so 'Score "Time: 00:14\nCombo: 3\nHits taken: 40\nGold:
    /// 25"' yields combo 3, hits 40 and gold 25.
    /// </summary>
    private static readonly Regex ScoreText = new Regex("Score \"Time: (\\d\\d:\\d\\d)\\s+Combo: (\\d+)\\s+Hits taken: (\\d+)\\s+Gold: (\\d+)\"");

    /// <summary>
    /// Holds only the three numbers the tests compare; the time is checked with its own pattern.
    /// </summary>
    private class Score
    {
        public int Combo;
        public int HitsTaken;
        public int Gold;
    }

    /// <summary>
    /// When no score label is found, the assert fails with the whole screen as its message.
    /// int.Parse only ever sees the digit groups the pattern captured.
    /// </summary>
    private static Score ReadScore(string screen)
    {
        Match m = ScoreText.Match(screen);
        Assert.True(m.Success, screen);
        return new Score { Combo = int.Parse(m.Groups[2].Value), HitsTaken = int.Parse(m.Groups[3].Value), Gold = int.Parse(m.Groups[4].Value) };
    }

    /// <summary>
    /// Takes the single digit after LevelStar, so "Star [LevelStar2]" gives 2; only the first match
    /// on the screen counts.
    /// </summary>
    private static int Stars(string screen)
    {
        Match m = Regex.Match(screen, "Star \\[LevelStar(\\d)\\]");
        Assert.True(m.Success, screen);
        return int.Parse(m.Groups[1].Value);
    }

    /// <summary>Attacks until the last monster falls (the countdown shows), then waits for the end screen.</summary>
    private static string WinUntilEndScreen(GameRun game)
    {
        // Up to 60 taps half a second apart, about 30 seconds of play. The loop stops as soon as
        // CountDown is on screen.
        for (int i = 0; i < 60 && !game.Screen().Contains("CountDown"); i++)
        {
            game.Type("click BtnCommon", "wait 0.5");
        }
        // Then polls up to 30 times, half a second each. The screen is returned at the moment the
        // end screen first appears, before any counting-up.
        for (int i = 0; i < 30; i++)
        {
            string screen = game.Type("wait 0.5", "screen");
            if (screen.Contains("EndGame(Clone)"))
                return screen;
        }
        // Reached only when either loop runs out, so a stuck level fails with the current dump.
        throw new Exception("no end screen: " + game.Screen());
    }

    /// <summary>Idles until the hero falls and the fail screen has typed out.</summary>
    private static string LoseUntilFailScreen(GameRun game)
    {
        // No attack input is sent, so idling in 5-second steps for up to 100 seconds lets the
        // monsters bring the hero down. The relive button marks the fail screen as complete.
        for (int i = 0; i < 20; i++)
        {
            string screen = game.Type("wait 5", "screen");
            if (screen.Contains("BtnReLive"))
                return screen;
        }
        throw new Exception("no fail screen: " + game.Screen());
    }

    [Fact]
    public void WinTypesTheScoreThenShowsStarsCountsTheGoldUpAndShowsDropsAndGems()
    {
        GameRun game = Level.Start(wait: 3);
        string screen = WinUntilEndScreen(game);
        Assert.Contains("Title \"Victory!\"", screen);
        // When the end screen first appears, the score has not yet typed out its gold, and neither
        // the stars nor Finish are shown.
        Assert.DoesNotContain("Gold: ", screen);
        Assert.DoesNotContain("LevelStar", screen);
        Assert.DoesNotContain("BtnFinish", screen);

        // Steps one frame at a time, at most 90 times, until the stars appear. The gold read at
        // that point is the typed amount, before the count-up.
        for (int i = 0; i < 90 && !screen.Contains("LevelStar"); i++)
        {
            screen = game.Type("step", "screen");
        }
        Score typed = ReadScore(screen);
        Assert.Matches("Time: 00:1\\d", screen);
        Assert.True(typed.Gold > 0, screen);
        int stars = Stars(screen);
        // Quick, with few hits taken but a short double-hit chain: the time and damage stars.
        Assert.Equal(2, stars);

        screen = game.Type("wait 8", "screen");
        // After the count-up, the gold is the typed gold raised by 10% per star and rounded by
        // Convert.ToInt32. For example, 25 gold with 2 stars gives 25 * 1.2 = 30.
        Assert.Equal(Convert.ToInt32((float)typed.Gold * (1 + stars * 0.1f)), ReadScore(screen).Gold);
        Assert.Contains("Icon [Weapon01]", screen);
        Assert.Contains("Icon [Clothes02]", screen);
        Assert.Contains("Gem0 \"1\" [SA01]", screen);
        Assert.Contains("Gem9 \"0\" [SH05]", screen);
        Assert.Contains("BtnFinish \"Finish\"", screen);
        Assert.DoesNotContain("Model/Jinbi001", screen);
    }

    [Fact]
    public void FinishKeepsTheRewardsRecordsTheLevelAndReturnsToTheMap()
    {
        GameRun game = Level.Start(wait: 3);
        WinUntilEndScreen(game);
        // The 10-second wait lets the count-up finish, so this is the final reward.
        int gold = ReadScore(game.Type("wait 10", "screen")).Gold;

        string printed = game.Type("click BtnFinish");
        Assert.Contains("[Ad] AndroidJavaObject.Call showInterstitialAd()", printed);
        string screen = game.Type("wait 1", "screen").Replace("\r", "");
        Assert.DoesNotContain("EndGame", screen);
        // The map gold is the new game's 1000 plus the reward.
        Assert.Contains("Gold \"" + (1000 + gold) + "\"", screen);
        // The \n in the pattern only matches because \r was stripped above. Level1 keeps two
        // stars, and Level2 now shows on the map.
        Assert.Matches("Level1\n +Name \"Village Gate\"\n +Star \\[Star2\\]", screen);
        Assert.Contains("Level2", screen);
        // Tapping another level and then Level1 again opens Level1's detail. It shows the stored
        // record: time, combo, hits taken, a date-time line, and two stars.
        screen = game.Type("click Level2", "click Level1", "wait 2", "screen").Replace("\r", "");
        Assert.Matches("Detail \"Time: 00:1\\d\nCombo: \\d+\nHits taken: \\d+\n[-0-9: ]+\"\n +Star \\[LevelStar2\\]", screen);
        Assert.Contains("Level21", game.Type("click BtnNormal", "wait 1.1", "screen"));

        // A fresh run loaded from the same prefs still has the gold and both dropped items.
        screen = Loaded(game.Prefs).Type("click BtnBag", "wait 1", "screen");
        Assert.Contains("Gold \"" + (1000 + gold) + "\"", screen);
        Assert.Contains("Name \"[FFFFFF]White Weapon[-]\"", screen);
        Assert.Contains("Name \"[00FF7F]Blue Armour[-]\"", screen);
    }

    [Fact]
    public void LoseShowsTheFailScreenUnpaidReliveDoesNothingAndExitReturnsToTheMap()
    {
        GameRun game = Level.Start(wait: 3);
        string screen = LoseUntilFailScreen(game);
        Assert.Contains("Title \"Defeated\"", screen);
        Assert.Contains("Icon [LevelFail]", screen);
        Assert.Contains("Hp \"HP 0/500\"", screen);
        // On defeat, hits taken equals the hero's full 500 HP.
        Assert.Equal(500, ReadScore(screen).HitsTaken);

        string printed = game.Type("click BtnReLive");
        // Without payment, the relive purchase is refused and the fail screen stays at HP 0.
        Assert.Contains(".shop_relive -> not paid", printed);
        screen = game.Type("wait 1", "screen");
        Assert.Contains("BtnReLive", screen);
        Assert.Contains("Hp \"HP 0/500\"", screen);

        game.Type("click Fail/BtnExit", "wait 1");
        screen = game.Screen();
        Assert.DoesNotContain("EndGame", screen);
        Assert.DoesNotContain("InGameUI", screen);
        Assert.Contains("Map(Clone)", screen);
        // Exiting keeps no reward: gold stays at 1000 and Level2 stays off the map.
        Assert.Equal("Gold \"1000\"", Gold(screen));
        Assert.DoesNotContain("Level2", screen);
    }

    [Fact]
    public void PaidReliveRevivesTheHeroInTheLevel()
    {
        GameRun game = Level.Start(wait: 3);
        // Payment is switched on before the fail screen, so the relive purchase goes through.
        PayEverything(game);
        LoseUntilFailScreen(game);

        string printed = game.Type("click BtnReLive");
        Assert.Contains("shop_relive -> paid", printed);
        string screen = game.Screen();
        Assert.DoesNotContain("BtnReLive", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);
        // The hero is back at full HP in the same level, with the skeletons still there.
        Assert.Contains("Skeleton(Clone)", screen);
    }

    [Fact]
    public void VoteOpensTheStorePage()
    {
        GameRun game = Level.Start(wait: 3);
        WinUntilEndScreen(game);
        string printed = game.Type("wait 3", "click BtnVote");
        Assert.Contains("[Application] OpenURL market://details?id=YOUR_ANDROID_PACKAGE_NAME", printed);
    }

    [Fact]
    public void TakingMoreThan200DamageCostsTheDamageStar()
    {
        GameRun game = Level.Start(wait: 3);
        // Idling for 30 seconds before attacking lets the skeletons deal more than 200 damage,
        // which costs the damage star.
        game.Type("wait 30");
        string screen = WinUntilEndScreen(game);
        screen = game.Type("wait 8", "screen");
        Assert.True(ReadScore(screen).HitsTaken > 200, screen);
        Assert.Equal(1, Stars(screen));
    }

    [Fact]
    public void ARecordIsKeptUntilALevelIsWonWithAtLeastAsManyStars()
    {
        GameRun game = Level.Start(wait: 3);
        WinUntilEndScreen(game);
        game.Type("wait 8", "click BtnFinish", "wait 1");

        // The second run starts from the first run's prefs, so the two-star record already exists.
        GameRun again = Level.Start(game.Prefs, wait: 3);
        again.Type("wait 30");
        WinUntilEndScreen(again);
        Assert.Equal(1, Stars(again.Type("wait 8", "screen")));
        string screen = again.Type("click BtnFinish", "wait 1", "screen").Replace("\r", "");
        // The one-star win leaves the two-star record and its detail in place.
        Assert.Matches("Level1\n +Name \"Village Gate\"\n +Star \\[Star2\\]", screen);
        Assert.Matches("Detail \"Time: 00:1\\d", again.Type("click Level2", "click Level1", "wait 2", "screen"));
    }
}
