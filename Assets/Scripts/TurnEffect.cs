/*
 * Spawns a fresh trail particle system under this object while a turn lasts. Play spawns one copy
 * and ignores further calls until Stop. Stop halts that copy and destroys its object one second
 * later, letting particles already emitted finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurnEffect : MonoBehaviour
{
    public ParticleSystem m_ps;
    ParticleSystem m_psPlaying;
    public float m_interval;
    bool m_bAnim = false;
    float m_lastTime;
    int m_poolNum = 20;
    Queue<ParticleSystem> m_queuePs = new Queue<ParticleSystem>();
    public void Play()
    {
        if (m_bAnim == true)
        {
            return;
        }

        m_bAnim = true;
        ParticleSystem ps = CreatePs();
        ps.Play();
        m_psPlaying = ps;
    }

    public void Stop()
    {
        m_bAnim = false;

        if (m_psPlaying != null)
        {
            m_psPlaying.Stop();
            StartCoroutine(RemovePs(m_psPlaying.gameObject));
        }
    }

    IEnumerator RemovePs(GameObject go)
    {
        yield return new WaitForSeconds(1);
        Destroy(go);
    }

    void Start()
    {
        m_lastTime = Time.time;
    }

    void Update()
    {
    }

    ParticleSystem CreatePs()
    {
        ParticleSystem ret = Instantiate(m_ps);
        Transform trans = ret.transform;

        // The prefab's local position is read before parenting and restored after, so the copy
        // keeps that offset relative to this object.
        Vector3 pos = trans.localPosition;
        trans.SetParent(transform);
        trans.localPosition = pos;

        return ret;
    }
}
