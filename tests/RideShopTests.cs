// The ride shop of the menu: browsing, the preview turned by touch and by itself, the typed
// description, buying, the ride in use, the ten videos that buy ride 0, and leaving the shop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideShopTests : GameTest
{
    mainEventsStart menu;

    /// <summary>
    /// Coins are set after the menu loads (5 stored by default), and the shop gets 0.6 seconds of
    /// frames to open before it is used.
    /// </summary>
    void OpenRides(double coins = 5)
    {
        ToMenu();
        menu = mainEventsStart.Instance;
        PublicDataControl.PDC.Coin = coins;
        Assert.True(Runner.Click("BtnRides"));
        Runner.Wait(0.6f);
    }

    static GameObject Preview() => TouchRotate.Instance.Player;

    /// <summary>
    /// A control counts as shown when FindObjectsOfType returns a Selectable of that name; this is
    /// how the tests see buttons hidden at the ends of the list or after buying.
    /// </summary>
    static bool Shown(string name) => Object.FindObjectsOfType<Selectable>().Any(s => s.name == name);

    [Fact]
    public void BrowseTurnTheModelReadTheDescriptionBuyAndUseARide()
    {
        OpenRides();
        Assert.Equal("RidePreview0(Clone)", Preview().name);
        // The shop opens on ride 0, with no previous button and a shown price of 200.
        Assert.False(Shown("BtnPrevRide"));
        Assert.Equal("200", menu.txtPrice.text);
        Text description = menu.txtDescription.TxtShow;
        // The description is typed out: at first only 1 to 20 characters show, and after a second
        // the whole text is there.
        Assert.InRange(description.text.Length, 1, 20);
        Runner.Wait(1);
        Assert.Equal("موتور سریع که دوبار می پرد".faConvert(), description.text);
        Runner.Drag(430, 445);
        // The drag turns the model to 351 degrees (135 + 216). Left untouched for 3.5 seconds, it
        // then spins by itself at 10 degrees a second, compared modulo 360 because Euler angles
        // wrap.
        Assert.Equal(135f + 216f, Preview().transform.localEulerAngles.y, 2);
        Runner.Wait(3.5f);
        float spun = Preview().transform.localEulerAngles.y;
        Runner.Wait(1);
        Assert.Equal((spun + 10f) % 360f, Preview().transform.localEulerAngles.y, 1);
        // A drag to the right that leaves the model still spins it to the right.
        Runner.Drag(430, 900);
        spun = Preview().transform.localEulerAngles.y;
        Runner.Wait(1);
        Assert.Equal((spun + 10f) % 360f, Preview().transform.localEulerAngles.y, 1);
        Assert.True(Runner.Click("BtnNextRide"));
        Assert.Equal("RidePreview1(Clone)", Preview().name);
        // Moving to ride 1 swaps the preview, leaving exactly one preview object in the scene.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("RidePreview"));
        Assert.True(Runner.Click("BtnBuyRide"));
        // Ride 1 costs 3 stored coins (5 → 2, shown as 200), and using it sets RideIndex to 1.
        Assert.Equal("200", ShowCG.Instance.txtCoin.text);
        Assert.True(Runner.Click("TglUseRide"));
        Assert.Equal(1, (int)initGame.RideIndex);
        Assert.True(Runner.Click("BtnNextRide"));
        // Ride 2 is the last, so the next button hides. With 2 coins left, buying it fails with
        // LowCoin and nothing is spent.
        Assert.False(Shown("BtnNextRide"));
        Assert.True(Runner.Click("BtnBuyRide"));
        Assert.Equal("LowCoin", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(2, PublicDataControl.PDC.Coin, 6);
        Runner.Key(KeyCode.Escape);
        Assert.True(Runner.Click("BtnHideRides"));
        Runner.Wait(0.6f);
        // Hiding the shop and waiting 0.6 seconds deactivates both the shop UI and the preview
        // location.
        Assert.False(menu.UIRides.activeSelf);
        Assert.False(menu.ShowRidesLocation.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void OneRideIsInUseWhereverTheShopIsBrowsed()
    {
        OpenRides(20);
        Runner.Click("BtnNextRide");
        Runner.Click("BtnBuyRide");
        Runner.Click("BtnNextRide");
        Runner.Click("BtnBuyRide");
        Runner.Click("TglUseRide");
        Runner.Click("BtnPrevRide");
        Runner.Click("TglUseRide");
        // With rides 1 and 2 bought, turning on ride 1's use toggle turns off ride 2's, so only
        // one Use flag is set.
        Assert.Equal(new[] { false, true, false }, menu.RidesShow.Select(r => r.Use));
        Runner.Click("BtnNextRide");
        Runner.Click("BtnPrevRide");
        Runner.Click("BtnPrevRide");
        Assert.False(Shown("BtnPrevRide"));
        // Browsing back to ride 0 hides the previous button but doesn't change the ride in use.
        Assert.Equal(1, (int)initGame.RideIndex);
        ToMenu();
        menu = mainEventsStart.Instance;
        // RideIndex survives a reboot of the menu, and the shop reopens on the ride in use with
        // both arrows shown.
        Assert.Equal(1, (int)initGame.RideIndex);
        Runner.Click("BtnRides");
        Runner.Wait(0.6f);
        Assert.Equal("RidePreview1(Clone)", Preview().name);
        Assert.True(Shown("BtnPrevRide") && Shown("BtnNextRide"));
        Assert.True(Runner.Click("TglUseRide"));
        // Turning off the use toggle of the ride in use leaves no ride in use and sets RideIndex
        // to -1.
        Assert.Equal(-1, (int)initGame.RideIndex);
        Assert.DoesNotContain(true, menu.RidesShow.Select(r => r.Use));
    }

    [Fact]
    public void TenCompletedVideosBuyRideZero()
    {
        OpenRides();
        Assert.True(menu.VideoRide.gameObject.activeSelf);
        for (int i = 0; i < 9; i++) Assert.True(Runner.Click("BtnVideoRide"));
        // Nine videos show 9/10 and buy nothing.
        Assert.Equal("9/10", menu.txtVideoRideCounter.text);
        Assert.False(menu.RidesShow[0].Buy);
        // SeeVideoRide(false) is called between visits, and after the menu reboots the counter
        // still reads 9/10.
        menu.SeeVideoRide(false);
        ToMenu();
        menu = mainEventsStart.Instance;
        Runner.Click("BtnRides");
        Runner.Wait(0.6f);
        Assert.Equal("9/10", menu.txtVideoRideCounter.text);
        Assert.True(Runner.Click("BtnVideoRide"));
        // The tenth video buys ride 0: the use toggle replaces the buy button, the video button
        // hides after 0.6 seconds, and no coins are spent.
        Assert.True(menu.RidesShow[0].Buy);
        Assert.True(Shown("TglUseRide"));
        Assert.False(Shown("BtnBuyRide"));
        Runner.Wait(0.6f);
        Assert.False(menu.VideoRide.gameObject.activeSelf);
        Assert.Equal(5, PublicDataControl.PDC.Coin, 6);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRidesScreenCoversTheMenuUntilItIsHidden()
    {
        ToMenu();
        menu = mainEventsStart.Instance;
        Runner.Click("BtnRides");
        // Clicking BtnRides twice in a row must still let the shop be hidden. After a second, the
        // camera index is back at 0 and the rides button can be clicked again.
        Runner.Click("BtnRides");
        Runner.Wait(0.6f);
        Assert.True(Runner.Click("BtnHideRides"));
        Runner.Wait(1);
        Assert.Equal(0, menu.aaCamera.currentIndex);
        Assert.True(Runner.Click("BtnRides"));
    }
}
