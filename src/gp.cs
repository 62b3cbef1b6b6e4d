/*
 * Runs one play session from the mission stored in initGame. Awake copies the goal, award, music
 * and chosen character into the scene. Start shows the goal UI for the game type and sets up the
 * timer and sound, and pickups report through GetKey, GetItem and GetCoin. Success and Fail serve
 * as flags holding 0 or 100, and in GetCoin missions Update turns an expired countdown into a
 * single add-time offer or a failure. Pause, Continue, Replay and Home freeze, resume, restart or
 * leave the run through Time.timeScale and the shared singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Audio;

public class gp : MonoBehaviour
{

    public SealedFloat pIndex;
    public List<GameObject> Players;

    public GameType GT;

    public SealedFloat Award;

    [HideInInspector]
    public SealedFloat Success;
    public SealedFloat Fail;
    public static gp Instance;
    public int NextMeter = -1;
    public Scale CurrentScale;
    public Vector3 JavadPlayerLocation;
    public GameObject Player;
    public ShadowControl PlayerShadow;
    public SealedFloat Distance;
    public SealedFloat GCoin;
    public SealedFloat KeyCount;


    [Header("UI")]
    public GameObject UIPlay;
    public GameObject SuccessAnimation, FailAnimation;

    [Header("UI GameType")]
    //ReachMeter 
    public AAAnimation aaEndless;

    //GetCoin
    public AAAnimation aaCoin;
    public Text txtCurrentCoint;
    SealedFloat currentCoin;
    public Text txtRemainGetCoin;
    //GetKeys
    public AAAnimation aaKeys, aaItem, aaTime;
    public Image imgItemIcon;
    public Text txtCurrentKey,txtRemainGetKey;
    [Header("Rides")]
    public RideInformation[] RidesShow;
    bool currentScore, currentBestMeter, currentTotalMeter;
    public int BeforAfterCurrent;

    [Header("Audio")]
    public Toggle[] SoundControls;
    public AudioMixer MasterGroup;



    public MusicControl music;
    byte stateMusic;
    public SealedFloat currentKey;
    public bool showAddTimeVideo;
    int aaCameraIndex;

    public void Awake()
    {
        // Builds and reloads a PublicDataControl only when none exists yet, handing it this
        // scene's scale.
        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            pdc.CurrentScale = CurrentScale;
            pdc.Reload();
            
        }
        if (MusicBackground.instance != null)
            MusicBackground.instance.FadeOut(3f);

        GT = initGame.Mission.GT;
        // A mission already at 100 is a repeat and pays AwardRetry instead of Award.
        if (initGame.Mission.Lock == 100)
        {
            Award = initGame.Mission.AwardRetry;
        }
        else
        {
            Award = initGame.Mission.Award;
        }
        Distance = initGame.Mission.Distance;
        GCoin = initGame.Mission.CoinCount;
        KeyCount = initGame.Mission.KeyCount;
        imgItemIcon.sprite = initGame.Mission.ItemIcon;
        if (initGame.RideIndex >= 0)
        {
           // RideIndex is offset by one into RidesShow: a RideIndex of 0 marks RidesShow[1] as
           // used, and a negative value marks none.
           RidesShow[(int)(initGame.RideIndex+1)].Use = true;
        }
        // This is the key charControl saves the chosen character under; the value indexes Players.
        pIndex.Load("PlayerSel");
        music.MusicClips = initGame.Mission.Music;
        music.FadeIn(2f);
        Player = Instantiate(Players[(int)pIndex]);
        MovementControl mc = GetComponent<MovementControl>();
        mc.Player = Player;
        PlayerShadow.gameObject.transform.position = new Vector3(100, PlayerShadow.gameObject.transform.position.y, 9.5f);
        PlayerShadow.Target = Player;
        PlayerShadow.SetShadowPosition();
        Player.transform.position = JavadPlayerLocation;
        currentKey = 0;
        // Instance is null until this point and is cleared again in OnDestroy.
        Instance = this;
        Success = 0;

    }
    public void Start()
    {
        
        SceneAndWindowController.Instance.ShowWindowInRoot = true;
        SceneAndWindowController.Instance.OnEscape += SWOnEscape;
        Play();
        switch (GT)
        {
            case GameType.Distance:
                aaEndless.SetNewState(1);
                break;
            case GameType.GetCoin:
                aaCoin.SetNewState(1);
                aaTime.SetNewState(1);
                currentCoin = 0;
                txtCurrentCoint.text = currentCoin.ToString();
                txtRemainGetCoin.text = GCoin.ToString();
                break;
            case GameType.GetItem:
                aaKeys.SetNewState(1);
                txtCurrentKey.text = "0";
                txtRemainGetKey.text = KeyCount.ToString()   ;
                break;
            case GameType.Endless:
                aaEndless.SetNewState(1);
                break;

        }
        // Only GetCoin missions count down from TotalTime; every other type counts up from 0.
        if (initGame.Mission.GT == GameType.GetCoin)
        {
            getTime.Instance.timeElapse = initGame.Mission.TotalTime;
            getTime.Instance.CountDown = true;

        }
        else
        {
            getTime.Instance.timeElapse = 0;
            getTime.Instance.CountDown = false;
        }
        // Sound defaults to on (1) when nothing is saved; on sets the mixer's "Volume" parameter
        // to 0, off sets it to -80.
        bool state = System.Convert.ToBoolean(PlayerPrefs.GetInt("Sound", 1));
        

        foreach (Toggle item in SoundControls)
        {
            item.isOn = state;
            // The toggle's new value is ignored; MuteUnMuteSound decides from the mixer's current
            // volume.
            item.onValueChanged.AddListener((v) => MuteUnMuteSound(item));
        }
        if (state)
            MasterGroup.SetFloat("Volume", 0);
        else
            MasterGroup.SetFloat("Volume", -80f);


    }
    void SWOnEscape(TypeWindow Type, string RootName, bool Root)
    {
        // Escape from the finish window while paused goes home, and from the pause window it
        // resumes.
        if (RootName == "GameFinish"&&EnvironmentGenerator.Instance.Pause)
        {
            Home();
        }
        if (RootName == "Pause" && EnvironmentGenerator.Instance.Pause)
        {
            Continue();
        }
        // Escape during a running level pauses it only while the run has neither succeeded nor
        // failed.
        if (Type == TypeWindow.Scene || Type == TypeWindow.Pause)
        {
            if (EnvironmentGenerator.Instance.Pause == false)
            {
                if (Success != 100 && Fail != 100)
                {
                    Pause();
                }
            }

        }
    }

    public void OnDestroy()
    {
        Instance = null;
    }


    public void Play()
    {
        stateMusic = 1;
        SceneAndWindowController.Instance.ShowWindowInRoot = false;
        MovementControl.Instance.ResetGemCoin();
        MovementControl.Instance.AddCoin(PublicDataControl.PDC.Coin);
        MovementControl.Instance.AddGem(PublicDataControl.PDC.Gem);
        EnvironmentGenerator.Instance.Pause = false;
        UIPlay.SetActive(true);
        PlayerShadow.ByPass = false;
    }
    public void Update()
    {
        if (GT == GameType.GetCoin&&Fail!=100)
        {
            // An expired countdown first offers extra time once. That needs AddTimveVideo still at
            // 0 and either a video available or a gem balance of at least 0.02 after rounding to
            // two places: 0.019 rounds to 0.02 and qualifies, 0.014 does not.
            if (getTime.Instance.timeElapse <=0)
            {
                if(MovementControl.Instance.AddTimveVideo==0)
                if(TapsellControl.available_AddTime||System.Math.Round(MovementControl.Instance.getGemCountRemain(), 2) >=0.02)
                {

                    showAddTimeVideo = true;
                    MovementControl.Instance.BtnVideoAddTime.gameObject.SetActive(TapsellControl.available_AddTime);
                    SceneAndWindowController.Instance.Show("AddTime");
                    EnvironmentGenerator.Instance.Pause = true;
                    Time.timeScale = 0;
                    MovementControl.Instance.Pause();
                    SoundVolumeSet(-80f);
                    // Marks the offer as used so the next expired countdown skips it.
                    MovementControl.Instance.AddTimveVideo = 1f;
                    return;

                }
                // Failure is recorded only when no offer has been shown in this run;
                // showAddTimeVideo stays true until Replay clears it.
                if(!showAddTimeVideo)
            {

                Fail = 100;
                MovementControl.Instance.Success();
            }
            }
        }
    }
	
    public void Replay()
    {
        SoundVolumeSet(0);
        DozdDialogControl.Instance.dialog.Stop();
        getTime.Instance.ResetTime();
        showAddTimeVideo = false;
        MovementControl.Instance.ResetGemCoin();
        MovementControl.Instance.AddCoin(PublicDataControl.PDC.Coin);
        MovementControl.Instance.AddGem(PublicDataControl.PDC.Gem);


        Time.timeScale = 1f;
        EnvironmentGenerator.Instance.Reset();
        MovementControl.Instance.Replay();
        Player.transform.position = JavadPlayerLocation;

        EnvironmentGenerator.Instance.createRecord = false;

        // Award switches to AwardRetry only if the mission is at 100; otherwise the current Award
        // is kept.
        if (initGame.Mission.Lock == 100)
            Award = initGame.Mission.AwardRetry;
        Fail = Success = 0;
        currentCoin = 0;
        txtCurrentCoint.text = currentCoin.ToString();
        txtRemainGetCoin.text = (GCoin-currentCoin).ToString();
        currentKey = 0;
        txtCurrentKey.text = "0";
        txtRemainGetKey.text = (KeyCount-currentKey).ToString();
        // GetItem goals restart on the key display, undoing the swap GetKey makes to the item
        // display.
        if (GT == GameType.GetItem)
        {
            aaItem.SetNewState(0);
            aaKeys.SetNewState(1);
        }

        MovementControl.Instance.success = false;


    }

    public void Pause()
    {
        SceneAndWindowController.Instance.Show("Pause");
        EnvironmentGenerator.Instance.Pause = true;
        // A time scale of 0 freezes time-scaled updates until Continue, Replay or Home sets it
        // back to 1.
        Time.timeScale = 0;
        MovementControl.Instance.Pause();
        SoundVolumeSet(-80f);
    }
    public void SoundVolumeSet(float value)
    {
        // Uses the "SoundVolume" parameter, separate from the "Volume" parameter the sound toggles
        // drive, so pausing leaves the saved mute setting alone.
        MasterGroup.SetFloat("SoundVolume", value);
    }
    public void Continue()
    {
        MovementControl.Instance.PreRevive(true);
        Time.timeScale = 1f;
        SoundVolumeSet(0);
    }
    public void Home()
    {
        // Time.timeScale carries over to the next scene, so it is restored before "Main" loads.
        Time.timeScale = 1f;
        SoundVolumeSet(0);
        SceneAndWindowController.Instance.GotoScene("Main");
    }

    public void CheckToUseRideInPlay()
    {
        // Reset to -1 before the scan; each ride marked Use is then applied in array order.
        MovementControl.Instance.useRideIndex = -1;
        for (int i = 0; i < RidesShow.Length; i++)
        {
            if (RidesShow[i].Use)
            {
                MovementControl.Instance.SetRide(i);
                MovementControl.Instance.UseRide(i, RidesShow[i].reuseTime, RidesShow[i].reusePrice);
            }
        }
    }

    public void MuteUnMuteSound(Toggle tg)
    {
        float value = 0;
        MasterGroup.GetFloat("Volume", out value);
        // Any volume other than 0 counts as muted, so the next click turns sound back on.
        if(value==0)
        {
            tg.isOn = false;
            MasterGroup.SetFloat("Volume",-80);
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            tg.isOn = true;
            MasterGroup.SetFloat("Volume", 0);
            PlayerPrefs.SetInt("Sound", 1);
        }
        foreach(Toggle toggle in SoundControls)
        {
            // Set without invoking the listeners, which would flip the volume again.
            toggle.SetIsOnWithoutNotify(tg.isOn);
        }
    }

   

    public void GetKey()
    {
        // Keys stop counting at KeyCount. With KeyCount 3, the third key shows 3 collected and 0
        // remaining, then hides the key display and shows the item display.
        if (currentKey >= KeyCount)
            return;
        currentKey += 1;

        txtCurrentKey.text = currentKey.ToString();
        txtRemainGetKey.text = (KeyCount- currentKey).ToString();
        if (currentKey == KeyCount)
        {
            aaKeys.SetNewState(0);
            aaItem.SetNewState(1);
        }
    }
    public void GetItem()
    {
        // Picking up the item completes the run by itself; the key count is not checked here.
        Success = 100;
    }

    public void GetCoin()
    {
        if (GT != GameType.GetCoin)
            return;
        if (Success == 100)
            return;
        currentCoin += 1f;
        txtCurrentCoint.text = currentCoin.ToString();
        txtRemainGetCoin.text = (GCoin-currentCoin).ToString();
        // With GCoin 10, the tenth coin leaves 0 remaining and sets Success; later coins return
        // early at the check above.
        if ((GCoin - currentCoin) == 0)
        {
            Success = 100;
        }
    }
}
