/*
 * Tests combat effects and scene-object scripts by driving a GameRun with typed commands and
 * checking the screen text and positions it prints. StartLevel writes a save, enters a level and
 * waits for the loading screen so that the scene fragment is placed before the level starts. Each
 * test then sends clicks, drags, waits or single steps. Most waits poll in loops capped at 20 to
 * 60 rounds, so behaviour that never happens ends in a failed assert rather than a hang. Every
 * Type call also fails the test if the output contains "error:" or "[Error]".
 */
using System;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Saves;

/// <summary>
/// Issue 10: combat effects and the scripts that scene objects carry, typed through the host. The
/// level's scene objects (camera, body baker, ground, barrel, camera trigger, hero marker, sign)
/// come from the fragment Scenes/Level, placed while the loading screen shows. The warrior wears a
/// weapon whose BrokenBody roll always succeeds, written into a New Game save.
/// </summary>
public class Issue10_EffectsTests
{
    /// <summary>
    /// A New Game save with levels 1 to 5 open, the guides done and the warrior's weapon, loaded in
    /// that level, its scene placed before the monsters come.
    /// </summary>
    private static GameRun StartLevel(int level, int attack = 0, int brokenBody = 100)
    {
        // The save edit opens levels 2 to 5 and replaces the weapon. With attack 0 and brokenBody
        // 100 the JSON ends ..."AttackMin":0,"AttackMax":0,"BrokenBody":100}, so min and max are
        // always the same value.
        GameRun game = Loaded(Save(info =>
        {
            Open(info, 2, 3, 4, 5);
            FinishGuides(info);
            info["W_Attribute"]["Weapon"] = JsonNode.Parse("{\"Guid\":\"w\",\"EquipId\":0,\"IType\":0,\"IsEquiped\":true,\"EquipedRoleType\":0,\"EnableRoleType\":0,\"AttackMin\":"
                + attack + ",\"AttackMax\":" + attack + ",\"BrokenBody\":" + brokenBody + "}");
        }));
        game.Type("click Level" + level, "wait 1", "click BtnStart");
        // Steps one frame at a time and stops as soon as "Loading(Clone)" is on screen. If it
        // never shows, the loop gives up after 60 steps and the placement runs anyway.
        for (int i = 0; i < 60 && !game.Screen().Contains("Loading(Clone)"); i++)
        {
            game.Type("step");
        }
        // The fragment has to be placed in this window, before the monsters come, and the 2-second
        // wait then lets the level start.
        game.Type("place Scenes/Level", "wait 2");
        return game;
    }

    /// <summary>Attacks until a skeleton's arm falls off; the screen then.</summary>
    private static string HitUntilAnArmFalls(GameRun game)
    {
        string screen = game.Screen();
        // The loop stops at the first screen showing either arm piece, and after 40 tries returns
        // the last screen whether or not one showed.
        for (int i = 0; i < 40 && !screen.Contains("Skeleton_01(Clone)") && !screen.Contains("Skeleton_02(Clone)"); i++)
        {
            screen = game.Type("click BtnCommon", "wait 0.3", "screen");
        }
        return screen;
    }

    /// <summary>Walks the hero down (towards the barrel and the camera trigger) for that long; the screen then.</summary>
    private static string WalkDown(GameRun game, float seconds)
    {
        // The 0.4 s wait after the press comes before the drag. A negative y drag walks the hero
        // down, and the pad stays held for the given seconds before release.
        return game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 0,-100", "wait " + seconds, "send TouchPad OnPress False", "screen");
    }

    /// <summary>The spider's HP on its bar (the only monster with 2160 HP).</summary>
    private static int SpiderHp(string screen)
    {
        // The captured number is the current HP, and it must be under the fixed 2160 maximum.
        Match m = Regex.Match(screen, "Num \"(\\d+)/2160\"");
        Assert.True(m.Success, screen);
        return int.Parse(m.Groups[1].Value);
    }

    [Fact]
    public void BelowSeventyPercentTheWeaponTakesArmsAndTheKillingBlowTheHeadInBulletTime()
    {
        GameRun game = StartLevel(1);
        string screen = HitUntilAnArmFalls(game);
        // The accepted HP range is 10 to 39 of 60, so every accepted value is under 70% of 60,
        // which is 42.
        Assert.Matches("MonsterHp\\(Clone\\)\\s+Bar \\[monster_hp\\]\\s+Num \"[1-3]\\d/60\"", screen);
        Assert.Contains("DamageNum(Clone) \"-", screen);
        Assert.Matches("Blood[LR]Arm\\(Clone\\)", screen);
        // Skeleton_0 pieces are counted both nested (four-space indent) and at the top of the
        // tree, six in all.
        Assert.Equal(6, Level.Count(screen, "    Skeleton_0") + Level.Count(screen, "\nSkeleton_0"));

        // Attacks 0.1 s apart until the head piece Skeleton_03 appears.
        for (int i = 0; i < 40 && !screen.Contains("Skeleton_03(Clone)"); i++)
        {
            screen = game.Type("click BtnCommon", "wait 0.1", "screen");
        }
        Assert.Contains("BloodNeck(Clone)", screen);
        // A precision of 1 rounds both sides to one decimal, so any camera height from about 2.75
        // to 2.85 passes.
        Assert.Equal(2.8f, game.Pos("LevelCamera")[1], 1);

        // Four seconds later the camera is back at 7.1 and the head piece is gone.
        screen = game.Type("wait 4", "screen");
        Assert.Equal(7.1f, game.Pos("LevelCamera")[1], 1);
        Assert.DoesNotContain("Skeleton_03(Clone)", screen);
    }

    [Fact]
    public void WithoutTheWeaponsRollNoLimbFallsAndTheCameraStays()
    {
        // With BrokenBody 0 the roll never succeeds, so the warrior attacks until two of the four
        // monsters are down.
        GameRun game = StartLevel(1, 0, 0);
        string screen = game.Screen();
        for (int i = 0; i < 40 && !screen.Contains("Monsters 2/4"); i++)
        {
            screen = game.Type("click BtnCommon", "wait 0.1", "screen");
        }
        Assert.Contains("Monsters 2/4", screen);
        // No Skeleton_0 piece appears at the top of the tree, meaning no limb fell.
        Assert.DoesNotContain("\nSkeleton_0", screen);
        Assert.Equal(7.1f, game.Pos("LevelCamera")[1], 1);
    }

    [Fact]
    public void MoreThanFiveMonstersBakeOneBodyASecond()
    {
        GameRun game = StartLevel(4);
        string screen = game.Screen();
        Assert.Equal(6, Level.Count(screen, "Skeleton(Clone)\n") + Level.Count(screen, "Orc(Clone)\n"));
        int baked = Level.Count(screen, "(Clone)-mesh\n");
        // Between one and three bodies are already baked when the level opens.
        Assert.InRange(baked, 1, 3);

        // The extra 0.05 s lets a bake that is due at exactly one second land. After it there is
        // exactly one more mesh, and the next assert finds a mesh nested under an earlier one.
        screen = game.Type("wait 1.05", "screen");
        Assert.Equal(baked + 1, Level.Count(screen, "(Clone)-mesh\n"));
        Assert.Matches("(Skeleton|Orc)\\(Clone\\)-mesh\n  (Skeleton|Orc)\\(Clone\\)-mesh-mesh", screen);
    }

    [Fact]
    public void ABrokenPieceLeavesBloodOnTheGroundAloneAndItVanishes()
    {
        GameRun game = StartLevel(1);
        game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 0,100", "wait 0.6", "send TouchPad OnPress False", "wait 2");
        string screen = HitUntilAnArmFalls(game);
        Assert.DoesNotContain("\nBlood(Clone)", screen);
        string piece = screen.Contains("Skeleton_01(Clone)") ? "Skeleton_01(Clone)" : "Skeleton_02(Clone)";
        // Hitting a skeleton or the warrior leaves no blood; only the Ground collision below adds
        // Blood(Clone).
        screen = game.Type("send " + piece + " OnCollisionEnter @Skeleton(Clone)", "send " + piece + " OnCollisionEnter @Warrior", "screen");
        Assert.DoesNotContain("\nBlood(Clone)", screen);
        Assert.Contains("\nBlood(Clone)", game.Type("send " + piece + " OnCollisionEnter @Ground", "screen"));
        // The ground blood is gone after 10.5 seconds.
        Assert.DoesNotContain("\nBlood(Clone)", game.Type("wait 10.5", "screen"));
    }

    [Fact]
    public void WalkingIntoTheBarrelBreaksItIntoPiecesThatVanishAndDropsACoinAndAnOrb()
    {
        GameRun game = StartLevel(1);
        string screen = game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 0,-100", "screen");
        // The drag stays held while stepping frame by frame, so the hero walks into the barrel
        // until the coin shows.
        for (int i = 0; i < 40 && !screen.Contains("Jinbi001(Clone)"); i++)
        {
            screen = game.Type("step", "screen");
        }
        Assert.Contains("\nJinbi001(Clone)", screen);
        Assert.Matches("\n(xueqiu|lanqiu)\\(Clone\\)", screen);
        Assert.Contains("    Piece1\n    Piece2\n", screen);
        // The float arrays are compared exactly, so the coin must sit at precisely (0, 0, -4).
        Assert.Equal(new[] { 0f, 0f, -4f }, game.Pos("Jinbi001(Clone)"));

        // The pad is released, and 15 seconds later both barrel pieces are gone.
        screen = game.Type("send TouchPad OnPress False", "wait 15", "screen");
        Assert.DoesNotContain("Piece1", screen);
        Assert.DoesNotContain("Piece2", screen);
    }

    [Fact]
    public void WalkingOverTheDropsAddsGoldAndHpOrMp()
    {
        GameRun game = StartLevel(1);
        // Casting skill 2 and waiting 3 s is there so HP or MP is below its maximum before the
        // drops are picked up.
        string before = game.Type("click BtnSkill2", "wait 3", "screen");
        string screen = WalkDown(game, 1);
        // The "+100 HP" text tells a red orb from a blue one, and that decides which bar and which
        // amount are checked.
        bool red = screen.Contains("HUDText entry \"+100 HP\"");
        Match hpOrMp = Regex.Match(before, red ? "Hp \"HP (\\d+)/500\"" : "Mp \"MP (\\d+)/100\"");
        Assert.True(int.Parse(hpOrMp.Groups[1].Value) < (red ? 500 : 100), before);

        // The coin gives 5 to 9 gold.
        Assert.Matches("HUDText entry \"\\+[5-9] Gold\"", screen);
        Assert.DoesNotContain("Jinbi001(Clone)", screen);
        Assert.DoesNotContain(red ? "xueqiu(Clone)" : "lanqiu(Clone)", screen);
        Match after = Regex.Match(screen, red ? "Hp \"HP (\\d+)/500\"" : "Mp \"MP (\\d+)/100\"");
        Assert.Contains(red ? "HUDText entry \"+100 HP\"" : "HUDText entry \"+20 MP\"", screen);
        // The gain is capped at the maximum. For example, HP 430/500 plus 100 gives min(530, 500)
        // = 500, and MP 90/100 plus 20 gives 100.
        Assert.Equal(Math.Min(int.Parse(hpOrMp.Groups[1].Value) + (red ? 100 : 20), red ? 500 : 100), int.Parse(after.Groups[1].Value));
    }

    [Fact]
    public void TheDoubleHitCounterCountsTheHerosHitsAndFadesAway()
    {
        GameRun game = StartLevel(1, 0, 0);
        string screen = game.Screen();
        // The [^\n]* part lets the Bg line carry a colour suffix before the counter line that
        // reads 2.
        for (int i = 0; i < 20 && !Regex.IsMatch(screen, "DoubleHit\\(Clone\\)\\s+Bg \\[double_hit_bg\\][^\n]*\\s+Num \"2\""); i++)
        {
            screen = game.Type("click BtnCommon", "wait 0.3", "screen");
        }
        Assert.Contains("Hits \"Hits\"", screen);

        screen = game.Type("wait 2.5", "screen");
        // After 2.5 s the background alpha must be between 0.300 and 0.599, so it is fading.
        Assert.Matches("Bg \\[double_hit_bg\\] color=RGBA\\(1.000, 1.000, 1.000, 0.[3-5]\\d\\d\\)", screen);
        // After 2.6 s more, 5.1 s since the last hit, the counter is gone.
        Assert.DoesNotContain("DoubleHit(Clone)", game.Type("wait 2.6", "screen"));

        for (int i = 0; i < 20 && !screen.Contains("DoubleHit(Clone)"); i++)
        {
            screen = game.Type("click BtnCommon", "wait 0.3", "screen");
        }
        // New hits bring the counter back at 1 or 2, not continuing the old count.
        Assert.Matches("DoubleHit\\(Clone\\)\\s+Bg [^\n]+\\s+Num \"[12]\"", screen);
    }

    [Fact]
    public void TheSpiderHealsAndCannotBeHurtWhileItsPuppetsLive()
    {
        GameRun game = StartLevel(5, 300);
        bool called = false;
        // The spider calling Spiderling puppets shows up in the command output as
        // NewMonster:Model/Monster/Spiderling.
        for (int i = 0; i < 40 && !called; i++)
        {
            called = game.Type("click BtnCommon", "wait 0.4").Contains("NewMonster:Model/Monster/Spiderling");
        }
        Assert.True(called);
        string screen = game.Type("wait 0.5", "screen");
        int hp = SpiderHp(screen);
        // 1080 is half of 2160.
        Assert.True(hp < 1080, screen);
        Assert.Contains("Spiderling(Clone)", screen);

        screen = game.Type("wait 2", "screen");
        // Over 2 s the spider heals 60 to 180 HP, that is 30 to 90 a second.
        Assert.InRange(SpiderHp(screen), hp + 60, hp + 180);
        hp = SpiderHp(screen);
        // The >= check allows healing during the 0.5 s, but an attack must not lower HP while the
        // puppets live.
        Assert.True(SpiderHp(game.Type("click BtnCommon", "wait 0.5", "screen")) >= hp);
    }

    [Fact]
    public void WalkingPastTheCameraTriggerTurnsTheCameraThatFollowsTheHero()
    {
        GameRun game = StartLevel(1);
        Assert.Equal(new[] { 0f, 7.1f, -7.1f }, game.Pos("LevelCamera"));

        WalkDown(game, 2);
        float[] hero = game.Pos("Warrior");
        // Once the hero is past z -8.5, the camera moves to x -7.1 at the hero's own z.
        Assert.True(hero[2] < -8.5f);
        Assert.Equal(new[] { -7.1f, 7.1f, hero[2] }, game.Pos("LevelCamera"));
    }

    [Fact]
    public void TheSignFacesAwayFromTheCameraAsItTurns()
    {
        GameRun game = StartLevel(1);
        // The forward vector (0, 0.7, -0.7) is the camera offset (0, 7.1, -7.1) normalised. After
        // the turn, x and z swap roles just as the camera's offset does.
        Assert.Contains("forward (0.0, 0.7, -0.7)", game.Type("pos Sign"));
        WalkDown(game, 2);
        Assert.Contains("forward (-0.7, 0.7, 0.0)", game.Type("pos Sign"));
    }

    [Fact]
    public void TheMarkerFollowsTheHeroAtopItsCollider()
    {
        GameRun game = StartLevel(1);
        game.Type("send TouchPad OnPress True", "wait 0.4", "send TouchPad OnDrag 100,0", "wait 1", "send TouchPad OnPress False");
        float[] hero = game.Pos("Warrior");
        Assert.True(hero[0] > 1f);
        // The hero moved right by more than 1, and the marker sits exactly 1 above the hero's
        // position.
        Assert.Equal(new[] { hero[0], hero[1] + 1f, hero[2] }, game.Pos("HeroMarker"));
    }
}
