using System.Runtime.InteropServices;
using UnityEngine;

//这里是插件封装段
public class MyIOSAdmob : MyAd
{
    public static MyIOSAdmob Instance;

    public bool m_bNoAd = false;

    [DllImport("__Internal")]
    extern static private void startRequestAdmob(string admobId, int adSizeId, float pixelX, float pixelY);

    [DllImport("__Internal")]
    extern static private void setAdmobHidden(bool isHidden);

    [DllImport("__Internal")]
    extern static private void requestInsetAd(string id);

    [DllImport("__Internal")]
    extern static private void showInsetAd(bool bShow);

    private GADAdSize adSize;
    void Awake()
    {
        if (Instance != null)
            Debug.LogError("Multiple instances of LHiOSAdmob");

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InitAdmob(string admobId, GADAdSize size, Vector2 pos)
    {
        if (m_bNoAd)
        {
            return;
        }
#if UNITY_IPHONE
#else
        Debug.Log("Admob only run on iPhone platform");
#endif
    }

    public void InitInsetAd(string id)
    {
        if (m_bNoAd)
        {
            return;
        }
#if UNITY_IPHONE 
#else
        Debug.Log("Admob only run on iPhone platform");
#endif
    }

    public override void Init()
    {
        base.Init();
        MyIOSAdmob admob = MyIOSAdmob.Instance;

        admob.InitAdmob("YOUR_ADMOB_BANNER_UNIT_ID", GADAdSize.kGADAdSizeSmartBannerLandscape, new Vector2(0, 0));
        admob.SetAdmobVisible(false);
        admob.InitInsetAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
    }
    public override void ShowInsetAd()
    {
        if (m_bNoAd)
        {
            return;
        }
#if UNITY_IPHONE
#else
        Debug.Log("Admob only run on iPhone platform");
#endif
    }

    public override void SetAdmobVisible(bool isVisible)
    {
        if (m_bNoAd)
        {
            return;
        }
#if UNITY_IPHONE
#else
        Debug.Log("Admob only run on iPhone platform");
#endif
    }

    void Start()
    {

    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
