/*
 * Drives the login screen through GameRun and checks the printed screen text. Each test starts a
 * fresh run or one built on the prefs file of an earlier run. Whether a save exists decides
 * between New Game and the Load Game and Restart pair. Sound, music and language choices must
 * survive into a new run on the same prefs. Escape opens a save-and-quit question: Enter quits and
 * Cancel resumes a paused level.
 */
using System.Globalization;
using System.IO;
using Xunit;
using static Saves;

/// <summary>
/// Issue 3: the login screen and its jobs, typed through the host.
/// </summary>
public class Issue3_LoginTests
{
    [Fact]
    public void StartWithoutSaveShowsNewGameOnly()
    {
        string screen = new GameRun().Screen();
        Assert.Contains("Label \"New Game\"", screen);
        Assert.DoesNotContain("BtnLoadGame", screen);
        Assert.DoesNotContain("BtnReStart", screen);
    }

    [Fact]
    public void StartWithSaveShowsLoadGameAndRestart()
    {
        string screen = new GameRun(NewGame().Prefs).Screen();
        Assert.Contains("Label \"Load Game\"", screen);
        Assert.Contains("Label \"Restart\"", screen);
        Assert.DoesNotContain("BtnNewGame", screen);
    }

    [Fact]
    public void NewGameShowsTopBarWithDefaultGoldAndMap()
    {
        string screen = NewGame().Screen();
        Assert.Contains("Gold \"1000\"", screen);
        Assert.Contains("Map(Clone)", screen);
        Assert.DoesNotContain("Login(Clone)", screen);
    }

    [Fact]
    public void RestartMakesAFreshSave()
    {
        GameRun game = new GameRun(Save(info => info["Gold"] = 1234));
        game.Type("click BtnReStart", "wait 2");
        Assert.Contains("Gold \"1000\"", game.Screen());
        // Loading the prefs in a second run shows the restart wrote the fresh 1000 gold to the
        // file, not only to the screen.
        Assert.Contains("Gold \"1000\"", Loaded(game.Prefs).Screen());
    }

    [Fact]
    public void LoadGameAfterRestartShowsTheSavedGold()
    {
        string screen = Loaded(Save(info => info["Gold"] = 1234)).Screen();
        Assert.Contains("Gold \"1234\"", screen);
        Assert.Contains("Map(Clone)", screen);
    }

    [Fact]
    public void SoundAndMusicButtonsToggleAndAreRemembered()
    {
        GameRun game = new GameRun();
        game.Type("click BtnSound", "click BtnMusic");
        string prefs = File.ReadAllText(game.Prefs);
        // The prefs file keeps these numbers as i-prefixed text, so one click each leaves both at
        // i0.
        Assert.Contains("\"SoundEnable\": \"i0\"", prefs);
        Assert.Contains("\"MusicEnable\": \"i0\"", prefs);
        // One click in a second run on the same file turns sound back to i1 while music stays i0,
        // which shows both values were read back.
        new GameRun(game.Prefs).Type("click BtnSound");
        prefs = File.ReadAllText(game.Prefs);
        Assert.Contains("\"SoundEnable\": \"i1\"", prefs);
        Assert.Contains("\"MusicEnable\": \"i0\"", prefs);
    }

    [Fact]
    public void LanguageListSwitchesTheTexts()
    {
        GameRun game = new GameRun();
        Assert.Contains("BtnChinese", game.Type("click BtnLanguage", "screen"));
        string screen = game.Type("click BtnChinese", "screen");
        Assert.Contains("Label \"新游戏\"", screen);
        Assert.DoesNotContain("BtnChinese", screen);
        Assert.Contains("Label \"New Game\"", game.Type("click BtnLanguage", "click BtnEnglish", "screen"));
    }

    [Fact]
    public void AChineseSystemStartsInChinese()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture is swapped only for this check and restored in the finally block, so a
        // failed assert does not leave zh-CN on the thread for later tests.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Assert.Contains("Label \"新游戏\"", new GameRun().Screen());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ChosenLanguageIsKeptAfterRestart()
    {
        GameRun game = new GameRun();
        game.Type("click BtnLanguage", "click BtnChinese");
        Assert.Contains("Label \"新游戏\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void SettingButtonTogglesTheSettings()
    {
        GameRun game = new GameRun();
        Assert.DoesNotContain("BtnSound", game.Type("click BtnSetting", "screen"));
        Assert.Contains("BtnSound", game.Type("click BtnSetting", "screen"));
    }

    [Fact]
    public void GameInfoPanelOpensAndCloses()
    {
        GameRun game = new GameRun();
        Assert.Contains("Title \"About\"", game.Type("click BtnGameInfo", "screen"));
        Assert.DoesNotContain("GameInfo(Clone)", game.Type("click BtnClose", "screen"));
    }

    [Fact]
    public void EscapeAsksAndEnterSavesAndQuits()
    {
        GameRun game = NewGame();
        Assert.Contains("Content \"Save and quit the game?\"", game.Type("key Escape", "screen"));
        string printed = game.Type("click Type1/BtnEnter", "screen");
        Assert.Contains("[Application] Quit", printed);
        // Besides the quit line, the question itself must be gone from the printed screen.
        Assert.DoesNotContain("Save and quit", printed);
        Assert.Contains("Label \"Load Game\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void EscapeWithoutAGameQuitsWithoutMakingASave()
    {
        GameRun game = new GameRun();
        Assert.Contains("[Application] Quit", game.Type("key Escape", "click Type1/BtnEnter"));
        // Quitting with no game running writes no save, so a new run on the same prefs still
        // offers New Game.
        Assert.Contains("Label \"New Game\"", new GameRun(game.Prefs).Screen());
    }

    [Fact]
    public void CancelResumesAPausedGame()
    {
        GameRun game = NewGame();
        game.Type("click Level1", "wait 1", "click BtnStart", "wait 3");
        int hp = Level.Hp(game.Screen());
        // Six seconds pass with the question open, and the HP read from that output must equal the
        // HP before, so the level is paused.
        Assert.Contains("Save and quit the game?", game.Type("key Escape", "wait 6", "screen"));
        Assert.Equal(hp, Level.Hp(game.Output));
        string printed = game.Type("click Type1/BtnCancel", "wait 6", "screen");
        Assert.DoesNotContain("[Application] Quit", printed);
        Assert.DoesNotContain("Save and quit", printed);
        // After Cancel the same six seconds change the HP, so play went on without quitting.
        Assert.NotEqual(hp, Level.Hp(printed));
    }
}
