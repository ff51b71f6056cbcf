/*
 * Drives an Android ad plugin through a Java class. Init first asks a cloud table whether ads may
 * show, and only then sets up banner, inset and splash ads. Until that setup finishes, m_bHasInit
 * stays false and every show or visibility call returns without effect.
 */
using System.Collections;
using System.Collections.Generic;
using AVOSCloud;
using UnityEngine;
using System;
public class MyAndroidAd : MyAd
{
    AndroidJavaObject m_androidAd = new AndroidJavaObject("com.surge.AndroidAd");
    bool m_bHasInit = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Update ()
	{
	}

    public override void Init()
    {
        Debug.Log("begin init ad");

        GetCanShowAd(bCanShow =>
        {
            Debug.Log("bCanShow:" + bCanShow);
            if (bCanShow)
            {
                // The plugin calls are handed to TimerHeap with zero delay instead of running
                // directly inside the query continuation.
                Mogo.Util.TimerHeap.AddTimer(0, 0, () =>
                {
                    base.Init();
                    if (m_androidAd == null)
                    {
                        m_androidAd = new AndroidJavaObject("com.surge.AndroidAd");
                    }
                    m_androidAd.CallStatic("initBanner", "YOUR_AD_APP_ID", "YOUR_BANNER_POS_ID");
                    m_androidAd.CallStatic("initInsetAd", "YOUR_AD_APP_ID", "YOUR_INSET_POS_ID");
                    m_androidAd.CallStatic("initSplashAd", "YOUR_AD_APP_ID", "YOUR_SPLASH_POS_ID");
                    Debug.Log("end init ad");

                    m_bHasInit = true;
                });
            }
        });
    }

    void GetCanShowAd(Action<bool> act)
    {
        // Reads the AdControl table, where only the first row returned counts.
        var query = new AVQuery<AVObject>("AdControl");

        query.FindAsync().ContinueWith(t =>
        {
            // A failed query or a show_flag that is not a number leaves ads off.
            IEnumerable<AVObject> results = t.IsFaulted ? new List<AVObject>() : t.Result;
            foreach (var obj in results)
            {
                int showFlag;
                // Only a show_flag of exactly 1 enables ads, and with no rows the callback still
                // receives false.
                int.TryParse(obj["show_flag"].ToString(), out showFlag);
                if (act != null)
                {
                    act.Invoke(showFlag == 1);
                }
                return;
            }
            if (act != null)
            {
                act.Invoke(false);
            }
        });
    }
    public override void ShowInsetAd()
    {
        if (m_bHasInit == false)
        {
            return;
        }
        m_androidAd.CallStatic("showInset");
    }

    public override void ShowSplashAd()
    {
        if (m_bHasInit == false)
        {
            return;
        }
        Debug.Log("begin ShowSplashAd");
        // Showing the splash ad repeats the plugin's splash init call rather than calling a
        // separate show method.
        m_androidAd.CallStatic("initSplashAd", "YOUR_AD_APP_ID", "YOUR_SPLASH_POS_ID");
        Debug.Log("end ShowSplashAd");
    }

    public override void SetAdmobVisible(bool isVisible)
    {
        if (m_bHasInit == false)
        {
            return;
        }
        if (isVisible == true)
        {
            m_androidAd.CallStatic("showBannerAd");
        }
        else
        {
            m_androidAd.CallStatic("doCloseBanner");
        }
    }
}
