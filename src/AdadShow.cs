/*
 * Bridges Unity to a Java ad plugin: Awake stores the instance and initializes it, then Start
 * creates banners. The activity, plugin class, plugin object and initialized flag are static, so
 * initialization happens once and is shared. Every other method forwards a call to that plugin
 * object, so it needs Initinalize to have succeeded first.
 */
using UnityEngine;

public class AdadShow : MonoBehaviour
{
	public static AdadShow Instance = null;
	public HPosition HorizontalPosition = HPosition.center;
	public VPosition VerticalPosition;
	public static AndroidJavaObject adadUnityObject;
	public static AndroidJavaObject activity;
	public static AndroidJavaClass pluginClass;
	public static bool adadInitialized;

	void Awake ()
	{
		Instance = this;
		Initinalize ();
	}

	void Start ()
	{
		CreateBannerAds (new AdListener ());	
	}

	public void Initinalize ()
	{
		// Because the flag is static, later instances skip this block and reuse the activity and
		// plugin object set up first.
		if (!adadInitialized) {
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = UnityPlayer.GetStatic <AndroidJavaObject> ("currentActivity");

			pluginClass = new AndroidJavaClass ("ir.adad.client.AdadUnityPlugin");

			if (pluginClass != null) {
				adadUnityObject = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				adadUnityObject.Call ("initializeAdad", activity);
				adadInitialized = true;
			}
		}
	}

	public void CreateBannerAds (AdListener listener)
	{
		// Positions come from the static Instance rather than this object, and the enum names are
		// sent to Java as strings.
		string vPosition = Instance.VerticalPosition.ToString ();
		string hPosition = Instance.HorizontalPosition.ToString ();

		adadUnityObject.Call ("createBannerAds", activity, vPosition, hPosition, listener);
	}

	public void DisableBannerAds ()
	{
		adadUnityObject.Call ("disableBannerAds");
	}

	public void EnableBannerAds ()
	{
		adadUnityObject.Call ("enableBannerAds");
	}

	public void PrepareInterstitial ()
	{
		adadUnityObject.Call ("prepareInterstitial", new InterstitialAdListener () );
	}

	public void ShowInterstitial ()
	{
		adadUnityObject.Call ("showInterstitial", activity);
	}
}
