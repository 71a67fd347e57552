using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Issue 3: the login screen and its jobs, typed through the host.
/// </summary>
public class Issue3_LoginTests
{
    /// <summary>A run with a prefs file that does not exist yet (a first start).</summary>
    private static GameRun Fresh()
    {
        return new GameRun(Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".prefs"));
    }

    /// <summary>A prefs file holding a save made by New Game, with its gold changed to the given amount.</summary>
    private static string SaveWithGold(int gold)
    {
        GameRun first = Fresh();
        first.Type("click BtnNewGame", "wait 2");
        string text = File.ReadAllText(first.Prefs);
        string changed = text.Replace("\\\"Gold\\\":1000,", "\\\"Gold\\\":" + gold + ",");
        Assert.NotEqual(text, changed);
        File.WriteAllText(first.Prefs, changed);
        return first.Prefs;
    }

    [Fact]
    public void StartWithoutSaveShowsNewGameOnly()
    {
        string screen = Fresh().Screen();
        Assert.Contains("Label \"New Game\"", screen);
        Assert.DoesNotContain("BtnLoadGame", screen);
        Assert.DoesNotContain("BtnReStart", screen);
    }

    [Fact]
    public void StartWithSaveShowsLoadGameAndRestart()
    {
        GameRun first = Fresh();
        first.Type("click BtnNewGame", "wait 2");
        string screen = new GameRun(first.Prefs).Screen();
        Assert.Contains("Label \"Load Game\"", screen);
        Assert.Contains("Label \"Restart\"", screen);
        Assert.DoesNotContain("BtnNewGame", screen);
    }

    [Fact]
    public void NewGameShowsTopBarWithDefaultGoldAndMap()
    {
        GameRun game = Fresh();
        game.Type("click BtnNewGame", "wait 2");
        string screen = game.Screen();
        Assert.Contains("Gold \"1000\"", screen);
        Assert.Contains("Map(Clone)", screen);
        Assert.DoesNotContain("Login(Clone)", screen);
    }

    [Fact]
    public void RestartMakesAFreshSave()
    {
        GameRun game = new GameRun(SaveWithGold(1234));
        game.Type("click BtnReStart", "wait 2");
        Assert.Contains("Gold \"1000\"", game.Screen());
        Assert.Contains("Gold \"1000\"", new GameRun(game.Prefs).Type("click BtnLoadGame", "wait 2", "screen"));
    }

    [Fact]
    public void LoadGameAfterRestartShowsTheSavedGold()
    {
        GameRun game = new GameRun(SaveWithGold(1234));
        game.Type("click BtnLoadGame", "wait 2");
        string screen = game.Screen();
        Assert.Contains("Gold \"1234\"", screen);
        Assert.Contains("Map(Clone)", screen);
    }

    [Fact]
    public void SoundAndMusicButtonsToggleAndAreRemembered()
    {
        GameRun game = Fresh();
        game.Type("click BtnSound", "click BtnMusic");
        string prefs = File.ReadAllText(game.Prefs);
        Assert.Contains("\"SoundEnable\": \"i0\"", prefs);
        Assert.Contains("\"MusicEnable\": \"i0\"", prefs);
        new GameRun(game.Prefs).Type("click BtnSound");
        prefs = File.ReadAllText(game.Prefs);
        Assert.Contains("\"SoundEnable\": \"i1\"", prefs);
        Assert.Contains("\"MusicEnable\": \"i0\"", prefs);
    }

    [Fact]
    public void LanguageListSwitchesTheTexts()
    {
        GameRun game = Fresh();
        Assert.Contains("BtnChinese", game.Type("click BtnLanguage", "screen"));
        string screen = game.Type("click BtnChinese", "screen");
        Assert.Contains("Label \"新游戏\"", screen);
        Assert.DoesNotContain("BtnChinese", screen);
        Assert.Contains("Label \"New Game\"", game.Type("click BtnLanguage", "click BtnEnglish", "screen"));
    }

    [Fact]
    public void ChosenLanguageIsKeptAfterRestart()
    {
        GameRun game = Fresh();
        game.Type("click BtnLanguage", "click BtnChinese");
        Assert.Contains("Label \"新游戏\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void SettingButtonTogglesTheSettings()
    {
        GameRun game = Fresh();
        Assert.DoesNotContain("BtnSound", game.Type("click BtnSetting", "screen"));
        Assert.Contains("BtnSound", game.Type("click BtnSetting", "screen"));
    }

    [Fact]
    public void GameInfoPanelOpensAndCloses()
    {
        GameRun game = Fresh();
        Assert.Contains("Title \"About\"", game.Type("click BtnGameInfo", "screen"));
        Assert.DoesNotContain("GameInfo(Clone)", game.Type("click BtnClose", "screen"));
    }

    [Fact]
    public void EscapeAsksAndEnterSavesAndQuits()
    {
        GameRun game = Fresh();
        game.Type("click BtnNewGame", "wait 2");
        Assert.Contains("Content \"Save and quit the game?\"", game.Type("key Escape", "screen"));
        string printed = game.Type("click Type1/BtnEnter", "screen");
        Assert.Contains("[Application] Quit", printed);
        Assert.DoesNotContain("Save and quit", printed);
        Assert.Contains("Label \"Load Game\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void EscapeWithoutAGameQuitsWithoutMakingASave()
    {
        GameRun game = Fresh();
        Assert.Contains("[Application] Quit", game.Type("key Escape", "click Type1/BtnEnter"));
        Assert.Contains("Label \"New Game\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void CancelResumesAPausedGame()
    {
        GameRun game = Fresh();
        game.Type("click BtnNewGame", "wait 2", "click Level1", "wait 1", "click BtnStart", "wait 3");
        string hp = Hp(game.Screen());
        Assert.Contains("Save and quit the game?", game.Type("key Escape", "wait 6", "screen"));
        Assert.Equal(hp, Hp(game.Output));
        string printed = game.Type("click Type1/BtnCancel", "wait 6", "screen");
        Assert.DoesNotContain("[Application] Quit", printed);
        Assert.DoesNotContain("Save and quit", printed);
        Assert.NotEqual(hp, Hp(printed));
    }

    /// <summary>The current hero's hit points on the in-game screen.</summary>
    private static string Hp(string screen)
    {
        Match m = Regex.Match(screen, "Hp \"HP \\d+/\\d+\"");
        Assert.True(m.Success, screen);
        return m.Value;
    }
}
