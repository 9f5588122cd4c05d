/*
 * Start-up script for a scene. It initializes ads through AdManager, shows the banner only when
 * the native side reports ads as open, and pins the banner to the bottom. It calls native exit
 * when Escape (the Android back button) is pressed.
 */
using EasyUI.Toast;
using UnityEngine;
using UnityEngine.UI;

public class MainScript : MonoBehaviour
{

    public GameObject btn_private;
    public GameObject btn_user;
    public GameObject btn_feed;

    // Use this for initialization
    private void Start()
    {
        AdManager.instance.init();
        AdManager.instance.setBannerVisibility(AdManager.instance.isAdOpen());
        AdManager.instance.setBannerBottom(true);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AdManager.instance.exit();
        }
    }

    public void showPrivacy(int value)
    {
        AdManager.instance.showPrivacy(value);
    }

}
