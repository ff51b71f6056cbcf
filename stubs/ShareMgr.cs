// Plain stand-in for the phone's share sheet: it prints what would be shared. While the sheet is
// open the game is slowed; closing it sets Time.timeScale back to 1.
using System.Collections;
using UnityEngine;

public class ShareMgr : MonoBehaviour
{
    public static ShareMgr s_instance;

    void Awake()
    {
        s_instance = this;
    }

    public IEnumerator ShareWithDefaultImg(string title, string desc, string text)
    {
        yield return new WaitForEndOfFrame();
        Debug.Log("share sheet: " + title + " | " + desc + " | " + text);
        Time.timeScale = 1;
    }
}
