/*
 * Rotates the object about its local z axis in discrete steps instead of every frame.
 */
using UnityEngine;

public class UIRotate : MonoBehaviour
{
    public float m_rotateSpeed;
    private float m_updateTime;
    public float m_updateRate = 0.2f;
    void Update()
    {
        m_updateTime += Time.deltaTime;
        if ( m_updateTime >  m_updateRate)
        {
            // The turn covers all the time gathered since the last step. At speed 90 and about 0.2
            // s gathered, each step turns about 18 degrees.
            transform.Rotate(Vector3.forward, m_rotateSpeed*m_updateTime, Space.Self);
            m_updateTime = 0;
        }
    }
}
