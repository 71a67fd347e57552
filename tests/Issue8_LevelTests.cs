/*
 * Plays level 1 through typed commands, checking the loading screen, waves, pause menu, death, and
 * joystick movement. Most tests begin with Level.Start. Level.Until then keeps pressing BtnCommon
 * until the monster counter reaches a value. The counter falls from 4/4 toward 0/4, and the first
 * wave holds two skeletons.
 */
using System.IO;
using Xunit;
using static Saves;

public class Issue8_LevelTests
{
    [Fact]
    public void StartShowsTheLoadingScreenThenTheHeroAndTheFirstWave()
    {
        GameRun game = NewGame();
        // The same clicks Level.Start uses. The 0.5 s wait is short enough that the loading screen
        // is still up.
        game.Type("click Level1", "click Level1", "click BtnStart", "wait 0.5");
        string screen = game.Screen();
        Assert.Contains("Title \"Loading...\"", screen);
        Assert.Contains("Tips \"", screen);

        // By 2 s in total, loading has given way to the level and its first hero.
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
        // After two of four monsters die, a second wave of two appears 1.5 s later.
        string screen = Level.Until(game, "Monsters 2/4", 40, "click BtnCommon");
        screen = game.Type("wait 1.5", "screen");
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)"));

        screen = Level.Until(game, "Monsters 0/4", 60, "click BtnCommon");
        screen = game.Type("wait 1.5", "screen");
        Assert.Contains("CountDown \"All monsters down! Leaving in", screen);
        Assert.DoesNotContain("Skeleton(Clone)", screen);

        // The countdown shown after the last kill ends within 10 s in the victory screen.
        screen = game.Type("wait 10", "screen");
        Assert.Contains("Title \"Victory!\"", screen);
        Assert.DoesNotContain("CountDown", screen);
    }

    [Fact]
    public void PauseStopsTheFightAndSoundToggleAndExitReturnToTheMenus()
    {
        GameRun game = Level.Start();
        // Five seconds paused must leave HP at 500, so the monsters do not act while the game is
        // paused.
        string screen = game.Type("wait 1", "click BtnPause", "wait 5", "screen");
        Assert.Contains("Title \"Paused\"", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);

        game.Type("click BtnSound");
        // Toggling sound writes the prefs file at once, stored as an int 0.
        Assert.Contains("\"SoundEnable\": \"i0\"", File.ReadAllText(game.Prefs));

        screen = game.Type("click BtnResume", "wait 5", "screen");
        Assert.DoesNotContain("Paused", screen);
        // Five seconds unpaused is enough for the monsters to hurt the idle hero.
        Assert.True(Level.Hp(screen) < 500);

        screen = game.Type("click BtnPause", "click BtnExit", "wait 1", "screen");
        Assert.DoesNotContain("InGameUI(Clone)", screen);
        Assert.DoesNotContain("Skeleton(Clone)", screen);
        Assert.Contains("Map(Clone)", screen);
        // Exiting returns to the map with the New Game's 1000 gold unchanged.
        Assert.Contains("Gold \"1000\"", screen);
    }

    [Fact]
    public void AHeroLeftToTheMonstersDiesAndTheFailScreenShows()
    {
        GameRun game = Level.Start();
        // Left alone for 70 s, the single hero's 500 HP runs out.
        string screen = game.Type("wait 70", "screen");
        Assert.Contains("Hp \"HP 0/500\"", screen);
        Assert.Contains("Title \"Defeated\"", screen);
        Assert.DoesNotContain("Victory", screen);
    }

    [Fact]
    public void TheFingerShowsTheStickAndWalksTheHeroAwayFromTheMonsters()
    {
        GameRun game = Level.Start();
        // Pressing and dragging the touch pad shows the joystick and its ball while the finger is
        // down.
        string screen = game.Type("send TouchPad OnPress True", "send TouchPad OnDrag 100,0", "screen");
        Assert.Contains("Joystick [", screen);
        Assert.Contains("Ball [", screen);

        screen = game.Type("wait 8", "send TouchPad OnPress False", "screen");
        Assert.DoesNotContain("Joystick", screen);
        Assert.Contains("Hp \"HP 500/500\"", screen);
        Assert.Equal(2, Level.Count(screen, "Skeleton(Clone)"));
        // Eight seconds of walking right carry the warrior to an x between 40.0 and 49.9, away
        // from the skeletons, without losing HP.
        Assert.Matches("Warrior at \\(4\\d\\.\\d, 0\\.0, 0\\.0\\)", game.Type("pos Warrior"));
    }

    [Fact]
    public void ALevelStartedAgainAfterExitHasOnlyItsOwnMonsters()
    {
        GameRun game = Level.Start();
        // Exits mid-fight and restarts level 1. Both waves must still clear to 0/4, so no monsters
        // from the first run remain counted.
        game.Type("wait 1", "click BtnPause", "click BtnExit", "wait 1", "click Level1", "click Level1", "click BtnStart", "wait 2");
        string screen = Level.Until(game, "Monsters 2/4", 40, "click BtnCommon");
        Assert.Contains("Hp \"HP", screen);
        screen = Level.Until(game, "Monsters 0/4", 60, "click BtnCommon");
        screen = game.Type("wait 2", "screen");
        Assert.Contains("CountDown \"All monsters down!", screen);
    }
}
