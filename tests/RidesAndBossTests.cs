// Rides and the boss: a ride's health, shield and release, Forghon and RideReuse bought on
// their clocks, the boss's keys then the item, a GetItem mission won or lost, and day and night.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RidesAndBossTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so every use reads the current Instance again and follows whichever run
    /// the scene now holds.
    /// </summary>
    static MovementControl MC => MovementControl.Instance;
    static EnvironmentGenerator EG => EnvironmentGenerator.Instance;

    /// <summary>
    /// Only a listed window whose GameObject is active counts; a window that is listed but hidden
    /// gives false.
    /// </summary>
    static bool Shown(string window) =>
        SceneAndWindowController.Instance.InnerWindow.Any(w => w.RootName == window && w.Window.activeSelf);

    /// <summary>
    /// A run of the mission with the coins saved before it and the play ride (-1: none) that the
    /// menu's choice gives; no random obstacles, coins or bonus rides, only what the boss throws.
    /// </summary>
    void Run(int mission, int ride = -1, double coins = 5)
    {
        // Marks every mission before the chosen one as done before the data reload, so the chosen
        // one is open; Run(3) saves Mission00, Mission01 and Mission02 as 100.
        SealedFloat done = 100;
        for (int i = 0; i < mission; i++) done.Save("Mission" + i.ToString("00"));
        new PublicDataControl().Reload();
        // The wallet is written and saved before StartMission, so the started run reads these
        // coins.
        PublicDataControl.PDC.Coin = coins;
        PublicDataControl.PDC.Save();
        StartMission(mission);
        // The menu's ride choice is set on the run's RidesShow list, so it can only be set once
        // StartMission has built the run.
        if (ride >= 0) gp.Instance.RidesShow[ride].Use = true;
        // These three are set on the generator read after StartMission, so they apply to this run
        // only.
        EG.GenerateObs = false;
        EG.ChanceToBonus = 0;
        EG.FactorChanceToCoinCreate = 0;
    }

    static void Hit()
    {
        // Kills through Die with a fresh obstacle copy, then lets one frame pass so the ride,
        // shield and windows react before the caller asserts.
        MC.Die(Object.Instantiate(Prefabs.Obstacle));
        Runner.Wait(Runner.Frame);
    }

    /// <summary>A coin placed just ahead of the player, picked up as the run brings it.</summary>
    static void PickCoin()
    {
        // Con is read first so the wait can see it rise; the coin sits 1.5 ahead and 0.6 up, in
        // the player's path, and must be taken within 1 s.
        float con = MC.Con;
        Object.Instantiate(Prefabs.Coin, MC.Player.transform.position + new Vector3(1.5f, 0.6f, 0), Quaternion.identity);
        Assert.True(WaitFor(() => MC.Con > con, 1));
    }

    /// <summary>
    /// Ride 1 has health 1 and no shield; ride 2 has health 3 and a shield. The clip checked is the
    /// player's second AudioSource, named "Ride" + ride + "0", for example "Ride20".
    /// </summary>
    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 3)]
    public void ARideTakesItsHealthInHitsThenLeavesThePlayerOnFoot(int ride, int health)
    {
        Run(3, ride);
        Assert.True(WaitFor(() => MC.rideIndex == ride, 2));
        Assert.Equal("Ride" + ride + "0", MC.Player.GetComponents<AudioSource>()[1].clip.name);
        Assert.Equal(health, Object.FindObjectOfType<BaseRideControl>().Health);
        Assert.Equal(health > 1, MC.Shield.gameObject.activeSelf);
        for (int hit = 1; hit <= health; hit++)
        {
            Assert.Equal(ride, MC.rideIndex);
            Hit();
            // The shield bar follows the health left. For ride 2 (health 3) it reads 66.67 after
            // hit 1 and 33.33 after hit 2, to two decimals. The last hit is not checked because
            // the ride is gone by then.
            if (hit < health) Assert.Equal(100f * (health - hit) / health, MC.Shield.Bar.fillAmount * 100, 2);
        }
        // After exactly health hits the player is on foot and unparented from the ride, with no
        // GameOver yet; only the next hit brings GameOver.
        Assert.Equal(-1, MC.rideIndex);
        Assert.Null(MC.Player.transform.parent);
        Assert.False(MC.Shield.gameObject.activeSelf);
        Assert.False(Shown("GameOver"));
        Hit();
        Assert.True(Shown("GameOver"));
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Hits at 0 s and 2 s leave ride 2 at health 1. It is still 1 at 2.5 s after the last hit and
    /// 2 at 3.5 s, so one point comes back in between. It is full at 3 after 3.5 s more, and it
    /// never passes 3.
    /// </summary>
    [Fact]
    public void TheShieldComesBackAPointAReshieldTimeAfterTheLastHit()
    {
        Run(3, 2);
        Assert.True(WaitFor(() => MC.rideIndex == 2, 2));
        BaseRideControl ride = Object.FindObjectOfType<BaseRideControl>();
        Hit();
        Runner.Wait(2);
        Hit();
        Assert.Equal(1, ride.Health);
        Runner.Wait(2.5f);
        Assert.Equal(1, ride.Health);
        Runner.Wait(1);
        Assert.Equal(2, ride.Health);
        Runner.Wait(3.5f);
        Assert.Equal(3, ride.Health);
        Assert.Equal(100f, MC.Shield.Bar.fillAmount * 100, 2);
        Runner.Wait(3.5f);
        Assert.Equal(3, ride.Health);
        Assert.Equal(2, MC.rideIndex);
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(5.0)]
    [InlineData(0.5)]
    public void ForghonTakesItsPriceAndEndsWhenItsClockReturnsToDisable(double coins)
    {
        // The saved coins are scaled by 100 before the comparison with the price, so 0.5 is
        // compared as 50 and 5.0 as 500.
        Run(3, -1, coins);
        float con = MC.Con;
        if (coins * 100 < MC.PriceForghon)
        {
            // When the wallet is short, both the button and a direct SetRide(0) are refused and
            // Con is untouched.
            Assert.False(Runner.Click("BtnForghon"));
            MC.SetRide(0);
            Assert.Equal(-1, MC.rideIndex);
            Assert.Equal(con, (float)MC.Con);
            return;
        }
        // A purchase mounts ride 0, charges the price once, starts the clock in Fill and locks the
        // button while it runs.
        Assert.True(Runner.Click("BtnForghon"));
        Assert.Equal(0, MC.rideIndex);
        Assert.Equal(con - MC.PriceForghon, (float)MC.Con);
        Assert.Equal(State.Fill, MC.Forghon.CurrentState);
        Assert.False(MC.Forghon.btn.interactable);
        // While Forghon runs, a request for another ride does not replace ride 0.
        MC.SetRide(2);
        Assert.Equal(0, MC.rideIndex);
        // Waiting 0.3 s short of ForghonTime and then 0.5 s more places the end between those two
        // points. The clock then returns to Disable and the button unlocks, and no coins come
        // back.
        Runner.Wait(MC.ForghonTime - 0.3f);
        Assert.Equal(0, MC.rideIndex);
        Runner.Wait(0.5f);
        Assert.Equal(-1, MC.rideIndex);
        Assert.Equal(State.Disable, MC.Forghon.CurrentState);
        Assert.True(MC.Forghon.btn.interactable);
        Assert.Equal(con - MC.PriceForghon, (float)MC.Con);
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(5.0)]
    [InlineData(0.3)]
    public void RideReuseBuysTheMenuRideBackForItsPrice(double coins)
    {
        // Ride 1 has health 1, so the single Hit unseats it and brings up the RideReuse offer.
        Run(3, 1, coins);
        Assert.True(WaitFor(() => MC.rideIndex == 1, 2));
        Hit();
        Assert.Equal(-1, MC.rideIndex);
        Assert.True(MC.RideReuse.gameObject.activeSelf);
        // Shown, its button waits for a coin pickup that finds the price covered (AddCoin).
        PickCoin();
        // Unlike the Forghon test, Con is compared with the price directly, with no scaling.
        float con = MC.Con;
        if (con < MC.PriceRideReuse)
        {
            Assert.False(Runner.Click("BtnRideReuse"));
            // With too few coins, both the button and useActiveRide leave the player on foot and
            // the coins unchanged.
            MC.useActiveRide();
            Assert.Equal(-1, MC.rideIndex);
            Assert.Equal(con, (float)MC.Con);
            return;
        }
        // A purchase remounts the menu's ride 1, charges the price and hides the offer; the next
        // unseating shows it again with its clock in Fill.
        Assert.True(Runner.Click("BtnRideReuse"));
        Assert.Equal(1, MC.rideIndex);
        Assert.Equal(con - MC.PriceRideReuse, (float)MC.Con);
        Assert.False(MC.RideReuse.gameObject.activeSelf);
        Hit();
        Assert.True(MC.RideReuse.gameObject.activeSelf);
        Assert.Equal(State.Fill, MC.RideReuse.CurrentState);
        Assert.Empty(Errors);
    }

    /// <summary>Runs mission 2 on the shielded ride until the finish window, noting what the boss throws and says.</summary>
    void BossRun(List<string> thrown, List<string> lines)
    {
        // The seen set records each getKey or getItem object once, tagged with currentKey in the
        // frame it is first found, for example "key0". Trailing '0' and '1' are trimmed from the
        // dialog clip name, so variant clips count as one line. A line is added only when it
        // differs from the last one kept. The loop ends when GameFinish shows, within 20 s.
        HashSet<Object> seen = new HashSet<Object>();
        Assert.True(WaitFor(() =>
        {
            foreach (Component c in Object.FindObjectsOfType<getKey>().Cast<Component>().Concat(Object.FindObjectsOfType<getItem>()))
                if (seen.Add(c)) thrown.Add((c is getKey ? "key" : "item") + (int)gp.Instance.currentKey);
            AudioSource dialog = DozdDialogControl.Instance.dialog;
            string line = dialog != null && dialog.clip != null ? dialog.clip.name.TrimEnd('0', '1') : null;
            if (line != null && line != lines.LastOrDefault()) lines.Add(line);
            return Shown("GameFinish");
        }, 20));
    }

    [Fact]
    public void TheBossDropsAKeyAtEachKeyMeterUntilAllAreTakenThenTheItem()
    {
        // The expected trace is two keys, taken at currentKey 0 and 1, then the item while
        // currentKey is 2, ending with Success at 100.
        Run(2, 2);
        List<string> thrown = new List<string>(), lines = new List<string>();
        BossRun(thrown, lines);
        Assert.Equal(new[] { "key0", "key1", "item2" }, thrown);
        Assert.Equal(100f, (float)gp.Instance.Success);
        Assert.Equal("Amadan", lines.First());
        Assert.Contains("PartabItem", lines);
        Assert.Equal("Raftan", lines.Last());
        Assert.Empty(Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AGetItemMissionIsWonByTheItemAndLostWhenTheBossLeavesWithoutIt(bool keys)
    {
        Run(2, 2);
        // Without keys the boss is given MeterToDie 30; the run must then end in Fail 100, with no
        // win saved.
        BossGenerate boss = initGame.Mission.Bosses[0];
        if (!keys)
        {
            boss.Keys.Clear();
            boss.MeterToDie = 30;
        }
        List<string> thrown = new List<string>(), lines = new List<string>();
        BossRun(thrown, lines);
        // The finish window must still hold 5 s later, with exactly one of Success or Fail at 100.
        Runner.Wait(5);
        Assert.True(Shown("GameFinish"));
        Assert.Equal(keys, gp.Instance.Success == 100);
        Assert.Equal(!keys, gp.Instance.Fail == 100);
        // The two animations swap frames: a win shows Success at index 0 and Fail at 1; a loss
        // shows the reverse.
        Assert.Equal(keys ? 0 : 1, gp.Instance.SuccessAnimation.GetComponent<AAAnimation>().currentIndex);
        Assert.Equal(keys ? 1 : 0, gp.Instance.FailAnimation.GetComponent<AAAnimation>().currentIndex);
        // From Run's default wallet, a win ends 50 coins above a loss: 550 against 500.
        Assert.Equal(keys ? 550 : 500, PublicDataControl.PDC.GetCoinReal());
        History history = new History();
        history.Reload();
        // The history's total meters are the run's meters rounded to a whole number.
        Assert.Equal((int)System.Math.Round(EG.Meters), history.TotalMeter);
        // Mission02 is saved as complete (100) only on a win; on a loss the load leaves it at 0.
        SealedFloat completed = 0;
        completed.Load("Mission02");
        Assert.Equal(keys ? 100f : 0f, (float)completed);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ABossWithoutAnInnerAnimatorComesBackAfterARevive()
    {
        // With InnerAnim removed, the hit must still stop the boss, and the revive through
        // BtnResume must bring it back once the pause ends.
        Run(2);
        Assert.True(WaitFor(() => BossShooterDozd.Instance != null, 6));
        BossShooterDozd.Instance.InnerAnim = null;
        Hit();
        Assert.False(BossShooterDozd.Instance.Active);
        Assert.True(Runner.Click("BtnResume"));
        Assert.True(WaitFor(() => !EG.Pause, 4));
        Assert.True(BossShooterDozd.Instance.Active);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheDistanceStarComesWhenAFrameRunsPastItsMetre()
    {
        Run(0);
        // At speed 100 a single frame can step over the record metre, so the star must come from
        // passing it, not only from landing on it.
        EG.GameSpeed = 100;
        Assert.True(WaitFor(() => EG.Meters > 125, 2));
        Assert.True(EG.createRecord);
    }

    [Fact]
    public void AnObstacleTakesABulletFromItsHealthAndGoesAtZero()
    {
        Run(3);
        // The prefab itself is given health 2 before copying, so the instance starts with 2.
        Prefabs.Obstacle.GetComponent<ObstaclesControl>().InitializeHealth = 2;
        ObstaclesControl obstacle = Object.Instantiate(Prefabs.Obstacle, new Vector3(40, 0, 0), Quaternion.identity).GetComponent<ObstaclesControl>();
        for (int shot = 1; shot <= 2; shot++)
        {
            // The bullet is built by hand: a trigger collider plus a kinematic Rigidbody, because
            // Unity needs a Rigidbody on one side for trigger events. Euler(0, 90, 0) turns its
            // forward axis to +x, and it starts 5 units before the obstacle at speed 20.
            GameObject bullet = new GameObject("Bullet");
            bullet.transform.position = new Vector3(obstacle.transform.position.x - 5, 0.5f, 0);
            bullet.transform.rotation = Quaternion.Euler(0, 90, 0);
            bullet.AddComponent<BoxCollider>().isTrigger = true;
            bullet.AddComponent<Rigidbody>().isKinematic = true;
            bullet.AddComponent<BulletControl>().Speed = 20;
            // Unity's == null is true for a destroyed object. Each bullet must be gone within 1 s;
            // the obstacle outlives shot 1 and is gone after shot 2.
            Assert.True(WaitFor(() => bullet == null, 1));
            Assert.Equal(shot == 1, obstacle != null);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void DayTurnsToNightAfterDurationOfUnpausedTime()
    {
        Run(3);
        DayNightControl dn = EG.DayNight;
        Assert.Equal(DayNightStatus.Day, dn.Status);
        // changeDuration above 1 means the day-to-night switch is under way; it may take up to 25
        // s to start.
        Assert.True(WaitFor(() => dn.changeDuration > 1, 25));
        // A new world's fog asked for during the switch waits for it, then keeps the night's.
        EG.ChangeWorld(0);
        // A full Duration of pause must not advance the switch or finish it.
        Hit();
        Assert.True(EG.Pause);
        float at = dn.changeDuration;
        Runner.Wait(dn.Duration);
        Assert.Equal(at, dn.changeDuration);
        Assert.Equal(DayNightStatus.Day, dn.Status);
        Assert.True(Runner.Click("BtnResume"));
        float last = at;
        // last keeps the final changeDuration seen while change is true. It must end within two
        // frames below and one frame above Duration, and the night light, sky alpha and fog must
        // then be in place.
        Assert.True(WaitFor(() =>
        {
            if (dn.change) last = dn.changeDuration;
            return dn.Status == DayNightStatus.Night;
        }, 10));
        Assert.InRange(last, dn.Duration - 2 * Runner.Frame, dn.Duration + Runner.Frame);
        Assert.False(dn.change);
        Assert.Equal(dn.NightLightIntensity, dn.L.intensity);
        Assert.Equal(1f, dn.NightSky.color.a);
        Runner.Wait(5);
        Assert.Equal(dn.NightFog, RenderSettings.fogColor);
        Assert.Empty(Errors);
    }
}
