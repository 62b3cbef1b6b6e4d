// The first start's balance, the encrypted saves read back the same, and a restart shows the
// same balances.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WalletTests : GameTest
{
    /// <summary>As a restart of the host: the preferences are read again from their file.</summary>
    static void Restart() => PlayerPrefs.FilePath = PlayerPrefs.FilePath;

    [Fact]
    public void TheFirstStartHoldsFiveCoinsAndARestartShowsWhatWasSpent()
    {
        ToMenu();
        // A fresh start holds 5 coins and 0.4 gems, which the labels show as 500 and 40, so each
        // label is the stored value times 100.
        Assert.Equal(5, PublicDataControl.PDC.Coin, 6);
        Assert.Equal(0.4, PublicDataControl.PDC.Gem, 6);
        Assert.Equal("500", ShowCG.Instance.txtCoin.text);
        Assert.Equal("40", ShowCG.Instance.txtGem.text);
        Runner.Click("BtnRides");
        Runner.Wait(1);
        Runner.Click("BtnNextRide");
        // Buying the next ride takes the shown balance from 500 to 200; after Restart the same 200
        // and the untouched 40 gems must reappear.
        Assert.True(Runner.Click("BtnBuyRide"));
        Assert.Equal("200", ShowCG.Instance.txtCoin.text);
        Restart();
        ToMenu();
        Assert.Equal("200", ShowCG.Instance.txtCoin.text);
        Assert.Equal("40", ShowCG.Instance.txtGem.text);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EverySaveReadsBackTheSameAfterARestart()
    {
        // Each record writes its own save; after Restart fresh instances reload them, and their
        // ToString output joins the fields with semicolons in the order set here.
        new PublicDataControl { Coin = 12.34, Gem = 0.56, HS = 789, GameCount = 3, setComment = true }.Save();
        new History { BestScore = 10, TotalMeter = 20, TotalCoin = 30, TotalGem = 40, BestMeter = 50, SaveInServer = true }.Save();
        new Award { ID = 7, Amount = 20, Consume = true, Desc = "جایزه {0}" }.Save();
        new Profile { UserName = "علی", Email = "a@b.c", SendToServer = true }.Save();
        new HistoryBuy { History = "gems_small,gems_large,", SendToServer = true }.Save();
        new RideInformation { Name = "Ride1", Description = "اسب", Buy = true, Use = true }.Save();
        Restart();
        PublicDataControl pdc = new PublicDataControl(); pdc.Reload();
        // Rounding to 9 places lets the reloaded doubles match 12.34 and 0.56 even if the round
        // trip shifts their last digits.
        Assert.Equal(new object[] { 12.34, 0.56, 789.0, 3, true }, new object[] { Math.Round(pdc.Coin, 9), Math.Round(pdc.Gem, 9), pdc.HS, pdc.GameCount, pdc.setComment });
        History h = new History(); h.Reload();
        Assert.Equal("10;20;30;40;50;True;", h.ToString());
        Award a = new Award(); a.Relaod();
        Assert.Equal("7;20;True;جایزه {0};", a.ToString());
        Profile p = new Profile(); p.Relaod();
        Assert.Equal("علی;a@b.c;True;", p.ToString());
        HistoryBuy b = new HistoryBuy(); b.Relaod();
        Assert.Equal("gems_small,gems_large,;True", b.ToString());
        RideInformation r = new RideInformation { Name = "Ride1" }; r.Reload();
        Assert.True(r.Buy && r.Use);
        // The profile sits under an encrypted key, and its stored value must not hold the user
        // name as plain text.
        Assert.DoesNotContain(PlayerPrefs.GetString("ProfileRunner".Encrypt()), "علی");
    }

    [Fact]
    public void ASealedFloatHoldsItsValueUnderAnOffsetAndReadsItBack()
    {
        SealedFloat s = 1234.5f;
        s.FakeValue = 999f;
        // Changing FakeValue does not change the value read through the cast.
        Assert.Equal(1234.5f, (float)s);
        s++;
        s = s + 2.5f;
        s--;
        // 1234.5 + 1 + 2.5 − 1 = 1237.
        Assert.Equal(1237f, (float)s, 3);
        s.Save("Sealed");
        Restart();
        SealedFloat r = 7f;
        r.Load("Sealed");
        Assert.Equal(1237f, (float)r, 3);
        SealedFloat none = 7f;
        // A key that was never saved leaves the existing 7 in place.
        none.Load("NeverSaved");
        Assert.Equal(7f, (float)none);
        SealedFloat counted = default, taken = default;
        // Default values step from 0, giving 1 and −1.
        counted++;
        taken--;
        Assert.Equal((1f, -1f), ((float)counted, (float)taken));
    }

    [Fact]
    public void EncryptorRoundTripsTheEmptyTextAndRefusesTextItDidNotMake()
    {
        string cipher = "".Encrypt();
        Assert.Equal(cipher, Encryptor.Encrypt(""));
        Assert.NotEqual("", cipher);
        Assert.Equal("", cipher.Decrypt());
        // Prefixing or cutting the cipher must make Decrypt throw instead of returning text.
        Assert.ThrowsAny<Exception>(() => ("x" + cipher).Decrypt());
        Assert.ThrowsAny<Exception>(() => cipher.Substring(4).Decrypt());
        // Encode gives 64 lowercase hex digits, and differs between the empty text and ".".
        Assert.Matches("^[0-9a-f]{64}$", Encryptor.Encode(""));
        Assert.NotEqual(Encryptor.Encode(""), Encryptor.Encode("."));
    }

    [Theory]
    [InlineData("not a cipher text")]
    [InlineData("AAAAAAAAAAAAAAAAAAAAAA==")]
    [InlineData("abc")]
    public void ATamperedSaveReadsBackAsZero(string tampered)
    {
        42.Save("Count");
        4.5f.Save("Rate");
        Assert.Equal(42, 0.Load("Count"));
        Assert.Equal(4.5f, 0f.Load("Rate"));
        // The "abc" row stores a valid cipher of a non-number; the other rows store text that is
        // no cipher at all. Every case, like a missing key, must load as 0.
        string value = tampered == "abc" ? tampered.Encrypt() : tampered;
        PlayerPrefs.SetString("Count".Encrypt(), value);
        PlayerPrefs.SetString("Rate".Encrypt(), value);
        Assert.Equal(0, 0.Load("Count"));
        Assert.Equal(0f, 0f.Load("Rate"));
        Assert.Equal(0, 0.Load("Missing"));
    }
}
