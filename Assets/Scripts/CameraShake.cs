/*
 * Jitters this object's local position by random offsets of up to m_amount on x and y every frame
 * for m_duration seconds, then restores the position read at the start; Shake cancels any running
 * jitter before starting again.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    public static CameraShake s_instance;
    public float m_duration = 0.3f;
    public float m_amount = 0.2f;

    void Awake()
    {
        s_instance = this;
    }

    public void Shake()
    {
        StopAllCoroutines();
        StartCoroutine(DoShake());
    }

    IEnumerator DoShake()
    {
        Vector3 pos = transform.localPosition;
        float end = Time.time + m_duration;
        while (Time.time < end)
        {
            transform.localPosition = pos + new Vector3(Random.Range(-m_amount, m_amount), Random.Range(-m_amount, m_amount), 0);
            yield return null;
        }
        transform.localPosition = pos;
    }
}
