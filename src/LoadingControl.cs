/*
 * Loading screen: Start turns off multi-touch and begins loading the Main scene with activation
 * held back. LoadMain waits 60 × 0.05 s, about 3 s, and then lets the scene switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;

public class LoadingControl : MonoBehaviour {

    AsyncOperation asyncOperation;

    void Start () {
        Input.multiTouchEnabled = false;

        asyncOperation = SceneManager.LoadSceneAsync("Main");
        asyncOperation.allowSceneActivation = false;

        StartCoroutine("LoadMain");

    }

    IEnumerator LoadMain()
    {
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForSeconds(0.05f);
        }

        asyncOperation.allowSceneActivation = true;

    }

    /// <summary>
    /// 是否为刘海屏机型
    /// </summary>
    /// <returns></returns>
    public static bool IsIphoneX()
    {
        // Compares aspect ratios by cross-multiplying, so no float division is needed. It is true
        // only when width:height is exactly 1242:2688 or 1125:2436, for example a 1125×2436
        // screen.
        return (Screen.width * 1242 == Screen.height * 2688) || (Screen.width * 1125 == Screen.height * 2436);
    }
}
