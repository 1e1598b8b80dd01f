// Stand-in for the ad SDK, not the SDK: it shows no ad and prints which placement asked for one.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void ShowInterstitial(int placement) => Console.WriteLine("ad placement " + placement + ": no ad shown");
}
