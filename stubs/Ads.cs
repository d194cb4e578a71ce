// Stand-in for the ad network (GoogleMobileAds.Api). No ads are fetched: loads complete at once, an ad that
// appears prints one line to standard output, and a shown rewarded video counts as watched. See README.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { BottomLeft }

    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;
        public void LoadAd(AdRequest request) => Console.WriteLine("[ad] banner shown at " + position);
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            Console.WriteLine("[ad] interstitial shown");
            loaded = false;
        }
        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            Console.WriteLine("[ad] rewarded video shown and watched");
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
