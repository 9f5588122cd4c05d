/*
 * Starts or stops the background music through AudioManager according to the saved bgmKey. Start
 * does this by itself only in the scene named Main, and Bgm can also be called from elsewhere.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public class PlayBgm : MonoBehaviour
{
    [SerializeField]
    public string bgmClip = "bgm";

    void Start()
    {
        if (SceneManager.GetActiveScene().name=="Main")
        {
            Bgm();
        }
    }

    public void Bgm()
    {
        if (PlayerPrefs.GetInt("bgmKey") == 1)
        {
            AudioManager.instance.PlayBGM(bgmClip);
        }
        else
        {
            AudioManager.instance.StopBGM();
        }
    }

}
