/*
 * Fetches a remote JSON config on startup and turns it into ad and feature switches that other
 * code reads from the static instance. Awake registers the first instance and starts the
 * RequestServer coroutine. That coroutine reads flags under keys built from PackageName and
 * PackageVersion, parses the four-slot ad_config and the AdMob gating strings, then calls
 * setAdmobTime to apply per-device launch counters kept in PlayerPrefs. When the config carries a
 * URL under the bare package name, a second request fetches an encoded payload; decrypt turns it
 * into JSON holding an alternate banner id and rate. Until the requests finish, every field keeps
 * its declared default.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class AdControl : MonoBehaviour
{
    /// <summary>
    /// Gates every LOG call; when false, nothing reaches the Unity console.
    /// </summary>
    private bool DEBUG = true;
    private string default_url = "http://config.example/app/ios_url.json";

    public bool isCommentOpen;
    public bool isChildMode;
    public bool isShowMode;
    public string onlineParam;
    public bool fallback;
    private bool isIpad;
    private string PackageName = "com.love.kidspiano";
    private string PackageVersion = "35";

    /// <summary>
    /// The server list replaces this only when it has exactly four entries; any other length keeps
    /// the current values.
    /// </summary>
    public string[] ad_config = {"0", "0", "0", "0"}; //启动 , banner , 插屏 , 激励视频
    public string[] csjIdArray = new string[0];

    /// <summary>
    /// With admob_first set, the AdMob interstitial is forced for the first admob_time counted
    /// sessions; the banner pair below does the same for slot 1.
    /// </summary>
    public bool admob_first;
    public int admob_time = 1;
    public bool admob_banner_first;
    public int admob_banner_time = 1;
    private const string otherAdmobBannerIdTag = "param7";
    private const string otherAdmobBannerRateTag = "param9";

    public static AdControl instance;
    public string otherBannerId;
    public float otherBannerRate;

    /// <summary>
    /// Only the first instance registers and starts the request; later instances do nothing and
    /// leave the static instance untouched.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            init();
        }
    }

    private void init()
    {
        instance = this;
        LOG(PackageName + ":version:" + Application.version + ":current language:" + Application.systemLanguage);
        StartCoroutine(RequestServer());
    }

    /// <summary>
    /// Example: admob_first is true, admob_time is 2 and the stored count is 0, so slot 2 is forced
    /// to "0" and the count is saved as 1. On the next launch 1 &lt; 2, so it is forced again and 2
    /// is saved. The third launch uses the server value, and the count still rises whenever that
    /// value is "0". This must run after ad_config and the gating fields are filled, so it is
    /// called at the end of the config parse.
    /// </summary>
    private void setAdmobTime()
    {
        int admob_time_num = PlayerPrefs.GetInt("admob_time", 0);
        if (admob_first && admob_time_num < admob_time)
            ad_config[2] = "0";
        if (showAdmobInter())
            PlayerPrefs.SetInt("admob_time", admob_time_num + 1);

        int admob_banner_num = PlayerPrefs.GetInt("admob_banner_time", 0);
        if (admob_banner_first && admob_banner_num < admob_banner_time)
            ad_config[1] = "0";

        LOG("time:" + admob_time_num + " admob_first:" + admob_first +
            "  banner_time:" + admob_banner_num + "  admob_banner_first:" + admob_banner_first);
        if (showAdmobBanner())
            PlayerPrefs.SetInt("admob_banner_time", admob_banner_num + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Slot 0 uses the opposite sense from the others: any value except "0" enables the splash,
    /// while for slots 1-3 the value "0" selects AdMob.
    /// </summary>
    public bool showSplash()
    {
        return !ad_config[0].Equals("0");
    }

    public bool showAdmobBanner()
    {
        return ad_config[1].Equals("0");
    }

    public bool showAdmobInter()
    {
        return ad_config[2].Equals("0");
    }

    public bool showAdmobReward()
    {
        return ad_config[3].Equals("0");
    }

    IEnumerator RequestServer()
    {
        // Both requests run inside one coroutine, so the second fetch starts only after the first
        // response is parsed and setAdmobTime has run.
        UnityWebRequest www = UnityWebRequest.Get(default_url);
        yield return www.SendWebRequest();
        if (www.error == null)
        {
            if (www.responseCode == 200)
            {
                JsonData jdc = JsonMapper.ToObject(www.downloadHandler.text);
                // Missing keys come back from getValue as "", so each flag falls back to false and
                // onlineParam to an empty string.
                isCommentOpen = getValue(jdc, PackageName + PackageVersion).Equals("1");
                onlineParam = getValue(jdc, "mode." + PackageName + PackageVersion);

                isChildMode = getValue(jdc, "child." + PackageName + PackageVersion).Equals("1");

                isShowMode = getValue(jdc, "show." + PackageName + PackageVersion).Equals("1");

                //获取穿山甲id
                string csjIds = getValue(jdc, "csj." + PackageName);
                // An absent key yields "", and Split then gives a one-element array holding an
                // empty string rather than an empty array.
                csjIdArray = csjIds.Split(',');
                LOG("csjIds:" + csjIds);

                //获取广告配置
                string adConfig = getAdConfig(jdc, "config." + PackageName +
                                                   PackageVersion);
                string[] configArray = adConfig.Split(',');
                if (configArray.Length == 4)
                    ad_config = configArray;
                LOG("adconfig:" + adConfig);

                //admob配置
                string admobConfig = getAdmobConfig(jdc, PackageName + PackageVersion);
                string adBanner = getBannerConfig(jdc, PackageName + PackageVersion);

                // The expected form is "first,time,fallback"; for example "1,3,0" sets admob_first
                // true, admob_time 3 and fallback false. Any other field count keeps the previous
                // values.
                string[] admobConfig_array = admobConfig.Split(',');
                if (admobConfig_array.Length == 3)
                {
                    admob_first = admobConfig_array[0].Equals("1");
                    admob_time = int.Parse(admobConfig_array[1]);
                    fallback = admobConfig_array[2].Equals("1");
                }

                // The expected form is "first,time", such as "1,2"; other lengths leave the banner
                // gating values unchanged.
                string[] admobBanner_array = adBanner.Split(',');
                if (admobBanner_array.Length == 2)
                {
                    admob_banner_first = admobBanner_array[0].Equals("1");
                    admob_banner_time = int.Parse(admobBanner_array[1]);
                }

                setAdmobTime();

                LOG("comment_open:" + isCommentOpen +
                    ",child_mode:" + isChildMode +
                    ",ism:" + isShowMode +
                    ",param:" + onlineParam);

                // A non-empty value under the bare package name is treated as the URL of a second,
                // encoded config.
                if (!getValue(jdc, PackageName).Equals(""))
                {
                    UnityWebRequest adControl = UnityWebRequest.Get((string) jdc[PackageName]);
                    yield return adControl.SendWebRequest();
                    if (adControl.error == null)
                    {
                        if (adControl.responseCode == 200)
                        {
                            string tt = decrypt(adControl.downloadHandler.text);
                            JsonData jdc1 = JsonMapper.ToObject(tt);
                            LOG(tt);
                            otherBannerId = getValue(jdc1, otherAdmobBannerIdTag);
                            otherBannerRate = getFloat(jdc1, otherAdmobBannerRateTag);
                        }
                    }
                    else
                    {
                        LOG(adControl.error);
                    }
                    // The inner request is disposed here, and www is disposed at the end on both
                    // the success and the error paths.
                    adControl.Dispose();
                }
            }
        }
        else
        {
            LOG(www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Returns "" when the key is absent and logs the miss; callers treat that empty string as
    /// their "unset" value.
    /// </summary>
    private string getValue(JsonData data, string key)
    {
        string value = "";
        try
        {
            value = (string) data[key];
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:" + key + " was not found!");
        }

        return value;
    }

    /// <summary>
    /// Later lookups override earlier ones: first the shared "adconfig" value, then the
    /// package-specific key, then the "ipad_" key while isIpad is true. For example, shared
    /// "1,1,1,1" with specific "0,0,1,1" gives "0,0,1,1".
    /// </summary>
    private string getAdConfig(JsonData data, string key)
    {
        string value = "";
        try
        {
            value = (string) data["adconfig"];
            LOG("adconfig:" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:adconfig was not found!");
        }

        try
        {
            value = (string) data[key];
            LOG(key + ":" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:" + key + " was not found!");
        }

        if (isIpad)
        {
            try
            {
                value = (string) data["ipad_" + key];
                LOG("ipad_" + key + ":" + value);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                LOG("key:ipad_" + key + " was not found!");
            }
        }

        return value;
    }

    /// <summary>
    /// Uses the same precedence as getAdConfig: the shared "admob_config" value is replaced by
    /// "admob."+key when that key exists. There is no iPad override here.
    /// </summary>
    private string getAdmobConfig(JsonData data, string key)
    {
        string value = "";
        try
        {
            value = (string) data["admob_config"];
            LOG("admob_config:" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:admob_config was not found!");
        }

        try
        {
            value = (string) data["admob." + key];
            LOG("admob." + key + ":" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:admob." + key + " was not found!");
        }

        return value;
    }

    private void LOG(string msg)
    {
        if (DEBUG)
        {
            Debug.Log(msg);
        }
    }

    /// <summary>
    /// The shared "banner_config" value is overridden by "banner."+key when that key exists.
    /// </summary>
    private string getBannerConfig(JsonData data, string key)
    {
        string value = "";
        try
        {
            value = (string) data["banner_config"];
            LOG("banner_config:" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:banner_config was not found!");
        }

        try
        {
            value = (string) data["banner." + key];
            LOG("banner." + key + ":" + value);
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            LOG("key:banner." + key + " was not found!");
        }

        return value;
    }

    public bool isAdOpen()
    {
        return true;
    }

    /// <summary>
    /// Missing keys give 0; parsing uses the invariant culture, so a "." decimal point works
    /// regardless of device locale.
    /// </summary>
    private float getFloat(JsonData data, string key)
    {
        string value = getValue(data, key);
        if (!value.Equals(""))
        {
            return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        return 0;
    }

    /// <summary>
    /// The input is decimal codes, each followed by '%'; each code minus 27 becomes one character.
    /// For example, "92%93%" gives "AB" (92−27=65). The empty segment after the last '%' is
    /// excluded by the loop bound.
    /// </summary>
    private string decrypt(string ssoToken)
    {
        string decrypts = "";
        string[] dd = ssoToken.Split('%');
        for (int i = 0; i < dd.Length - 1; i++)
        {
            decrypts += ((char) (int.Parse(dd[i]) - 27)).ToString();
        }

        return decrypts;
    }
}
