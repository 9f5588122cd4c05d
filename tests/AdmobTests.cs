/*
 * Drives AdmobAds through setup, an interstitial and a rewarded video, and checks the "[admob]"
 * lines it prints. After each ad is shown, a load of the next one must follow, so both ads are
 * ready again at the end.
 */
using Xunit;

/// <summary>AdmobAds on the ad SDK.</summary>
public class AdmobTests : World
{
    [Fact]
    public void AdmobShowsItsAdsAndLoadsTheNextOnes()
    {
        var ads = new AdmobAds();
        ads.init("app", "inter", "video");
        ads.initBanner("banner");
        ads.setBannerBottom(false);
        ads.changeBannerVisiblity(false);
        string log = Printed();
        foreach (string line in new[] { "initialize", "InterstitialAd inter load", "RewardedAd video load", "banner banner load", "banner banner Top", "banner banner hide" })
        {
            Assert.Contains("[admob] " + line, log);
        }

        Assert.True(ads.showInterAd());
        // The regex pins the order: show, then the close event, then a fresh load of the same
        // unit.
        Assert.Matches(@"\[admob\] InterstitialAd inter show\s+HandleAdClosed event received\s+\[admob\] InterstitialAd inter load", Printed());
        Assert.True(ads.isInterAdReady());

        int rewards = 0;
        Assert.True(ads.showRewardedAd(() => rewards++));
        Assert.Equal(1, rewards);
        Assert.Matches(@"RewardedAd video show\s+HandleRewardBasedVideoRewarded.*\s+HandleRewardBasedVideoClosed.*\s+\[admob\] RewardedAd video load", Printed());
        Assert.True(ads.isRewardedVideoReady());
    }
}
