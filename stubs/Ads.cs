// Stand-in for the ad services, which are not rebuilt and show nothing: the interstitial call and
// the component on the "UnityAds" object. Each logs the request.
using UnityEngine;

public static class AlternateAdCall
{
	public static void CallInterstitialAd (string placement)
	{
		Debug.Log ("Interstitial ad asked for: " + placement);
	}
}

public class UnityAdsScript : MonoBehaviour
{
	void ShowUnityVideo ()
	{
		Debug.Log ("Video ad asked for");
	}
}
