/*
 * Builds a save with easy levels 1-18 and their normal counterparts 21-38 open and a warrior
 * raised to 300 attack and 5000 HP. It then wins easy levels 18 and 19 in turn and checks the map
 * after each win. Map switches difficulty and returns the screen once the slide has ended. Win
 * drives one level from the map to its finish button. Each win is expected to open the next easy
 * level and the level twenty above it. The normal mask and then the hard mask lift once levels 19
 * and 39 are open.
 */
using System.Text.Json.Nodes;
using Xunit;
using static Saves;

/// <summary>
/// Issue 21: twenty levels on each map. A save has easy levels 1-18 open (and 21-38, which their
/// wins open); its warrior is made strong, as equipment would make him, to win the later levels.
/// </summary>
public class Issue21_LevelsTests
{
    private static string Map(GameRun game, string button)
    {
        return game.Type("click " + button, "wait 1.1", "screen");
    }

    private static void Win(GameRun game, int level)
    {
        game.Type("click BtnEasy", "wait 1.1", "click Level" + level, "click BtnStart", "step 8", "place Scenes/Level", "wait 3");
        // Both waits go through Level.Until with a limit of 60: first with clicks on BtnCommon
        // until CountDown shows, then with plain steps until BtnFinish shows.
        Level.Until(game, "CountDown", 60, "click BtnCommon");
        Level.Until(game, "BtnFinish", 60, "step");
        game.Type("click BtnFinish", "wait 1");
    }

    [Fact]
    public void WinningLevels18And19OpensTheNextAndLiftsTheNormalThenTheHardMask()
    {
        string prefs = Save(info =>
        {
            FinishGuides(info);
            for (int i = 1; i <= 18; i++)
            {
                // For i = 18 this opens easy 18 and normal 38, the pair the first win is checked
                // against.
                Open(info, i, i + 20);
            }
            JsonNode warrior = info["W_Attribute"];
            foreach (string key in new[] { "BaseAttackMin", "BaseAttackMax", "AttackMin", "AttackMax" })
            {
                warrior[key] = 300;
            }
            warrior["BaseHp"] = 5000;
            warrior["Hp"] = 5000;
        });
        GameRun game = Loaded(prefs);
        Assert.DoesNotContain("Level19", Map(game, "BtnEasy"));
        Assert.Contains("Mask [map-mask]", Map(game, "BtnNormal"));

        Win(game, 18);
        string screen = Map(game, "BtnEasy");
        // Carriage returns are stripped so the two-line expectation, Level19 followed by its name,
        // matches on any line ending.
        Assert.Contains("Level19\n            Name \"Web Hollow\"", screen.Replace("\r", ""));
        Assert.DoesNotContain("Level20", screen);
        screen = Map(game, "BtnNormal");
        Assert.Contains("Level38", screen);
        Assert.DoesNotContain("Mask", screen);
        Assert.Contains("Mask [map-mask]", Map(game, "BtnHard"));

        Win(game, 19);
        Assert.Contains("Level20", Map(game, "BtnEasy"));
        screen = Map(game, "BtnNormal");
        Assert.Contains("Level39", screen);
        Assert.DoesNotContain("Level40", screen);
        Assert.DoesNotContain("Mask", Map(game, "BtnHard"));
    }
}
