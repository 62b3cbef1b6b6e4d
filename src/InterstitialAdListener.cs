/*
 * Receives interstitial ad callbacks from Java: Unity's AndroidJavaProxy routes each call on the
 * Java listener interface to the method here of the same name, and each one only logs.
 */
using UnityEngine;

public class InterstitialAdListener : AndroidJavaProxy
{
	public InterstitialAdListener () : 
		base ("ir.adad.client.InterstitialAdListener")
	{

	}

	/// <summary>
	/// The proxy finds these by name, so names and parameters must match the Java ones.
	/// </summary>
	void onAdLoaded ()
	{
		Debug.Log ("Interstitial ad loaded");
	}

	void onAdFailedToLoad ()
	{
		Debug.Log ("Interstitial ad failed to load");
	}

	void onInterstitialAdDisplayed ()
	{
		Debug.Log ("Interstitial ad displayed");
	}

	void onInterstitialClosed ()
	{
		Debug.Log ("Interstitial ad closed");
	}

	void onMessageReceive (string message)
	{
		Debug.Log ("Message recived: " + message);
	}

	void onRemoveAdsRequested ()
	{
		Debug.Log ("Interstitial Ad, remove ads requested");
	}
}
