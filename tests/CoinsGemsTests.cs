// Gems into coins, the free-coin video, the gem store (unpaid and paid), and awards saved or
// handed out by the server.
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinsGemsTests : GameTest
{
    static string Message() => MSGBox.Instance.txtShow.text.Replace("\r\n", " ");

    [Fact]
    public void AServerAwardThenGemsIntoCoinsAFreeVideoAndAnUnpaidGemPack()
    {
        // The award reads as ID;amount;description, the same form EachServerCallReportsItsResult
        // checks. This award therefore has ID 5 and adds 20 gems: the menu opens with its message,
        // and the shown gems go from 40 to 60.
        GameServer server = StartServer("5;20;شما {0} جم جایزه گرفتید");
        ToMenu();
        Assert.Equal("MSGBox", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal("شما 20 جم جایزه گرفتید".faConvert(), Message());
        Assert.Equal("60", ShowCG.Instance.txtGem.text);
        Assert.Contains(server.Records, r => r.Action == "AwardsDeliverGet" && r.Data.Decrypt() == "5");
        Assert.True(Runner.Click("BtnAction"));
        Assert.True(Runner.Click("BtnCoinShop"));
        // Shown values are the stored ones times 100. The first pack takes 0.5 stored gems (50
        // shown) for 30 stored coins, so gems go 60 → 10 and coins go 500 → 3,500, and the message
        // names both 50 and 3,000.
        Assert.True(Runner.Click("BtnGem2Coin0"));
        Assert.Equal("10", ShowCG.Instance.txtGem.text);
        Assert.Equal("3,500", ShowCG.Instance.txtCoin.text);
        Assert.Contains("50", Message());
        Assert.Contains("3,000", Message());
        Assert.True(Runner.Click("BtnAction"));
        Assert.Equal("Coin", SceneAndWindowController.Instance.ActiveWindow());
        // The free-coin video adds 100 shown coins, which is 1 stored coin.
        Assert.True(Runner.Click("BtnFreeCoin"));
        Assert.Equal("3,600", ShowCG.Instance.txtCoin.text);
        Assert.Contains("100", Message());
        Assert.True(Runner.Click("BtnAction"));
        Assert.True(Runner.Click("BtnGemShop"));
        // The store is unpaid, as GameTest's constructor sets it, so the small pack is requested
        // by its product name, a failure message shows, and the 0.1 stored gems stay.
        Assert.True(Runner.Click("BtnBuyGem0"));
        Assert.Equal("خرید انجام نشد".faConvert(), Message());
        Assert.Equal("gems_small", BillingStore.Requests.Last());
        Assert.Equal(0.1, PublicDataControl.PDC.Gem, 6);
        // Going back to the menu while the award server still runs neither adds the award again
        // nor opens a window.
        ToMenu();
        Assert.Equal(0.1, PublicDataControl.PDC.Gem, 6);
        Assert.Equal(36, PublicDataControl.PDC.Coin, 6);
        Assert.Equal("", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Empty(Errors);
    }

    [Fact]
    public void GemsTurnIntoCoinsOnlyWhenThereAreEnough()
    {
        ToMenu();
        Assert.True(Runner.Click("BtnCoinShop"));
        // 0.99 stored gems is just short of the 100 shown gems the second pack needs, so LowGem
        // opens and the coins stay at 5. With exactly 1 the pack goes through, leaving 0 gems and
        // adding 70 stored coins (5 → 75, shown as 7,500).
        PublicDataControl.PDC.Gem = 0.99;
        Assert.True(Runner.Click("BtnGem2Coin1"));
        Assert.Equal("LowGem", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(5, PublicDataControl.PDC.Coin, 6);
        Runner.Key(KeyCode.Escape);
        PublicDataControl.PDC.Gem = 1;
        Assert.True(Runner.Click("BtnGem2Coin1"));
        Assert.Equal("MSGBox", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal("0", ShowCG.Instance.txtGem.text);
        Assert.Equal("7,500", ShowCG.Instance.txtCoin.text);
    }

    [Fact]
    public void APaidGemPackAddsItsGemsAndIsSavedAndSent()
    {
        GameServer server = StartServer();
        // With the store paid, the medium pack raises the shown gems from 40 to 290. It also
        // records the product in the saved purchase history and posts that history, with the gem
        // total, to the server.
        BillingStore.SetPaidForTests(true);
        ToMenu();
        Assert.True(Runner.Click("BtnGemShop"));
        Assert.True(Runner.Click("BtnBuyGem1"));
        Assert.Equal("290", ShowCG.Instance.txtGem.text);
        HistoryBuy h = new HistoryBuy();
        h.Relaod();
        Assert.Equal("gems_medium,", h.History);
        Assert.True(WaitFor(() => server.Records.Any(r => r.Action == "HistoryBuy" && r.Data.Decrypt() == "gems_medium,;False;;;290")));
        BillingStore.SetPaidForTests(false);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ASavedAwardIsAddedOnce()
    {
        GameServer server = StartServer();
        // An award saved before the menu opens is added once (40 + 15 = 55), is reported to the
        // server by its ID, and shows no message; a second visit keeps 55.
        new Award { ID = 9, Amount = 15, Desc = "" }.Save();
        ToMenu();
        Assert.Equal("55", ShowCG.Instance.txtGem.text);
        Assert.Contains(server.Records, r => r.Action == "AwardsDeliverGet" && r.Data.Decrypt() == "9");
        Assert.Equal("", SceneAndWindowController.Instance.ActiveWindow());
        ToMenu();
        Assert.Equal("55", ShowCG.Instance.txtGem.text);
    }
}
