/*
 * Drives the tutorial guide through new and saved games and checks which step text is on screen
 * after each action. The Desc constants are the exact labels matched against screen dumps; a step
 * counts as gone when no 'Desc "' label remains at all. In-level steps are shown to pause the
 * fight by comparing the hero's HP across waits. Starting a new GameRun from the same prefs shows
 * what guide state the save kept.
 */
using Xunit;
using static Saves;

/// <summary>
/// Issue 12: the tutorial guide, typed through the host. A step on screen is its text with the Skip
/// and Skip all buttons; a finished step fades out within two seconds.
/// </summary>
public class Issue12_GuideTests
{
    /// <summary>
    /// Each constant is a step's label exactly as it appears in the dump, matched as a substring.
    /// </summary>
    private const string PickLevel = "Desc \"Pick a level on the map.\"";
    private const string LevelInfo = "Desc \"Tap the level again to see its info.\"";
    private const string TapStart = "Desc \"Tap Start.\"";
    private const string Attack = "Desc \"Tap to attack.\"";
    private const string Skills = "Desc \"Use your skills.\"";

    [Fact]
    public void NewGameShowsTheStepsInOrderAndEachPausesTheLevelUntilDone()
    {
        GameRun game = NewGame();
        string screen = game.Screen();
        Assert.Contains(PickLevel, screen);
        Assert.DoesNotContain(LevelInfo, screen);

        // The 2.5-second wait outlasts the finished step's fade.
        screen = game.Type("click Level1", "wait 2.5", "screen");
        Assert.DoesNotContain(PickLevel, screen);
        Assert.Contains(LevelInfo, screen);

        screen = game.Type("click Level1", "screen");
        Assert.Contains(TapStart, screen);

        screen = game.Type("click BtnStart", "wait 3", "screen");
        Assert.Contains(Attack, screen);
        // HP is read while the attack step is up. The same HP five seconds later shows the level
        // is paused.
        int hp = Level.Hp(screen);
        screen = game.Type("wait 5", "screen");
        Assert.Equal(hp, Level.Hp(screen));

        screen = game.Type("click BtnCommon", "wait 5", "screen");
        Assert.Contains(Skills, screen);
        Assert.Equal(hp, Level.Hp(screen));

        // Only once the skills step is done does the level run again and the hero lose HP.
        screen = game.Type("click BtnSkill1", "wait 5", "screen");
        Assert.DoesNotContain("Desc \"", screen);
        Assert.True(Level.Hp(screen) < hp);
    }

    [Fact]
    public void SkipHidesThisStepOnlyAndResumesTheLevel()
    {
        // With skipGuides false, the in-level steps stay on. The first Skip hides only the attack
        // step, and the skills step comes up next.
        GameRun game = Level.Start(skipGuides: false, wait: 3);
        string screen = game.Type("click BtnSkip", "screen");
        Assert.Contains(Skills, screen);

        screen = game.Type("click BtnSkip", "wait 5", "screen");
        Assert.DoesNotContain("Desc \"", screen);
        // Below the full 500 HP means the level resumed after the skip.
        Assert.True(Level.Hp(screen) < 500);
    }

    [Fact]
    public void SkipAllAsksFirstThenNoStepShowsAgain()
    {
        GameRun game = NewGame();
        // Skip all first asks for confirmation, and the current step stays on screen until
        // BtnEnter is clicked.
        string screen = game.Type("click BtnSkipAll", "screen");
        Assert.Contains("Content \"Skip all guides?\"", screen);
        Assert.Contains(PickLevel, screen);

        screen = game.Type("click BtnEnter", "wait 2.5", "click Level1", "click Level1", "screen");
        Assert.DoesNotContain("Desc \"", screen);

        screen = game.Type("click BtnStart", "wait 3", "screen");
        Assert.DoesNotContain(Attack, screen);

        // A fresh run from the same prefs opens on the login screen with no step, so skipping all
        // was saved.
        screen = new GameRun(game.Prefs).Screen();
        Assert.Contains("BtnLoadGame", screen);
        Assert.DoesNotContain("Desc \"", screen);
    }

    [Fact]
    public void ResetGuideInTheLoginSettingsShowsTheFirstStepsAgain()
    {
        GameRun first = NewGame();
        first.Type("click BtnSkipAll", "click BtnEnter");

        GameRun game = new GameRun(first.Prefs);
        // Reset guide is clicked before loading, and the map's first step then shows again.
        string screen = game.Type("click BtnResetGuide", "click BtnLoadGame", "wait 2", "screen");
        Assert.Contains(PickLevel, screen);

        screen = new GameRun(first.Prefs).Screen();
        // A later start also shows the login screen's hero step.
        Assert.Contains("Desc \"Tap a hero to read about them.\"", screen);
    }

    [Fact]
    public void SkipAllOnAStepThatLeadsToAnotherHidesBothAndResumesTheLevel()
    {
        GameRun game = Level.Start(skipGuides: false, wait: 3);
        // After BtnEnter confirms, neither the attack step nor the skills step it leads to
        // remains, and the fight goes on.
        string screen = game.Type("click BtnSkipAll", "click BtnEnter", "wait 5", "screen");
        Assert.DoesNotContain(Skills, screen);
        Assert.True(Level.Hp(screen) < 500);
    }

    [Fact]
    public void AStepFinishedAsItsScreenClosesIsGoneWhenTheScreenReturns()
    {
        GameRun game = Level.Start(skipGuides: false, wait: 3);
        // The Tap Start step is finished while its screen closes. When Level(Clone) is back on
        // screen after exiting through pause, that step does not return.
        string screen = game.Type("click BtnPause", "click BtnExit", "wait 3", "screen");
        Assert.Contains("Level(Clone)", screen);
        Assert.DoesNotContain(TapStart, screen);
        Assert.DoesNotContain("Desc \"", screen);
    }

    [Fact]
    public void FinishedStepsAreKeptInTheSave()
    {
        GameRun first = NewGame();
        // This tap finishes only the first step. Loading the save then shows the map without it.
        first.Type("click Level1");

        string screen = Loaded(first.Prefs).Screen();
        Assert.Contains("Map(Clone)", screen);
        Assert.DoesNotContain(PickLevel, screen);
    }
}
