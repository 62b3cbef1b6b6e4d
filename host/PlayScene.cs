// The host's Play scene: the run's controller (gp, MovementControl), the environment generator and
// its locations, the run's UI and its windows (Pause, GameOver, GameFinish, AddTime), day and
// night, the shadow, music and the boss's lines.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>A panel that starts hidden: a goal panel shows by state 1, an end panel (success, fail) by state 0.</summary>
    static AAAnimation Panel(Transform parent, string name, bool endPanel = false)
    {
        GameObject p = UI(name, parent);
        // Hidden sits 500 units below the panel's rest point, and both moves take 0.2 s.
        AAAnimation.StatesInfo hidden = State("Hidden", new Vector2(0, -500), 0.2f), shown = State("Shown", Vector2.zero, 0.2f);
        // The starting index points at Hidden either way. An end panel lists (Shown, Hidden) and
        // starts at 1, so state 0 reveals it. A goal panel lists (Hidden, Shown) and starts at 0,
        // so state 1 reveals it.
        return endPanel ? Anim(p, 1, shown, hidden) : Anim(p, 0, hidden, shown);
    }

    static ClockControl Clock(Transform parent, string name, float seconds)
    {
        GameObject g = UI(name, parent);
        return Add<ClockControl>(g, c =>
        {
            c.Duration = seconds;
            // g is captured from the enclosing method, so the fill image is added to the same
            // object that holds the ClockControl.
            c.FillImage = g.AddComponent<Image>();
        });
    }

    static clockButton RideButton(Transform parent, string name, bool active)
    {
        // The active flag applies to the wrapper, so RideReuse starts hidden along with its inner
        // button and fill image, while Forghon shows at once.
        GameObject g = UI(name, parent, active);
        Button b = Button(g.transform, "Btn" + name);
        return Add<clockButton>(g, c =>
        {
            c.btn = b;
            c.FillImage = Image(g.transform, name + "Fill");
        });
    }

    static ProgressBarControl Bar(Transform parent, string name)
    {
        GameObject g = UI(name, parent, false);
        // The bar starts hidden, and its fill Image is on the bar's own object.
        return Add<ProgressBarControl>(g, p => p.Bar = g.AddComponent<Image>());
    }

    static void Play()
    {
        Banner();
        SceneAndWindowController swc = Windows(OurScenes.None, "Pause");
        // The canvas has no parent and is the root of all UI built below. Among siblings, later
        // ones draw on top.
        GameObject canvas = UI("Canvas", null);
        MessageBox(swc, canvas.transform);

        GameObject cam = Obj("Main Camera", null, 10, 3, -12);
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        GameObject sun = Obj("Sun", null, 0, 20, 0);
        DayNightControl dayNight = Add<DayNightControl>(Obj("DayNight"), d =>
        {
            d.L = sun.AddComponent<Light>();
            d.DayLightIntensity = 1f;
            d.NightLightIntensity = 0.2f;
            d.DayFog = new Color(0.8f, 0.8f, 0.9f);
            d.NightFog = new Color(0.1f, 0.1f, 0.2f);
            d.DayLightColor = Color.white;
            d.NightLightColor = new Color(0.4f, 0.4f, 0.7f);
            // The three sky images are the first things built on the canvas after the message box,
            // so the run's UI and its windows draw over them.
            d.DaySky = RawImage(canvas.transform, "DaySky");
            d.NightSky = RawImage(canvas.transform, "NightSky");
            d.SkyFog = RawImage(canvas.transform, "SkyFog");
            // Duration is 4 s, and the day and night values above are what DayNightControl moves
            // between.
            d.Duration = 4f;
        });
        ShadowControl shadow = Add<ShadowControl>(Obj("PlayerShadow", null, 0, 0.01f, 0));

        GameObject music = Obj("RunMusic");
        AudioSource musicSource = Audio(music);
        // MusicControl gets the AudioSource created on its own object.
        MusicControl musicControl = Add<MusicControl>(music, m => m.music = musicSource);
        GameObject dozd = Obj("DozdDialog");
        Audio(dozd);
        Add<DozdDialogControl>(dozd, d =>
        {
            // Each list holds placeholder silent clips named with an index suffix, such as Amadan0
            // and Amadan1, each 1.5 s long.
            d.Amadan = Clips("Amadan", 2, 1.5f);
            d.Partab = Clips("Partab", 2, 1f);
            d.PartabItem = Clips("PartabItem", 1, 1f);
            d.Raftan = Clips("Raftan", 1, 1.5f);
            d.DeadPlayer = Clips("DeadPlayer", 1, 1f);
        });

        // The run's UI.
        GameObject uiPlay = UI("UIPlay", canvas.transform);
        Text meters = Text(uiPlay.transform, "Meters");
        Text recordMeters = Text(uiPlay.transform, "RecordMeters");
        Text left = Text(uiPlay.transform, "LeftMeter");
        // These meter texts get an Animator with no controller assigned.
        left.gameObject.AddComponent<Animator>();
        Text right = Text(uiPlay.transform, "RightMeter");
        right.gameObject.AddComponent<Animator>();
        Text speed = Text(uiPlay.transform, "Speed");
        GameObject nextRecord = UI("NextRecord", uiPlay.transform);
        Text txtNextRecord = Text(nextRecord.transform, "NextRecordMeters");
        Text time = Text(uiPlay.transform, "Time");
        time.gameObject.AddComponent<getTime>();
        AAAnimation goalMeters = Panel(uiPlay.transform, "GoalMeters");
        AAAnimation goalCoins = Panel(uiPlay.transform, "GoalCoins");
        AAAnimation goalTime = Panel(uiPlay.transform, "GoalTime");
        AAAnimation goalKeys = Panel(uiPlay.transform, "GoalKeys");
        AAAnimation goalItem = Panel(uiPlay.transform, "GoalItem");
        // The success and fail panels are parented to the canvas, not UIPlay, so hiding UIPlay
        // leaves them in place.
        AAAnimation success = Panel(canvas.transform, "SuccessAnimation", true);
        AAAnimation fail = Panel(canvas.transform, "FailAnimation", true);
        clockButton forghon = RideButton(uiPlay.transform, "Forghon", true);
        clockButton rideReuse = RideButton(uiPlay.transform, "RideReuse", false);
        Toggle soundPause;

        // Windows: Pause, GameOver, GameFinish, AddTime, the help panel and the revive counter.
        GameObject pause = Window(swc, "Pause", canvas.transform);
        soundPause = Toggle(pause.transform, "TglSound");
        GameObject gameOver = Window(swc, "GameOver", canvas.transform);
        GameObject finish = Window(swc, "GameFinish", canvas.transform);
        GameObject addTime = Window(swc, "AddTime", canvas.transform);
        Text(addTime.transform, "AddTimeOffer", "زمان تمام شد");
        GameObject help = UI("HelpPanel", canvas.transform, false);
        Text(help.transform, "HelpText", "برای پریدن ضربه بزنید");
        GameObject revive = UI("ReviveCounter", canvas.transform, false);
        Text(revive.transform, "ReviveCount", "3");
        AnimationEvents reviveEvents = Add<AnimationEvents>(revive);
        // ClipEvents resets its timer in OnEnable. Each time the counter is shown,
        // Execute("endRevive") is therefore sent after 3 s of scaled time, not once per run.
        Add<ClipEvents>(revive).At(3f, "Execute", "endRevive");
        GameObject awardPanel = UI("AwardPanel", finish.transform);
        GameObject tabs = UI("FinishTabs", finish.transform);
        // The finish window's two tabs start with the run tab on.
        Tabs finishTabs = Add<Tabs>(tabs, t => t.TabToggles = new[] { Toggle(tabs.transform, "TabRun", true), Toggle(tabs.transform, "TabRecords") });

        GameObject locations = Obj("Locations");
        GameObject manager = Obj("GameManager");
        // The player's default position is x 5. Obstacles and the spawn points set below are at x
        // 60, ahead of the player.
        GameObject player0 = Obj("DefaultPlayerPosition", locations.transform, 5, 0, 0);
        GameObject obstacles = Obj("ObstaclesLocation", locations.transform, 60, 0, 0);

        Add<MovementControl>(manager, m =>
        {
            m.defaultPlayerPosition = player0;
            m.Rides = Prefabs.Rides;
            m.Shield = Bar(uiPlay.transform, "Shield");
            m.Reload = Bar(uiPlay.transform, "Reload");
            m.Forghon = forghon;
            m.ForghonTime = 6f;
            m.RideReuse = rideReuse;
            m.priceForghon = 100f;
            m.ReShield = Image(uiPlay.transform, "ReShield");
            m.txtCoin = Text(uiPlay.transform, "RunCoins");
            m.txtGem = Text(uiPlay.transform, "RunGems");
            m.ReviveCounter = revive;
            m.ReviveAE = reviveEvents;
            m.txtPriceGameOver = Text(gameOver.transform, "RevivePrice");
            m.BtnResume = Button(gameOver.transform, "BtnResume");
            m.BtnVideo = Button(gameOver.transform, "BtnReviveVideo");
            m.ClockGameOver = Clock(gameOver.transform, "GameOverClock", 5f);
            m.BtnCloseGameOver = Button(gameOver.transform, "BtnCloseGameOver");
            m.BtnVideoAddTime = Button(addTime.transform, "BtnAddTimeVideo");
            m.ClockAddTime = Clock(addTime.transform, "AddTimeClock", 5f);
            m.BtnCloseAddTime = Button(addTime.transform, "BtnCloseAddTime");
            m.BtnGetGemAddTime = Button(addTime.transform, "BtnAddTimeGems");
            // Mixing integer and decimal literals makes the compiler infer a double[], so the
            // leading 0 is 0.0.
            m.GemForDie = new[] { 0, 0.05, 0.1, 0.2 };
            m.txtMeter = Text(finish.transform, "FinishMeters");
            m.txtCoinLevel = Text(finish.transform, "FinishCoins");
            m.btnDoubleCoin = Button(finish.transform, "BtnDoubleCoin");
            m.txtGemLevel = Text(finish.transform, "FinishGems");
            m.txtScore = Text(finish.transform, "FinishScore");
            m.txtMeterBest = Text(finish.transform, "BestMeters");
            m.txtMeterBestTotal = Text(finish.transform, "TotalMeters");
            m.txtCoinLevelBest = Text(finish.transform, "TotalCoins");
            m.txtGemLevelBest = Text(finish.transform, "TotalGems");
            m.txtScoreBest = Text(finish.transform, "BestScore");
            m.txtAward = Text(awardPanel.transform, "FinishAward");
            m.tbFinish = finishTabs;
            // All six effects share the single Particle prefab, which removes itself after 1 s.
            m.ObsParticle = Prefabs.Particle;
            m.ReviveParticle = Prefabs.Particle;
            m.CoinParticle = Prefabs.Particle;
            m.KeyParticle = Prefabs.Particle;
            m.GemParticle = Prefabs.Particle;
            m.ParticleRide = Prefabs.Particle;
            m.SoundChannel = new UnityEngine.Audio.AudioMixerGroup { name = "Sound" };
            m.CoinSound = Clip("Coin", 0.3f);
            m.KeySound = Clip("Key", 0.3f);
            m.GemSound = Clip("Gem", 0.3f);
            m.ObsSound = Clip("Hit", 0.3f);
        });
        MovementControl mc = manager.GetComponent<MovementControl>();
        // RideButton takes no handler, so the Forghon button is wired here. It calls SetRide(0),
        // the ride left out of the bonus rides' IndexOfRides.
        forghon.btn.onClick.AddListener(() => mc.SetRide(0));

        gp game = Add<gp>(manager, g =>
        {
            g.Players = new List<GameObject>(Prefabs.Players);
            g.CurrentScale = Scale._100;
            g.JavadPlayerLocation = new Vector3(5, 0.5f, 0);
            g.PlayerShadow = shadow;
            g.UIPlay = uiPlay;
            g.SuccessAnimation = success.gameObject;
            g.FailAnimation = fail.gameObject;
            g.aaEndless = goalMeters;
            g.aaCoin = goalCoins;
            g.txtCurrentCoint = Text(goalCoins.transform, "CoinsTaken");
            g.txtRemainGetCoin = Text(goalCoins.transform, "CoinsLeft");
            g.aaKeys = goalKeys;
            g.aaItem = goalItem;
            g.aaTime = goalTime;
            g.imgItemIcon = Image(goalItem.transform, "ItemIcon");
            g.txtCurrentKey = Text(goalKeys.transform, "KeysTaken");
            g.txtRemainGetKey = Text(goalKeys.transform, "KeysLeft");
            // There is one RidesShow entry per ride prefab, four in all, named PlayRide0 to
            // PlayRide3. Each gets a reuse price of 50 and a reuse time of 5.
            g.RidesShow = new RideInformation[Prefabs.Rides.Length];
            for (int i = 0; i < g.RidesShow.Length; i++)
                g.RidesShow[i] = new RideInformation { Name = "PlayRide" + i, reusePrice = 50f, reuseTime = 5f };
            // The pause window's sound toggle is the only sound control given to gp.
            g.SoundControls = new[] { soundPause };
            g.MasterGroup = Mixer;
            g.music = musicControl;
        });
        // These lambdas capture game, so every pause and finish button acts on this scene's single
        // gp.
        Button(uiPlay.transform, "BtnPause", () => game.Pause());
        Button(pause.transform, "BtnContinue", () => game.Continue());
        Button(pause.transform, "BtnReplay", () => game.Replay());
        Button(pause.transform, "BtnHome", () => game.Home());
        Button(finish.transform, "BtnReplayFinish", () => game.Replay());
        Button(finish.transform, "BtnHomeFinish", () => game.Home());

        GameObject environment = Obj("Environment");
        EnvironmentGenerator eg = Add<EnvironmentGenerator>(environment, e =>
        {
            e.HelpPanel = help;
            e.StarLocation = Obj("StarLocation", locations.transform, 60, 1, 0);
            e.ObstaclesLocation = obstacles;
            // The two component spawn points sit either side of the track, at z 3 and z -3, at the
            // same x as the obstacles.
            e.ComponentsLocation1 = Obj("ComponentsLocation1", locations.transform, 60, 0, 3);
            e.ComponentsLocation2 = Obj("ComponentsLocation2", locations.transform, 60, 0, -3);
            e.BonusRideLocation = Obj("BonusRideLocation", locations.transform, 60, 0, 0);
            e.ParentsObject = Obj("Pickups");
            e.startGap = 20;
            e.DistanceToUseRide = 10;
            e.BetweenCreateObs = 30;
            e.BetweenCreateAtmospheric = 60;
            e.HeightAccordingPlayer = 2f;
            e.ShowMeter = meters;
            e.ShowRecordMeter = recordMeters;
            e.LeftShowMeter = left;
            e.RightShowMeter = right;
            e.txtSpeed = speed;
            e.MeterToShow = new List<int> { 50 };
            e.RepeatBetween = true;
            e.BetweenMeter = 100;
            e.EndScenePoint = Obj("EndScenePoint", locations.transform, 80, 0, 0);
            // The three tiers are listed by rising Speed, 10, 14 and 20, and the obstacle Distance
            // falls as speed rises, from 30 to 26 to 22.
            e.ObsPerSpeed = new[]
            {
                new CreateObAccordingSpeed { Speed = 10, Distance = 30, DistanceCoin = new MinMax { Minimum = 2, Maximum = 5 } },
                new CreateObAccordingSpeed { Speed = 14, Distance = 26, DistanceCoin = new MinMax { Minimum = 2, Maximum = 4 } },
                new CreateObAccordingSpeed { Speed = 20, Distance = 22, DistanceCoin = new MinMax { Minimum = 2, Maximum = 4 } }
            };
            e.DayNight = dayNight;
            e.VariationDayNight = new MinMax { Minimum = -10, Maximum = 10 };
            e.VariationCreateObs = new MinMax { Minimum = 0, Maximum = 15 };
            e.VariationCreateCompoenent = new MinMax { Minimum = 0, Maximum = 5 };
            e.VariationCreateAtmosphericObstacles = new MinMax { Minimum = 0, Maximum = 20 };
            e.VariationCreateAtmosphericObstaclesHeight = new MinMax { Minimum = 2.5f, Maximum = 3.5f };
            e.GenerateBonusRide = true;
            // Bonus rides are drawn from indices 1 to 3 of the four rides. Index 0 is reached
            // through the Forghon button instead.
            e.IndexOfRides = new[] { 1, 2, 3 };
            e.BonusRide = Prefabs.BonusRide;
            e.VariationBonus = new MinMax { Minimum = 80, Maximum = 150 };
            e.ChanceToBonus = 50;
            e.GenerateGem = true;
            e.BonusGem = Prefabs.Gem;
            e.VariationGem = new MinMax { Minimum = 60, Maximum = 120 };
            e.ChanceToGem = 50;
            e.Coins = new[] { Prefabs.Coin };
            e.DistanceCoinCreate = new MinMax { Minimum = 2, Maximum = 5 };
            e.DistanceComponentsCreate = new MinMax { Minimum = 0, Maximum = 0 };
            // There are four heights, one for each of the four ride prefabs, indexed the same way.
            e.HeightAccordingRide = new[] { 2f, 3f, 3f, 4f };
            e.cam = camera;
            e.AtomAlarm = Prefabs.AtomAlarm;
            // The boss location is at x 25, between the player at x 5 and the spawn points at x
            // 60. The end point is further out, at x 80.
            e.BossLocation = Obj("BossLocation", locations.transform, 25, 0, 0);
            e.StarForDistance = Prefabs.Star;
            e.StarForRecord = Prefabs.Star;
            e.NextRecord = nextRecord;
            e.txtNextRecord = txtNextRecord;
        });
        Button(help.transform, "BtnHideHelp", () => eg.HideHelp());
        // The message box is moved to the last sibling so it draws above every window and panel
        // added to the canvas after it. This needs a direct canvas child named MSGBox, or Find
        // returns null.
        canvas.transform.Find("MSGBox").SetAsLastSibling();
    }
}
