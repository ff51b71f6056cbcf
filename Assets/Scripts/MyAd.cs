using UnityEngine;
public class MyAd : MonoBehaviour
{
    public static MyAd s_instance;
    void Awake()
    {
        #if UNITY_IPHONE
        s_instance = gameObject.AddComponent<MyIOSAdmob>();
        #elif UNITY_ANDROID
        s_instance = gameObject.AddComponent<MyAndroidAd>();
        #endif
    }

    public virtual void Init()
    {
    }

    public virtual void ShowInsetAd()
    {
    }

    public virtual void SetAdmobVisible(bool isVisible)
    {
    }

    public virtual void ShowSplashAd()
    {
        
    }
}
