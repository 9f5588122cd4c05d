/*
 * A persistent singleton that fronts the native Android ad layer. It adds AdControl to its own
 * object so the remote config request starts, and it animates a "logo" object if the scene has
 * one. It forwards ad, banner, privacy, pause, exit and analytics calls to AndroidSDK. Duplicate
 * managers in later scenes destroy themselves, so the first one and its AndroidSDK survive scene
 * loads, and Update asks native code once to remove its splash view.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    private bool hasInited;
    private bool isLoading = true;
    public bool startGame;
    private bool hasRemoveSplash;
    private int time;

    private UnityAction videoCallback;
    private AndroidSDK androidSDK;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            gameObject.AddComponent<AdControl>();
            Application.targetFrameRate = 60;
            GameObject logo = GameObject.Find("logo");
            if (logo != null)
            {
                Sequence mySequence = DOTween.Sequence();
                // Moves the logo up 100 units and back down, 0.3 s each way; SetLoops(-1) repeats
                // the bounce indefinitely.
                mySequence.Append(logo.transform.DOBlendableLocalMoveBy(new Vector3(0, 100, 0), 0.3f)
                    .SetEase(Ease.OutSine));
                mySequence.Append(logo.transform.DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.3f)
                    .SetEase(Ease.InSine));
                mySequence.SetLoops(-1);
            }

            androidSDK = new AndroidSDK();
            // Called right away, so isLoading is already false before the first Update and
            // startGame turns true on that frame.
            setLoadFinished();

            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(2);
        setLoadFinished();
    }

    public void setLoadFinished()
    {
        isLoading = false;
    }

    /// <summary>
    /// The hasInited guard means repeated calls, such as one from each scene's MainScript,
    /// initialize native ads only once.
    /// </summary>
    public void init()
    {
        if (hasInited)
        {
            return;
        }

        hasInited = true;
        androidSDK.initAdsAndroid();
    }

    public bool isCommentOpen()
    {
        return AdControl.instance.isCommentOpen;
    }

    public bool isDebug()
    {
        return androidSDK.isDebugAndroid();
    }

    public void gamePause(int state, string level)
    {
        androidSDK.gamePauseAndroid(state, level);
    }

    void Update()
    {
        if (!hasRemoveSplash)
        {
            // The pre-increment makes removeSplash run on the third Update (when time reaches 3)
            // and not again afterwards.
            if (++time > 2)
            {
                hasRemoveSplash = true;
                removeSplash();
            }
        }

        if (!startGame && !isLoading)
        {
            startGame = true;
        }
    }

    public void showPrivacy(int value)
    {
        androidSDK.showPrivacyAndroid(value);
    }

    public void removeSplash()
    {
        androidSDK.removeSplashAndroid();
    }

    /// <summary>
    /// The callback is stored even when no video is ready, replacing any earlier one; it fires only
    /// through OnVideoFinish.
    /// </summary>
    public bool showRewardedAd(string type, UnityAction call)//传入回掉函数
    {
        videoCallback = call;
        if (androidSDK.isVideoReadyAndroid())
        {
            androidSDK.playVideoAndroid(type);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs the pending callback once and then clears it, so a repeated finish message does not
    /// grant a second reward.
    /// </summary>
    public void OnVideoFinish(string msg)
    {
        if (videoCallback != null)
        {
            videoCallback();
            videoCallback = null;
        }
    }

    /// <summary>
    /// 判断是否有可播放视频
    /// </summary>
    /// <returns>是否有可播放视频</returns>
    public bool isVideoReady()
    {
        return androidSDK.isVideoReadyAndroid();
    }

    public void setBannerVisibility(bool value)
    {
        androidSDK.setBannerVisibility(value);
    }

    public void setBannerBottom(bool value)
    {
        androidSDK.setBannerBottomAndroid(value);
    }

    public bool isAdOpen()
    {
        return androidSDK.isAdOpenAndroid();
    }

    public void exit()
    {
        androidSDK.escAndroid();
    }

    public void UEvent(string name)
    {
        androidSDK.uEvent(name);
    }

    public void UEvent(string name, string param)
    {
        androidSDK.uEvent(name, param);
    }
}
