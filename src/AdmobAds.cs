/*
 * Wraps the Google Mobile Ads API for banner, interstitial and rewarded ads as a plain class whose
 * caller owns its lifetime. init loads the first interstitial and, when a rewarded id is given,
 * the first rewarded ad. The close handlers then reload each one, so a fresh ad is pending after
 * every show. Banner visibility and position are kept in fields, so values set before initBanner
 * are applied once the banner exists.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 集成admob广告
/// </summary>
public class AdmobAds
{
    private bool bannerVisible = true;
    private AdPosition bannerPosition = AdPosition.Bottom;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private string interstitialId;
    private string rewardId;
    private RewardedAd rewardVideo;
    private UnityAction videoCallBack;
    private bool videoComplete;


    /// <summary>
    /// 初始化admob
    /// </summary>
    /// <param name="appId">appid</param>
    /// <param name="interId">插屏广告id</param>
    /// <param name="videoId">视频广告id</param>
    public void init(string appId, string interId, string videoId)
    {
        // The empty completion handler means the loading below starts without waiting for
        // initialization to report back.
        MobileAds.Initialize(initStatus => { });
        //init interstitial ad
        interstitialId = interId;
        rewardId = videoId;
        initInterstitialAd();
        //init reward video
        if (!rewardId.Equals(""))
        {
            requestRewardVideo();
        }
    }

    public void initBanner(string bannerId)
    {
        bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
        var request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // Re-applies the settings stored earlier by changeBannerVisiblity and setBannerBottom,
        // since the banner is constructed at the bottom regardless of the stored position.
        changeBannerVisiblity(bannerVisible);
        changeBannerPosition(bannerPosition);
    }

    private void initInterstitialAd()
    {
        interstitial = new InterstitialAd(interstitialId);
        var request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdClosed += HandleOnAdClosed;
    }

    /// <summary>
    /// A new RewardedAd object is created for each load, and the handlers are attached to that new
    /// object.
    /// </summary>
    private void requestRewardVideo()
    {
        rewardVideo = new RewardedAd(rewardId);
        var request = new AdRequest.Builder().Build();
        rewardVideo.LoadAd(request);
        rewardVideo.OnUserEarnedReward += HandleRewardVideoRewarded;
        rewardVideo.OnAdClosed += HandleRewardVideoClosed;
    }

    private void HandleRewardVideoClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // videoComplete is set only by HandleRewardVideoRewarded, so closing without earning the
        // reward skips the callback. The callback itself stays stored for the next show.
        if (videoCallBack != null && videoComplete)
        {
            videoCallBack();
            videoComplete = false;
        }

        requestRewardVideo();
    }

    private void HandleRewardVideoRewarded(object sender, Reward args)
    {
        videoComplete = true;
        MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for ");
    }

    private void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleOnAdLoaded event received");
    }

    private void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        // The interstitial that was just shown is destroyed, and a new one is created and loaded.
        interstitial.Destroy();
        initInterstitialAd();
    }

    private void changeBannerPosition(AdPosition pos)
    {
        bannerView.SetPosition(pos);
    }

    public void setBannerBottom(bool value)
    {
        // true selects Bottom and false selects Top; the value is stored even when no banner
        // exists yet.
        bannerPosition = value ? AdPosition.Bottom : AdPosition.Top;
        if (bannerView != null)
        {
            changeBannerPosition(bannerPosition);
        }
    }

    public void changeBannerVisiblity(bool value)
    {
        bannerVisible = value;
        if (bannerView != null)
        {
            if (value)
            {
                bannerView.Show();
            }
            else
            {
                bannerView.Hide();
            }
        }
    }

    private void OnDestroy()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    public bool isInterAdReady()
    {
        return interstitial.IsLoaded();
    }

    public bool showInterAd()
    {
        if (isInterAdReady())
        {
            interstitial.Show();

            return true;
        }

        return false;
    }

    public bool isRewardedVideoReady()
    {
        return rewardVideo != null && rewardVideo.IsLoaded();
    }

    /// <summary>
    /// The callback is stored before the readiness check, so it replaces the previous one even when
    /// nothing is shown and false is returned.
    /// </summary>
    public bool showRewardedAd(UnityAction call)//传入回掉函数
    {
        videoCallBack = call;
        if (isRewardedVideoReady())
        {
            rewardVideo.Show();
            return true;
        }

        return false;
    }
}
