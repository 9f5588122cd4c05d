/*
 * Starts the game as a player does, through the host's Player commands, and follows the menus and
 * buttons of Main. The tests cover the loading delay, ad and music setup, calls to the Android
 * side logged as "[android]" lines, the music and sound toggles with their half-second cooldown,
 * the modes page's scale-in and the AdManager bridge methods. Printed is called on its own to
 * discard earlier output, so later checks see only new lines.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game started through the host, as a player starts it.</summary>
public class StartTests : World
{
    private static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void LoadingHoldsMainBackForAboutThreeSecondsThenKeepsTheManagers()
    {
        Player.Start();
        // Loading lasts about three seconds: the scene is still Loading at 2.9 s and Main by 3.2
        // s. The managers made there are still present in Main.
        Player.Wait(2.9f);
        Assert.Equal("Loading", Scene);
        Assert.Contains("[android] removeSplashView", Printed());
        Player.Wait(0.3f);
        Assert.Equal("Main", Scene);
        Assert.NotNull(GameObject.Find("AdManager"));
        Assert.NotNull(GameObject.Find("AudioManager"));
    }

    [Fact]
    public void MainMenuStartsAdsAndMusicOnceAndReachesTheAndroidSide()
    {
        StartInMain();
        string log = Printed();
        Assert.Contains("[android] initAds", log);
        Assert.Contains("[android] showBanner", log);
        Assert.Contains("[android] setBannerBottom True", log);
        Assert.Contains("[audio] bgm loop", log);

        Player.Run("tap Canvas/privacy");
        Player.Run("tap Canvas/agreement");
        Player.Run("tap Canvas/feedback");
        Player.Run("key Escape");
        log = Printed();
        // The privacy, agreement and feedback buttons pass 0, 1 and 2, and Escape is sent on as
        // "esc".
        foreach (string call in new[] { "showPrivacy 0", "showPrivacy 1", "showPrivacy 2", "esc" })
        {
            Assert.Contains("[android] " + call, log);
        }

        Player.Run("tap Canvas/play");
        Player.Wait(1);
        Player.Run("tap Canvas/back");
        Player.Wait(1);
        Assert.Equal("Main", Scene);
        // Returning to Main from the modes page does not set up ads again.
        Assert.DoesNotContain("initAds", Printed());
    }

    [Fact]
    public void MusicAndSoundButtonsFlipTheirKeys()
    {
        StartInMain();
        AudioSource bgm = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        Player.Run("tap Canvas/music");
        Assert.Equal(0, PlayerPrefs.GetInt("bgmKey"));
        Assert.False(bgm.isPlaying);
        // A second tap inside the cooldown is ignored, so the key stays 0 until half a second has
        // passed.
        Player.Run("tap Canvas/music");
        Assert.Equal(0, PlayerPrefs.GetInt("bgmKey"));
        Player.Wait(0.5f);
        Printed();
        Player.Run("tap Canvas/music");
        Assert.Equal(1, PlayerPrefs.GetInt("bgmKey"));
        Assert.True(bgm.isPlaying);
        Assert.Contains("[audio] bgm loop", Printed());

        Player.Run("tap Canvas/sound");
        Assert.Equal(0, PlayerPrefs.GetInt("shortClipKey"));
        Assert.False(AudioManager.instance.soundOn);
        Player.Wait(0.5f);
        Player.Run("tap Canvas/sound");
        Assert.Equal(1, PlayerPrefs.GetInt("shortClipKey"));
        Assert.True(AudioManager.instance.soundOn);
    }

    [Fact]
    public void GameModesScaleInOneAfterAnotherAndABookOpensItsPages()
    {
        StartInMain();
        Player.Run("tap Canvas/play");
        Player.Wait(0.5f);
        Assert.Equal("ChooseGameMode", Scene);
        Transform modes = GameObject.Find("Canvas/modes").transform;
        Player.Wait(1.7f);
        Assert.True(modes.GetChild(0).localScale.x > 0.5f);
        // Modes scale in one after another: at 2.2 s the first is more than half grown and the
        // seventh has not begun, and by 4.2 s the seventh is at full size.
        Assert.Equal(Vector3.zero, modes.GetChild(6).localScale);
        Player.Wait(2);
        Assert.Equal(Vector3.one, modes.GetChild(6).localScale);

        Printed();
        Player.Run("tap Canvas/modes/makeup");
        // Each mode stores its book type before the scene changes; the makeup mode stores 3.
        Assert.Equal(3, PlayerPrefs.GetInt("BookType"));
        Assert.Contains("[audio] clic_bling", Printed());
        Player.Wait(0.5f);
        Assert.Equal("ColoringBook", Scene);
        Player.Run("tap Canvas/back");
        Player.Wait(0.5f);
        Assert.Equal("ChooseGameMode", Scene);
    }

    [Fact]
    public void AndroidBridgeReachesTheActivityAndRunsTheVideoCallbackOnce()
    {
        StartInMain();
        Printed();
        AdManager ads = AdManager.instance;
        int rewards = 0;
        // With no video ready the call returns false, but the callback is kept. The first
        // "OnVideoFinish" message runs it, and the second finds nothing to run.
        Assert.False(ads.showRewardedAd("hint", () => rewards++));
        GameObject.Find("AdManager").SendMessage("OnVideoFinish", "done");
        GameObject.Find("AdManager").SendMessage("OnVideoFinish", "done");
        Assert.Equal(1, rewards);

        Assert.False(ads.isDebug());
        Assert.True(ads.isAdOpen());
        Assert.False(ads.isVideoReady());
        ads.setBannerVisibility(false);
        ads.setBannerBottom(false);
        ads.gamePause(1, "level");
        ads.UEvent("open");
        ads.UEvent("open", "draw");
        string log = Printed();
        // "uEvent open\n" checks that the one-argument call logs nothing after the event name;
        // carriage returns are removed first so the line ending matches on any platform.
        foreach (string call in new[] { "isVideoReady", "hideBanner", "setBannerBottom False", "gamePause 1 level", "uEvent open\n", "uEvent open draw" })
        {
            Assert.Contains("[android] " + call, log.Replace("\r", ""));
        }
    }
}
