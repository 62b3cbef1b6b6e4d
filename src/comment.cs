/*
 * Opens a market app on Android through an Intent: setComment points at this app's page for a
 * review, and setOtherProduct points at the publisher's list. Each builds the Intent with
 * AndroidJavaClass and AndroidJavaObject, picks the URI from the Address fields for Current, and
 * starts it from the UnityPlayer current activity. Start disables the button when Current is
 * Market.None.
 */
using UnityEngine;
using UnityEngine.UI;

public class comment : MonoBehaviour
{
    public GameObject CommentButton;
    public Market Current;
    private AndroidJavaClass androidClass;

    /// <summary>
    /// These are editable in the Inspector; the switches append Application.identifier to some
    /// addresses and fill the {0} placeholder of others with string.Format, so a changed address
    /// must keep the form its case uses.
    /// </summary>
    [Header("Bazar")]
    public string AddressBazar = "bazaar://details?id=";
    public string AddressBazrOtherProduct = "bazaar://collection?slug=by_author&aid=melmelio";

    [Header("Cando")]
    public string AddressCando = "cando://leave-review?id=";
    public string AddressCandoOtherProduct = "cando://publisher?id=";

    [Header("IranApps")]
    public string AddressIranApps = "iranapps://app/{0}?a=comment&r=5";
    public string AddressIranAppsOtherProduct = "iranapps://user/";

    [Header("MyKet")]
    public string AddressMyket = "myket://comment/#Intent;scheme=comment;package={0};end";
    public string AddressMyketOtherProduct = "http://myket.ir/DeveloperApps.aspx?Packagename={0}";

    private void Start()
    {
        // CommentButton must carry a Button component, or GetComponent returns null and this line
        // throws.
        if (Current == Market.None) CommentButton.GetComponent<Button>().interactable = false;
    }

    public void setComment()
    {
        // AndroidJavaClass and AndroidJavaObject reach the Java side only in an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // Market.Bazar gets ACTION_EDIT, and every other value gets ACTION_VIEW.
        if (Current == Market.Bazar)
        {
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        }
        else
        {
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        }

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject;

        // For example Market.Cando turns an identifier such as a.b.c into AddressCando followed by
        // a.b.c, while Market.IranApps and Market.Myket put the identifier in place of {0};
        // Market.None and unknown values fall back to the AddressBazar prefix.
        switch (Current)
        {
            case Market.Bazar:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressBazar + Application.identifier);
                break;
            case Market.Cando:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressCando + Application.identifier);
                break;
            case Market.IranApps:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", string.Format(AddressIranApps, Application.identifier));
                break;
            case Market.Myket:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", string.Format(AddressMyket, Application.identifier));
                break;
            case Market.None:
            default:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressBazar + Application.identifier);
                break;
        }

        // setAction and setData return the Intent itself, hence the AndroidJavaObject type
        // argument; the returned value is discarded.
        intentObject.Call<AndroidJavaObject>("setData", uriObject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

    public void setOtherProduct()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject;

        // Only the Market.Myket address uses Application.identifier here; the others are used as
        // they stand.
        switch (Current)
        {
            case Market.Bazar:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressBazrOtherProduct);
                break;
            case Market.Cando:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressCandoOtherProduct);
                break;
            case Market.IranApps:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressIranAppsOtherProduct);
                break;
            case Market.Myket:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", string.Format(AddressMyketOtherProduct, Application.identifier));
                break;
            case Market.None:
            default:
                uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", AddressBazrOtherProduct);
                return;
        }

        intentObject.Call<AndroidJavaObject>("setData", uriObject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
}
