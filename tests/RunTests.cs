/*
 * Drives whole runs in the Play scene through the shared GameTest harness. Each test starts a
 * mission and then steers it with taps, clicks, placed prefabs and clock changes. It then checks
 * the texts, windows and saved values that follow. Helpers read UI text and presence by object
 * name, place prefabs on the player's lane, and seed the saved wallet and sealed values. Saved
 * values are written before StartMission. Run fields such as startGap or timeElapse are changed
 * after it, on the objects the started run holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A run in the Play scene, its GameOver, GameFinish, add-time offer, Replay and help panel.</summary>
public class RunTests : GameTest
{
    /// <summary>
    /// Each property re-reads its singleton, so it follows a new run after Replay or a scene
    /// change.
    /// </summary>
    static GameObject Player => gp.Instance.Player;
    static EnvironmentGenerator EG => EnvironmentGenerator.Instance;
    static MovementControl MC => MovementControl.Instance;
    static string Window => SceneAndWindowController.Instance.ActiveWindow();

    static string Text(string name)
    {
        // First throws when no active Text has that name, so a missing label fails the test at
        // once.
        return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    static bool Active(string name)
    {
        // FindObjectsOfType skips inactive objects, so this is true only if an active object has
        // that name.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
    }

    /// <summary>Puts a prefab's copy on the player's lane, that far ahead, as the generator does.</summary>
    static void Place(GameObject prefab, float ahead, float y = 0)
    {
        // x is measured from the player, z is 0, and the prefab's own rotation is kept; parenting
        // under ParentsObject puts the copy among the generated objects that the tests scan.
        GameObject g = UnityEngine.Object.Instantiate(prefab, new Vector3(Player.transform.position.x + ahead, y, 0), prefab.transform.rotation);
        g.transform.parent = EG.ParentsObject.transform;
    }

    static void Kill()
    {
        // An obstacle 1.5 ahead hits the player within 1 s; the pause that follows is the sign of
        // death.
        Place(Prefabs.Obstacle, 1.5f);
        Assert.True(WaitFor(() => EG.Pause, 1));
    }

    static void SaveSealed(string key, float value)
    {
        ((SealedFloat)value).Save(key);
    }

    static float LoadSealed(string key)
    {
        // The load replaces the 0 start value with whatever is saved under key.
        SealedFloat s = 0;
        s.Load(key);
        return s;
    }

    /// <summary>The saved wallet before a run: coins and gems as the menu shows them.</summary>
    static void Wallet(int coins, int gems)
    {
        // Values are stored divided by 100 under Scale._100: Wallet(500, 57) saves Coin 5 and Gem
        // 0.57, which the run shows as 57 gems.
        PublicDataControl pdc = new PublicDataControl { CurrentScale = Scale._100 };
        pdc.Reload();
        pdc.Coin = coins / 100.0;
        pdc.Gem = gems / 100.0;
        pdc.Save();
    }

    /// <summary>Plays on, jumping over each ground obstacle as it comes close, until done holds.</summary>
    static bool RunJumping(Func<bool> done, float seconds)
    {
        // Time advances one frame per pass. A ground obstacle (y below 1) 0 to 4 units ahead
        // triggers a tap, but only while the player is on the ground, so no air jump is spent.
        // done is checked once more after the loop, so a finish on the last frame counts.
        for (float t = 0; t < seconds; t += Runner.Frame)
        {
            if (done()) return true;
            bool ahead = UnityEngine.Object.FindObjectsOfType<obsCollision>().Any(o =>
                o.transform.position.y < 1 && o.transform.position.x - Player.transform.position.x is > 0 and < 4);
            if (ahead && Player.transform.position.y < 0.05f) Runner.Tap();
            else Engine.Step(Runner.Frame);
        }
        return done();
    }

    [Fact]
    public void ARunReachesItsDistanceSavesTheFinishAndOpensTheNextMission()
    {
        // ChanceAtmosphericObstacle 100 makes atmospheric obstacles come, for the later check of
        // what was seen. In 2 s the run must cover 23 to 25 m, shown in the format ###,##0. The
        // first generated object must be gone and at least 4 children present.
        StartMission(0);
        EG.Worlds[0].ChanceAtmosphericObstacle = 100;
        GameObject first = EG.FirstObject;
        float meters = EG.Meters;
        Runner.Wait(2);
        Assert.InRange(EG.Meters - meters, 23, 25);
        Assert.Equal(EG.Meters.ToString("###,##0"), Text("Meters"));
        Assert.True(first == null);
        Assert.True(EG.transform.childCount >= 4);

        // A tap jumps, a second tap in the air jumps again, a third does not.
        Rigidbody body = Player.GetComponent<Rigidbody>();
        // The first tap must lift faster than 10; the air tap resets to 6 to 7; the third tap must
        // not raise the falling speed.
        Runner.Tap();
        Assert.True(body.velocity.y > 10);
        Runner.Wait(0.5f);
        Runner.Tap();
        Assert.InRange(body.velocity.y, 6, 7);
        Runner.Wait(0.3f);
        float falling = body.velocity.y;
        Runner.Tap();
        Assert.True(body.velocity.y < falling);
        Assert.True(WaitFor(() => body.velocity.y == 0 && Player.transform.position.y < 0.05f, 4));

        // A coin and a gem on the way are picked up.
        Place(Prefabs.Coin, 5, 0.6f);
        // Each pickup adds one to the wallet's shown value: 501 coins and 41 gems.
        Place(Prefabs.Gem, 8);
        Runner.Wait(1);
        Assert.Equal("501", Text("RunCoins"));
        Assert.Equal("41", Text("RunGems"));

        // Obstacles, coins and atmospheric obstacles come; the speed rises; 150 m ends the mission.
        HashSet<string> seen = new HashSet<string>();
        // Names are gathered from both generator parents for up to 15 s, while jumping, until the
        // 150 m finish opens GameFinish.
        Assert.True(RunJumping(() =>
        {
            foreach (Transform t in EG.ParentsObject.transform.Cast<Transform>().Concat(EG.ObstaclesLocation.transform.Cast<Transform>()))
                seen.Add(t.name);
            return Window == "GameFinish";
        }, 15));
        Assert.Superset(new HashSet<string> { "Obstacle(Clone)", "Coin(Clone)", "AtmosphericObstacle(Clone)" }, seen);
        // At the finish the speed reads 12.2 and the finish texts show 1 coin with no bonus, 1 gem
        // and a 50 award.
        Assert.Equal("12.2", Text("Speed"));
        Assert.Equal("150", Text("FinishMeters"));
        Assert.Equal("1 + 0", Text("FinishCoins"));
        Assert.Equal("1", Text("FinishGems"));
        Assert.Equal("50", Text("FinishAward"));
        Assert.Equal(Text("FinishScore"), Text("BestScore"));
        History records = new History();
        records.Reload();
        Assert.Equal((records.BestMeter, records.TotalCoin, records.TotalGem), (150, 1, 1));
        // 551 is the 500 shown before the pickup, plus 1 coin, plus the 50 award; Mission00 is
        // saved at 100.
        Assert.Equal(551, PublicDataControl.PDC.GetCoinReal());
        Assert.Equal(41, PublicDataControl.PDC.GetGemReal());
        Assert.Equal(100, LoadSealed("Mission00"));
        Assert.True(MC.btnDoubleCoin.interactable);

        // Home after 10 s, where the next mission is open and chosen.
        Runner.Wait(9.8f);
        Assert.Equal("Play", Engine.ActiveScene);
        Assert.True(WaitFor(() => Engine.ActiveScene == "Main", 0.5f));
        Runner.Wait(0.1f);
        Toggle next = UnityEngine.Object.FindObjectOfType<ML>().MapsProprties[1].MissionObject;
        Assert.True(next.interactable && next.isOn);
        Assert.Equal("551", Text("Coins"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void RevivesCostAVideoOrTheirGemPricesUntilTheDieCounterPassesGemForDie()
    {
        // The revive prices 5, 10 and 20 come in turn. The video is offered only below 20 and pays
        // the first revive. Gems then pay 10 and 20, so 57 goes to 47 and then 27. The fourth
        // death skips the offer and saves 27.
        Wallet(500, 57);
        StartMission(0);
        EG.startGap = 1000;
        int gems = 57;
        Assert.Equal("57", Text("RunGems"));
        foreach (int price in new[] { 5, 10, 20 })
        {
            Kill();
            Assert.Equal("GameOver", Window);
            Assert.Equal(price.ToString(), Text("RevivePrice"));
            Assert.Equal(price < 20, Active("BtnReviveVideo"));
            Assert.True(Runner.Click(price == 5 ? "BtnReviveVideo" : "BtnResume"));
            if (price > 5) gems -= price;
            Assert.Equal(gems.ToString(), Text("RunGems"));
            Assert.True(WaitFor(() => !EG.Pause, 4));
            Runner.Wait(2.1f);
        }
        Kill();
        Assert.Equal("GameFinish", Window);
        Assert.Equal(27, PublicDataControl.PDC.GetGemReal());
        Assert.Empty(Errors);
    }

    [Fact]
    public void EveryGemPickedUpCountsWhateverTheRandomBase()
    {
        StartMission(0);
        // Thirty pickups give 30 in LevelGem and raise the shown gems by 30, to 70.
        for (int i = 0; i < 30; i++) MC.AddGem();
        Assert.Equal("70", Text("RunGems"));
        Assert.Equal(30, MC.LevelGem);
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(4, false)]
    public void AReviveNeedsTheFullPriceInGems(int gems, bool revived)
    {
        UnityEngine.Random.InitState(2); // a gem base that holds a few gems as a little less
        // With 5 gems the price of 5 is paid and the revive counter shows 0 gems. With 4 the click
        // ends the run in GameFinish and the saved 4 stay.
        Wallet(500, gems);
        StartMission(0);
        Kill();
        Assert.True(Runner.Click("BtnResume"));
        Assert.Equal(revived ? "" : "GameFinish", Window);
        Assert.Equal(revived, Active("ReviveCounter"));
        if (revived) Assert.Equal("0", Text("RunGems"));
        else Assert.Equal(gems, PublicDataControl.PDC.GetGemReal());
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(PackageTypes.Star, "PlayerStar(Clone)", 0)]
    [InlineData(PackageTypes.Standard, "PlayerStandard(Clone)", 3)]
    [InlineData(PackageTypes.Professional, "PlayerProfessional(Clone)", 6)]
    public void TheGameOverClockEndsTheRunAndTheFinishSavesCoinsWithThePackageBonus(int package, string player, int bonus)
    {
        // PlayerSel picks the package, and so the player prefab. Its bonus is added to the three
        // coins taken: for Standard, 500 + 3 + 3 = 506, and 509 after doubling, which survives a
        // Reload.
        SaveSealed("PlayerSel", package);
        StartMission(0);
        Assert.Equal(player, Player.name);
        for (int i = 0; i < 3; i++) Place(Prefabs.Coin, 4 + 2 * i, 0.6f);
        Runner.Wait(1);
        Kill();
        // The GameOver clock still shows at 4.8 s after the death and must give way to GameFinish
        // within 0.5 s more.
        Runner.Wait(4.8f);
        Assert.Equal("GameOver", Window);
        Assert.True(WaitFor(() => Window == "GameFinish", 0.5f));
        Assert.Equal("3 + " + bonus, Text("FinishCoins"));
        Assert.Equal(503 + bonus, PublicDataControl.PDC.GetCoinReal());
        Assert.True(Runner.Click("BtnDoubleCoin"));
        Assert.Equal("6 + " + bonus, Text("FinishCoins"));
        Assert.Equal(506 + bonus, PublicDataControl.PDC.GetCoinReal());
        PublicDataControl.PDC.Reload();
        Assert.Equal(506 + bonus, PublicDataControl.PDC.GetCoinReal());
        Assert.Empty(Errors);
    }

    /// <summary>The coin mission (5 coins in 60 s) with its clock nearly run out.</summary>
    void CoinMissionEnding(float seconds = 0.5f)
    {
        // Saving Mission00 opens mission 1, a GetCoin mission. Setting timeElapse leaves that many
        // seconds on its clock (0.5 by default).
        SaveSealed("Mission00", 100);
        StartMission(1);
        Assert.Equal(GameType.GetCoin, gp.Instance.GT);
        getTime.Instance.timeElapse = seconds;
    }

    [Theory]
    [InlineData("BtnAddTimeGems", 40, true, 38, true)]
    [InlineData("BtnAddTimeVideo", 40, true, 40, true)]
    [InlineData(null, 40, true, 40, false)]
    [InlineData("BtnAddTimeGems", 2, false, 0, true)]
    public void TheAddTimeOfferComesOncePerRunForGemsOrAVideoAndDecliningFails(string answer, int gems, bool video, int left, bool added)
    {
        // The offer pauses time. Gems cost 2 (40 goes to 38) and the video costs nothing. Ignoring
        // the offer closes it within 5.5 s with no time added. With 2 gems and no video, the gems
        // still buy the time and leave 0. A purchase sets the clock to 14.9 to 15 s. When it runs
        // out again, the run fails with no second offer.
        UnityEngine.Random.InitState(2); // a gem base that holds 2 gems as a little less
        Wallet(500, gems);
        CoinMissionEnding();
        TapsellControl.available_AddTime = video;
        Assert.True(WaitFor(() => Window == "AddTime", 1));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(video, Active("BtnAddTimeVideo"));
        if (answer != null) Assert.True(Runner.Click(answer));
        else Assert.True(WaitFor(() => Window != "AddTime", 5.5f));
        Assert.Equal(left.ToString(), Text("RunGems"));
        if (added)
        {
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("", Window);
            Assert.InRange((float)getTime.Instance.timeElapse, 14.9f, 15f);
            Runner.Wait(1);
            Assert.Equal(0, (float)gp.Instance.Fail);
            getTime.Instance.timeElapse = 0.1f;
            Runner.Wait(0.2f);
        }
        Assert.Equal("GameFinish", Window);
        Assert.Equal(100, (float)gp.Instance.Fail);
        Assert.Equal(left, PublicDataControl.PDC.GetGemReal());
        Assert.Empty(Errors);
    }

    [Fact]
    public void WithNeitherGemsNorAVideoTheTimeRunsOutAtOnce()
    {
        // With 1 gem and no video there is no offer: the run fails within 1 s with a 0 award.
        Wallet(500, 1);
        CoinMissionEnding();
        TapsellControl.available_AddTime = false;
        Assert.True(WaitFor(() => Window == "GameFinish", 1));
        Assert.Equal(100, (float)gp.Instance.Fail);
        Assert.Equal("0", Text("FinishAward"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void PauseContinuesThroughTheReviveCounterAndReplayStartsTheGoalAfresh()
    {
        // Two coins toward the goal of 5 leave 3. Continue from Pause shows the revive counter and
        // holds the meters for 2.5 s. The run moves again within 1 s more.
        SaveSealed("Mission00", 100);
        StartMission(1);
        EG.startGap = 1000;
        Place(Prefabs.Coin, 4, 0.6f);
        Place(Prefabs.Coin, 6, 0.6f);
        Runner.Wait(1);
        Assert.Equal(("2", "3"), (Text("CoinsTaken"), Text("CoinsLeft")));

        Runner.Key(KeyCode.Escape);
        Assert.Equal("Pause", Window);
        Assert.Equal(0, Time.timeScale);
        float meters = EG.Meters;
        Assert.True(Runner.Click("BtnContinue"));
        Assert.Equal("", Window);
        Assert.True(Active("ReviveCounter"));
        Runner.Wait(2.5f);
        Assert.Equal(meters, EG.Meters);
        Assert.True(WaitFor(() => EG.Meters > meters, 1));
        Assert.False(Active("ReviveCounter"));
        Kill();
        Assert.Equal("5", Text("RevivePrice"));
        Assert.True(Runner.Click("BtnResume"));
        Assert.True(WaitFor(() => !EG.Pause, 4));
        Runner.Wait(2.1f);

        // Replay resets the coin goal, the meters and the 60 s clock, and the revive price returns
        // to 5 even though one revive was used before. Four coins then leave 1, and the fifth
        // finishes with a 50 award and Mission01 saved.
        Assert.True(Runner.Click("BtnPause"));
        Assert.True(Runner.Click("BtnReplay"));
        Assert.Equal(("", 1f), (Window, Time.timeScale));
        Assert.Equal(("0", "5", "500"), (Text("CoinsTaken"), Text("CoinsLeft"), Text("RunCoins")));
        Assert.InRange(EG.Meters, 0, 0.5f);
        Assert.InRange((float)getTime.Instance.timeElapse, 59.5f, 60);
        EG.startGap = 1000;
        Runner.Wait(0.5f);
        Kill();
        Assert.Equal("5", Text("RevivePrice"));
        Assert.True(Runner.Click("BtnResume"));
        Assert.True(WaitFor(() => !EG.Pause, 4));
        Runner.Wait(2.1f);
        for (int i = 0; i < 4; i++) Place(Prefabs.Coin, 4 + 2 * i, 0.6f);
        Runner.Wait(1.5f);
        Assert.Equal(("4", "1", ""), (Text("CoinsTaken"), Text("CoinsLeft"), Window));
        Place(Prefabs.Coin, 4, 0.6f);
        Runner.Wait(1);
        Assert.Equal("GameFinish", Window);
        Assert.Equal("50", Text("FinishAward"));
        Assert.Equal(100, LoadSealed("Mission01"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheHelpPanelHoldsTheFirstRunOnceAndNeverComesBack()
    {
        // The help panel appears at 4 to 5 m and holds the meters until BtnHideHelp. Neither a
        // Replay nor a new start of the mission shows it again.
        StartMission(0, skipHelp: false);
        Assert.True(WaitFor(() => Active("HelpPanel"), 1));
        float meters = EG.Meters;
        Assert.InRange(meters, 4, 5);
        Runner.Wait(1);
        Assert.Equal(meters, EG.Meters);
        Assert.True(Runner.Click("BtnHideHelp"));
        Runner.Wait(0.5f);
        Assert.True(EG.Meters > meters);

        Assert.True(Runner.Click("BtnPause"));
        Assert.True(Runner.Click("BtnReplay"));
        Assert.True(WaitFor(() => EG.Meters > 8, 1));
        Assert.False(Active("HelpPanel"));
        StartMission(0, skipHelp: false);
        Assert.True(WaitFor(() => EG.Meters > 8, 1));
        Assert.False(Active("HelpPanel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AReplayAfterACompletionPaysTheRetryAward()
    {
        // Setting Meters to 149 finishes within a second. The first finish pays 50 (550); the
        // finish after BtnReplayFinish pays 20 (570).
        StartMission(0);
        EG.Meters = 149;
        Assert.True(WaitFor(() => Window == "GameFinish", 1));
        Assert.Equal(("50", 550), (Text("FinishAward"), PublicDataControl.PDC.GetCoinReal()));
        Assert.True(Runner.Click("BtnReplayFinish"));
        EG.Meters = 149;
        Assert.True(WaitFor(() => Window == "GameFinish", 1));
        Assert.Equal(("20", 570), (Text("FinishAward"), PublicDataControl.PDC.GetCoinReal()));
    }

    [Fact]
    public void AfterReplayTheRideZeroButtonIsOfferedWhenTheCoinsCoverItsPrice()
    {
        // The Forghon button must be interactable both at the start and after a Replay.
        StartMission(0);
        Assert.True(MC.Forghon.btn.interactable);
        Assert.True(Runner.Click("BtnPause"));
        Assert.True(Runner.Click("BtnReplay"));
        Assert.True(MC.Forghon.btn.interactable);
    }
}
