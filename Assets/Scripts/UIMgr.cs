using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the screens, its children found by name, across scenes.
/// </summary>
public class UIMgr : MonoBehaviour
{
    public static UIMgr s_instance;

    Dictionary<string, UIUnit> m_dicUI = new Dictionary<string, UIUnit>();
    string m_curName;
    string m_preName;

    void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        for (int i = 0; i < transform.childCount; i++)
        {
            var ui = transform.GetChild(i).GetComponent<UIUnit>();
            if (ui != null)
            {
                m_dicUI[ui.name] = ui;
            }
        }
    }

    /// <summary>
    /// bHideOthers hides the shown screens first; otherwise the screen lies over them.
    /// </summary>
    public void Show(string name, bool bHideOthers)
    {
        if (bHideOthers)
        {
            foreach (var ui in m_dicUI.Values)
            {
                if (ui.BIsShowing)
                {
                    ui.Hide();
                }
            }
        }
        m_preName = m_curName;
        m_curName = name;
        m_dicUI[name].Show();
    }

    // 返回上一个界面
    public void ShowPreUI()
    {
        if (m_preName != null)
        {
            Show(m_preName, true);
        }
    }
}
