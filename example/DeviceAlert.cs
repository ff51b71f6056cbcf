// Plain stand-in for the phone's alert dialog: it prints the alert and its buttons; the host's
// "alert N" presses button N, and button 0 calls onAlert.
using System;
using UnityEngine;

public class DeviceAlert : PlatformUtil
{
    Action m_onAlert;
    bool m_bOpen;

    public override void ShowAlert(string title, string msg, string strCancel, string strOk, Action onAlert)
    {
        Console.WriteLine("alert: " + title + " | " + msg + " | [0] " + strCancel + (string.IsNullOrEmpty(strOk) ? "" : " | [1] " + strOk));
        m_onAlert = onAlert;
        m_bOpen = true;
    }

    public void Press(int button)
    {
        if (!m_bOpen)
        {
            Console.WriteLine("no alert is open");
            return;
        }
        m_bOpen = false;
        var act = m_onAlert;
        m_onAlert = null;
        if (button == 0 && act != null)
        {
            act();
        }
    }
}
