/*
 * Checks the lines printed for ad calls, the rank screen opened through UIManager static calls,
 * and the FPS and Test scene fragments. Ad behaviour is seen only in printed '[Ad]
 * AndroidJavaObject.Call' lines, taken from game.Output at start-up or from what game.Type
 * returns. The banner follows the loading screen, and the interstitial is asked for when the end
 * screen closes.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Issue 14: the ad calls, the rank screen and the debug tools (frame rate, JSON checks).
/// </summary>
public class Issue14_AdsTests
{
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
        // Sends the received-ad callback to InitializeAd; the banner is hidden again rather than
        // shown.
        string printed = game.Type("send InitializeAd onAdsMogoReceiveAd");
        Assert.Contains("[Ad] AndroidJavaObject.Call setMogoVisibilityGone()", printed);
        Assert.DoesNotContain("setMogoVisibility()", printed);
    }

    [Fact]
    public void BannerShowsWithTheLoadingScreenAndHidesWithIt()
    {
        GameRun game = new GameRun();
        // After Start, the loading screen is still up one second later and the banner has been
        // shown.
        string shown = game.Type("click BtnNewGame", "wait 2", "click Level1", "click BtnStart", "wait 1");
        Assert.Contains("Loading(Clone)", game.Screen());
        Assert.Contains("[Ad] AndroidJavaObject.Call setMogoVisibility()", shown);
        Assert.DoesNotContain("setMogoVisibilityGone", shown);
        // One more second closes the loading screen and hides the banner with it.
        string hidden = game.Type("wait 1");
        Assert.DoesNotContain("Loading(Clone)", game.Screen());
        Assert.Contains("[Ad] AndroidJavaObject.Call setMogoVisibilityGone()", hidden);
    }

    [Fact]
    public void InterstitialIsAskedForWhenTheEndScreenCloses()
    {
        GameRun game = new GameRun();
        // With guides skipped and no attacks, 80 seconds let the level end. The end screen is up,
        // but no interstitial has been asked for yet.
        string opened = game.Type("click BtnNewGame", "wait 2", "click BtnSkipAll", "click BtnEnter", "click Level1", "click BtnStart", "wait 80");
        Assert.Contains("EndGame(Clone)", game.Screen());
        Assert.DoesNotContain("showInterstitialAd", opened);
        string closed = game.Type("click BtnExit");
        Assert.Contains("[Ad] AndroidJavaObject.Call showInterstitialAd()", closed);
        Assert.DoesNotContain("EndGame(Clone)", game.Screen());
    }

    [Fact]
    public void RankScreenOpensAndCloses()
    {
        GameRun game = new GameRun();
        game.CallStatic("UIManager", "ShowRankUI");
        // The newlines and indentation pin Rank(Clone) at one nesting depth in the dump.
        Assert.Contains("\n      Rank(Clone)\n", game.Screen().Replace("\r", ""));
        game.CallStatic("UIManager", "HideRankUI");
        Assert.DoesNotContain("Rank(Clone)", game.Screen());
        game.CallStatic("UIManager", "ShowRankUI");
        // Showing the rank screen again after hiding it leaves exactly one instance.
        Assert.Single(Regex.Matches(game.Screen(), "Rank\\(Clone\\)"));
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
        // Only the start of each log line is checked; the serialized JSON follows the opening
        // brace.
        Assert.Contains("[Log] 序列化成功，结果：{", printed);
        Assert.Contains("[Log] 反序列化成功", printed);
    }

    [Fact]
    public void TestPanelWritesAndReadsAnEquipmentAsJson()
    {
        GameRun game = new GameRun();
        game.Type("place Scenes/Test", "click Write");
        // Write puts JSON holding a 36-character GUID into Result. After Read, Result holds a
        // 36-character GUID.
        Assert.Matches("Result \"\\{.*\"Guid\":\"[0-9a-f-]{36}\"", game.Screen());
        game.Type("click Read");
        Assert.Matches("Result \"成功，GUID:[0-9a-f-]{36}\"", game.Screen());
    }
}
