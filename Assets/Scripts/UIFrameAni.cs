/*
 * Loops the m_arrSp sprites on m_img, stepping once m_time passes m_interval and wrapping from the
 * last index back to 0; Init shows frame 0 and resets the clock, and with no sprites Update does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the sprites of m_arrSp on m_img.
/// </summary>
public class UIFrameAni : MonoBehaviour
{
    public Sprite[] m_arrSp;
    public Image m_img;
    public float m_interval = 0.2f;

    int m_index;
    float m_time;

    public void Init()
    {
        m_index = 0;
        m_time = 0;
        if (m_arrSp != null && m_arrSp.Length > 0)
        {
            m_img.sprite = m_arrSp[0];
        }
    }

    void Update()
    {
        if (m_arrSp == null || m_arrSp.Length == 0)
        {
            return;
        }
        m_time += Time.deltaTime;
        if (m_time > m_interval)
        {
            // Resetting to 0 drops the time beyond m_interval, so with 0.2 and frames of 0.15 s a
            // step comes every 0.3 s.
            m_time = 0;
            m_index = (m_index + 1) % m_arrSp.Length;
            m_img.sprite = m_arrSp[m_index];
        }
    }
}
