/*
 * Keeps one persistent ads object. It initializes the mobile ads SDK, preloads an interstitial and
 * a rewarded video, and shows each one on request. The first instance survives scene loads and
 * starts initialization, and any later copy destroys itself. After each show call, the next ad is
 * requested so that one is loading for the next call. When a rewarded video grants its reward,
 * coins are added through the menu manager.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    public static AdsManager instance;


    [Header("App id")]
    public string AppId;

    [Space(20)]
    [Header("App interstitial Id")]
    public string AppInterstitialId;

    [Space(20)]
    [Header("Reward Video id")]
    public string RewardVideoId;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // StartCoroutine runs the body up to its first yield straight away, so the SDK is
            // initialized and both ads are requested during Awake.
            StartCoroutine(InitializeAds());
        }
        else
            Destroy(gameObject);
    }

    // Use this for initialization
    public void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }


    private IEnumerator InitializeAds()
    {
        MobileAds.Initialize(AppId);
        RequestInterstitial();

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // The handler is subscribed only here, and only the first instance gets this far.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        RequestRewardBasedVideo();
        yield return 0;
    }

    public void ShowRewardVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
            this.rewardBasedVideo.Show();
        else
            Debug.Log("Reward Video Not Available");

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardBasedVideo();

    }

    public void ShowInterstitial()
    {
        // to show the ads


        if (this.interstitial.IsLoaded())
            interstitial.Show();
        else
            Debug.Log("Interstitial Ads Not Available");

        // The next interstitial is loaded only while the NoAdd preference is not 1.
        if (PlayerPrefs.GetInt("NoAdd", 0) != 1)
            RequestInterstitial();
    }
    private void RequestBanner()
    {
        string androidAdUnit = "ca-app-pub-3940256099942544/6300978111";

        // Create a 320x50 banner at the top of the screen.
        bannerView = new BannerView(androidAdUnit, AdSize.Banner, AdPosition.Top);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Each call destroys and replaces the previous InterstitialAd object.
    /// </summary>
    private void RequestInterstitial()
    {
        // request the ads
        interstitial?.Destroy();
        interstitial = new InterstitialAd(AppInterstitialId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // The rewarded video gets its ad unit with each request, while the interstitial gets its
        // unit fixed when the object is built.
        rewardBasedVideo.LoadAd(request, RewardVideoId);
        Debug.Log("requesting to show reward ads");

    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // This adds a fixed 100 coins; the reward's own amount is only printed.
        _Script.Menu.Menumanager.MenumanagerReference.UpdateCoin(100);

    }

}
