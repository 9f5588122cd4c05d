/*
 * A thin bridge from C# to the running Android activity. The constructor fetches
 * UnityPlayer.currentActivity once, and each method invokes a Java method on it by string name
 * with the given arguments. Those names and argument lists must match methods on that activity,
 * because they are resolved only at runtime through JNI.
 */
using UnityEngine;

class AndroidSDK
{
    private AndroidJavaObject activity;

    public AndroidSDK()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// Chooses between the separate showBanner and hideBanner Java methods.
    /// </summary>
    public void setBannerVisibility(bool visible)
    {
        if (visible)
        {
            showBannerAndroid();
        }
        else
        {
            hideBannerAndroid();
        }
    }

    public void initAdsAndroid()
    {
        activity.Call("initAds");
    }

    public bool isDebugAndroid()
    {
        return activity.Call<bool>("isDebug");
    }

    public void showBannerAndroid()
    {
        activity.Call("showBanner");
    }

    public void removeSplashAndroid()
    {
        activity.Call("removeSplashView");
    }

    public void hideBannerAndroid()
    {
        activity.Call("hideBanner");
    }

    public void escAndroid()
    {
        activity.Call("esc");
    }

    public void setBannerBottomAndroid(bool value)
    {
        activity.Call("setBannerBottom", value);
    }

    public void gamePauseAndroid(int state, string level)
    {
        activity.Call("gamePause", state, level);
    }

    public bool isVideoReadyAndroid()
    {
        return activity.Call<bool>("isVideoReady");
    }


    public void playVideoAndroid(string type)
    {
        activity.Call("playVideo", type);
    }

    public bool isAdOpenAndroid()
    {
        return activity.Call<bool>("isAdOpen");
    }

    public void showPrivacyAndroid(int value)
    {
        activity.Call("showPrivacy", value);
    }

    public void uEvent(string name)
    {
        activity.Call("uEvent", name);
    }

    public void uEvent(string name, string param)
    {
        // Uses the same Java method name as the one-argument overload; the number of arguments
        // selects the Java overload.
        activity.Call("uEvent", name, param);
    }
}
