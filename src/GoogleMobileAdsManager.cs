/*
 * Wraps the Google Mobile Ads plugin: a bottom banner that appears once the win count reaches
 * winCountForBanner, and a rewarded video that is loaded on demand and shown as soon as it
 * finishes loading. Init starts the SDK and registers the reward handlers. A no-ads flag, read
 * from the save or set by SkipAds, blocks the banner and periodic video calls, but ShowRewardVideo
 * ignores it. Loading a video blocks the UI and shows the ProgressPanel children; the loaded and
 * failed handlers both undo this. The rewarded handler credits coins, and the closed handler then
 * opens the reward popup.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsManager : MonoBehaviour, IManager
{
    public bool testMode;

    /// <summary>
    /// The banner is allowed only once GetWinCount() reaches this value. With the value 3, the
    /// banner appears from the third win onward.
    /// </summary>
    public int winCountForBanner = 3;
    /// <summary>
    /// Used as a modulus divisor, so it must not be 0. With the value 3, win counts 0, 3, 6 and so
    /// on trigger a video.
    /// </summary>
    public int rewardVideoPeriod = 3;

    private string appId;
    private string bannerId;
    private string rewardVideoId;

    private string testBannerId;
    private string testRewardVideoId;

    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set in Init from the save or by SkipAds; nothing here clears it.
    /// </summary>
    private bool adsSkipped;

    /// <summary>
    /// Set by the rewarded handler, then read and cleared by the closed handler, so the popup
    /// appears only when a reward came before the close.
    /// </summary>
    private bool rewarded;

    private static GoogleMobileAdsManager instance;

    public static GoogleMobileAdsManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Assigned in every instance's Awake, even one that does not become Instance.
        appId = "ADMOB_APP_ID";
        bannerId = "ADMOB_BANNER_UNIT_ID";
        rewardVideoId = "ADMOB_REWARD_VIDEO_UNIT_ID";
        testBannerId = "ca-app-pub-3940256099942544/6300978111";
        testRewardVideoId = "ca-app-pub-3940256099942544/5224354917";
    }

    public void Init()
    {
        MobileAds.Initialize(appId);
        CreateRewardVideo();
        // Checked after the reward video is set up, so user-requested reward videos still work
        // with ads off.
        if (UserManager.Instance.GetPlayerSave().GetNoAdsState())
        {
            adsSkipped = true;
        }
    }

    public void RequestBannerAndShow()
    {
        if (adsSkipped)
        {
            return;
        }
        // The non-null check keeps a single banner. Once created, it is never replaced, only shown
        // or hidden.
        if (winCountForBanner > CurrentLevelManager.Instance.GetWinCount() || bannerView != null)
        {
            return;
        }
        CreateBanner();
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void ShowRewardVideoByPeriod()
    {
        if (adsSkipped)
        {
            return;
        }
        if (CurrentLevelManager.Instance.GetWinCount() % rewardVideoPeriod == 0)
        {
            ShowRewardVideo();
        }
    }

    /// <summary>
    /// Does not check adsSkipped, so a video the player asks for loads even with ads off.
    /// </summary>
    public void ShowRewardVideo()
    {
        RequestRewardBasedVideo();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Only re-shows an existing banner; RequestBannerAndShow is what creates it.
    /// </summary>
    public void ShowBanner()
    {
        if (adsSkipped)
        {
            return;
        }
        if (winCountForBanner > CurrentLevelManager.Instance.GetWinCount())
        {
            return;
        }
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    private void RequestRewardBasedVideo()
    {
        if (rewardBasedVideo == null)
        {
            CreateRewardVideo();
        }

        // Cleared so that a reward from an earlier video cannot open the popup for this one.
        rewarded = false;
        AdRequest request = new AdRequest.Builder().Build();
        EnableProgressBar();
        // Stays blocked until the loaded or failed handler unblocks it. A scene load also unblocks
        // it, through CurrentLevelManager.
        GlobalBlocker.Instance.BlockUI();
        // testMode selects the unit id at load time, not when the ad object is created.
        rewardBasedVideo.LoadAd(request, testMode ? testRewardVideoId : rewardVideoId);
    }

    private void CreateBanner()
    {
        string bannerid = testMode ? testBannerId : bannerId;

        // The banner handlers attached below only log.
        bannerView = new BannerView(bannerid, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdLoaded += new System.EventHandler<System.EventArgs>(HandleOnAdLoaded);
        bannerView.OnAdFailedToLoad += new System.EventHandler<AdFailedToLoadEventArgs>(HandleOnAdFailedToLoad);
        bannerView.OnAdOpening += new System.EventHandler<System.EventArgs>(HandleOnAdOpened);
        bannerView.OnAdClosed += new System.EventHandler<System.EventArgs>(HandleOnAdClosed);
        bannerView.OnAdLeavingApplication += new System.EventHandler<System.EventArgs>(HandleOnAdLeavingApplication);
    }

    private void CreateRewardVideo()
    {
        // RewardBasedVideoAd.Instance is the plugin's shared rewarded-video object, so the
        // handlers attach to that one object.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        // Called when the ad completes.
        rewardBasedVideo.OnAdCompleted += HandleRewardBasedVideoCompleted;
    }

    #region Banner callback handlers

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region RewardVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
        DisableProgressBar();
        GlobalBlocker.Instance.UnBlockUI();
        // Shown straight after loading, with the progress bar and UI block already removed.
        rewardBasedVideo.Show();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        DisableProgressBar();
        GlobalBlocker.Instance.UnBlockUI();
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        print("rewarded:" + rewarded);
        if (rewarded)
        {
            EnableRewardWinPopup();
            rewarded = false;
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        // The reward amount is cast to int, dropping any fraction: 10.7 becomes 10.
        UserManager.Instance.FlushCoins((int)amount);
        UserManager.Instance.SavePlayer();
        rewarded = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleRewardBasedVideoCompleted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoCompleted event received");
    }

    #endregion

    /// <summary>
    /// Takes effect at once for banner and periodic video calls. A banner already on screen stays
    /// until HideBanner is called.
    /// </summary>
    public void SkipAds()
    {
        this.adsSkipped = true;
        UserManager.Instance.GetPlayerSave().NoAds();
    }

    public bool IsAdsSkipped()
    {
        return adsSkipped;

    }

    /// <summary>
    /// ProgressPanel must exist and be active, because GameObject.Find returns null otherwise and
    /// panel.transform would throw. Only its direct children are toggled.
    /// </summary>
    private void DisableProgressBar()
    {
        GameObject panel = GameObject.Find("ProgressPanel");
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            panel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void EnableProgressBar()
    {
        GameObject panel = GameObject.Find("ProgressPanel");
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            panel.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike the progress panel, a missing popup panel is tolerated, and no popup appears.
    /// </summary>
    private void EnableRewardWinPopup()
    {
        GameObject panel = GameObject.Find("AdsRewardWinPanel");

        if (panel != null)
        {
            for (int i = 0; i < panel.transform.childCount; i++)
            {
                panel.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
