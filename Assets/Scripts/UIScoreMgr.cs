/*
 * UIUnit.Show calls OnShow, which resets the HUD: the score digits to 0, the gold digits to
 * Game.s_instance.Money, and both turn hints hidden. Both numbers are drawn through UIImageNumber
 * with digit sprites from SpriteBank, and s_instance lets game code update them.
 */
using UnityEngine;

/// <summary>
/// The in-game HUD: score, gold and the turn hints.
/// </summary>
public class UIScoreMgr : UIUnit
{
    public static UIScoreMgr s_instance;

    void Awake()
    {
        s_instance = this;
    }

    protected override void OnShow()
    {
        SetupScore(0);
        UpdateMoney();
        ShowTurnGuide(false, true);
        ShowTurnGuide(false, false);
    }

    public void SetupScore(int score)
    {
        m_imgScore.SetNumber(score, ref SpriteBank.s_instance.m_arrSpScore);
    }

    public void UpdateMoney()
    {
        m_imgGold.SetNumber(Game.s_instance.Money, ref SpriteBank.s_instance.m_arrSpGoldNum);
    }

    // 显示或隐藏左/右转提示
    public void ShowTurnGuide(bool bShow, bool bLeft)
    {
        if (bLeft)
        {
            m_goGuideLeft.SetActive(bShow);
        }
        else
        {
            m_goGuideRight.SetActive(bShow);
        }
    }

    public UIImageNumber m_imgScore;
    public UIImageNumber m_imgGold;
    public GameObject m_goGuideLeft;
    public GameObject m_goGuideRight;
}
