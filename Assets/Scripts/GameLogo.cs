/*
 * Drives the logo scene. Start initialises ads, requests social authentication and starts a
 * coroutine that creates the UIMgr and AudioMgr prefabs after one fixed update. Update waits until
 * both objects exist and m_timeNeed seconds have passed since Start, then loads the "Menu" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class GameLogo : MonoBehaviour {

	// Use this for initialization

	GameObject m_goUi, m_goAudio;
	void Start () {

		InitAd ();


		StartCoroutine (LoadUI());
		m_timeStart = Time.time;

        Social.localUser.Authenticate(HandleAuthenticated);
		// Overrides the 5-second field default, so the logo waits 1.5 seconds.
		m_timeNeed = 1.5f;
	}

    void HandleAuthenticated (bool success) {
        Debug.Log("*** HandleAuthenticated: success = " + success);
        if (success)
        {
            Debug.Log("socialName:" + Social.localUser.userName);
        }
    }

	void InitAd()
	{
		MyAd.s_instance.Init ();
	}

	IEnumerator LoadUI()
	{
		yield return new WaitForFixedUpdate ();
        m_goUi =  Instantiate(Resources.Load("UIMgr")) as GameObject;
        m_goAudio=Instantiate(Resources.Load("AudioMgr")) as GameObject;
	}
	float m_timeStart;
	float m_timeNeed = 5f;
	void Update()
	{
		// Both manager objects must exist before the timer is checked, so a slow load delays the
		// menu.
		if(m_goUi == null || m_goAudio == null)
		{
			return;
		}
		if(Time.time - m_timeStart > m_timeNeed)
		{
			LoadMenu();
		}
	}

	void LoadMenu()
	{
		Application.LoadLevel("Menu");
	}
}
