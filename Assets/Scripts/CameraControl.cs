/*
 * Keeps this object at a target's position in LateUpdate. It also eases a speed value between a
 * normal speed and a turning speed. SlowDown and SpeedUp each pick a target and a constant rate
 * that reaches it over the set time, and AdjustSpeed applies that rate for one frame and clamps at
 * the target.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
    public Transform m_objTarget;
    public static CameraControl s_instance;
    float m_curSpeed;
    public float m_normalSpeed;
    public float m_turingSpeed;
    public float m_speedUpTime;
    public float m_slowDownTime;
    void Start()
    {
        s_instance = this;
        m_curSpeed = m_normalSpeed;
    }

    void LateUpdate()
    {
        if (m_objTarget == null)
        {
            return;
        }

        transform.position = m_objTarget.position;
    }

    public void AdjustSpeed()
    {
        m_curSpeed += m_a * Time.deltaTime;
        if (m_a > 0)
        {
            if (m_curSpeed > m_curTargetSpeed)
            {
                m_curSpeed = m_curTargetSpeed;
            }
        }

        if (m_a < 0)
        {
            if (m_curSpeed < m_curTargetSpeed)
            {
                m_curSpeed = m_curTargetSpeed;
            }
        }
    }


    float m_a;
    float m_curTargetSpeed;
    public void SlowDown()
    {
        m_curTargetSpeed = m_turingSpeed;
        // Example: a current speed of 10, a turning speed of 4 and a slowDownTime of 0.5 give a
        // rate of -12 per second.
        m_a = (m_curTargetSpeed - m_curSpeed) / m_slowDownTime;
    }

    public void SpeedUp()
    {
        m_curTargetSpeed = m_normalSpeed;
        m_a = (m_curTargetSpeed - m_curSpeed) / m_speedUpTime;
    }
}
