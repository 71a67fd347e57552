using Xunit;

public class StartTests
{
    [Fact]
    public void StartBuildsTheStartScene()
    {
        GameRun game = new GameRun();
        string screen = game.Screen();
        Assert.Contains("UI Root", screen);
        Assert.Contains("GameRoot", screen);
    }
}
