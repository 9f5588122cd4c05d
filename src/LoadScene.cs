/*
 * Scene and ad helpers for UI events. LoadSceneByName starts one async load and holds activation
 * back for 0.5 s. isLoading is never cleared, so further calls on this object are ignored. The ad
 * methods forward to AdManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LoadScene : MonoBehaviour
{
    private bool isLoading = false;

    public void LoadSceneByName(string sceneName)
    {
        if (!isLoading)
        {
            isLoading = true;
            StartCoroutine("LoadSceneAfterTime", sceneName);
        }
    }

    IEnumerator LoadSceneAfterTime(string sceneName)
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        asyncOperation.allowSceneActivation = false;
        // The switch happens no sooner than 0.5 s, and only after the load itself is ready.
        yield return new WaitForSeconds(0.5f);
        asyncOperation.allowSceneActivation = true;
    }

    public void ReloadScene()
    {
        // Reloads synchronously, without the isLoading guard.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void showFullAds(string sceneName)
    {
        // The state and the scene name are passed through to AdManager unchanged.
        AdManager.instance.gamePause(Settings.GAME_PASS, sceneName);
    }

    public void hideBanner()
    {
        AdManager.instance.setBannerVisibility(false);
    }

    public void showBanner()
    {
        AdManager.instance.setBannerVisibility(true);
    }
}
