// Stand-in for the ad service (ConsoliAds and the maker's helper): no ad network. Each ad asked for is
// logged; a rewarded video is taken as watched to the end; no banner or interstitial once ads are removed.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdShownEvent;
    public string rateUsURL, moreFunURL;

    void Awake()
    {
        Instance = this;
    }

    public void LogScreen(string screen) => ConsoliGSSUtills.logScreen(screen);
    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;
    internal static void RewardedVideoWatched() => onRewardedVideoAdShownEvent?.Invoke();
}

public class ConsoliGSSUtills
{
    static bool adsRemoved => PlayerPrefs.GetInt("RemoveAds") == 1;

    public static void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video watched");
        ConsoliAds.RewardedVideoWatched();
    }
    public static void logScreen(string screen) => Debug.Log("Ad log: " + screen);
    public static void showAd(int place)
    {
        if (!adsRemoved) Debug.Log("Ad: interstitial " + place);
    }
    public static void showBanner()
    {
        if (!adsRemoved) Debug.Log("Ad: banner");
    }
    public static void showExitAd() => Debug.Log("Ad: exit ad");
    public static void removeAds() => PlayerPrefs.SetInt("RemoveAds", 1);
}

// The same helper under the maker's other name.
public class ConsoliPELDERIXUtills : ConsoliGSSUtills { }
