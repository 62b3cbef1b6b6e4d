/*
 * Drives the runner's player during a level. Each frame, Update reads taps to make the player jump
 * or steer a mounted ride, then raycasts ahead for obstacles; a hit either damages the ride or
 * kills the player. Coins and gems collected in the run are kept here, with gems stored as an
 * offset from a random base value. They are spent on rides, revives and extra time, and at the end
 * they are written to persistent data and a best-score history. A death opens a game-over window
 * whose resume path charges gems, plays a revive countdown and grants a two-second shield; a win
 * or running out of revives opens the finish window. Rides are spawned prefabs that the player is
 * parented to, and while mounted the ride's rigidbody takes over from the player's.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MovementControl : MonoBehaviour {

    public GameObject defaultPlayerPosition;
    public float levelBaseCoin;
    public  double levelBaseGem;
    /// <summary>
    /// Held as levelBaseGem plus 0.01 per gem, the same scheme that gem uses against baseGem.
    /// </summary>
    public double levelGem;
    /// <summary>
    /// Coins picked up in the current level, one per pickup. It feeds the package bonus, the score
    /// and the history totals, and it is zeroed in Start, ResetGemCoin and Replay.
    /// </summary>
    public SealedFloat LevelCon;
    /// <summary>
    /// Used as a flag: 100 while the post-revive shield is on and 0 otherwise. CheckDie and Die
    /// ignore obstacles while it is 100.
    /// </summary>
    SealedFloat reviveShield;
    float oldSpeed;
    /// <summary>
    /// Coin balance in whole coins. A pickup adds 1, while AddCoin(double) scales its argument by
    /// 100, which is why SaveAchievements divides by 100 when storing PublicDataControl.PDC.Coin.
    /// </summary>
    public SealedFloat Con;
    /// <summary>
    /// Each gem is worth 0.01 above baseGem. For example, 3 gems on a base of 4321.5 give gem
    /// 4321.53, and Gem reads that back as 3.
    /// </summary>
    public double gem;
    public double baseGem;
    public int LevelGem
    {
        get
        {
            
            // Rounding after scaling absorbs the error of 0.01 steps, which a double near a base
            // in the thousands holds to far below a gem.
            return (int)((Math.Round((levelGem - levelBaseGem)*100)));
        }
        // Setting 0 picks a new random base between 1000 and 10000; any other value keeps the
        // current base. Example: with base 2500, setting 7 gives levelGem 2500.07, which the
        // getter reads back as 7.
        set
        {
            if(value==0)
            {
                levelBaseGem = UnityEngine.Random.Range(1000f, 10000f);
            }
            levelGem = levelBaseGem + (value/100.0f);
        }
    }
    public GameObject Player;
    public int PlayerIndex;
    Rigidbody PlayerRigid;
    Animator PlayerAnim;
    AAAnimation PlayerAA;
    CapsuleCollider PlayerCollider;
    public Rigidbody rg;
    public Animator anim;
    /// <summary>
    /// firstJmp and secJump allow a double jump. The first tap sets firstJmp and the second sets
    /// secJump, which blocks further taps until OnGround clears both.
    /// </summary>
    public bool firstJmp;
    public bool secJump;

    public GameObject[] Rides;
    /// <summary>
    /// The spawned ride instance. The player is parented to it while rideIndex is 0 or more, and
    /// ReleaseRide destroys it.
    /// </summary>
    GameObject Ride;

    [HeaderAttribute("UI")]
    public ProgressBarControl Shield;
    public ProgressBarControl Reload;

    public clockButton Forghon;
    /// <summary>
    /// Awake copies this into Forghon.DisableTime once, so later changes to this field do not reach
    /// the button.
    /// </summary>
    public float ForghonTime = 5f;

    public clockButton RideReuse;
    public SealedFloat priceForghon;
    public SealedFloat priceRideReuse;
    /// <summary>
    /// The ride granted through UseRide, offered again after it is released. While it is -1,
    /// ReleaseRide shows no reuse button.
    /// </summary>
    public int useRideIndex = -1;
    /// <summary>
    /// Prices are whole coins compared directly with Con; the int cast drops any fraction of the
    /// SealedFloat.
    /// </summary>
    public int PriceForghon
    {
        get { return (int)priceForghon; }
    }
    public int PriceRideReuse
    {
        get { return (int)priceRideReuse; }
    }
    public int Gem
    {
        get { return (int)Math.Round((gem - baseGem) * 100); }
    }
    public Image ReShield;

    public Text txtCoin;
    public Text txtGem;
    /// <summary>
    /// Index of the mounted ride, or -1 when on foot. It selects the jump or lift behaviour in
    /// Update, the obstacle reach in CheckDie and the lift force in FixedUpdate.
    /// </summary>
    public int rideIndex = -1;
    BaseRideControl brc;

    public static MovementControl Instance;


    /// <summary>
    /// Called once per coin pickup, and does nothing once the level is won. It re-enables the
    /// Forghon or reuse button only when Con now covers that button's price, its clock is in
    /// Disable, it is not already interactable and no ride is mounted.
    /// </summary>
    public void AddCoin()
    {
        if (gp.Instance.Success == 100)
            return;
        Con+=1;
        LevelCon += 1;
        gp.Instance.GetCoin();
        if (txtCoin != null)
            txtCoin.text = Con.ToString("###,##0");
        if (Con >= PriceForghon && Forghon.CurrentState == State.Disable && !Forghon.btn.interactable && rideIndex <= -1)
            Forghon.ButtonInteractable = true;
        if (Con >= PriceRideReuse && RideReuse.CurrentState == State.Disable && !RideReuse.btn.interactable && rideIndex <= -1)
            RideReuse.ButtonInteractable = true;
    }
    /// <summary>
    /// Adds one gem to both the run balance and the level count. AddGem(double) changes only the
    /// run balance.
    /// </summary>
    public void AddGem()
    {
        gem += 0.01;
        levelGem += 0.01;
        if (txtGem != null)
            txtGem.text = Gem.ToString("###,##0");

    }
    /// <summary>
    /// Amount is in hundreds of coins, since Con gains Amount*100. For example, SetRide passes
    /// -(PriceForghon/100), so a price of 250 becomes -2.5 and Con drops by exactly 250. The same
    /// button test as AddCoin() follows, so a refund can make a button usable again.
    /// </summary>
    public void AddCoin(double Amount)
    {
        Con += (float)Math.Round(Amount*100, 2);
        if (txtCoin != null)
            txtCoin.text = Con.ToString("###,##0");
        if (Con >= PriceForghon && Forghon.CurrentState == State.Disable && !Forghon.btn.interactable && rideIndex <= -1)
            Forghon.ButtonInteractable = true;
        if(Con >=PriceRideReuse && RideReuse.CurrentState==State.Disable&& !RideReuse.btn.interactable && rideIndex <= -1)
            RideReuse.ButtonInteractable = true;
    }
    /// <summary>
    /// Amount is in 0.01 gem units, so -0.02 removes two gems; levelGem is left unchanged.
    /// </summary>
    public void AddGem(double Amount)
    {
        gem += Amount;

        if (txtGem != null)
            txtGem.text = Gem.ToString("###,##0");

    }
    public GameObject CoinParticle;
    /// <summary>
    /// Each CreateParticle method spawns its effect prefab at pos and plays its own clip there
    /// through SoundChannel.
    /// </summary>
    public void CreateParticleCoin(Vector3 pos)
    {
        Instantiate(CoinParticle, pos, new Quaternion());
        Library.PlaySoundAtPoint(pos, SoundChannel, CoinSound);
    }
    public GameObject KeyParticle;
    public void CreateParticleKey(Vector3 pos)
    {
        Instantiate(KeyParticle, pos, new Quaternion());
        Library.PlaySoundAtPoint(pos, SoundChannel, KeySound);
    }
    public GameObject GemParticle;
    public void CreateParticleGem(Vector3 pos)
    {
        Instantiate(GemParticle, pos, new Quaternion());
        Library.PlaySoundAtPoint(pos, SoundChannel, GemSound);
    }
    private GameObject headRay;
    private GameObject rideHeadRay;

    // Use this for initialization
    void Awake()
    {
        // The static instance and the clock handlers are set in Awake, so they exist before any
        // Start method in the scene runs.
        Instance = this;
        Forghon.ChangedStatus += Forghon_ChangedStatus;
        Forghon.DisableTime = ForghonTime;
        RideReuse.ChangedStatus += RideReuse_ChangedStatus;

    }
    [HeaderAttribute("UI GameOver")]
    public GameObject ReviveCounter;
    public AnimationEvents ReviveAE;

    public Text txtPriceGameOver;
    public Button BtnResume;
    public Button BtnVideo;
    public ClockControl ClockGameOver;
    public Button BtnCloseGameOver;

    public Button BtnVideoAddTime;
    public ClockControl ClockAddTime;
    public Button BtnCloseAddTime;
    public Button BtnGetGemAddTime;

    [HideInInspector]
    public SealedFloat AddTimveVideo;

    /// <summary>
    /// Revive prices in 0.01 gem units; the array length caps the number of deaths. Because die is
    /// incremented before it is used as an index, the first death reads GemForDie[1].
    /// </summary>
    public double[] GemForDie;  public AnimationEvents AE;
    /// <summary>
    /// Deaths in this run. Only Replay resets it to 0.
    /// </summary>
    int die = 0;
	// Use this for initialization
	void Start ()
    {
        // Caches the player's components and hooks up the animation, clock and button events. Both
        // video buttons pause their countdown clock before the video is shown. It then clears the
        // level counters and requests the videos that may be offered, requesting the add-time
        // video only in GetCoin missions.
        headRay = Player.GetComponent<HeadRayLocation>().Location;
        PlayerRigid = Player.GetComponent<Rigidbody>();
        PlayerAnim = Player.GetComponent<Animator>();
        PlayerAA = Player.GetComponent<AAAnimation>();
        PlayerCollider = Player.GetComponent<CapsuleCollider>();
        AE = Player.GetComponent<AnimationEvents>();
        AE.OnExecuteAnimationEvent += AE_OnExecuteAnimationEvent;
        ClockGameOver.OnFill += ClockGameOver_OnFill;
        ClockAddTime.OnFill += ClockAddTime_OnFill;

        BtnResume.onClick.AddListener(() => { Resume(); });
        BtnCloseGameOver.onClick.AddListener(() => { ClockGameOver_OnFill(); });
        BtnCloseAddTime.onClick.AddListener(() => { ClockAddTime_OnFill(); });
        BtnGetGemAddTime.onClick.AddListener(() => { AddTime(); });
        BtnVideo.onClick.AddListener(() =>
        {
            ClockGameOver.Pause = true;
            TapsellControl.ShowVideo(ZoneTapsel.When_Die);
        });
        BtnVideoAddTime.onClick.AddListener(() =>
        {
            ClockAddTime.Pause = true;
            TapsellControl.ShowVideo(ZoneTapsel.AddTime);
        });
        // Cancelling HideGameFinish stops the finish screen from going home while the video plays;
        // DoubleCoin schedules it again.
        btnDoubleCoin.onClick.AddListener(() => { CancelInvoke("HideGameFinish"); TapsellControl.ShowVideo(ZoneTapsel.Double_Coin); });
        LevelCon = 0;
        // Setting 0 here also picks a fresh random levelBaseGem.
        LevelGem = 0;
        ReviveAE.OnExecuteAnimationEvent += ReviveAE_OnExecuteAnimationEvent;
        TapsellControl.Instance.Request(ZoneTapsel.When_Die);
        TapsellControl.Instance.Request(ZoneTapsel.Double_Coin);
        if (initGame.Mission.GT == GameType.GetCoin)
        {
            TapsellControl.Instance.Request(ZoneTapsel.AddTime);
        }
    }
    /// <summary>
    /// Returns the raw offset in 0.01 units, not the rounded gem count.
    /// </summary>
    public double getGemCountRemain()
    {
        return gem - baseGem;
    }
    /// <summary>
    /// When the rounded offset covers 0.02 (two gems), it pays that and sets
    /// getTime.Instance.timeElapse to 15. With less, the window still closes and play resumes
    /// without extra time. Rounding to two places keeps a float-shifted balance such as 0.0199999
    /// from failing the check.
    /// </summary>
    void AddTime()
    {
        if (Math.Round(gem - baseGem, 2) >= 0.02)
        {
            AddGem(-0.02f);
            getTime.Instance.timeElapse = 15f;
        }
        EnvironmentGenerator.Instance.Pause = false;
        SceneAndWindowController.Instance.Back();
        Time.timeScale = 1;
        Continue();
        gp.Instance.SoundVolumeSet(0);
        gp.Instance.showAddTimeVideo = false;
    }
    /// <summary>
    /// Runs when the add-time clock fills or its close button is pressed. It resumes the level the
    /// same way AddTime does, but adds no time.
    /// </summary>
    private void ClockAddTime_OnFill()
    {
        EnvironmentGenerator.Instance.Pause = false;
        SceneAndWindowController.Instance.Back();
        Time.timeScale = 1;
        Continue();
        gp.Instance.SoundVolumeSet(0);
        gp.Instance.showAddTimeVideo = false;
    }

    /// <summary>
    /// Does nothing after a win. If Con is below the reuse price, it switches the button off
    /// instead. Otherwise it pays through AddCoin(double), where -(price/100) removes exactly the
    /// price, and then remounts the granted ride.
    /// </summary>
    public void useActiveRide()
    {
        if (success)
            return;
        if (Con < PriceRideReuse)
        {
            RideReuse.ButtonInteractable = false;
            return;
        }
        
        AddCoin(-(float)priceRideReuse/100.0f);
        SetRide(useRideIndex);     
        RideReuse.gameObject.SetActive(false);

    }
    /// <summary>
    /// Keeps the reuse button off while coins do not cover it, and also when its clock reports Fill
    /// while a ride is mounted.
    /// </summary>
    private void RideReuse_ChangedStatus(EventArgClock arg)
    {
        if (Con < PriceRideReuse)
            RideReuse.ButtonInteractable = false;
        if(arg.Status==State.Fill&& rideIndex>-1)
        {
            RideReuse.ButtonInteractable = false;
        }
    }
    /// <summary>
    /// When Forghon's clock reports Disable while ride 0 is mounted, that ride is released. Rides
    /// other than 0 are not affected here.
    /// </summary>
    private void Forghon_ChangedStatus(EventArgClock arg)
    {
        if (Con < PriceForghon)
            Forghon.ButtonInteractable = false;
        if (arg.Status==State.Disable)
        {
            if (rideIndex==0)
                ReleaseRide();
        }
        else if(arg.Status==State.Fill && rideIndex>-1)
        {
            Forghon.ButtonInteractable = false;
        }
    }

    /// <summary>
    /// Zeroes the coin balance and restarts gems on a new random base so that Gem reads 0; the
    /// level counters are cleared too.
    /// </summary>
    public void ResetGemCoin()
    {
        Con = 0;
        baseGem = UnityEngine.Random.Range(1000f, 10000f);
        gem = baseGem;
        LevelCon = 0;
        LevelGem = 0;
    }
    /// <summary>
    /// Pause and Continue switch only the player's Animator. Update and obstacle spawning are gated
    /// separately by EnvironmentGenerator.Instance.Pause.
    /// </summary>
    public void Pause()
    {
        PlayerAnim.enabled = false;
    }
    public void Continue()
    {
        PlayerAnim.enabled = true;
    }
    /// <summary>
    /// Nothing runs while the environment is paused or once success is set. Setting success is how
    /// a won or failed level stops this loop.
    /// </summary>
    void Update () {

        if (EnvironmentGenerator.Instance.Pause || success)
            return;
        
        // Revive zeroes reviveShieldTime. After two seconds of unpaused frames, the shield drops
        // and PlayerAA moves to state 2.
        if(reviveShield==100)
        {
            reviveShieldTime += Time.deltaTime;
            if (reviveShieldTime>=2)
            {
                reviveShield = 0;
                PlayerAA.SetNewState(2);
            }
        }

        // Animator speeds are recomputed only when GameSpeed changes. GameSpeed minus 8 goes to
        // Library.PercentValueMinMax together with the constants 10, 1 and 1.8.
        if (oldSpeed != EnvironmentGenerator.Instance.GameSpeed)
        {
            oldSpeed = EnvironmentGenerator.Instance.GameSpeed;
            if (rideIndex >= 0)
                anim.SetFloat("Speed", Library.PercentValueMinMax(oldSpeed - 8, 10, 1, 1.8f));
            PlayerAnim.SetFloat("Speed", Library.PercentValueMinMax(oldSpeed - 8, 10, 1, 1.8f));
        }
        if (rideIndex >= 0)
        {
            switch (rideIndex)
            {
                case 0:
                    break;
                case 1:
                    // The ride's velocity is zeroed before each push, so a tap gives the same lift
                    // whatever the fall speed: 11 on the first tap and 9 on the second.
                    // VelocityChange ignores mass.
                    if (Input.GetMouseButtonDown(0) && !secJump)
                    {
                        anim.SetInteger("Jump", 1);
                        rg.velocity = Vector3.zero;
                        if (firstJmp)
                        {
                            rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                            secJump = true;
                        }
                        else
                        {
                            PlayerSoundControl.Instance. PlayMotorJump();
                            rg.AddForce(new Vector3(0, 11f, 0), ForceMode.VelocityChange);
                            firstJmp = true;
                        }
                    }
                    break;
                case 2:
                    if (Input.GetMouseButtonDown(0) && !secJump)
                    {
                        anim.SetInteger("Jump", 1);
                        rg.velocity = Vector3.zero;
                        if (firstJmp)
                        {
                            rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                            secJump = true;
                        }
                        else
                        {
                            PlayerSoundControl.Instance.PlayMotorJump();
                            rg.AddForce(new Vector3(0, 11f, 0), ForceMode.VelocityChange);
                            firstJmp = true;
                        }
                    }
                    break;
                // Rides 3 and 4 only record whether to lift, and FixedUpdate applies the force.
                // Ride 3 lifts while the button is held and ride 4 while it is released.
                case 3:
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            start = true;
                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            start = false;
                        }
                        break;
                    }
                case 4:
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            start = false;
                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            start = true;
                        }
                        break;
                    }
                // Rides 5 and 6 jump like rides 1 and 2, but with 12 on the first tap.
                case 5:
                    if (Input.GetMouseButtonDown(0) && !secJump)
                    {
                        anim.SetInteger("Jump", 1);
                        rg.velocity = Vector3.zero;
                        if (firstJmp)
                        {
                            rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                            secJump = true;
                        }
                        else
                        {
                            PlayerSoundControl.Instance.PlayMotorJump();
                            rg.AddForce(new Vector3(0, 12f, 0), ForceMode.VelocityChange);
                            firstJmp = true;
                        }
                    }
                    break;
                case 6:
                    if (Input.GetMouseButtonDown(0) && !secJump)
                    {
                        anim.SetInteger("Jump", 1);
                        rg.velocity = Vector3.zero;
                        if (firstJmp)
                        {
                            rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                            secJump = true;
                        }
                        else
                        {
                            PlayerSoundControl.Instance.PlayMotorJump();
                            rg.AddForce(new Vector3(0, 12f, 0), ForceMode.VelocityChange);
                            firstJmp = true;
                        }
                    }
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                        break;
                default:
                    break;
            }
        }
        else
        {
            // On foot, once Meters passes startGap, the player's z is pulled back to the default
            // position whenever it drifts.
            if (Player.transform.position.z!=
                defaultPlayerPosition.transform.position.z && EnvironmentGenerator.Instance.Meters> EnvironmentGenerator.Instance.startGap)
            {
                Player.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, defaultPlayerPosition.transform.position.z);
            }
            if (Input.GetMouseButtonDown(0) && !secJump)
            {
                
                // Random.Range with int arguments excludes the upper bound, so Action is one of 2,
                // 3, 4 or 5.
                PlayerAnim.SetInteger("Action", UnityEngine.Random.Range(2, 6));
                PlayerRigid.velocity = Vector3.zero;
                if (firstJmp)
                {
                    // On foot, the second jump (7) is weaker than the first (11).
                    PlayerRigid.AddForce(new Vector3(0, 7f, 0), ForceMode.VelocityChange);
                    secJump = true;
                }
                else
                {
                    PlayerSoundControl.Instance.PlayParesh();
                    PlayerRigid.AddForce(new Vector3(0, 11f, 0), ForceMode.VelocityChange);
                    firstJmp = true;
                }
            }
        }
        CheckDie();
        // On a win, if this mission was not already completed and its number is below 40, the next
        // number is saved as SelectedMission. The mission is then saved as completed under a
        // two-digit key, for example Mission07 for mission 7. GetItem missions only stop the loop;
        // the others run Success, which also sets success, so this block runs once.
        if (gp.Instance.Success == 100)
        {
            SealedFloat Completed = 100;
            if (initGame.Mission.Lock!=100 && initGame.selectedMission<40)                
            {
                SealedFloat nextMission = initGame.selectedMission;
                nextMission++;
                nextMission.Save("SelectedMission");
            }
            
            Completed.Save("Mission" + string.Format("{0:00}", initGame.selectedMission));
            initGame.Mission.Lock = Completed;
            if (gp.Instance.GT == GameType.GetItem)
            {
                success = true;
            }
            else
                Success();
        }
        // A failed level only stops this loop here.
        if (gp.Instance.Fail==100)
        {
            success = true;
        }
    }
    /// <summary>
    /// Casts two forward rays, one 0.2 above the body origin and one from the head marker, and acts
    /// on an Obstacle within reach. On foot the reach is 0.5 and a hit kills; when mounted, each
    /// ride has its own reach and a hit costs ride health instead. Nothing is checked while the
    /// shield is on. Raycast returns only the nearest collider, so a closer non-obstacle hides an
    /// obstacle behind it.
    /// </summary>
    private void CheckDie()
    {
        if (reviveShield == 100)
            return;
        if (rideIndex >= 0)
        {
            float dis = 0.5f;
            // The ride's reach. Rides 3, 7 and any unlisted index keep the 0.5 default, while ride
            // 1, for example, uses 0.7.
            switch (rideIndex)
            {
                case 0:
                    dis = 1.5f;
                    break;
                case 1:
                    dis = 0.7f;
                    break;
                case 2:
                    dis = 1.5f;
                    break;
                case 3:                    
                    break;
                case 4:
                    dis = 1.5f;
                    break;
                case 5:
                case 6:
                    dis = 1;
                    break;
                case 7:                    
                    break;
                default:
                    break;
            }
            Ray ray = new Ray(Ride.transform.position+new Vector3(0,0.2f,0), Ride.transform.forward);
            RaycastHit hit;
            Debug.DrawRay(Ride.transform.position + new Vector3(0, 0.2f, 0), Ride.transform.forward * 5, Color.yellow);
            Physics.Raycast(ray, out hit);
            if (hit.collider != null && hit.collider.CompareTag("Obstacle") && hit.distance < dis)
            {
                // Ride 0 takes no damage on this path, but the Health check below still runs for
                // it.
                if (rideIndex != 0)
                    brc.DecHealth();
                Instantiate(ObsParticle, Player.transform.position+new Vector3(0.5f+dis,0.5f,0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                // The obstacle is removed so the same hit is not counted again; Unity carries out
                // Destroy at the end of the frame.
                hit.collider.enabled = false;
                Destroy(hit.collider.gameObject);
                if (brc.Health <= 0)
                    ReleaseRide();
                return;
            }
            ray = new Ray(rideHeadRay.transform.position, Ride.transform.forward);
            Physics.Raycast(ray, out hit);
            if (hit.collider != null && hit.collider.CompareTag("Obstacle") && hit.distance < dis)
            {
                if (rideIndex != 0)
                    brc.DecHealth();
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f + dis, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(hit.collider.gameObject);
                if (brc.Health <= 0)
                    ReleaseRide();
                return;
            }
            
        }
        else
        {
            Ray ray = new Ray(Player.transform.position+new Vector3(0,0.2f,0), Player.transform.forward);
            RaycastHit hit;
            Physics.Raycast(ray, out hit);
            if (hit.collider != null && hit.collider.CompareTag("Obstacle") && hit.distance < 0.5f)
            {
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(hit.collider.gameObject);
                dead();
                return;
            }
            ray = new Ray(headRay.transform.position, Player.transform.forward);
            Physics.Raycast(ray, out hit);
            if (hit.collider != null && hit.collider.CompareTag("Obstacle") && hit.distance < 0.5f)
            {
                Instantiate(ObsParticle, Player.transform.position+ new Vector3(0.5f, 0.5f, 0),ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(hit.collider.gameObject);
                dead();
                return;
            }
        }
       
    }
    
    /// <summary>
    /// Collision entry point that receives the obstacle's GameObject. The shield ignores it and a
    /// won level only removes it. A mounted player loses ride health and the obstacle goes through
    /// ObstaclesControl.Destroy, while a player on foot dies.
    /// </summary>
    public void Die(GameObject Col)
    {
        if (reviveShield == 100)
            return;
        if (gp.Instance.Success==100)
        {
            Destroy(Col);
            return;
        }
        if (rideIndex >= 0)
        {   
            brc.DecHealth();
            ObstaclesControl Obs = Col.GetComponent<ObstaclesControl>();
            Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f, 0.5f, 0), ObsParticle.transform.rotation);
            Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
            Obs.Destroy();
            if (brc.Health <= 0)
                ReleaseRide();
        }
        else
        {
            dead();
            Destroy(Col);
            return;

        }
    }
    /// <summary>
    /// Set by dead and cleared by Replay and by an unpaused Revive. While it is set, OnGround skips
    /// its animation resets.
    /// </summary>
    bool Dead;
    GameObject playerToDie;
    /// <summary>
    /// Counts the death and pauses the environment. Once die reaches GemForDie's length, the run
    /// ends with results saved and the finish window shown. Otherwise the game-over window shows
    /// GemForDie[die] times 100 as the price, so 0.05 shows 5. The video button appears only on the
    /// first two deaths, and only when TapsellControl.available_WhenDie is set.
    /// </summary>
    void dead()
    {
        PlayerSoundControl.Instance.PlayDie();
        if(BossShooterDozd.Instance!=null)
        {
            DozdDialogControl.Instance.PlayDeadPlayer();
        }
        Dead = true;
        die++;
        if (die >= GemForDie.Length)
        {
            SaveAchievements();
            SetWarpup();
            SceneAndWindowController.Instance.Show("GameFinish");
            if(gp.Instance.GT!=GameType.Endless)
            {
                gp.Instance.FailAnimation.GetComponent<AAAnimation>().SetNewState(0);
            }
            OurAdvertisingControl.ShowAgain();
        }
        else if (die <= 2)
        {           
            BtnVideo.gameObject.SetActive(TapsellControl.available_WhenDie);
            txtPriceGameOver.text = Math.Round(GemForDie[die] * 100, 0).ToString("###");
            SceneAndWindowController.Instance.Show("GameOver");            
        }
        else
        {
            BtnVideo.gameObject.SetActive(false);
            txtPriceGameOver.text = Math.Round(GemForDie[die] * 100, 0).ToString("###");
            SceneAndWindowController.Instance.Show("GameOver");           
        }
        EnvironmentGenerator.Instance.Pause = true;
        PlayerAnim.SetInteger("Action", -1);
    }
    /// <summary>
    /// Saves results and fills the wrap-up, then plays the success or fail animation outside
    /// Endless. It stops obstacle spawning, clears obstacles and sets success, then goes home after
    /// 10 seconds unless HideGameFinish is cancelled.
    /// </summary>
    public void Success()
    {
        
        SaveAchievements();
        SetWarpup();
        if (gp.Instance.GT != GameType.Endless)
        {
            if (gp.Instance.Success == 100)
            {
                gp.Instance.SuccessAnimation.GetComponent<AAAnimation>().SetNewState(0);
            }
            else if(gp.Instance.Fail==100)
            {
                gp.Instance.FailAnimation.GetComponent<AAAnimation>().SetNewState(0);
            }
        }
        SceneAndWindowController.Instance.Show("GameFinish");
        OurAdvertisingControl.ShowAgain();
        EnvironmentGenerator.Instance.GenerateObs = false;
        EnvironmentGenerator.Instance.ClearObs();
        success = true;
        Invoke("HideGameFinish", 10);
    }
    public void HideGameFinish()
    {
        gp.Instance.Home();
    }
    SealedFloat finalCoin;
    /// <summary>
    /// On a won non-Endless level, the award is first added to Con. Coins are stored in hundreds as
    /// (Con + package bonus)/100. Example: Con 530, LevelCon 30 and the Professional package give a
    /// bonus of 60 and store 5.9. finalCoin keeps LevelCon for DoubleCoin.
    /// </summary>
    public void SaveAchievements()
    {
        finalCoin = 0;
        if (gp.Instance.GT != GameType.Endless &&  gp.Instance.Success == 100)
            Con += gp.Instance.Award;
        PublicDataControl.PDC.Gem = gem - baseGem;
        SealedFloat bonusCoin = 0;
        switch (gp.Instance.pIndex)
        {
            case PackageTypes.Star:
                bonusCoin = 0;
                break;
            case PackageTypes.Standard:
                bonusCoin = LevelCon;
                break;
            case PackageTypes.Professional:
                bonusCoin = LevelCon * 2;
                break;
            default:
                break;
        }
        finalCoin += LevelCon;
        PublicDataControl.PDC.Coin = (float)(Con + (float)bonusCoin) / 100.0;
        PublicDataControl.PDC.Save();
        EnvironmentGenerator.Instance.SaveLastBonusGem();
    }
    /// <summary>
    /// Only when complete is true, finalCoin is added to the stored coins a second time (30 level
    /// coins add 0.3). The button is then hidden and the game goes home after 15 seconds.
    /// </summary>
    public  void DoubleCoin(bool complete)
    {
        if (complete)
        {
            PublicDataControl.PDC.Coin += (float)finalCoin / 100.0;
            PublicDataControl.PDC.Save();
            SealedFloat bonusCoin = 0;
            switch (gp.Instance.pIndex)
            {
                case PackageTypes.Star:
                    bonusCoin = 0;
                    break;
                case PackageTypes.Standard:
                    bonusCoin = LevelCon;
                    break;
                case PackageTypes.Professional:
                    bonusCoin = LevelCon * 2;
                    break;
                default:
                    break;
            }
            txtCoinLevel.text = string.Format("{0} + {1}", LevelCon + (float)LevelCon, bonusCoin);
            btnDoubleCoin.gameObject.SetActive(false);
            Invoke("HideGameFinish", 15);
        }
    }

    /// <summary>
    /// Closes the current window and starts the revive counter, whose endRevive animation event
    /// calls Revive. The pause flag is kept so that Revive can skip the shield.
    /// </summary>
    public void PreRevive(bool pause=false)
    {
        this.pause = pause;
        SceneAndWindowController.Instance.Back();        
        ReviveCounter.gameObject.SetActive(true);
    }
    SealedFloat reviveShieldTime;
    bool pause;
    /// <summary>
    /// Without pause, it grants the two-second shield, plays the revive effects and clears Dead;
    /// with pause, no shield is given. Either way, the player's animation and the environment
    /// resume.
    /// </summary>
    public void Revive()
    {
        reviveShieldTime = 0;
        if (!pause)
        {
            reviveShield = 100;
            PlayerAA.SetNewState(0);
            Instantiate(ReviveParticle, Player.transform.position, new Quaternion());
            PlayerSoundControl.Instance.PlayRevive();
            Dead = false;
        }
        else
        {
            reviveShield = 0;
        }
        PlayerAnim.SetInteger("Action", 0);
        if (BossShooterDozd.Instance != null)
            BossShooterDozd.Instance.Revive();
        EnvironmentGenerator.Instance.Pause = false;
        pause = false;
        Continue();
    }

    /// <summary>
    /// Restarts run state in place. It releases any ride and cancels every pending Invoke,
    /// HideGameFinish included, then clears deaths and level counters and resumes play. Con and gem
    /// are kept.
    /// </summary>
    public void Replay()
    {
        Forghon.SetDisable();
        ReleaseRide();
        AddTimveVideo = 0;
        TapsellControl.Instance.Request(ZoneTapsel.When_Die);
        CancelInvoke();
        PlayerAnim.SetInteger("Action", 0);
        if (Dead)
        { 
            Instantiate(ReviveParticle, Player.transform.position, new Quaternion());
        }
        Dead = false;
        LevelCon = 0;
        LevelGem = 0;
        RideReuse.SetDisable();
        RideReuse.gameObject.SetActive(false);
        PlayerSoundControl.Instance.PlayRevive();
        EnvironmentGenerator.Instance.Pause = false;
        die = 0;
        SceneAndWindowController.Instance.Back();
        Continue();
        EnvironmentGenerator.Instance.GetRecord();
    }
    /// <summary>
    /// Records the ride granted for reuse, with its clock time and price. The reuse button appears
    /// when that ride is released.
    /// </summary>
    public void UseRide(int Index, float reuseTime, SealedFloat reusePrice)
    {
        useRide = true;
        useRideIndex = Index;
        RideReuse.DisableTime = reuseTime;
        priceRideReuse = reusePrice;
    }
    bool useRide;
    private void ReviveAE_OnExecuteAnimationEvent(string Param)
    {
        if (Param == "endRevive")
        {
            ReviveCounter.gameObject.SetActive(false);
            Revive();
        }
    }
    /// <summary>
    /// Game-over button handler. When deaths are used up, the run ends. If the rounded gem offset
    /// covers GemForDie[die], the price is paid and the revive countdown starts; otherwise the run
    /// ends the same way. Example: an offset of 0.07 and a price of 0.05 leave 0.02.
    /// </summary>
    void Resume()
    {
        if (die >= GemForDie.Length)
        {
            SaveAchievements();
            SceneAndWindowController.Instance.Back();
            SetWarpup();
            if (gp.Instance.GT != GameType.Endless)
            {
                gp.Instance.FailAnimation.GetComponent<AAAnimation>().SetNewState(0);
            }
            SceneAndWindowController.Instance.Show("GameFinish");
            OurAdvertisingControl.ShowAgain();
            return;
        }
        if (Math.Round(gem - baseGem, 2) >= GemForDie[die])
        {
            AddGem(-(float)GemForDie[die]);
            PreRevive(false);
        }
        else
        {
            SceneAndWindowController.Instance.Back();
            SaveAchievements();
            SetWarpup();
            if (gp.Instance.GT != GameType.Endless)
            {
                gp.Instance.FailAnimation.GetComponent<AAAnimation>().SetNewState(0);
            }
            SceneAndWindowController.Instance.Show("GameFinish");
            OurAdvertisingControl.ShowAgain();
        }
    }

    /// <summary>
    /// A completed video revives for free; otherwise the game-over clock resumes counting.
    /// </summary>
    public  void OnFinishADPlay(bool complete)
    {
        if (complete)
        {
            PreRevive(false);
        }
        else
        {
            ClockGameOver.Pause = false;
        }
    }
    /// <summary>
    /// A completed video gives 15 seconds and resumes the level. Otherwise the add-time clock
    /// resumes and the window stays open.
    /// </summary>
    public void OnFinishADPlayAddTime(bool complete)
    {
        if (complete)
        {
            getTime.Instance.timeElapse =15;
            EnvironmentGenerator.Instance.Pause = false;
            SceneAndWindowController.Instance.Back();
            Time.timeScale = 1;
            Continue();
        }
        else
        {
            ClockAddTime.Pause = false;
        }
        gp.Instance.SoundVolumeSet(0);
        gp.Instance.showAddTimeVideo = false;
    }
    /// <summary>
    /// Routes results by source name. The game-over video revives or resumes its clock, and
    /// btnPlayFreeCoin awards Coin.Value times 100 coins, saves them and refreshes the display.
    /// </summary>
    private void Tapsell_OnFinishADPlay(string Source, bool complete, int Award, SellPrice Coin)
    {
        if (Source== BtnVideo.name)
        {
            if (complete)
            {
                PreRevive(false);
            }
            else
            {
                ClockGameOver.Pause = false;
            }
        }
        else if (Source == "btnPlayFreeCoin")
            if (complete)
            {
                MSGBox.Instance.Show(String.Format("مقدار {0} سکه به شما تعلق گرفت",
                     (int)Math.Round(Coin.Value * 100, 0)));
                MSGBox.Instance.ShowButton("تایید");
                MSGBox.Instance.SetAction(() => { SceneAndWindowController.Instance.Back();});
                PublicDataControl.PDC.AddCoin((int)Math.Round(Coin.Value * 100, 0));
                PublicDataControl.PDC.Save();
                ShowCG.Instance.Refresh();
            }

    }

    private void Tapsell_OnClickPlayVideo(string Source)
    {
        if (Source != BtnVideo.name)
            return;
        ClockGameOver.Pause = true;
    }

    /// <summary>
    /// Clearing Instance keeps the static field from pointing at a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Runs when the game-over countdown fills or the window is closed, ending the run with the
    /// finish window and saved results.
    /// </summary>
    private void ClockGameOver_OnFill()
    {
        SetWarpup();
        SceneAndWindowController.Instance.Back();
        if (gp.Instance.GT != GameType.Endless)
        {
            gp.Instance.FailAnimation.GetComponent<AAAnimation>().SetNewState(0);
        }
        SceneAndWindowController.Instance.Show("gamefinish");
        OurAdvertisingControl.ShowAgain();
        SaveAchievements();
    }

    #region Win

    [HeaderAttribute("UI Wrapup _ Finish")]
    public Text txtMeter;
    public Text txtCoinLevel;
    public Button btnDoubleCoin;
    public Text txtGemLevel;
    public Text txtScore;

    public Text txtMeterBest;
    public Text txtMeterBestTotal;
    public Text txtCoinLevelBest;
    public Text txtGemLevelBest;
    public Text txtScoreBest;
    public Text txtAward;
    public Tabs tbFinish;
    /// <summary>
    /// Fills the finish window and updates the saved History. Score is Meters*10 + LevelCon*2 +
    /// LevelGem*100; for 120.4 m, 30 coins and 2 gems that gives 1204 + 60 + 200 = 1464. Best score
    /// and best distance only ever rise. Totals add up the level's coins, gems and rounded meters,
    /// and SaveInServer is set to false.
    /// </summary>
    public void SetWarpup()
    {
        int Score = 0;
        switch (gp.Instance.GT)
        {
            case GameType.Distance:
            case GameType.GetCoin:
            case GameType.GetItem:
                // Mission types show the award, which is 0 unless the level was won, and disable
                // tab 1. Endless hides the award and enables tab 1.
                tbFinish.DisableTab(1);
                txtAward.transform.parent.gameObject.SetActive(true);
                if(gp.Instance.Success==100)
                {
                    txtAward.text = gp.Instance.Award.ToString("###,##0");
                }
                else
                {
                    txtAward.text = "0";
                }
                break;
            case GameType.Endless:
                txtAward.transform.parent.gameObject.SetActive(false);
                tbFinish.EnableTab(1);
                txtAward.text = "-";
                break;
            default:
                break;
        }
        txtMeter.text = Math.Round(EnvironmentGenerator.Instance.Meters, 0).ToString("###,##0");

        SealedFloat bonusCoin = 0;
        switch (gp.Instance.pIndex)
        {
            case PackageTypes.Star:
                bonusCoin = 0;
                break;
            case PackageTypes.Standard:
                bonusCoin = LevelCon;
                break;
            case PackageTypes.Professional:
                bonusCoin = LevelCon * 2;
                break;
            default:
                break;
        }
        txtCoinLevel.text = string.Format("{0} + {1}", LevelCon, bonusCoin);
        txtGemLevel.text = LevelGem.ToString();

        Score = (int)Math.Round(EnvironmentGenerator.Instance.Meters * 10 + (int)LevelCon * 2 + LevelGem * 100, 0);
        txtScore.text = Score.ToString("###,##0");
        History hs = new History();
        hs.Reload();
        if (hs.BestScore < Score)
            hs.BestScore = Score;
        if(hs.BestMeter< Math.Round(EnvironmentGenerator.Instance.Meters, 0))
            hs.BestMeter = (int)Math.Round(EnvironmentGenerator.Instance.Meters, 0);
        hs.TotalCoin = (int) ((SealedFloat)hs.TotalCoin + LevelCon);

        hs.TotalGem = hs.TotalGem + LevelGem;
        hs.TotalMeter = hs.TotalMeter + (int)Math.Round(EnvironmentGenerator.Instance.Meters, 0);
        hs.SaveInServer = false;
        hs.Save();
        txtCoinLevelBest.text = hs.TotalCoin.ToString("###,##0");
        txtGemLevelBest.text = hs.TotalGem.ToString("###,##0");
        txtMeterBestTotal.text = hs.TotalMeter.ToString("###,##0");
        txtMeterBest.text = hs.BestMeter.ToString("###,##0");
        txtScoreBest.text = hs.BestScore.ToString("###,##0");
        // The button is usable only when TapsellControl.available_DobuleCoin is set and at least
        // one coin was collected in the level.
        btnDoubleCoin.interactable = TapsellControl.available_DobuleCoin && LevelCon > 0;
    }
    #endregion
    #region Script Methodes
    [HeaderAttribute("Particles")]
    public GameObject ObsParticle;
    public GameObject ReviveParticle;

    [HeaderAttribute("Sounds")]
    public AudioMixerGroup SoundChannel;
    public AudioClip CoinSound;
    public AudioClip KeySound;
    public AudioClip GemSound;
    public AudioClip ObsSound;
    static Action ck;
    public void SetInitPlayer()
    {

    }
	#endregion
	
    
    /// <summary>
    /// The player's startAnimRide7 animation event turns on the Animator cached from the current
    /// ride, if there is one.
    /// </summary>
    private void AE_OnExecuteAnimationEvent(string Param)
    {
        switch (Param)
        {
            case "startAnimRide7":
                if (anim != null)
                    anim.enabled = true;
                break;
            default:
                break;
        }
    }

    public bool success;
    /// <summary>
    /// Does nothing while a ride is mounted or after a win. Only ride 0 costs coins here, and when
    /// Con is below PriceForghon nothing happens. The player's rigidbody becomes kinematic without
    /// gravity and its collider is turned off, so the ride's rigidbody carries it. The player is
    /// parented to the ride's playerLocation marker at zero offset, and anim, rg, brc and
    /// rideHeadRay are taken from the new ride.
    /// </summary>
    public void SetRide(int Index)
    {
        if (rideIndex > -1 || success)
            return;
        if (Index == 0)
        {
            if(Con>= PriceForghon)
            {
                AddCoin(-(PriceForghon/100.0f));
            }
            else
            {
                return;
            }
        }
        PlayerSoundControl.Instance.PlayRide(Index);
        Instantiate(ParticleRide, Player.transform.position, Player.transform.rotation);
        Forghon.ButtonInteractable = false;
        if(RideReuse.btn!=null)
            RideReuse.ButtonInteractable = false;
        EnvironmentGenerator.Instance.GenerateBonusRide = false;
        rideIndex = Index;        
        PlayerRigid.useGravity = false;
        PlayerRigid.isKinematic = true;
        PlayerCollider.enabled = false;
        Ride = Instantiate(Rides[Index], Player.transform.position, Rides[Index].transform.rotation);
        Player.transform.parent = Ride.GetComponent<playerLocation>().Location.transform;
        rideHeadRay = Ride.GetComponent<HeadRayLocation>().Location;
        Player.transform.localPosition = Vector3.zero;
        ShadowControl.Instance.Target = Ride;
        anim = Ride.GetComponentInChildren<Animator>();
        rg = Ride.GetComponent<Rigidbody>();
        brc = Ride.GetComponent<BaseRideControl>();
        PlayerAnim.SetInteger("Ride", Index);
        PlayerAnim.SetInteger("Action", 0);

        // Ride 4 lifts with the button up, so it starts lifting as soon as it is mounted.
        if (Index == 4)
        {
            start = true;
        }
    }
    public GameObject ParticleRide;
    
    /// <summary>
    /// Reverses SetRide. If a ride was granted for reuse, the reuse button is shown, or re-enabled
    /// when its clock is idle and affordable, and bound to useActiveRide. It then restores the
    /// player's physics and collider, destroys the ride and lets bonus rides spawn again. Rotation
    /// is reset to 90 on y and x and z to the default position, while y is kept so the player falls
    /// from the ride's height.
    /// </summary>
    public void ReleaseRide()
    {
        if (useRideIndex >= 0)
        {
            if (!RideReuse.gameObject.activeSelf)
            {
                RideReuse.gameObject.SetActive(true);
            }
            else if (RideReuse.CurrentState == State.Disable 
                && !RideReuse.InUse && Con>= PriceRideReuse)
                RideReuse.ButtonInteractable = true;
            if (RideReuse.btn != null)
                RideReuse.SetAction(
                    () => { useActiveRide();  });
        }

        Shield.gameObject.SetActive(false);
        brc = null;
        rideIndex = -1;
        Player.transform.parent = null;
        PlayerRigid.useGravity = true;
        PlayerRigid.isKinematic = false;
        PlayerCollider.enabled = true;
        Destroy(Ride);
        EnvironmentGenerator.Instance.SetGenerateBonusRide();
        start = false;
        if (Forghon.CurrentState == State.Disable
                && !Forghon.InUse && Con>=PriceForghon)
            Forghon.ButtonInteractable = true;
        ShadowControl.Instance.Target = Player;
        Player.transform.eulerAngles = new Vector3(0, 90, 0);
        Player.transform.position = new Vector3(defaultPlayerPosition.transform.position.x, Player.transform.position.y, defaultPlayerPosition.transform.position.z);
    }

    /// <summary>
    /// Clears both jump flags on landing, even when dead. It then resets Jump for rides 0 to 7, or
    /// Action when on foot.
    /// </summary>
    public void OnGround()
    {
        firstJmp = secJump = false;
        if(Dead)
        {
            return;
        }
        if (rideIndex >= 0)
        {
            switch (rideIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    anim.SetInteger("Jump", 0);
                    break;
                case 8:
                    break;
                case 9:
                    break;
                default:
                    break;
            }
        }
        else
        {
            PlayerAnim.SetInteger("Action", 0);
        }
    }

    /// <summary>
    /// Lift flag for rides 3 and 4. Update sets it from input, FixedUpdate reads it and ReleaseRide
    /// clears it.
    /// </summary>
    private bool start;
    /// <summary>
    /// Lift is applied every physics step while start is set, at 60 for ride 3 and 40 for ride 4 of
    /// upward acceleration, regardless of mass.
    /// </summary>
    public void FixedUpdate()
    {
        if (rideIndex==3)
        {
            if (start)
            {
                rg.AddForce(new Vector3(0, 60, 0), ForceMode.Acceleration);
            }
        }
        if (rideIndex == 4)
        {
            if (start)
            {
                rg.AddForce(new Vector3(0, 40, 0), ForceMode.Acceleration);
            }
        }
    }
}
