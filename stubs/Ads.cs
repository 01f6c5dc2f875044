// Stand-in for the ad service and the phone's share sheet plugin: each call prints what was asked.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public void showBanner2() => Console.WriteLine("Ad: banner");
    public void ShowAdmobHeyzap() => Console.WriteLine("Ad: interstitial");
    public void HideAdmobInterstitial() => Console.WriteLine("Ad: interstitial hidden");
    public void ShowApLovinRewardedVideo() => Console.WriteLine("Ad: rewarded video");
}

public static class SocialNetworks
{
    public static void ShareURL(string title, string url) => Console.WriteLine("Share: " + title + " " + url);
}
