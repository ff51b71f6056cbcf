/*
 * Plays particle effects for the car: a turn burst placed at the left or right slot, and a crash
 * burst.
 */
using UnityEngine;

public class CarEffect : MonoBehaviour
{
    public ParticleSystem m_psTurnPrefab;
    public Transform m_slotLeft;
    public Transform m_slotRight;

    ParticleSystem m_psTurn;
    public ParticleSystem m_psBow;

    float m_lastPlayTime;
    float m_duration = 0.5f;
    public void Start()
    {
        // One copy of the turn prefab is made here and reused, and Turn only moves and restarts
        // it.
        m_psTurn = Instantiate(m_psTurnPrefab);
    }

    public void Turn()
    {
        int dir = CarControl.s_dir;

        // Restarts are limited to one per 0.5 s.
        if (Time.time - m_lastPlayTime < m_duration)
        {
            return;
        }

        // An s_dir of -1, from a touch on the right half, uses the left slot.
        if (dir == -1)
        {
            m_psTurn.transform.position = m_slotLeft.position;
            m_psTurn.transform.rotation = m_slotLeft.rotation;
        }
        else
        {
            m_psTurn.transform.position = m_slotRight.position;
            m_psTurn.transform.rotation = m_slotRight.rotation;
        }

        m_psTurn.Stop();
        m_psTurn.Play();
        m_lastPlayTime = Time.time;
    }

    public void Boom()
    {
        // A crash burst that is already playing is not restarted.
        if (m_psBow.isPlaying)
        {
            return;
        }

        m_psBow.Play();
    }
}
