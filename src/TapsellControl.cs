/*
 * Manages rewarded video ads through the Tapsell SDK for the five zones in ZoneTapsel. Each zone
 * keeps a static availability flag and a stored ad id. Request asks the SDK for an ad only while
 * that flag is false. The callbacks in requestAd set the flag and id when an ad arrives, and clear
 * both on no-ad, error, no-network or expiry. ShowVideo plays the stored ad only while its flag is
 * true. The reward listener registered in Start routes each finished ad by zone id to
 * mainEventsStart or MovementControl, clears that zone and requests a replacement at once.
 */
using TapsellSDK;
using UnityEngine;
using UnityEngine.UI;

public class TapsellControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until the first Start has run. ShowVideo
    /// dereferences it and so cannot be called before then.
    /// </summary>
    public static TapsellControl Instance = null;

    /// <summary>
    /// Every SDK callback appends a log line here without a null check, so this field must be
    /// assigned.
    /// </summary>
    public Text txtLog;
    /// <summary>
    /// Passed unchanged to mainEventsStart.OnFinishADPlay when a get-coin ad finishes.
    /// </summary>
    public SealedFloat AwardCoin;
    /// <summary>
    /// One flag per zone. It turns true once the on-available callback stores an ad id, and false
    /// when the ad finishes or on any failure or expiry callback. Request skips a zone whose flag
    /// is true, and ShowVideo plays only a zone whose flag is true.
    /// </summary>
    public static bool available_UnlockDevice = false;
    public static bool available_WhenDie = false;
    public static bool available_GetCoin = false;
    public static bool available_DobuleCoin = false;
    public static bool available_AddTime = false;



    /// <summary>
    /// Ad id per zone, cleared to null together with its flag. The initial empty string is never
    /// shown because each flag starts false.
    /// </summary>
    public static string ad_UnlockDevice = "";
    public static string ad_WhenDie = "";
    public static string ad_GetCoin = "";
    public static string ad_DoubleCoin = "";
    public static string ad_AddTime = "";

    /// <summary>
    /// Last zone passed to ShowVideo. It is written only there and read only in the finish log
    /// line.
    /// </summary>
    public ZoneTapsel ZoneReq;

    
    /// <summary>
    /// Destroys a later copy only once an earlier one has run Start. Two copies that wake in the
    /// same frame both pass this check, and the second then just returns early in Start.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
    }

    void Start() {

        if (Instance != null)
        {
            return;
        }
        // Instance and DontDestroyOnLoad are set before initialize, so SDK setup and listener
        // registration run only for the object that claims Instance.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        Tapsell.initialize("YOUR_TAPSELL_APP_KEY");

        // Only the get-coin zone is requested at startup. Every other zone gets its first request
        // only through a Request call.
        Request(ZoneTapsel.Get_Coin);

        // One listener serves all zones. It matches result.zoneId against the id strings used in
        // requestAd and forwards result.completed (plus AwardCoin for get-coin) to the owner if it
        // still exists. It then clears the flag and id and requests the next ad. Clearing must
        // come before Request, since Request does nothing while the flag is still true.
        Tapsell.setRewardListener(delegate(TapsellAdFinishedResult result)
        {
            switch (result.zoneId)
            {
                case "YOUR_UNLOCK_DEVICE_ZONE_ID":
                    if (mainEventsStart.Instance != null)
                        mainEventsStart.Instance.SeeVideoRide(result.completed);
                    available_UnlockDevice = false;
                    ad_UnlockDevice = null;
                    Request(ZoneTapsel.Unlock_Device);
                    break;
                case "YOUR_WHEN_DIE_ZONE_ID":
                    if (MovementControl.Instance != null)
                        MovementControl.Instance.OnFinishADPlay(result.completed);
                    available_WhenDie = false;
                    ad_WhenDie = null;
                    Request(ZoneTapsel.When_Die);
                    break;
                case "YOUR_GET_COIN_ZONE_ID":
                    if (mainEventsStart.Instance != null)
                        mainEventsStart.Instance.OnFinishADPlay(result.completed,AwardCoin);
                    available_GetCoin = false;
                    ad_GetCoin = null;
                    Request(ZoneTapsel.Get_Coin);
                    break;
                case "YOUR_DOUBLE_COIN_ZONE_ID":
                    if (MovementControl.Instance != null)
                        MovementControl.Instance.DoubleCoin(result.completed);
                    available_DobuleCoin = false;
                    ad_DoubleCoin = null;
                    Request(ZoneTapsel.Double_Coin);
                    break;
                case "YOUR_ADD_TIME_ZONE_ID":
                    if (MovementControl.Instance != null)
                        MovementControl.Instance.OnFinishADPlayAddTime(result.completed);
                    ad_AddTime = null;
                    available_AddTime = false;
                    Request(ZoneTapsel.AddTime);
                    break;
            }
            // Logged for every finished ad, including zone ids that match no case.
            txtLog.text += "onFinished, adId:" + result.adId + ", zoneId:" + result.zoneId
                + ", completed:" + result.completed + ", rewarded:" + result.rewarded
                +"zoneSel:"+ZoneReq+"MC:"+ (MovementControl.Instance==null?"null":"not null") +"\n";
        });
    }
    /// <summary>
    /// Maps the enum to its zone id string and asks for an ad unless one is already held. Only the
    /// when-die zone passes cached as true. Example: Request(Get_Coin) does nothing while
    /// available_GetCoin is true; after the finish listener clears it, the same call fetches a new
    /// ad.
    /// </summary>
    public void Request(ZoneTapsel Zone)
    {
        switch (Zone)
        {
            case ZoneTapsel.Unlock_Device:
               
                if (!available_UnlockDevice)
                {
                    requestAd("YOUR_UNLOCK_DEVICE_ZONE_ID", false); // UNLOCK
                }
                break;
            case ZoneTapsel.When_Die:
               
                if (!available_WhenDie)
                {
                    requestAd("YOUR_WHEN_DIE_ZONE_ID", true);// WHEN DIE
                }

                break;

            case ZoneTapsel.Get_Coin:

                if (!available_GetCoin)
                {
                    requestAd("YOUR_GET_COIN_ZONE_ID", false);// GET COIN
                }
                break;
            case ZoneTapsel.Double_Coin:

                if (!available_DobuleCoin)
                {
                    requestAd("YOUR_DOUBLE_COIN_ZONE_ID", false);// DOUBLE COIN
                }
                break;
            case ZoneTapsel.AddTime:

                if (!available_AddTime)
                {
                    requestAd("YOUR_ADD_TIME_ZONE_ID", false);// add Time
                }
                break;
        }
    }
    /// <summary>
    /// Wraps Tapsell.requestAd with five callbacks, logged as available, no ad, error, no network
    /// and expiring. Each one looks up the zone by its id string. The four non-available callbacks
    /// clear that zone's flag and id. For the unlock-device zone, RefreshVideoRide is also called
    /// on availability and on each of those four.
    /// </summary>
    private void requestAd(string zone, bool cached)
    {
        Tapsell.requestAd(zone, cached,
           delegate(TapsellResult result)
           {
               txtLog.text += "On Ava: " + result.zoneId + "\n";
               switch (result.zoneId)
               {
                   case "YOUR_UNLOCK_DEVICE_ZONE_ID":
               // Flag and id are set together, so a true flag always comes with the id from this
               // callback.
               available_UnlockDevice = true;
                   ad_UnlockDevice = result.adId;
                   if (mainEventsStart.Instance != null)
                       mainEventsStart.Instance.RefreshVideoRide();
                   break;
                   // The other four zones only record the ad here; no screen is notified.
                   case "YOUR_WHEN_DIE_ZONE_ID":
               available_WhenDie = true;
                   ad_WhenDie = result.adId;
                   break;
                   case "YOUR_GET_COIN_ZONE_ID":
               available_GetCoin = true;
                   ad_GetCoin = result.adId;
                   break;
                   case "YOUR_ADD_TIME_ZONE_ID":
               available_AddTime = true;
                   ad_AddTime = result.adId;
                   break;
                   case "YOUR_DOUBLE_COIN_ZONE_ID":
               available_DobuleCoin = true;
                   ad_DoubleCoin = result.adId;
                   break;

               }
           },
           delegate(string zoneId)
           {
               Debug.Log("No Ad Available");
               txtLog.text += "No Ad Available: " + zoneId + "\n";
               switch (zoneId)
               {
                   case "YOUR_UNLOCK_DEVICE_ZONE_ID":
                       available_UnlockDevice = false;
                       ad_UnlockDevice = null;
                       if (mainEventsStart.Instance != null)
                           mainEventsStart.Instance.RefreshVideoRide();
                       break;
                   case "YOUR_WHEN_DIE_ZONE_ID":
                       available_WhenDie = false;
                       ad_WhenDie = null;
                       break;
                   case "YOUR_GET_COIN_ZONE_ID":
                       available_GetCoin = false;
                       ad_GetCoin = null;
                       break;
                   case "YOUR_ADD_TIME_ZONE_ID":
                       available_AddTime = false;
                       ad_AddTime = null;
                       break;
                   case "YOUR_DOUBLE_COIN_ZONE_ID":
                       available_DobuleCoin = false;
                       ad_DoubleCoin = null;
                       break;
               }
           },
           delegate(TapsellError error)
           {
               Debug.Log(error.error);
               txtLog.text += "Error: " + error.error + "\n";
               switch (error.zoneId)
               {
                   case "YOUR_UNLOCK_DEVICE_ZONE_ID":
                       available_UnlockDevice = false;
                       ad_UnlockDevice = null;
                       if (mainEventsStart.Instance != null)
                           mainEventsStart.Instance.RefreshVideoRide();
                       break;
                   case "YOUR_WHEN_DIE_ZONE_ID":
                       available_WhenDie = false;
                       ad_WhenDie = null;
                       break;
                   case "YOUR_GET_COIN_ZONE_ID":
                       available_GetCoin = false;
                       ad_GetCoin = null;
                       break;
                   case "YOUR_ADD_TIME_ZONE_ID":
                       available_AddTime = false;
                       ad_AddTime = null;
                       break;
                   case "YOUR_DOUBLE_COIN_ZONE_ID":
                       available_DobuleCoin = false;
                       ad_DoubleCoin = null;
                       break;
               }
           },
           delegate(string zoneId)
           {
               Debug.Log("No Network: " + zoneId);
               txtLog.text += "No Network: " + zoneId + "\n";
               switch (zoneId)
               {
                   case "YOUR_UNLOCK_DEVICE_ZONE_ID":
                       available_UnlockDevice = false;
                       ad_UnlockDevice = null;
                       if (mainEventsStart.Instance != null)
                           mainEventsStart.Instance.RefreshVideoRide();
                       break;
                   case "YOUR_WHEN_DIE_ZONE_ID":
                       available_WhenDie = false;
                       ad_WhenDie = null;
                       break;
                   case "YOUR_GET_COIN_ZONE_ID":
                       available_GetCoin = false;
                       ad_GetCoin = null;
                       break;
                   case "YOUR_ADD_TIME_ZONE_ID":
                       available_AddTime = false;
                       ad_AddTime = null;
                       break;
                   case "YOUR_DOUBLE_COIN_ZONE_ID":
                       available_DobuleCoin = false;
                       ad_DoubleCoin = null;
                       break;
               }
           },
           delegate(TapsellResult result)
           {
               txtLog.text += "Expiring: " + result.zoneId + "\n";
               switch (result.zoneId)
               {
                   case "YOUR_UNLOCK_DEVICE_ZONE_ID":
                       available_UnlockDevice = false;
                       ad_UnlockDevice = null;
                       if (mainEventsStart.Instance != null)
                           mainEventsStart.Instance.RefreshVideoRide();
                       break;
                   case "YOUR_WHEN_DIE_ZONE_ID":
                       available_WhenDie = false;
                       ad_WhenDie = null;
                       break;
                   case "YOUR_GET_COIN_ZONE_ID":
                       available_GetCoin = false;
                       ad_GetCoin = null;
                       break;
                   case "YOUR_ADD_TIME_ZONE_ID":
                       available_AddTime = false;
                       ad_AddTime = null;
                       break;
                   case "YOUR_DOUBLE_COIN_ZONE_ID":
                       available_DobuleCoin = false;
                       ad_DoubleCoin = null;
                       break;
               }
               // Calls requestAd directly rather than Request, so the flag check is skipped; the
               // flag was just cleared anyway.
               requestAd(result.zoneId, false);
           });
    }
    /// <summary>
    /// Static entry point that writes Instance.ZoneReq, so it throws NullReferenceException if no
    /// instance has run Start. It plays the stored ad only while the zone's flag is true. Otherwise
    /// nothing happens and no new request is made.
    /// </summary>
    public static void ShowVideo(ZoneTapsel zone)
    {
        Instance.ZoneReq = zone;
        // The back button stays enabled, the navigation bar stays visible, landscape is locked and
        // the SDK dialog is shown. Every zone uses these same options.
        TapsellShowOptions options = new TapsellShowOptions
        {
            backDisabled = false, // desable back button? (default: false)
            immersiveMode = false, // hides phone navigation bar (default: false)
            rotationMode = TapsellShowOptions.ROTATION_LOCKED_LANDSCAPE, // lock to landscape
            showDialog = true, // shows dialog

        };
        switch (zone)
        {
            case ZoneTapsel.Unlock_Device:

                if (available_UnlockDevice)
                {
                    Tapsell.showAd(ad_UnlockDevice, options);
                }
                break;
            case ZoneTapsel.When_Die:

                if (available_WhenDie)
                {
                    Tapsell.showAd(ad_WhenDie, options);
                }
                break;

            case ZoneTapsel.Get_Coin:

                if (available_GetCoin)
                {
                    Tapsell.showAd(ad_GetCoin, options);
                }
                break;
            case ZoneTapsel.Double_Coin:

                if (available_DobuleCoin)
                {
                    Tapsell.showAd(ad_DoubleCoin, options);
                }
                break;
            case ZoneTapsel.AddTime:

                if (available_AddTime)
                {
                    Tapsell.showAd(ad_AddTime, options);
                }
                break;
        }
    }


}
