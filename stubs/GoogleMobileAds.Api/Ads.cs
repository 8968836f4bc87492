// Stand-in for the Google Mobile Ads package: ads load at once, and a reward video gives the reward its unit is set to.
#pragma warning disable CS0067 // events that the game subscribes to and this stand-in never raises
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool initialized;

        public static void Initialize(string appId)
        {
            initialized = true;
        }
    }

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

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        /// <summary>
        /// The banner made last, so that the host can see whether it shows.
        /// </summary>
        public static BannerView last;
        public bool shown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            last = this;
        }

        /// <summary>
        /// Loads at once: OnAdLoaded fires here and the banner counts as shown, whereas the real
        /// SDK calls back after a network load.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
            shown = true;
        }

        public void Show()
        {
            shown = true;
        }

        public void Hide()
        {
            shown = false;
        }
    }

    public class RewardBasedVideoAd
    {
        /// <summary>
        /// The reward that the reward video unit is set to give.
        /// </summary>
        public static Reward unitReward = new Reward { Type = "coins", Amount = 100 };

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public event EventHandler<EventArgs> OnAdCompleted;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (!MobileAds.initialized || string.IsNullOrEmpty(adUnitId))
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = MobileAds.initialized ? "No ad unit id" : "Mobile Ads not initialized" });
                return;
            }
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires all five events at once, in this order, even with no ad loaded; the real SDK
        /// raises them while the user watches and rewards only a finished video.
        /// </summary>
        public void Show()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, unitReward);
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
