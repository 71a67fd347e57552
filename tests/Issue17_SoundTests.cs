using Xunit;
using static Saves;

/// <summary>
/// Issue 17: what the audio stand-in plays is printed; the sound and music switches and the chosen
/// language last from one start to the next.
/// </summary>
public class Issue17_SoundTests
{
    private static string SellPrinted(string prefs)
    {
        GameRun game = OpenBag(prefs);
        return game.Type("click 14.0.w1", "click BtnSell", "click Type4/BtnEnter");
    }

    [Fact]
    public void MusicOffPausesTheMusicAndSoundOffSilencesTheSale()
    {
        string prefs = BagSave(null, Equip("w1", 0, 0, 0, 10, 50));
        Assert.Contains("[Audio] play UI_Sell", SellPrinted(prefs));

        GameRun game = new GameRun(prefs);
        Assert.Contains("[Audio] pause UI_BG", game.Type("click BtnMusic"));
        game.Type("click BtnSound");
        Assert.DoesNotContain("[Audio] play UI_BG", new GameRun(prefs).Output);
        Assert.DoesNotContain("[Audio]", SellPrinted(prefs));
    }

    [Fact]
    public void ALevelPlaysItsOwnMusic()
    {
        Assert.Contains("[Audio] play Level_BG", Level.Start().Output);
    }

    [Fact]
    public void TheChosenLanguageLastsToTheNextStart()
    {
        GameRun game = new GameRun();
        game.Type("click BtnLanguage", "click BtnChinese");
        Assert.Contains("Desc \"点击英雄查看介绍。\"", new GameRun(game.Prefs).Screen());
    }
}
