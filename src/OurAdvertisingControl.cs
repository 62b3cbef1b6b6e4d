/// <summary>
/// Called when a run ends: shows an interstitial ad through AdadShow, when one is in the scene.
/// </summary>
public static class OurAdvertisingControl
{
    public static void ShowAgain()
    {
        if (AdadShow.Instance == null)
            return;
        AdadShow.Instance.PrepareInterstitial();
        AdadShow.Instance.ShowInterstitial();
    }
}
