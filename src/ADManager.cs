using UnityEngine;

/// <summary>
/// Kept singleton for the ads; each call goes to the Android side through the bridge class calssl.
/// </summary>
public class ADManager : MonoBehaviour
{
    public static ADManager _instance;
    // 0 hides the ad-only objects (ADGGType).
    public int ggtype = 1;
    // InertEnable shows an interstitial once its openings exceed this.
    public int startAdtime = 3;
    // The China build: More and the privacy policy show, the remove-ads button does not.
    public bool isGuoNei;
    public string calssl = "com.unity3d.player.UnityPlayerActivity";

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void showInsert()
    {
        // The remove-ads purchase stops the interstitials.
        if (PlayerPrefs.GetInt("pay_noad") == 1)
        {
            return;
        }
        callAndroid("showInsert");
    }

    public void ShowInsertDelay(float delay)
    {
        Invoke("showInsert", delay);
    }

    public void more()
    {
        callAndroid("more");
    }

    //隐私政策
    public void yizc()
    {
        callAndroid("yizc");
    }

    public void androidToast(string text)
    {
        callAndroid("androidToast", text);
    }

    void callAndroid(string method, params object[] args)
    {
        AndroidJavaClass player = new AndroidJavaClass(calssl);
        player.CallStatic(method, args);
    }
}
