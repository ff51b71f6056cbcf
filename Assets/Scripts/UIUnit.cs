using UnityEngine;

/// <summary>
/// Base of every screen; UIMgr shows and hides it.
/// </summary>
public class UIUnit : MonoBehaviour
{
    // UICarShop calls it every frame.
    public System.Action m_actUpdate = () => { };

    bool m_bIsShowing;
    public bool BIsShowing
    {
        get { return m_bIsShowing; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        m_bIsShowing = true;
        OnShow();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        m_bIsShowing = false;
        OnHide();
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }
}
