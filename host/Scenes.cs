// The host's scenes, built the way the game's scenes hold them: the objects with the scripts of src/
// and the fields their code reads, buttons and toggles wired to the handlers the scene wires, and
// blank placeholder art. Intro, Start (the menu and shops) and Main (the mission map) are here; Play
// is in PlayScene.cs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>Where SaveInServer sends; null keeps the address the code holds.</summary>
    public static string SiteAddress;

    /// <summary>
    /// One mixer object for the whole run. Each build of the menu hands this same instance to the
    /// menu script as MasterGroup.
    /// </summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Master" };

    /// <summary>
    /// Maps each scene name to the method that builds it. LoadScene and swc.GotoScene("Main") look
    /// scenes up by these strings, so the names must match what the code asks for. Runner.Boot
    /// calls this after Engine.Build(Prefabs.Create) and before loading the first scene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Start", StartMenu);
        Engine.RegisterScene("Main", MissionMap);
        Engine.RegisterScene("Play", Play);
    }

    /// <summary>What the code keeps across scenes itself: the server client, the video ads and the menu music.</summary>
    public static void Persistent()
    {
        // When SaveInServer.Instance is already non-null, nothing is built. A second call, from
        // Intro loading again or after Boot built these for another first scene, therefore adds no
        // second server client, ad controller or music object.
        if (SaveInServer.Instance != null) return;
        GameObject server = Obj("SaveInServer");
        // The setup lambda replaces SaveInServer's own address only when the host set one. Program
        // always sets SiteAddress before Boot: from --site, RUNNER_SITE or DefaultSite.
        Add<SaveInServer>(server, s => { if (SiteAddress != null) s.SiteAddress = SiteAddress; });
        GameObject tapsell = Obj("TapsellControl");
        Add<TapsellControl>(tapsell, t =>
        {
            t.txtLog = Text(UI("TapsellLog", tapsell.transform, false).transform, "Log");
            t.AwardCoin = 100f;
        });
        GameObject music = Obj("MusicBackground");
        Audio(music, Clip("MenuMusic", 120f));
        Add<MusicBackground>(music);
    }

    /// <summary>
    /// Intro, StartMenu and MissionMap each call this, so each of those scenes gets its own
    /// AdadShow placed at the bottom.
    /// </summary>
    static void Banner()
    {
        Add<AdadShow>(Obj("AdadShow"), a => a.VerticalPosition = VPosition.bottom);
    }

    /// <summary>
    /// StartMenu passes no back scene and "Exit" as the root window name. MissionMap passes Start
    /// and an empty name.
    /// </summary>
    static SceneAndWindowController Windows(OurScenes back, string root)
    {
        return Add<SceneAndWindowController>(Obj("SceneAndWindowController"), w =>
        {
            w.HasInnerWindow = true;
            w.HideBackWindow = true;
            w.BackScene = back;
            w.NameWindowInRoot = root;
        });
    }

    static void Intro()
    {
        Persistent();
        Banner();
        GameObject canvas = UI("Canvas", null);
        GameObject splash = UI("Splash", canvas.transform);
        RawImage image = RawImage(splash.transform, "SplashImage");
        Image(splash.transform, "Logo");
        Text(splash.transform, "Title", "Runner");
        // The splash holds three candidate textures but only one RawImage to show them in.
        ChangeRandomSplash random = Add<ChangeRandomSplash>(splash, c =>
        {
            c.Splashes = new List<Texture2D> { Texture("Splash0"), Texture("Splash1"), Texture("Splash2") };
            c.ImagesObjects = new List<RawImage> { image };
        });
        AAAnimation show = Anim(splash, 0, State("Show", Vector3.zero, 0f));
        // The Show state, the only state of the animation, calls SetSplash by method name when it
        // starts. The string must match a method on ChangeRandomSplash.
        show.States[0].WhenStart.AddPersistentListener(random, "SetSplash");
        FadeIn fade = Add<FadeIn>(splash, f =>
        {
            f.DelayTime = 0.5f;
            f.FadeDuartion = 1f;
            f.FadeOut = true;
            f.DelayVisible = 1f;
        });
        Scrollbar bar = UI("ProgressBar", canvas.transform).AddComponent<Scrollbar>();
        // IntroEvents gets the splash fade and the progress bar, with Start as the scene Intro
        // leads to.
        Add<IntroEvents>(Obj("IntroEvents"), e =>
        {
            e.FC = fade;
            e.progressBar = bar;
            e.LevelScene = OurScenes.Start;
        });
    }

    /// <summary>The coin and gem display, with its shop buttons where the scene has the shops.</summary>
    static ShowCG CoinGem(Transform parent, bool shops, Button[] toCoinWithBack = null, Button[] toGemWithBack = null, Button[] back = null)
    {
        GameObject ui = UI("UICoinGem", parent);
        // Null button arguments become empty arrays, so ShowCG always receives arrays. With shops
        // false, the two shop-button arrays are empty as well.
        return Add<ShowCG>(ui, s =>
        {
            s.CurrentScale = Scale._100;
            s.txtCoin = Text(ui.transform, "Coins");
            s.txtGem = Text(ui.transform, "Gems");
            s.btnGotoCoin = shops ? new[] { Button(ui.transform, "BtnCoinShop") } : new Button[0];
            s.btnGotoGem = shops ? new[] { Button(ui.transform, "BtnGemShop") } : new Button[0];
            s.btnGotoCoinWithBack = toCoinWithBack ?? new Button[0];
            s.btnGotoGemWithBack = toGemWithBack ?? new Button[0];
            s.btnBack = back ?? new Button[0];
        });
    }

    static void MessageBox(SceneAndWindowController swc, Transform canvas)
    {
        GameObject window = UI("MSGBox", canvas, false);
        window.AddComponent<Image>();
        Button action = Button(window.transform, "BtnAction", null, false);
        Add<MSGBox>(Obj("MSGBoxControl"), m =>
        {
            m.MSG = window;
            m.txtShow = Text(window.transform, "Message", "", 300);
            m.btnAction = action;
            // GetComponentInChildren with true also searches inactive objects, so the label is
            // found while the message window is inactive.
            m.btnActionText = action.GetComponentInChildren<Text>(true);
        });
    }

    /// <summary>
    /// Index i here lines up with Prefabs.RidePreviews[i] and with the three-entry description and
    /// price arrays in StartMenu. A new ride needs an entry in each.
    /// </summary>
    static readonly string[] RideNames = { "Ride0", "Ride1", "Ride2" };

    static void StartMenu()
    {
        Banner();
        SceneAndWindowController swc = Windows(OurScenes.None, "Exit");
        GameObject canvas = UI("Canvas", null);

        // Windows of the menu.
        GameObject exit = Window(swc, "Exit", canvas.transform);
        Text(exit.transform, "ExitQuestion", "خروج از بازی؟");
        Button(exit.transform, "BtnExit", () => swc.Exit());
        Button(exit.transform, "BtnStay", () => swc.Back());
        GameObject coinShop = Window(swc, "Coin", canvas.transform);
        GameObject gemShop = Window(swc, "Gem", canvas.transform);
        GameObject lowCoin = Window(swc, "LowCoin", canvas.transform);
        Text(lowCoin.transform, "LowCoinMessage", "سکه کافی ندارید");
        GameObject lowGem = Window(swc, "LowGem", canvas.transform);
        Text(lowGem.transform, "LowGemMessage", "جم کافی ندارید");
        GameObject characters = Window(swc, "Characters", canvas.transform);
        GameObject rate = Window(swc, "Rate", canvas.transform);
        Text(rate.transform, "RateQuestion", "به بازی امتیاز می دهید؟");

        // Each low-funds window gets a button to its shop, and each shop gets a close button,
        // passed to ShowCG as back buttons.
        ShowCG cg = CoinGem(canvas.transform, true,
            new[] { Button(lowCoin.transform, "BtnToCoinShop") },
            new[] { Button(lowGem.transform, "BtnToGemShop") },
            new[] { Button(coinShop.transform, "BtnCloseCoin"), Button(gemShop.transform, "BtnCloseGem") });
        GameObject uiCoinGem = cg.gameObject;
        // The coin display starts hidden; the menu script gets it as UICoinGem.
        uiCoinGem.SetActive(false);
        MessageBox(swc, canvas.transform);

        // The camera, its animation (menu view, rides view) and the menu's script.
        GameObject cam = Obj("Main Camera", null, 0, 2, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // State 0, Menu, sits at (0, 2, -10). State 1, Rides, sits at (20, 0, -10), which faces
        // ShowRidesLocation at x 20. Every ride's IndexCameraAnimation of 1 refers to this second
        // state.
        AAAnimation aaCamera = Anim(cam, 0, State("Menu", new Vector3(0, 2, -10), 0.5f), State("Rides", new Vector3(20, 0, -10), 0.5f));
        Audio(cam, Clip("MenuLoop", 30f));
        GameObject ridesLocation = Obj("ShowRidesLocation", null, 20, 0, 0);
        ridesLocation.SetActive(false);
        GameObject rotate = Obj("TouchRotate");
        Add<TouchRotate>(rotate, t =>
        {
            // A layer mask with only layer 8 set, value 256.
            t.ClickLayer = 1 << 8;
            t.MinMax = new Vector2(0, 360);
        });

        GameObject uiMenu = UI("UIMenu", canvas.transform, false);
        GameObject uiRides = UI("UIRides", canvas.transform, false);
        Add<FadeControl>(uiRides);
        GameObject pricePanel = UI("PricePanel", uiRides.transform);
        GameObject videoRide = UI("VideoRide", uiRides.transform, false);
        videoRide.AddComponent<Image>();
        Toggle sound = Toggle(uiMenu.transform, "TglSound");
        mainEventsStart menu = Add<mainEventsStart>(cam, m =>
        {
            m.aaCamera = aaCamera;
            m.CurrentScale = Scale._100;
            m.ShowRidesLocation = ridesLocation;
            m.PrefabEffectRide = Prefabs.RideEffect;
            m.UICoinGem = uiCoinGem;
            m.UIMenu = uiMenu;
            m.UIRides = uiRides;
            m.btnStart = Button(uiMenu.transform, "BtnStart", () => swc.GotoScene("Main"));
            m.btnNextRide = Button(uiRides.transform, "BtnNextRide");
            m.btnPrevRide = Button(uiRides.transform, "BtnPrevRide");
            // One RideInformation per name. For i = 2, the third ride takes description 2 and a
            // price of 10.0 coins; all three share reusePrice 50 and reuseTime 5.
            m.RidesShow = new RideInformation[RideNames.Length];
            for (int i = 0; i < RideNames.Length; i++)
                m.RidesShow[i] = new RideInformation
                {
                    Name = RideNames[i],
                    RidesShow = Prefabs.RidePreviews[i],
                    Description = new[] { "موتور سریع که دوبار می پرد", "شتر قوی با سپر", "بالگرد که با لمس بالا می رود" }[i],
                    Prices = new SellPrice { Type = Currency.Coin, Value = new[] { 2.0, 3.0, 10.0 }[i] },
                    reusePrice = 50f,
                    reuseTime = 5f,
                    IndexCameraAnimation = 1
                };
            m.txtPrice = Text(pricePanel.transform, "Price");
            m.txtDescription = Add<TextAnimation>(uiRides, t =>
            {
                t.TxtShow = Text(uiRides.transform, "Description", "", 200);
                t.Speed = 0.02f;
            });
            m.PricePanel = pricePanel;
            m.btnBuy = Button(uiRides.transform, "BtnBuyRide");
            m.tglUse = Toggle(uiRides.transform, "TglUseRide");
            m.VideoRide = Add<FadeControl>(videoRide);
            m.txtVideoRideCounter = Text(videoRide.transform, "VideoCounter");
            m.btnVideoRide = Button(videoRide.transform, "BtnVideoRide");
            m.SoundControls = new[] { sound };
            m.MasterGroup = Mixer;
        });
        // These listeners call Camera_OnExecuteAnimationEvent by name with a string argument:
        // "showMenu" when state 0 finishes, "showRides" when state 1 finishes. The indices follow
        // the State order given to Anim above.
        aaCamera.States[0].WhenDone.AddPersistentListener(menu, "Camera_OnExecuteAnimationEvent", "showMenu");
        aaCamera.States[1].WhenDone.AddPersistentListener(menu, "Camera_OnExecuteAnimationEvent", "showRides");
        Button(uiMenu.transform, "BtnRides", () =>
        {
            // The menu panel is hidden before ShowRides is called.
            uiMenu.SetActive(false);
            menu.ShowRides();
        });
        Button(uiRides.transform, "BtnHideRides", () => menu.HideRides());

        // Coin shop: gems to coins and a free-coin video; gem shop: the store.
        for (int i = 0; i < 4; i++)
        {
            // Each pass copies the counter so every lambda captures its own value. Capturing i
            // would give all four buttons the value 4, which i holds after the loop.
            int index = i;
            Button(coinShop.transform, "BtnGem2Coin" + i, () => menu.ConvertGem2Coin(index));
        }
        Add<GetFreeCoin>(coinShop, g => g.btnPlay = Button(coinShop.transform, "BtnFreeCoin"));
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            // Gem buttons 0 to 2 call BuyGem with their own index, matching the three product ids
            // and gem counts below.
            Button(gemShop.transform, "BtnBuyGem" + i, () => menu.BuyGem(index));
        }
        Add<InitializeSoomla>(Obj("Store"), s =>
        {
            s.ProductIds = new[] { "gems_small", "gems_medium", "gems_large" };
            s.Gems = new[] { 100, 250, 600 };
        });

        // Character shop.
        charControl chars = Add<charControl>(characters, c =>
        {
            // Only the first character, Star, has price 0 and Lock 100; the other two have Lock 0.
            // Each price label shows its value through float.ToString.
            c.aaCamera = aaCamera;
            c.Players = new List<PlayerSelected>();
            string[] names = { "Star", "Standard", "Professional" };
            float[] prices = { 0, 300, 1000 };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject price = UI("Price" + names[i], characters.transform);
                Text(price.transform, "PriceValue" + names[i], prices[i].ToString());
                c.Players.Add(new PlayerSelected
                {
                    Name = names[i],
                    tglPlayer = Toggle(characters.transform, "TglChar" + names[i]),
                    BtnBuy = Button(characters.transform, "BtnBuyChar" + names[i]),
                    imgLock = Image(characters.transform, "Lock" + names[i]),
                    gPrice = price,
                    Price = prices[i],
                    Lock = i == 0 ? 100 : 0
                });
            }
        });
        // In the shared ToggleGroup at most one character toggle is on. The listener acts only on
        // a toggle turning on, so switching calls ChangePlayer once, with the new index.
        ToggleGroup charGroup = characters.AddComponent<ToggleGroup>();
        for (int i = 0; i < chars.Players.Count; i++)
        {
            int index = i;
            chars.Players[i].tglPlayer.group = charGroup;
            chars.Players[i].tglPlayer.onValueChanged.AddListener(v => { if (v) chars.ChangePlayer(index); });
        }
        Button(uiMenu.transform, "BtnCharacters", () =>
        {
            // The window is shown before GotoSelected runs.
            swc.Show("Characters");
            chars.GotoSelected();
        });

        // Rating and store links.
        Button commentButton = Button(uiMenu.transform, "BtnComment");
        // The button is created first so its GameObject can be passed as CommentButton. Its click
        // handler is added afterwards, because the handler needs the comment component.
        comment links = Add<comment>(Obj("Comment"), c =>
        {
            c.CommentButton = commentButton.gameObject;
            c.Current = Market.Bazar;
        });
        commentButton.onClick.AddListener(() => links.setComment());
        Button(uiMenu.transform, "BtnOtherApps", () => links.setOtherProduct());
        // WindowName "Rate" matches the window registered under that name in this scene.
        SetRate setRate = Add<SetRate>(Obj("SetRate"), s =>
        {
            s.comment = links;
            s.EveryStarts = 3;
            s.WindowName = "Rate";
        });
        Button(rate.transform, "BtnRate", () => setRate.Rate());
        Button(rate.transform, "BtnLater", () => setRate.Later());

        // Profile.
        GameObject profile = UI("SimpleProfile", canvas.transform, false);
        profile.AddComponent<Image>();
        InputField userName = Input(profile.transform, "InputUserName");
        // The Persian text-box script sits on the user-name field only, not on the email field.
        Add<persianTextBoxControl>(userName.gameObject);
        SimpleProfile sp = Add<SimpleProfile>(Obj("SimpleProfileControl"), p =>
        {
            p.SP = profile;
            p.txtUserName = userName;
            p.txtEmail = Input(profile.transform, "InputEmail");
            p.CanvasProfile = canvas;
            p.btnClose = Button(profile.transform, "BtnCloseProfile");
        });
        Button(profile.transform, "BtnSaveProfile", () => sp.SaveProfile());
        Button(uiMenu.transform, "BtnProfile", () => sp.ShowProfile());

        // The windows are drawn over the menu, the coin display over them, and messages over all.
        foreach (GameObject w in new[] { exit, coinShop, gemShop, lowCoin, lowGem, characters, rate, profile, uiCoinGem })
            w.transform.SetAsLastSibling();
        // SetAsLastSibling, applied in this order, puts each listed object after the earlier ones,
        // and the message box ends up last of all. Runner.Order counts depth-first in child order,
        // so later siblings get a higher order, and Covered treats them as drawn on top.
        canvas.transform.Find("MSGBox").SetAsLastSibling();
    }

    static void MissionMap()
    {
        Banner();
        // The mission map goes back to Start and has no root window name.
        SceneAndWindowController swc = Windows(OurScenes.Start, string.Empty);
        GameObject canvas = UI("Canvas", null);
        CoinGem(canvas.transform, false);
        GameObject scroll = UI("MissionScroll", canvas.transform);
        GameObject distance = UI("GoalDistance", canvas.transform);
        GameObject coins = UI("GoalCoins", canvas.transform);
        GameObject item = UI("GoalItem", canvas.transform);
        // Missions returns 41 nodes, so the loop makes toggles Mission00 to Mission40. Each node
        // keeps its toggle as MissionObject.
        List<MapNode> missions = Missions(false);
        ToggleGroup group = scroll.AddComponent<ToggleGroup>();
        for (int i = 0; i < missions.Count; i++)
        {
            Toggle t = Toggle(scroll.transform, "Mission" + i.ToString("00"));
            t.group = group;
            // Toggles sit 120 units apart and alternate between heights 29 and 69. For i = 3 the
            // position is (365, 69).
            t.GetComponent<RectTransform>().anchoredPosition = new Vector2(5 + 120 * i, 29 + (i % 2) * 40);
            missions[i].MissionObject = t;
        }
        ML ml = Add<ML>(Obj("MissionMap"), m =>
        {
            m.Distance = "به {0} متر برسید";
            m.GetCoin = "سکه ها را جمع کنید";
            m.GetItem = "کلیدها و گنج را بگیرید";
            m.noSuccessImage = Sprite("MissionOpen");
            m.SuccessImage = Sprite("MissionDone");
            m.txtDistance = Text(distance.transform, "GoalDistanceText");
            m.txtCountCoin = Text(coins.transform, "GoalCoinCount");
            m.txtTotalTime = Text(coins.transform, "GoalTime");
            m.txtCountKey = Text(item.transform, "GoalKeyCount");
            m.imgItem = Image(item.transform, "GoalItemIcon");
            m.ParentDistance = distance;
            m.ParentGetCoin = coins;
            m.ParentGetItem = item;
            m.MapsProprties = missions;
            m.Scroll = scroll;
        });
        // The endless map gets its own list from Missions(true), separate from the nodes the
        // mission map holds.
        MLInfinity endless = Add<MLInfinity>(Obj("Endless"), m => m.MapsProprties = Missions(true));
        Button(canvas.transform, "BtnPlay", () =>
        {
            // Play runs before LoadScenePlay; the endless button keeps the same order.
            ml.Play();
            ml.LoadScenePlay();
        });
        Button(canvas.transform, "BtnEndless", () =>
        {
            endless.Play();
            endless.LoadScenePlay();
        });
        Button(canvas.transform, "BtnBack", () => swc.Back());
    }

    static WorldType World(string name, bool storm)
    {
        // Each call returns a new WorldType. All worlds share the same fog, prefabs and obstacle
        // chance and differ only in name and whether a storm runs.
        return new WorldType
        {
            Name = name,
            Range = new CreateCountPart { From = 3, To = 6 },
            DayFog = new Color(0.8f, 0.8f, 0.9f),
            NightFog = new Color(0.1f, 0.1f, 0.2f),
            StartFog = 20,
            EndFog = 200,
            DustStorm = Prefabs.DustStorm,
            Storm = storm,
            delayStartStorm = 1,
            StartPrefab = Prefabs.StartPiece,
            GeneratePrefabs = new[] { Prefabs.Piece },
            EndPrefab = Prefabs.EndPiece,
            Obstacles = new[] { Prefabs.Obstacle },
            ChanceAtmosphericObstacle = 30,
            AtmosphericObstacle = Prefabs.Atmospheric
        };
    }

    /// <summary>
    /// The missions of the map, 0 to 40 (the next is opened while the index is below 40): Distance,
    /// GetCoin and GetItem (with a boss that drops the keys) in turn, each Distance longer; for the
    /// endless mode, the same worlds with no goal.
    /// </summary>
    public static List<MapNode> Missions(bool endless)
    {
        List<MapNode> list = new List<MapNode>();
        GameType[] types = { GameType.Distance, GameType.GetCoin, GameType.GetItem };
        // The loop runs from 0 to 40 inclusive, making 41 nodes.
        for (int i = 0; i <= 40; i++)
        {
            // The goal type cycles Distance, GetCoin, GetItem through i % 3; for example i = 5
            // gives GetItem. Distance uses integer division: i = 0 to 2 gives 150, i = 3 to 5
            // gives 400, and i = 40 gives 150 + 250 * 13 = 3400. Each node gets its own music
            // clips and world list.
            MapNode m = new MapNode
            {
                Scene = "Play",
                Music = Clips("RunMusic", 2, 60f),
                GT = endless ? GameType.Endless : types[i % 3],
                CoinCount = 5f,
                CoinChance = 70f,
                TotalTime = 60f,
                Distance = 150f + 250f * (i / 3),
                KeyCount = 2f,
                ItemPrefab = Prefabs.Item,
                ItemIcon = Sprite("Treasure"),
                Worlds = new List<WorldType> { World("City", false), World("Desert", true) },
                GameSpeed = 12f,
                Award = 50f,
                AwardRetry = 20f,
                DayTime = DayNightStatus.Day,
                InitMeterToDayNight = 80f,
                MeterToDayNight = 120f,
                Bosses = new List<BossGenerate>()
            };
            // Only map missions of type GetItem get a boss. The Thief appears at meter 40 and
            // carries three key ranges, at 10–20, 40–50 and 70–80 meters. Endless nodes and all
            // other types keep an empty Bosses list.
            if (!endless && types[i % 3] == GameType.GetItem)
                m.Bosses.Add(new BossGenerate
                {
                    Name = "Thief",
                    Meter = 40f,
                    MeterToDie = 500f,
                    Boss = Prefabs.Boss,
                    Keys = new List<keyGen> { new keyGen { FromMeter = 10, ToMeter = 20 }, new keyGen { FromMeter = 40, ToMeter = 50 }, new keyGen { FromMeter = 70, ToMeter = 80 } }
                });
            list.Add(m);
        }
        return list;
    }
}
