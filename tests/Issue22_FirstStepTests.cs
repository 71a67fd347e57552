using Xunit;

/// <summary>
/// Issue 22: the tutorial's first step on a first start, with no save, and the step a hero tap
/// brings (the heroes from the scene fragment Scenes/Landed).
/// </summary>
public class Issue22_FirstStepTests
{
    private const string TapHero = "Desc \"Tap a hero to read about them.\"";

    [Fact]
    public void AFirstStartShowsTheHeroStepAndATapOnAHeroBringsTheLoginButtonsStep()
    {
        GameRun game = new GameRun();
        Assert.Contains(TapHero, game.Screen());

        string screen = game.Type("place Scenes/Landed", "touch Scene/JueSe/Warrior_4 Background", "wait 2.5", "screen");
        Assert.DoesNotContain(TapHero, screen);
        Assert.Contains("Desc \"Start or load a game here.\"", Saves.Part(screen, "GuideLoginBtns"));
        Assert.Contains(TapHero, new GameRun(game.Prefs).Screen());
    }
}
