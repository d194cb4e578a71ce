/*
 * Runs the Google Mobile Ads banner, interstitial and rewarded video on one object that persists
 * across scene loads. A static flag keeps a single instance. When a rewarded video completes, the
 * reward handler removes the banner and interstitial. It then starts the Cards reward offer, so
 * this class needs a scene object named "Cards".
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ad : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime = 0.0f;

    private static string outputMessage = string.Empty;
    /// <summary>
    /// Static, so it survives scene reloads and marks whether a persistent instance already exists.
    /// </summary>
    private static bool created = false;

    void Awake()
    {
        if (!created)
        {
            // this is the first instance - make it persist
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            // this must be a duplicate from a scene reload - DESTROY!
            Destroy(this.gameObject);
        }
    }
    public void Start()
    {
        // The reward handler is attached once here because the instance is shared; adding it again
        // would make one reward fire the handler twice.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        RequestRewardBasedVideo();
    }
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    public void DestroyAds()
    {
        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }

        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
    }
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void RequestBanner()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so ads load unless "fullgame" has been
        // set to a nonzero value.
        if(PlayerPrefs.GetInt("fullgame") == 0 )
        {
            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

            // Clean up banner before reusing
            if (this.bannerView != null)
            {
                this.bannerView.Destroy();
            }

            // Create a banner at the bottom left of the screen.
            this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.BottomLeft);

            // Load a banner ad.
            this.bannerView.LoadAd(this.CreateAdRequest());
        }
    }

    public void RequestInterstitial()
    {
        if (PlayerPrefs.GetInt("fullgame") == 0 )
        {
            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

            // Clean up interstitial before using it
            if (this.interstitial != null)
            {
                this.interstitial.Destroy();
            }

            this.interstitial = new InterstitialAd(adUnitId);

            // Load an interstitial ad
            this.interstitial.LoadAd(this.CreateAdRequest());
        }
    }
    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }
    /// <summary>
    /// If no video is loaded yet, this only starts a load; the player must press again to see the
    /// ad.
    /// </summary>
    public void ShowRewardAd()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }
    }

    public void ShowInterstitial()
    { 
        // Interstitials are skipped entirely when "fullgame" is nonzero, and also when nothing has
        // loaded yet.
        if (PlayerPrefs.GetInt("fullgame") == 0 )
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
        }
        
  
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        
        DestroyAds();
        

        Cards Cards_srpt = GameObject.Find("Cards").GetComponent<Cards>();

        
            // The coroutine runs on this persistent Ad object, not on Cards, and delays the reward
            // offer by one second.
            StartCoroutine(Cards_srpt.WaitAndReward());
    }
}
