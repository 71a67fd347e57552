using Xunit;

/// <summary>
/// Issue 18: colliders that come to overlap as frames pass tell their scripts (OnTriggerEnter), once
/// a meeting. The walks onto the buff, the barrel and the camera trigger are in the tests of
/// issues 9 and 10.
/// </summary>
public class Issue18_TriggerTests
{
    private static string Walk(GameRun game, string drag, float seconds)
    {
        return game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag " + drag, "wait " + seconds, "send TouchPad OnPress False", "screen");
    }

    [Fact]
    public void AHeroStayingOnTheBuffPickupTakesTheNextBuffOnlyAfterWalkingOffAndBack()
    {
        GameRun game = Level.Start();
        game.Type("place Scenes/BuffPool");
        Assert.Matches("\nWarrior\\s+Buff_", Walk(game, "100,0", 0.5f));

        string screen = game.Type("wait 31", "screen");
        Assert.Matches("BuffPool\\s+Effect", screen);
        Assert.DoesNotContain("Buff_", screen);

        Walk(game, "-100,0", 0.3f);
        screen = Walk(game, "100,0", 0.4f);
        Assert.Matches("\nWarrior\\s+Buff_", screen);
        Assert.DoesNotMatch("BuffPool\\s+Effect", screen);
    }
}
