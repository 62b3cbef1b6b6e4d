/*
 * Checks that watching a rewarded video grants its reward and that the ad control then holds a new
 * ad id for that zone, for the menu coin and ride videos and the revive video in a run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VideoAdsTests : GameTest
{
    /// <summary>
    /// Text of the first Text object with this name; First throws when none exists.
    /// </summary>
    static string Text(string name)
    {
        return Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    [Fact]
    public void EachMenuVideoPaysItsOwnZoneAndTheZoneIsRequestedAgain()
    {
        ToMenu();
        Assert.True(TapsellControl.available_GetCoin);
        string coinAd = TapsellControl.ad_GetCoin;
        Assert.True(Runner.Click("BtnCoinShop"));
        Assert.True(Runner.Click("BtnFreeCoin"));
        Assert.Equal(600, PublicDataControl.PDC.GetCoinReal());
        Assert.Contains("100", Text("Message"));
        Assert.True(TapsellControl.available_GetCoin);
        Assert.NotEqual(coinAd, TapsellControl.ad_GetCoin);

        Assert.True(Runner.Click("BtnAction"));
        Runner.Key(KeyCode.Escape);
        Assert.True(Runner.Click("BtnRides"));
        Runner.Wait(1);
        string rideAd = TapsellControl.ad_UnlockDevice;
        Assert.True(Runner.Click("BtnVideoRide"));
        // The ride video pays in progress, not coins: the counter moves to 1/10 and the balance
        // stays at the 600 reached above.
        Assert.Equal("1/10", Text("VideoCounter"));
        Assert.Equal(600, PublicDataControl.PDC.GetCoinReal());
        Assert.True(TapsellControl.available_UnlockDevice);
        Assert.NotEqual(rideAd, TapsellControl.ad_UnlockDevice);
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void ARunRequestsItsZonesAndTheDeathVideoRevivesForFree(int mission, bool addTime)
    {
        // Stores a sealed 100 under Mission00 before the mission is started.
        Build.Sealed(100).Save("Mission00");
        StartMission(mission);
        Assert.True(TapsellControl.available_WhenDie);
        Assert.True(TapsellControl.available_DobuleCoin);
        // Per the two data rows, only mission 1 requests the add-time zone.
        Assert.Equal(addTime, TapsellControl.available_AddTime);
        int gems = PublicDataControl.PDC.GetGemReal();
        SceneAndWindowController swc = SceneAndWindowController.Instance;
        // WaitFor returns false if the game-over window has not appeared within its limit of 30.
        Assert.True(WaitFor(() => swc.ActiveWindow() == "GameOver", 30));
        string dieAd = TapsellControl.ad_WhenDie;
        Assert.True(Runner.Click("BtnReviveVideo"));
        Assert.NotEqual("GameOver", swc.ActiveWindow());
        Assert.True(MovementControl.Instance.ReviveCounter.activeSelf);
        // Reviving through the video leaves the gem balance as it was before death.
        Assert.Equal(gems, PublicDataControl.PDC.GetGemReal());
        Assert.NotEqual(dieAd, TapsellControl.ad_WhenDie);
        Assert.Empty(Errors);
    }
}
