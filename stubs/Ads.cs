// Stand-ins for the ad networks (Chartboost, Unity Ads, AdMob) and the game's banner helper: ad
// services with no connection. Only a cached Chartboost interstitial is ever ready; showing an ad
// or a banner prints it.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static bool cached;

        public static void cacheInterstitial(CBLocation location)
        {
            cached = true;
        }

        public static bool hasInterstitial(CBLocation location) => cached;

        public static void showInterstitial(CBLocation location)
        {
            Console.WriteLine("Ad: Chartboost interstitial");
            cached = false;
        }
    }
}

public static class UnityAdsHelper
{
    public static bool IsReady(string zone = null) => false;

    public static void ShowAd(string zone = null)
    {
        Console.WriteLine("Ad: Unity Ads " + zone);
    }
}

public class AdmobScript
{
    public static readonly AdmobScript instance = new AdmobScript();
    public static readonly InterstitialAd interstitial = new InterstitialAd();

    public class InterstitialAd
    {
        public bool IsLoaded() => false;
    }

    public void showInterstitial()
    {
        Console.WriteLine("Ad: AdMob interstitial");
    }

    public static void HideBanner()
    {
        Console.WriteLine("Banner hidden");
    }
}

public class Adds
{
    public static readonly Adds instance = new Adds();

    public void BannerTopCenter()
    {
        Console.WriteLine("Banner shown at the top centre");
    }
}
