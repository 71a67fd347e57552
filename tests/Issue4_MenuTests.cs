/*
 * Checks the top bar, the level map and the level info panel by typing commands into a GameRun and
 * matching the printed screen, with line endings normalised so multi-line layouts can be matched.
 * PlayedSave supplies a save with a few levels opened and results recorded, which the map, the
 * level info and the level markers scene all read back. Several tests sample the screen part-way
 * through a slide with step and again after a wait, to check which screen is shown during the
 * transition and which after it.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Saves;

/// <summary>
/// Issue 4: the top bar, the level map and the level info up to starting a level, typed through
/// the host. Played levels come from a save made by New Game whose progress the test then edits in
/// the prefs file (PlayerPrefs keeps a JSON object of key -> "s" + text), which is simpler than
/// winning levels.
/// </summary>
public class Issue4_MenuTests
{
    /// <summary>Levels 1, 2, 3 and the normal 21 open; 1 won with 3 stars, 2 with 2 stars.</summary>
    private static string PlayedSave()
    {
        // Record arrays are indexed by level number: recordStar[1] = 3 is what the map shows as
        // Level1's Star3, and recordStar[2] = 2 as Level2's Star2.
        return Save(info =>
        {
            Open(info, 2, 3, 21);
            info["recordStar"][1] = 3;
            // 75 seconds is what the level info prints as Time: 01:15.
            info["recordCostTime"][1] = 75;
            info["recordDoubleHit"][1] = 12;
            info["recordBehit"][1] = 40;
            info["recordTime"][1] = "2024-05-01 10:00";
            info["recordStar"][2] = 2;
            info["recordTime"][2] = "2024-05-02 11:00";
        });
    }

    private static string Screen(GameRun game)
    {
        // Carriage returns are stripped so the expectations, written with \n only, match on any
        // line ending.
        return game.Screen().Replace("\r", "");
    }

    [Fact]
    public void TopBarTabsSwapScreensBehindTheSlide()
    {
        GameRun game = NewGame();
        game.Type("click BtnShop", "step 3");
        // Three steps after the click the old Level screen is still shown and the shop is not yet,
        // so the swap happens behind the slide.
        string sliding = Screen(game);
        Assert.Contains("Level(Clone)", sliding);
        Assert.DoesNotContain("Shop(Clone)", sliding);

        game.Type("wait 1.5");
        string shop = Screen(game);
        Assert.Contains("Shop(Clone)", shop);
        Assert.DoesNotContain("Level(Clone)", shop);
        Assert.Contains("BtnShop\n          On [tab-on]", shop);

        game.Type("click BtnLevel", "wait 1.5");
        string level = Screen(game);
        Assert.Contains("Level(Clone)", level);
        Assert.DoesNotContain("Shop(Clone)", level);
        Assert.Contains("BtnLevel\n          On [tab-on]", level);
    }

    [Fact]
    public void TopBarGoldFollowsASpending()
    {
        GameRun game = NewGame();
        game.Type("click BtnShop", "wait 1.5", "click TabEquip", "click 0.Equip001");
        Assert.Contains("Gold \"1000\"", Screen(game));
        // The price is read from the shop row rather than fixed, so the check below holds whatever
        // Equip001 costs.
        int price = int.Parse(Regex.Match(Screen(game), "0.Equip001\n *Price \"(\\d+)\"").Groups[1].Value);

        game.Type("click BtnBuy");
        Assert.Contains("Gold \"" + (1000 - price) + "\"", Screen(game));
    }

    [Fact]
    public void TopBarBuyTipComesAfter300SecondsWhileAHeroIsLocked()
    {
        GameRun game = new GameRun();
        // At 290 seconds after New Game the tip is still hidden, and by 305 it shows, which
        // brackets the 300-second threshold.
        game.Type("click BtnNewGame", "wait 290");
        Assert.DoesNotContain("Tips4Buy", Screen(game));
        game.Type("wait 15");
        Assert.Contains("Tips4Buy\n          Label \"Recruit new heroes!\"", Screen(game));
        game.Type("click Tips4Buy");
        Assert.DoesNotContain("Tips4Buy", Screen(game));
    }

    [Fact]
    public void TopBarBuyTipStaysHiddenWithAllHeroesUnlocked()
    {
        // With Wizard, Summoner and Boxer unlocked by the save, waiting 305 seconds must not bring
        // the tip.
        GameRun game = Loaded(Save(info =>
        {
            info["HearoEnableWizard"] = true;
            info["HearoEnableSummoner"] = true;
            info["HearoEnableBoxer"] = true;
        }));
        game.Type("wait 305");
        Assert.DoesNotContain("Tips4Buy", Screen(game));
    }

    [Fact]
    public void TopBarReturnMainShowsTheLoginScreen()
    {
        GameRun game = NewGame();
        game.Type("click BtnReturn", "wait 1.5");
        string screen = Screen(game);
        Assert.Contains("Login(Clone)", screen);
        Assert.Contains("BtnLoadGame", screen);
        Assert.DoesNotContain("CommonTop(Clone)", screen);
        Assert.DoesNotContain("Map(Clone)", screen);
    }

    [Fact]
    public void MapDifficultiesSlideInAndOutAndNormalIsMasked()
    {
        GameRun game = NewGame();
        // Five steps in, both the Easy and Normal maps are on screen; after the 1.1-second wait
        // only Normal remains, and in a new game it is masked.
        game.Type("click BtnNormal", "step 5");
        string sliding = Screen(game);
        Assert.Contains("\n        Easy\n", sliding);
        Assert.Contains("\n        Normal\n", sliding);

        game.Type("wait 1.1");
        string normal = Screen(game);
        Assert.DoesNotContain("\n        Easy\n", normal);
        Assert.Contains("\n        Normal\n", normal);
        Assert.Contains("Mask [map-mask]", normal);

        game.Type("click BtnEasy", "wait 1.1");
        Assert.DoesNotContain("Mask", Screen(game));
    }

    [Fact]
    public void MapMasksLiftAtLevels19And39()
    {
        // Opening level 19 alone lifts the normal mask but not the hard one; opening 39 lifts the
        // hard one.
        GameRun game = Loaded(Save(info => Open(info, 19)));
        game.Type("click BtnNormal", "wait 1.1");
        Assert.DoesNotContain("Mask", Screen(game));
        game.Type("click BtnHard", "wait 1.1");
        Assert.Contains("Mask [map-mask]", Screen(game));

        game = Loaded(Save(info => Open(info, 39)));
        game.Type("click BtnHard", "wait 1.1");
        Assert.DoesNotContain("Mask", Screen(game));
    }

    [Fact]
    public void MapShowsPlayedLevelsWithStarsAndPathsAndHidesLockedOnes()
    {
        string screen = Screen(Loaded(PlayedSave()));
        Assert.Contains("Level1\n            Name \"Village Gate\"\n            Star [Star3]\n            PathToPre [map-path]\n", screen);
        Assert.Contains("Level2\n            Name \"Old Road\"\n            Star [Star2]\n            PathToPre [map-path]\n", screen);
        // Level3 is open but unplayed, so its name is followed straight by the next entry, with no
        // Star or PathToPre line.
        Assert.Contains("Level3\n            Name \"Bandit Camp\"\n        ", screen);
        // Level4 is neither opened nor won, so it is not listed.
        Assert.DoesNotContain("Level4", screen);
    }

    [Fact]
    public void MapSelectionShowsTheEffectAndBossMarkerAndSecondTapOpensInfo()
    {
        GameRun game = Loaded(PlayedSave());
        // A first tap only selects: the select effect shows, plus the boss marker for Level3, but
        // no LevelInfo.
        game.Type("click Level3");
        string boss = Screen(game);
        Assert.Contains("Bandit Camp\"\n            MapSetEffect(Clone) [map-select]\n            BossSelect001(Clone) [map-boss]", boss);
        Assert.DoesNotContain("LevelInfo", boss);

        game.Type("click Level2");
        string plain = Screen(game);
        // Selecting Level2 moves the effect under it, and the boss marker goes.
        Assert.Contains("PathToPre [map-path]\n            MapSetEffect(Clone) [map-select]\n          Level3", plain);
        Assert.DoesNotContain("BossSelect001", plain);
        Assert.Contains("Title \"Old Road\"", plain);

        // A second tap on the level already selected opens LevelInfo.
        game.Type("click Level2");
        Assert.Contains("LevelInfo", Screen(game));
    }

    [Fact]
    public void LevelInfoTypesTheRecordThenShowsItsStars()
    {
        GameRun game = Loaded(PlayedSave());
        // After three steps the title is set but the record is still being typed, so neither the
        // stats nor the stars show yet.
        game.Type("click Level1", "step 3");
        string typing = Screen(game);
        Assert.Contains("Title \"Village Gate\"", typing);
        Assert.DoesNotContain("Hits taken", typing);
        Assert.DoesNotContain("LevelStar", typing);

        game.Type("wait 1");
        // The full record, and then the LevelStar3 icon, appear once typing ends.
        Assert.Contains("Detail \"Time: 01:15\nCombo: 12\nHits taken: 40\n2024-05-01 10:00\"\n          Star [LevelStar3]", Screen(game));

        game.Type("click Level3", "wait 1");
        string none = Screen(game);
        // Level3 has no record, so the placeholder text shows and no star icon.
        Assert.Contains("Detail \"No record yet.\"", none);
        Assert.DoesNotContain("LevelStar", none);
    }

    [Fact]
    public void LevelInfoDifficultyTabsShowLocksAndSwitchTheDropsToTheHarderId()
    {
        GameRun game = Loaded(PlayedSave());
        game.Type("click Level1", "click Level1");
        string easy = Screen(game);
        Assert.Contains("Easy\n            Label \"Normal\"\n          Normal\n            Label \"Hard\"\n          Hard\n            Label \"Hell\"\n            Lock [suo]", easy);
        Assert.Contains("Name \"[FFFFFF]White Weapon\"\n            Icon [Weapon01]\n            Attr \"[000000]Attack 1-10\"", easy);
        Assert.Contains("Name \"[00FF7F]Blue Armour\"\n            Icon [Clothes02]\n            Attr \"[000000]Defence 10-75\"", easy);
        // Only two drop rows are expected for easy Level1, so there is no Drop3 node.
        Assert.DoesNotContain("Drop3", easy);

        game.Type("click Normal");
        string normal = Screen(game);
        Assert.Contains("Name \"[00FF7F]Blue Weapon\"\n            Icon [Weapon02]\n            Attr \"[000000]Attack 10-50\"", normal);
        Assert.Contains("Name \"[FFFF00]Yellow Armour\"", normal);

        game.Type("click Hard");
        string hard = Screen(game);
        // The Hard tab on Level1 shows the lock message, while its drop list still holds the blue
        // weapon seen on Normal.
        Assert.Contains("\"Clear the easier difficulty first.\"", hard);
        Assert.Contains("Name \"[00FF7F]Blue Weapon\"", hard);
    }

    [Fact]
    public void LevelInfoRoleTogglesShowTheStoneCost()
    {
        GameRun game = Loaded(PlayedSave());
        // Opening the role panel with no extra hero chosen leaves the stone message empty.
        game.Type("click Level1", "click Level1", "click BtnRole");
        Assert.Contains("Msg \"\"", Screen(game));
        game.Type("click Summoner");
        // The toggles add up. Summoner alone needs 2 stones, and Summoner with Boxer needs 4,
        // against the 2 the save holds. Turning both off clears the message.
        Assert.Contains("Msg \"Needs 2 stones, you have 2.\"", Screen(game));
        game.Type("click Boxer");
        Assert.Contains("Msg \"Needs 4 stones, you have 2.\"", Screen(game));
        game.Type("click Summoner", "click Boxer");
        Assert.Contains("Msg \"\"", Screen(game));
    }

    [Fact]
    public void StartLoadsTheChosenDifficultyAfterTheSlide()
    {
        GameRun game = Loaded(PlayedSave());
        // Three steps after Start the Level screen is still sliding out; 1.5 seconds later the map
        // and top bar are gone and the level scene has loaded.
        game.Type("click Level1", "click Level1", "click Normal", "click BtnStart", "step 3");
        Assert.Contains("Level(Clone)", Screen(game));
        game.Type("wait 1.5");
        string screen = Screen(game);
        Assert.DoesNotContain("Level(Clone)", screen);
        Assert.DoesNotContain("CommonTop(Clone)", screen);
        Assert.DoesNotContain("Map(Clone)", screen);
        Assert.Contains("SceneName \"Village Gate (Hard)\"", screen);
    }

    [Fact]
    public void StartWithNoLevelChosenShowsTheMessage()
    {
        GameRun game = NewGame();
        // Start without a selection keeps the Level screen up and shows the prompt instead of
        // loading a level.
        game.Type("click BtnStart", "wait 1");
        string screen = Screen(game);
        Assert.Contains("\"Pick a level first.\"", screen);
        Assert.Contains("Level(Clone)", screen);
    }

    [Fact]
    public void LevelMarkersShowFloatingTitlesWithStarsForOpenLevels()
    {
        GameRun game = Loaded(PlayedSave());
        // The LevelMarkers scene fragment adds floating titles that carry each open level's stars
        // from the save; Spider and Dark Forest must not appear at all.
        game.Type("place Scenes/LevelMarkers");
        string screen = Screen(game);
        Assert.Contains("LevelTitle(Clone)(Clone)\n  Name \"Village Gate\"\n  Star [Star3]\n", screen);
        Assert.Contains("LevelTitle(Clone)(Clone)\n  Name \"Old Road\"\n  Star [Star2]\n", screen);
        Assert.DoesNotContain("Spider", screen);
        Assert.DoesNotContain("Dark Forest", screen);
    }

    [Fact]
    public void DraggingMovesTheMapWithinItsBounds()
    {
        GameRun game = NewGame();
        Assert.Equal(new[] { 100f, 150f, 0f }, game.Pos("Easy"));
        game.Type("send DragBg OnDrag -100,50");
        // Easy starts at (100, 150). A -100,50 drag moves it to (0, 200), and a further 0,400 drag
        // leaves it there, so that point is the edge of its bounds.
        Assert.Equal(new[] { 0f, 200f, 0f }, game.Pos("Easy"));
        game.Type("send DragBg OnDrag 0,400");
        Assert.Equal(new[] { 0f, 200f, 0f }, game.Pos("Easy"));
    }

    [Fact]
    public void LevelMarkerTapSelectsTheLevelAndDragMovesTheCameraWithinItsBounds()
    {
        GameRun game = Loaded(PlayedSave());
        // Touching Marker2 through MapCamera selects Old Road, the level 2 entry, in the Level
        // screen.
        game.Type("place Scenes/LevelMarkers", "touch Marker2 MapCamera");
        Assert.Contains("Title \"Old Road\"", Part(game.Screen(), "Level(Clone)"));
        game.Type("send MapCamera OnDrag 0,100");
        // Both camera drags leave it at (20, 0, 0), the vertical drag being held by the camera's
        // bounds.
        Assert.Equal(new[] { 20f, 0f, 0f }, game.Pos("MapCamera"));
        game.Type("send MapCamera OnDrag 0,2000");
        Assert.Equal(new[] { 20f, 0f, 0f }, game.Pos("MapCamera"));
    }

    [Fact]
    public void TheGoldLabelPulsesWhenTheGoldChanges()
    {
        GameRun game = NewGame();
        Assert.Contains("scale (1.0, 1.0, 1.0)", game.Type("pos Gold"));
        game.Type("click BtnShop", "wait 1", "click TabEquip", "click 0.Equip001", "click BtnBuy");
        // Gold at 500 after one buy means Equip001 costs 500 of the starting 1000.
        Assert.Equal("Gold \"500\"", Gold(game.Screen()));
        // The label is scaled right after the change and is back at 1.0 one second later.
        Assert.DoesNotContain("scale (1.0, 1.0, 1.0)", game.Type("pos Gold"));
        Assert.Contains("scale (1.0, 1.0, 1.0)", game.Type("wait 1", "pos Gold"));
    }
}
