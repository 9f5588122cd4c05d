// Plain stand-in for Google's mobile ads SDK (an ad service, not rebuilt): ads load at once, showing
// one prints it and raises the SDK's events, a rewarded ad its reward and then its close.
using System;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus
    {
    }

    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            Console.WriteLine("[admob] initialize");
            initCompleteAction(new InitializationStatus());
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
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    /// <summary>
    /// The SDK's Reward carries a Type and an Amount; this one carries neither.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        private readonly string id;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            id = adUnitId;
        }

        public void LoadAd(AdRequest request) => Console.WriteLine("[admob] banner " + id + " load");
        public void SetPosition(AdPosition position) => Console.WriteLine("[admob] banner " + id + " " + position);
        public void Show() => Console.WriteLine("[admob] banner " + id + " show");
        public void Hide() => Console.WriteLine("[admob] banner " + id + " hide");
        public void Destroy() => Console.WriteLine("[admob] banner " + id + " destroy");
    }

    public class InterstitialAd
    {
        protected readonly string id;
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            id = adUnitId;
        }

        /// <summary>
        /// LoadAd succeeds at once and raises OnAdLoaded before it returns. The SDK loads
        /// asynchronously and can fail with OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[admob] " + GetType().Name + " " + id + " load");
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("[admob] " + GetType().Name + " " + id + " show");
            loaded = false;
            Shown();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Shown()
        {
        }

        public void Destroy() => loaded = false;
    }

    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId)
        {
        }

        protected override void Shown() => OnUserEarnedReward?.Invoke(this, new Reward());
    }
}
