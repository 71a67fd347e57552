using System;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Issue 14: the ad calls, the rank screen and the debug tools (frame rate, JSON checks).
/// </summary>
public class Issue14_AdsTests
{
    /// <summary>
    /// Nothing in the game calls UIManager.ShowRankUI/HideRankUI and no object has a method that
    /// does, so the test calls them in the run's own load context.
    /// </summary>
    private static void CallStatic(GameRun game, string typeName, string method)
    {
        AssemblyLoadContext context = (AssemblyLoadContext)typeof(GameRun).GetField("context", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        foreach (Assembly assembly in context.Assemblies)
        {
            Type type = assembly.GetType(typeName);
            if (type != null)
            {
                type.GetMethod(method).Invoke(null, null);
                return;
            }
        }
        throw new ArgumentException(typeName);
    }

    [Fact]
    public void StartInitialisesTheAdsWithTheBannerHidden()
    {
        GameRun game = new GameRun();
        Assert.Contains("[Ad] AndroidJavaObject.Call addBannerAd(ANDROID_APP_ID_PLACEHOLDER, isTop)", game.Output);
        Assert.Contains("[Ad] AndroidJavaObject.Call initInterstitialAd(ANDROID_APP_ID_PLACEHOLDER)", game.Output);
        Assert.Contains("[Ad] AndroidJavaObject.Call setMogoVisibilityGone()", game.Output);
    }

    [Fact]
    public void AReceivedAdKeepsTheBannerHidden()
    {
        GameRun game = new GameRun();
        string printed = game.Type("send InitializeAd onAdsMogoReceiveAd");
        Assert.Contains("[Ad] AndroidJavaObject.Call setMogoVisibilityGone()", printed);
        Assert.DoesNotContain("setMogoVisibility()", printed);
    }

    [Fact]
    public void RankScreenOpensAndCloses()
    {
        GameRun game = new GameRun();
        CallStatic(game, "UIManager", "ShowRankUI");
        Assert.Contains("    Anchor\n      Rank(Clone)\n", game.Screen().Replace("\r", ""));
        CallStatic(game, "UIManager", "HideRankUI");
        Assert.DoesNotContain("Rank", game.Screen());
        CallStatic(game, "UIManager", "ShowRankUI");
        Assert.Single(Regex.Matches(game.Screen(), "Rank"));
    }

    [Fact]
    public void FpsLabelShowsTheFrameRate()
    {
        GameRun game = new GameRun();
        game.Type("place Scenes/FPS", "wait 0.5");
        Assert.Contains("Rate \"30.00 FPS\"", game.Screen());
    }

    [Fact]
    public void FpsTestJsonRoundTripsAnEquipment()
    {
        GameRun game = new GameRun();
        string printed = game.Type("place Scenes/FPS", "click TestJson");
        Assert.Contains("[Log] 序列化成功，结果：{\"EquipId\":0,", printed);
        Assert.Contains("\"Guid\":", printed);
        Assert.Contains("[Log] 反序列化成功", printed);
    }

    [Fact]
    public void TestPanelWritesAndReadsAnEquipmentAsJson()
    {
        GameRun game = new GameRun();
        game.Type("place Scenes/Test", "click Write");
        Assert.Matches("Result \"\\{.*\"Guid\":\"[0-9a-f-]{36}\"", game.Screen());
        game.Type("click Read");
        Assert.Matches("Result \"成功，GUID:[0-9a-f-]{36}\"", game.Screen());
    }
}
