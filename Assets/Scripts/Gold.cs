/*
 * A pooled coin on a corner road. MapMgr positions it and calls ShowUp. OnEat hides the coin,
 * shows the floating text and plays "AddGold". The text hides itself when its tween finishes,
 * through the callback set in Start.
 */
using UnityEngine;
using Mogo.Util;

public class Gold : MonoBehaviour {

    public GameObject m_goGold;
    public Animation m_aniEatGold;
    public UITweenAlpha3DTxt m_uiTweenTxt;
	public Road m_road;
	public int m_goldNum = 1;

    private System.Action m_actOnEatDone;
	// Use this for initialization
	void Start () {
        m_uiTweenTxt.m_actOnAniDone = () => {
            m_uiTweenTxt.gameObject.SetActive(false);
        };
	}

	// 使金币可见
	public void ShowUp()
	{
		m_goGold.SetActive(true);
        m_uiTweenTxt.m_tm.color = Color.white;
        m_uiTweenTxt.gameObject.SetActive(false);
		PlayAni();
	}

    // 触发吃金币的动画
    public void OnEat(System.Action onEatDone)
    {
        // OnAniDone runs the stored callback immediately, so the caller's completion code runs
        // before the animation plays.
        m_actOnEatDone = onEatDone;        
        m_goGold.SetActive(false);
        OnAniDone();
        m_uiTweenTxt.gameObject.SetActive(true);
        // Stopping first restarts "AddGold" from the beginning if it is still playing.
        m_aniEatGold.Stop("AddGold");
        m_aniEatGold.Play("AddGold");
    }

    public void PlayAlphaTween()
    {
        m_uiTweenTxt.Play(Vector3.one, Vector3.zero);
    }

    void PlayAni()
	{
		m_aniEatGold.Play("gold");
	}

	void OnAniDone()
	{
        if(m_actOnEatDone != null)
        {
            m_actOnEatDone();
        }
	}
}
