/*
 * Exposes the last-awakened component through a static field; its overridable alert method only
 * logs a message.
 */
using System;
using UnityEngine;

public class PlatformUtil : MonoBehaviour
{
    public static PlatformUtil s_instance;

    void Awake()
    {
        // Each Awake overwrites any earlier instance, so the field holds the latest one.
        s_instance = this;
    }

    public virtual void ShowAlert(string title, string msg, string strCancel, string strOk, Action onAlert)
    {

        Debug.Log("ShowAlert");
    }
}
