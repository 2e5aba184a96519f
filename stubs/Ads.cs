// Plain stand-ins for the AdMob and Heyzap ad services: they show no ad, and log the one that would show.
using UnityEngine;

public static class AdMob {

	public static void StartAdMob ()
	{
		Debug.Log("AdMob: started");
	}

	public static void showInterstitial ()
	{
		Debug.Log("AdMob: interstitial");
	}
}

public static class HZInterstitialAd {

	public static void show (string tag)
	{
		Debug.Log("Heyzap: interstitial " + tag);
	}
}
