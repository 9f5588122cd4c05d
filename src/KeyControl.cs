/*
 * A toggle button with a saved on/off state. Start loads the state from PlayerPrefs under
 * controlKeyName and shows oldSprite for on and swapSprite for off. Each click flips it, updates
 * the sprite, saves it, and then blocks further clicks for cd seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class KeyControl : MonoBehaviour {
    [SerializeField]
    private float cd;
    private bool cdKey = false;
    /// <summary>
    /// 控制键的名称
    /// </summary>
    [SerializeField]
    private string controlKeyName="";

    [SerializeField]
    private Sprite swapSprite;
    [SerializeField]
    private Sprite oldSprite;
    private bool key=true;

    private void Start()
    {
        if (PlayerPrefs.HasKey(controlKeyName))
        {
            key = PlayerPrefs.GetInt(controlKeyName)==1;
        }
        else
        {
            // A missing key counts as on: key keeps its default true and 1 is stored.
            PlayerPrefs.SetInt(controlKeyName, 1);
        }
        if (oldSprite != null && swapSprite != null)
        {
            GetComponent<Image>().sprite = key ? oldSprite : swapSprite;
        }
    }

    public void OnBtnClick()
    {
        if (cdKey == false)
        {
            cdKey = true;
            // RecoverCD is called by name after cd seconds, reopening the button.
            Invoke("RecoverCD", cd);
            key = !key;
            if (oldSprite!=null&&swapSprite!=null)
            {
                GetComponent<Image>().sprite = key?oldSprite:swapSprite;
            }
            // Saving is skipped for an empty name or the literal text "null".
            if (controlKeyName!=""&&controlKeyName!="null")
            {
                PlayerPrefs.SetInt(controlKeyName, key ? 1 : 0);
            }
        }
    }

    void RecoverCD()
    {
        cdKey = false;
    }

}
