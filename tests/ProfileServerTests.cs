/*
 * Checks the profile window and SaveInServer's server calls against the GameServer that
 * StartServer sets up, reading what it received through Posted and what was stored through Saved.
 * Replies come over HTTP, so WaitNet steps frames until a condition holds or ten seconds of
 * wall-clock time pass, rather than counting simulated time as WaitFor does. Each theory runs once
 * with the server answering and once after it is stopped.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileServerTests : GameTest
{
    // Frames until the condition holds, for answers over HTTP (10 s of real time at most).
    static bool WaitNet(Func<bool> condition)
    {
        // Sleeping a millisecond per frame gives HTTP replies real time to arrive. The condition
        // is checked once more after the loop, so a reply landing on the last step still counts.
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Step(Runner.Frame);
            Thread.Sleep(1);
        }
        return condition();
    }

    string[] Posted(string action)
    {
        // Record data arrives encrypted, so it is decrypted before any comparison.
        return Server.Records.Where(r => r.Action == action).Select(r => Encryptor.Decrypt(r.Data)).ToArray();
    }

    static Profile Saved()
    {
        // A new Profile reloads from the preferences, so this shows what was stored rather than
        // what the window holds.
        Profile p = new Profile();
        p.Relaod();
        return p;
    }

    [Fact]
    public void AnEmptyNameIsMarkedAndNotSent()
    {
        StartServer();
        ToMenu();
        Assert.True(Runner.Click("BtnProfile"));
        // A name made only of spaces turns the field red, keeps the profile window open and stores
        // no name.
        Assert.True(Runner.Type("InputUserName", "  "));
        Assert.True(Runner.Click("BtnSaveProfile"));
        InputField name = UnityEngine.Object.FindObjectsOfType<InputField>().First(f => f.name == "InputUserName");
        Assert.Equal(Color.red, name.GetComponent<Image>().color);
        Assert.Equal("SimpleProfile", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(string.Empty, Saved().UserName);
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheProfileIsSavedUploadedAndTheResultReported(bool serverUp)
    {
        StartServer();
        ToMenu();
        if (!serverUp) Server.Stop();
        Assert.True(Runner.Click("BtnProfile"));
        Assert.True(Runner.Type("InputUserName", "Ali"));
        Assert.True(Runner.Type("InputEmail", "a@b.c"));
        Assert.True(Runner.Click("BtnSaveProfile"));
        // The name is stored whether the server answers or not.
        Assert.Equal("Ali", Saved().UserName);
        SceneAndWindowController swc = SceneAndWindowController.Instance;
        if (serverUp)
        {
            // With the server up, the profile goes out as name;email;False; and is marked as sent.
            // Two purchase-history posts also arrive, and no window stays open.
            Assert.True(WaitNet(() => Saved().SendToServer && Posted("HistoryBuy").Length == 2));
            Assert.Equal(new[] { "Ali;a@b.c;False;" }, Posted("Profile"));
            Assert.Equal(string.Empty, swc.ActiveWindow());
        }
        else
        {
            // With the server stopped, a message with an action button appears. Closing it returns
            // to the profile window, and the profile stays unsent.
            Assert.True(WaitNet(() => Runner.Show().Contains("BtnAction")));
            Assert.True(Runner.Click("BtnAction"));
            Assert.Equal("SimpleProfile", swc.ActiveWindow());
            Assert.False(Saved().SendToServer);
        }
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EachServerCallReportsItsResult(bool serverUp)
    {
        StartServer("3;7;x");
        Runner.Boot("Main");
        SaveInServer sis = SaveInServer.Instance;
        if (!serverUp) Server.Stop();
        // Each handler folds its success flag and data into a string, and the counters show how
        // many times a handler ran, so one comparison per event covers both outcomes.
        string sent = null, records = "", check = null, award = null;
        int awards = 0, lists = 0;
        sis.OnDonePublicData += (e, action, text) => sent = e.Success + action + text;
        sis.OnGetRecords += (e, list, action) => { records += e.Success + action + list + ","; lists++; };
        sis.OnDoneCheck += ok => check = ok.ToString();
        sis.OnGetAward += (ok, aw) => { award = ok + (aw == null ? "" : aw.ID + ";" + aw.Amount + ";" + aw.Desc); awards++; };
        sis.SendData("d1", "Score");
        sis.CheckInternetConnection(Scenes.SiteAddress + "getRecords.aspx");
        sis.SaveBuyGem();
        sis.SendDelivary(4);
        Assert.True(WaitNet(() => sent != null && check != null));
        // GetRecords is awaited before GetCurrentRecords is made, and both list callbacks plus the
        // award callback must have run before the history is read.
        sis.GetRecords(0, 10, "Score");
        Assert.True(WaitNet(() => lists == 1));
        sis.GetCurrentRecords(1, "Score");
        sis.GetAward();
        Assert.True(WaitNet(() => lists == 2 && awards == 1));
        HistoryBuy h = new HistoryBuy();
        Assert.True(WaitNet(() => PlayerPrefs.HasKey(h.Name.Encrypt())));
        h.Relaod();
        Assert.Equal(serverUp, h.SendToServer);
        if (serverUp)
        {
            Assert.True(WaitNet(() => Posted("AwardsDeliverGet").Length == 1));
            Assert.Equal("TrueScoreOK", sent);
            // Both list calls return the score sent as d1, and the award comes back as its ID,
            // amount and description. The delivery of award 4 and the saved gem total of 40 are
            // both posted.
            Assert.Equal("TrueScored1,TrueScored1,", records);
            Assert.Equal("True", check);
            Assert.Equal("True3;7;x", award);
            Assert.Equal(new[] { "4" }, Posted("AwardsDeliverGet"));
            Assert.EndsWith(";;;40", Assert.Single(Posted("HistoryBuy")));
        }
        else
        {
            // With the server down, every callback reports failure with no data, and the server
            // records nothing.
            Assert.Equal("FalseScore", sent);
            Assert.Equal("FalseScore,FalseScore,", records);
            Assert.Equal("False", check);
            Assert.Equal("False", award);
            Assert.Empty(Server.Records);
        }
        Assert.Empty(Errors);
    }
}
