/*
 * Drives the start menu and its ride showroom. Awake ensures shared player data exists. Start
 * wires buttons and toggles, finds the ride in use, grants pending awards and restores the sound
 * state. ShowRides opens the showroom, and each switch goes through createRideShow, which spawns
 * the ride model, sets the camera state and shows either the price and buy button or the use
 * toggle. BuyRide and Gem2Coin check a balance, deduct it, save PublicDataControl and refresh
 * ShowCG. The static Instance is valid only between Start and OnDestroy.
 */
using System;

using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class mainEventsStart : MonoBehaviour
{
    /// <summary>
    /// The camera animation; ShowRides saves its currentIndex, HideRides restores it, and each ride
    /// names its own camera state.
    /// </summary>
    public AAAnimation aaCamera;

    public static mainEventsStart Instance;
    public Scale CurrentScale;
    public GameObject ShowRidesLocation;
    public GameObject PrefabEffectRide;

    [Header("UI")]
    public GameObject UICoinGem;
    public Button btnStart;
    public GameObject UIMenu;
    public GameObject UIRides;


    public Button btnNextRide, btnPrevRide;
    [Header("Rides")]
    int currentRide;
    public RideInformation[] RidesShow;
    public Text txtPrice;
    /// <summary>
    /// The spawned model of the displayed ride, destroyed before the next one is created.
    /// </summary>
    GameObject ridePointer;
    public TextAnimation txtDescription;
    public GameObject PricePanel;
    public Button btnBuy;
    public Toggle tglUse;
    public FadeControl VideoRide;
    public Text txtVideoRideCounter;
    public Button btnVideoRide;
    /// <summary>
    /// Completed videos toward unlocking ride 0, saved under the key "videoRideCounder"; reaching
    /// 10 unlocks it.
    /// </summary>
    SealedFloat videoRideCounter;

    bool currentScore, currentBestMeter, currentTotalMeter;
    public int BeforAfterCurrent;

    [Header("Audio")]
    public Toggle[] SoundControls;
    public AudioMixer MasterGroup;
    AudioSource music;
    /// <summary>
    /// Camera state to return to when the showroom closes.
    /// </summary>
    int aaCameraIndex;
    byte stateMusic;
    /// <summary>
    /// Set by ShowRides so the model spawned on entry comes without the effect and sound that later
    /// ride switches play.
    /// </summary>
    bool enterRideShow;
    public void Awake()
    {
        SaveInServer.Instance.ClearAllEvents();
        // A new PublicDataControl is built and reloaded only when PDC is null; an existing one is
        // kept as it is.
        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            pdc.CurrentScale = CurrentScale;
            pdc.Reload();
        }
        music = GetComponent<AudioSource>();
        stateMusic = 0;
    }
    // Use this for initialization
    public void Start()
    {
        if (MusicBackground.instance != null)
        {
            MusicBackground.instance.FadeIn(2);
        }
        videoRideCounter = 0;
        // Starts at zero before the saved count is loaded.
        videoRideCounter.Load("videoRideCounder");
        btnVideoRide.onClick.AddListener(() =>
        {
            TapsellControl.ShowVideo(ZoneTapsel.Unlock_Device);
        });
        SceneAndWindowController.Instance.ShowWindowInRoot = true;
        Instance = this;
        btnPrevRide.onClick.AddListener(() =>
        {
            PrevRide();
        });
        btnNextRide.onClick.AddListener(() =>
        {
            NextRide();
        });

        // -1 means no ride is in use; if several rides are flagged Use, the last one in the array
        // wins.
        initGame.RideIndex = -1;
        int i = 0;
        foreach (var rs in RidesShow)
        {
            rs.Reload();
            if (rs.Use)
            {
                initGame.RideIndex = i;
            }
            i++;
        }

        tglUse.onValueChanged.AddListener((v) => { UseChangeValue(v); });
        btnBuy.onClick.AddListener(() =>
        {
            BuyRide();
        });
        SceneAndWindowController.Instance.OnEscape += SWOnEscape;
        SaveInServer.Instance.OnGetAward += Instance_OnGetAward;
        // A locally stored award gets the same handling as in Instance_OnGetAward. Gems are added
        // only for a positive amount. The award is marked consumed and saved before its ID is
        // reported as delivered. Its Desc is a format string that takes the amount as {0}.
        Award aw = new Award();
        aw.Relaod();
        if (!aw.Consume && aw.Amount >= 0)
        {
            if (aw.Amount > 0)
            {
                PublicDataControl.PDC.AddGem(aw.Amount);
                PublicDataControl.PDC.Save();
            }
            aw.Consume = true;
            aw.Save();
            SaveInServer.Instance.SendDelivary(aw.ID);
            if (aw.Desc != string.Empty)
            {
                MSGBox.Instance.Show(String.Format(aw.Desc, aw.Amount));
                MSGBox.Instance.ShowButton("تایید");
                MSGBox.Instance.SetAction(() =>
                {
                    SceneAndWindowController.Instance.HideActiveWindow();
                });
            }
        }
        // The server request is made after OnGetAward is subscribed above.
        SaveInServer.Instance.GetAward();
        History hs = new History();
        hs.Reload();


        HistoryBuy hb = new HistoryBuy();
        hb.Relaod();
        // Sends the gem purchase record again when it has not reached the server yet.
        if (!hb.SendToServer)
        {
            SaveInServer.Instance.SaveBuyGem();
        }

        #region Mute/UnMute Sound
        // Sound state is stored as 1 or 0 under "Sound" and defaults to on; on sets the exposed
        // "Volume" parameter to 0 dB, off to -80 dB.
        bool soundOn = Convert.ToBoolean(PlayerPrefs.GetInt("Sound", 1));
        foreach (Toggle tg in SoundControls)
        {
            // isOn is set before the listener is attached, so loading the state does not toggle
            // the sound; each lambda captures its own loop toggle.
            tg.isOn = soundOn;
            tg.onValueChanged.AddListener((v) => { MuteUnMuteSound(tg); });
        }
        if (soundOn)
        {
            MasterGroup.SetFloat("Volume", 0);
        }
        else
        {
            MasterGroup.SetFloat("Volume", -80);
        }
        #endregion

        if (SetRate.Instance != null) SetRate.Instance.Inc();
    }

    public void BuyGem(int type)
    {
        InitializeSoomla.Instance.BuyGem(type);
    }
    /// <summary>
    /// Coin is cast to int before it is added, dropping any fraction.
    /// </summary>
    public void OnFinishADPlay(bool Complete, SealedFloat Coin)
    {
        if (Complete)
        {
            MSGBox.Instance.Show(string.Format("مقدار {0} سکه به شما تعلق گرفت", Coin));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() =>
            {
                SceneAndWindowController.Instance.Back();
            });
            PublicDataControl.PDC.AddCoin((int)Coin);
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
        }
    }
    void Instance_OnGetAward(bool Success, Award aw)
    {
        // Same handling as the local award in Start, but only when the request succeeded and
        // returned an award.
        if (Success && aw != null && !aw.Consume && aw.Amount >= 0)
        {
            if (aw.Amount > 0)
            {
                PublicDataControl.PDC.AddGem(aw.Amount);
                PublicDataControl.PDC.Save();
                // The coin and gem display may not be shown yet; it reads the balance when it is.
                if (ShowCG.Instance != null)
                    ShowCG.Instance.Refresh();
            }
            // Consume is saved before delivery is reported, so the check above rejects the same
            // award if it is handled again.
            aw.Consume = true;
            aw.Save();
            SaveInServer.Instance.SendDelivary(aw.ID);
            if (aw.Desc != string.Empty)
            {
                MSGBox.Instance.Show(String.Format(aw.Desc, aw.Amount));
                MSGBox.Instance.ShowButton("تایید");
                MSGBox.Instance.SetAction(() =>
                {
                    SceneAndWindowController.Instance.HideActiveWindow();
                });
            }
        }
    }
    void SWOnEscape(TypeWindow Type, string RootName, bool Root)
    {
    }
    public void OnDestroy()
    {
        Instance = null;

    }
    /// <summary>
    /// With three rides, moving from 1 to 2 shows the previous arrow and hides the next one; at the
    /// last index it does nothing.
    /// </summary>
    void NextRide()
    {
        if (currentRide == RidesShow.Length - 1) return;
        currentRide++;
        btnPrevRide.gameObject.SetActive(true);
        if (currentRide == RidesShow.Length - 1)
        {
            btnNextRide.gameObject.SetActive(false);
        }
        createRideShow();
    }
    /// <summary>
    /// Mirror of NextRide: at index 0 it returns, and reaching 0 hides the previous arrow.
    /// </summary>
    void PrevRide()
    {
        if (currentRide == 0) return;
        currentRide--;
        btnNextRide.gameObject.SetActive(true);
        if (currentRide == 0)
        {
            btnPrevRide.gameObject.SetActive(false);
        }
        createRideShow();

    }
    /// <summary>
    /// Reacts to named camera animation events; names other than "showMenu" and "showRides" are
    /// ignored.
    /// </summary>
    void Camera_OnExecuteAnimationEvent(string Param)
    {
        switch (Param)
        {
            case "showMenu":
                UIMenu.SetActive(true);
                UICoinGem.SetActive(true);
                break;
            case "showRides":
                UIRides.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Opens the showroom on the first ride flagged Use, or on ride 0 when none is.
    /// </summary>
    public void ShowRides()
    {
        aaCameraIndex = aaCamera.currentIndex;
        currentRide = 0;
        for (int i = 0; i < RidesShow.Length; i++)
        {
            if (RidesShow[i].Use)
            {
                currentRide = i;
                break;
            }
        }
        enterRideShow = true;
        ShowRidesLocation.SetActive(true);
        if (TouchRotate.Instance != null) TouchRotate.Instance.Rotate = false;
        // Arrows follow position: the first ride hides the previous arrow and the last ride hides
        // the next one.
        if (currentRide == 0)
        {
            btnPrevRide.gameObject.SetActive(false);
            btnNextRide.gameObject.SetActive(true);
        }
        else if (currentRide == RidesShow.Length - 1)
        {
            btnPrevRide.gameObject.SetActive(true);
            btnNextRide.gameObject.SetActive(false);
        }
        else
        {
            btnPrevRide.gameObject.SetActive(true);
            btnNextRide.gameObject.SetActive(true);
        }
        createRideShow();
        // Shows the video count out of ten, e.g. "3/10".
        txtVideoRideCounter.text = string.Format("{0}/10", videoRideCounter);
    }
    /// <summary>
    /// Fades the ride UI out, returns the camera to the state saved by ShowRides and hides the
    /// showroom spot.
    /// </summary>
    public void HideRides()
    {
        UIRides.GetComponent<FadeControl>().Fade((int)FadeType.FadeOut);
        aaCamera.SetNewState(aaCameraIndex);
        ShowRidesLocation.SetActive(false);
    }
    public void RefreshVideoRide()
    {
        // Enables the video button only while an unlock video is available.
        btnVideoRide.interactable = TapsellControl.available_UnlockDevice;
    }
    /// <summary>
    /// Rebuilds the showroom for currentRide: camera state, video panel, model, price and the buy
    /// or use controls.
    /// </summary>
    void createRideShow()
    {
        Destroy(ridePointer);
        aaCamera.SetNewState(RidesShow[currentRide].IndexCameraAnimation);
        // Only ride 0 can be unlocked by videos. While it is unbought, the video panel fades in
        // and a video is requested if none is ready. Other rides fade the panel out if it is
        // showing.
        if (currentRide == 0)
        {
            if (RidesShow[currentRide].Buy)
            {
                VideoRide.gameObject.SetActive(false);
            }
            else
            {
                VideoRide.Fade((int)FadeType.FadeIn);
                btnVideoRide.interactable = TapsellControl.available_UnlockDevice;
                if (!TapsellControl.available_UnlockDevice)
                {
                    TapsellControl.Instance.Request(ZoneTapsel.Unlock_Device);
                }
            }
        }
        else if (VideoRide.gameObject.activeSelf)
        {
            VideoRide.Fade((int)FadeType.FadeOut);
        }
        // The model is spawned at a fixed 135 degree yaw, parented under ShowRidesLocation and
        // handed to TouchRotate as its Player.
        ridePointer = GameObject.Instantiate(RidesShow[currentRide].RidesShow, ShowRidesLocation.transform.position, Quaternion.Euler(0, 135, 0));
        if (!enterRideShow)
        {
            GameObject.Instantiate(PrefabEffectRide, ShowRidesLocation.transform.position, Quaternion.identity);
            ridePointer.GetComponent<AudioSource>().Play();
        }
        enterRideShow = false;
        ridePointer.transform.parent = ShowRidesLocation.transform;
        TouchRotate.Instance.Player = ridePointer;
        // Prices are stored divided by 100 and shown multiplied back: a Value of 2.5 shows as 250.
        txtPrice.text = Math.Round(RidesShow[currentRide].Prices.Value * 100, 0).ToString();
        txtDescription.Text = RidesShow[currentRide].Description;
        if (RidesShow[currentRide].Buy)
        {
            PricePanel.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            tglUse.gameObject.SetActive(true);
            tglUse.isOn = RidesShow[currentRide].Use;
        }
        else
        {
            PricePanel.SetActive(true);
            btnBuy.gameObject.SetActive(true);
            tglUse.gameObject.SetActive(false);
            tglUse.isOn = false;
        }
    }
    /// <summary>
    /// Turning a ride on clears Use on every other ride, so at most one ride is in use; turning the
    /// ride in use off leaves no ride selected (-1). createRideShow sets the toggle for each ride it
    /// shows, which also lands here: a ride not in use turned off keeps the selection.
    /// </summary>
    void UseChangeValue(bool use)
    {
        if (use)
        {
            for (int i = 0; i < RidesShow.Length; i++)
            {
                if (i == currentRide)
                {
                    RidesShow[i].Use = use;
                    initGame.RideIndex = currentRide;
                }
                else RidesShow[i].Use = false;
                RidesShow[i].Save();
            }
        }
        else
        {
            RidesShow[currentRide].Use = use;
            if ((int)initGame.RideIndex == currentRide)
                initGame.RideIndex = -1;
            RidesShow[currentRide].Save();
        }
    }
    void BuyRide()
    {
        // The balance from GetCoinReal is compared with the price times 100, but Coin is reduced
        // by the unscaled price: a Value of 1.5 needs at least 150 and takes 1.5 off Coin.
        if (PublicDataControl.PDC.GetCoinReal() >= Math.Round(RidesShow[currentRide].Prices.Value * 100, 2))
        {
            PublicDataControl.PDC.Coin -= RidesShow[currentRide].Prices.Value;
            RidesShow[currentRide].Buy = true;
            RidesShow[currentRide].Save();
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
            PricePanel.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            tglUse.gameObject.SetActive(true);
            if (currentRide == 0)
            {
                VideoRide.Fade((int)FadeType.FadeOut);
            }
        }
        else
        {
            // Opens the "LowCoin" window when the balance is short.
            SceneAndWindowController.Instance.Show("LowCoin");
        }
    }
    public void SoundVolumeSet(float value)
    {
        // Passes the value unchanged to the mixer's exposed "SoundVolume" parameter.
        MasterGroup.SetFloat("SoundVolume", value);
    }

    /// <summary>
    /// Counts a completed unlock video, and the equality test fires once, on reaching exactly 10.
    /// The UI switches only if ride 0 is on display; otherwise createRideShow shows it bought the
    /// next time it is shown.
    /// </summary>
    public void SeeVideoRide(bool complete)
    {
        if (complete)
        {
            videoRideCounter++;
            videoRideCounter.Save("videoRideCounder");
            txtVideoRideCounter.text = string.Format("{0}/10", videoRideCounter);
            if ((int)videoRideCounter == 10)
            {
                RidesShow[0].Buy = true;
                RidesShow[0].Save();
                if (currentRide == 0)
                {
                    PricePanel.SetActive(false);
                    btnBuy.gameObject.SetActive(false);
                    tglUse.gameObject.SetActive(true);
                    VideoRide.Fade((int)FadeType.FadeOut);
                }
            }
        }
    }
    public void MuteUnMuteSound(Toggle tg)
    {
        // The new state comes from the mixer's current volume, not from the toggle's new value: 0
        // dB counts as on, so it mutes, and any other value unmutes.
        float value = 0;
        MasterGroup.GetFloat("Volume", out value);
        if (value == 0)
        {
            tg.isOn = false;
            MasterGroup.SetFloat("Volume", -80);
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            tg.isOn = true;
            MasterGroup.SetFloat("Volume", 0);
            PlayerPrefs.SetInt("Sound", 1);
        }
        foreach (Toggle tgs in SoundControls)
        {
            // Set without invoking the listeners, which would flip the volume again.
            tgs.SetIsOnWithoutNotify(tg.isOn);
        }
    }
    /// <summary>
    /// Maps a pack index to a gem cost and a coin reward in the stored scale; indexes outside 0 to
    /// 3 do nothing.
    /// </summary>
    public void ConvertGem2Coin(int Index)
    {
        switch (Index)
        {
            case 0:
                Gem2Coin(0.5f, 30);
                break;
            case 1:
                Gem2Coin(1, 70);
                break;
            case 2:
                Gem2Coin(2, 160);
                break;
            case 3:
                Gem2Coin(5, 450);
                break;
        }
    }
    public void Gem2Coin(float GemValue, float Coin)
    {
        // Uses the same scaling as BuyRide: pack 1 needs GetGemReal of at least 100, takes 1 off
        // Gem and adds 70 to Coin, which the message reports as 100 gems and 7000 coins.
        if (PublicDataControl.PDC.GetGemReal() >= Math.Round(GemValue * 100, 2))
        {
            PublicDataControl.PDC.Gem -= GemValue;
            PublicDataControl.PDC.Coin += Coin;
            PublicDataControl.PDC.Save();
            MSGBox.Instance.Show(string.Format("مقدار {0:###,##0} جم از شما کسر و مقدار {1:###,##0} سکه به سکه های شما اضافه شد", Math.Round(GemValue * 100, 2), Math.Round(Coin * 100, 2)));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() =>
            {
                SceneAndWindowController.Instance.Back();
            });
            ShowCG.Instance.Refresh();
        }
        else
        {
            // Opens the "LowGem" window when gems are short.
            SceneAndWindowController.Instance.Show("LowGem");
        }
    }
}
