/*
 * Checks that a new run starts the login music and shows the login screen with its New Game label
 * and sound button.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheLoginScreenWithItsMusic()
    {
        GameRun game = new GameRun();
        Assert.Contains("[Audio] play UI_BG", game.Output);
        string screen = game.Screen();
        Assert.Contains("Label \"New Game\"", Saves.Part(screen, "Login(Clone)"));
        Assert.Contains("BtnSound [sound]", screen);
    }
}
