/*
 * Receives Java-side banner ad callbacks through AndroidJavaProxy, whose method names match the
 * Java interface, and only logs each event.
 */
using UnityEngine;

public class AdListener : AndroidJavaProxy
{
	public AdListener () : 
		base ("ir.adad.client.AdListener")
	{

	}
	
	void onAdLoaded ()
	{
		Debug.Log ("Banner ad loaded");
	}

	void onAdFailedToLoad ()
	{
		Debug.Log ("Banner ad failed to load");
	}

	void onMessageReceive (string message)
	{
		Debug.Log ("Message recived: " + message);
	}

	void onRemoveAdsRequested ()
	{
		Debug.Log ("Banner Ad, remove ads requested");
	}
}
