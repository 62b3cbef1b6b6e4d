/*
 * Checks, for each market choice, which Android intents the comment and other-apps buttons build,
 * by reading the calls logged on AndroidJavaObject. Also boots the menu repeatedly to check that
 * the rating window comes up every third start until the player rates. Both tests read the shared
 * call log and end by requiring no logged errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreLinksTests : GameTest
{
    /// <summary>
    /// Single arguments of every logged call to the named method, in call order; a call with any
    /// other argument count gives null.
    /// </summary>
    static object[] Args(string method)
    {
        return AndroidJavaObject.Calls.Where(c => c.Method == method).Select(c => c.Args.Length == 1 ? c.Args[0] : null).ToArray();
    }

    [Theory]
    [InlineData(Market.Bazar, "ACTION_EDIT", "bazaar://details?id=com.example.runner", "bazaar://collection?slug=by_author&aid=melmelio")]
    [InlineData(Market.Cando, "ACTION_VIEW", "cando://leave-review?id=com.example.runner", "cando://publisher?id=")]
    [InlineData(Market.IranApps, "ACTION_VIEW", "iranapps://app/com.example.runner?a=comment&r=5", "iranapps://user/")]
    [InlineData(Market.Myket, "ACTION_VIEW", "myket://comment/#Intent;scheme=comment;package=com.example.runner;end", "http://myket.ir/DeveloperApps.aspx?Packagename=com.example.runner")]
    [InlineData(Market.None, null, null, null)]
    public void TheButtonsOpenTheChosenMarketsAddresses(Market market, string action, string review, string others)
    {
        Runner.Boot("Start");
        Object.FindObjectOfType<comment>().Current = market;
        Runner.Wait(1);
        // Clearing after the wait keeps only calls made by the two clicks below.
        AndroidJavaObject.Calls.Clear();
        // With no market the comment button cannot be clicked, while the other-apps button still
        // can but starts no activity.
        Assert.Equal(market != Market.None, Runner.Click("BtnComment"));
        Assert.True(Runner.Click("BtnOtherApps"));
        if (market == Market.None)
        {
            Assert.Empty(Args("startActivity"));
            return;
        }
        // The comment action varies by market while other apps uses ACTION_VIEW in every row;
        // review comes first because it is clicked first.
        Assert.Equal(new object[] { "android.content.Intent." + action, "android.content.Intent.ACTION_VIEW" }, Args("setAction"));
        Assert.Equal(new object[] { review, others }, Args("parse"));
        Assert.All(Args("setData"), u => Assert.Equal("android.net.Uri.parse", ((AndroidJavaObject)u).ClassName));
        Assert.Equal(2, Args("startActivity").Length);
        Assert.All(Args("startActivity"), i => Assert.Equal("android.content.Intent", ((AndroidJavaObject)i).ClassName));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRatingWindowOpensEveryThirdStartUntilThePlayerRates()
    {
        string opened = "";
        for (int start = 1; start <= 9; start++)
        {
            Runner.Boot("Start");
            Runner.Wait(0.1f);
            if (SceneAndWindowController.Instance.ActiveWindow() != "Rate") continue;
            opened += start + " ";
            Assert.True(Runner.Click(start == 3 ? "BtnLater" : "BtnRate"));
            Assert.Equal(string.Empty, SceneAndWindowController.Instance.ActiveWindow());
            Assert.Equal(start == 3 ? 0 : 1, Args("startActivity").Length);
        }
        // Only starts 3 and 6 show the window: after rating at 6, start 9 no longer offers it, yet
        // GameCount still reaches 9.
        Assert.Equal("3 6 ", opened);
        Assert.Equal(9, PublicDataControl.PDC.GameCount);
        Assert.True(PublicDataControl.PDC.setComment);
        Assert.Empty(Errors);
    }
}
