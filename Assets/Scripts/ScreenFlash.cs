/*
 * Fades a UI Image in and back out over m_duration seconds whenever Flash is called, exposing
 * itself through a static instance that is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFlash : MonoBehaviour
{
    public static ScreenFlash s_instance;

    // Use this for initialization
    void Start()
    {
        s_instance = this;
        // The base colour is read once, and only its alpha is changed afterwards.
        m_color = m_img.color;
    }

    private bool m_bIsFlashing = false;

    float m_startTime;
    public float m_duration;
    public Image m_img;
    Color m_color;
    // Update is called once per frame
    void Update()
    {
        if (m_bIsFlashing)
        {


            if (Time.time - m_startTime > m_duration)
            {
                EndFlash();
            }
            else
            {
                // t runs from 0 to 2 across the duration and is folded back above 1, so alpha
                // rises to 1 at the midpoint and falls again. At 75% of the duration, t is 1.5 and
                // alpha is 0.5.
                float t = Mathf.Lerp(0f, 2f, (Time.time - m_startTime) / m_duration);
                if (t > 1f)
                {
                    t = 2f - t;
                }
                m_color.a = t;
                m_img.color = m_color;
            }
        }

    }

    public void Flash()
    {
        m_startTime = Time.time;
        m_bIsFlashing = true;
    }

    public void EndFlash()
    {
        m_bIsFlashing = false;
        m_color.a = 0f;
        m_img.color = m_color;
    }
}
