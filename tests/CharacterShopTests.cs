// The character shop: buying, choosing an owned character, and what the choice gives a run.
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterShopTests : GameTest
{
    static charControl Shop() => SceneAndWindowController.Instance.InnerWindow.Single(w => w.RootName == "Characters").Window.GetComponent<charControl>();

    [Fact]
    public void BuyingACharacterUnlocksAndSelectsItForTheNextRun()
    {
        ToMenu();
        Assert.True(Runner.Click("BtnCharacters"));
        // The first character starts selected and owned, so its buy button is hidden.
        Assert.True(Shop().Players[0].tglPlayer.isOn && !Shop().Players[0].BtnBuy.gameObject.activeSelf);
        Assert.True(Runner.Click("BtnBuyCharProfessional"));
        // Coins are stored as hundredths of the shown amount, so 5 shows as 500. That is too few
        // for the professional character, so LowCoin opens and nothing is spent.
        Assert.Equal("LowCoin", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(5, PublicDataControl.PDC.Coin, 6);
        Runner.Key(KeyCode.Escape);
        Assert.True(Runner.Click("BtnBuyCharStandard"));
        // Buying the standard character drops the shown coins to 200, so it costs 3 stored coins,
        // and a second click on its buy button no longer succeeds.
        Assert.Equal("200", ShowCG.Instance.txtCoin.text);
        Assert.False(Runner.Click("BtnBuyCharStandard"));
        charControl shop = Shop();
        Assert.Equal(1, (int)shop.Selected);
        // Clicking the locked professional toggle leaves the bought standard character selected.
        Assert.True(Runner.Click("TglCharProfessional"));
        Assert.Equal(1, (int)shop.Selected);
        ToMenu();
        Runner.Click("BtnCharacters");
        Assert.False(Shop().Players[1].gPrice.activeSelf);
        Assert.True(Shop().Players[2].imgLock.gameObject.activeSelf);
        // After a fresh menu the standard character stays bought, and it is the one the run
        // spawns.
        StartMission(0);
        Assert.Equal(PackageTypes.Standard, (int)gp.Instance.pIndex);
        Assert.Equal("PlayerStandard(Clone)", gp.Instance.Player.name);
        Assert.Empty(Errors);
    }
}
