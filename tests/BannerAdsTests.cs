/*
 * Checks the ad plugin through the calls that AndroidJavaObject records, with Calls picking out
 * the calls of one Java method. Each test drives the game with Runner and then compares those
 * calls' count and arguments. One test goes from the menu to the map; the other plays a run to its
 * end, with or without the scene's AdadShow object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BannerAdsTests : GameTest
{
    static AndroidJavaObject.Record[] Calls(string method)
    {
        return AndroidJavaObject.Calls.Where(c => c.Method == method).ToArray();
    }

    [Fact]
    public void ThePluginStartsOnceAndEachSceneCreatesItsBanner()
    {
        ToMenu();
        Assert.True(Runner.Click("BtnStart"));
        Assert.True(WaitFor(() => Engine.ActiveScene == "Main", 2));
        Runner.Wait(0.1f);
        // From the menu to the map, the plugin instance is fetched and initialized once, yet three
        // banners are created. Each banner passes the initialization's first argument, the
        // position pair as arguments 1 and 2, and an AdListener as argument 3.
        Assert.Single(Calls("getInstance"));
        AndroidJavaObject.Record init = Assert.Single(Calls("initializeAdad"));
        AndroidJavaObject.Record[] banners = Calls("createBannerAds");
        Assert.Equal(3, banners.Length);
        foreach (AndroidJavaObject.Record b in banners)
        {
            Assert.Equal(init.Args[0], b.Args[0]);
            Assert.Equal(new object[] { "bottom", "center" }, b.Args.Skip(1).Take(2).ToArray());
            Assert.IsType<AdListener>(b.Args[3]);
        }
        Assert.Empty(Calls("showInterstitial"));
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFinishedRunShowsAnInterstitialWhereTheSceneHasTheBanner(bool banner)
    {
        StartMission(0);
        // Destroying the AdadShow object leaves the run without its banner, so closing the end
        // window must prepare no interstitial.
        if (!banner) Object.Destroy(Object.FindObjectOfType<AdadShow>().gameObject);
        SceneAndWindowController swc = SceneAndWindowController.Instance;
        // WaitFor counts simulated frames, so the run has to end by itself within 30 seconds of
        // frames.
        Assert.True(WaitFor(() => swc.ActiveWindow() == "GameOver", 30));
        Assert.Empty(Calls("prepareInterstitial"));
        Assert.True(Runner.Click("BtnCloseGameOver"));
        Assert.Equal("GameFinish", swc.ActiveWindow());
        Assert.Equal(banner ? 1 : 0, Calls("prepareInterstitial").Length);
        if (banner)
        {
            Assert.IsType<InterstitialAdListener>(Calls("prepareInterstitial")[0].Args[0]);
            Assert.Equal(AdadShow.activity, Assert.Single(Calls("showInterstitial")).Args[0]);
        }
        Assert.Empty(Errors);
    }
}
