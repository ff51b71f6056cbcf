/*
 * Plays short sound effects through a set of AudioSource components on one object that is kept
 * across scene loads. It also keeps a sound on/off switch that is saved between runs. The first
 * instance to start becomes s_instance, and any later instance destroys its own object. Callers
 * pick a clip by its index into m_arrClip. Two throttles sit on top of PlaySound: PlaySoundForbid
 * mutes every sound for a span that Update counts down, and the timed PlaySound overload drops
 * repeats of one index within a given interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] m_arrClip;

    // 不与其他音效共用的音效下标
    public class EAudioId
    {
        public const int EAT_GOLD = 4;
    }
    public static AudioManager s_instance;

    AudioSource[] m_arrSource;

    private bool m_bIsSoundOn;

    public bool BIsSoundOn
    {
        get { return m_bIsSoundOn; }
        set 
        {
            m_bIsSoundOn = value;
            // Each change is written to PlayerPrefs under "SoundOn" as 1 or 0, and Start reads it
            // back with a default of 1, so sound is on for a first run.
            PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
        }
    }
    void Start()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_arrSource = GetComponents<AudioSource>();
        s_instance = this;
        DontDestroyOnLoad(gameObject);

        BIsSoundOn = PlayerPrefs.GetInt("SoundOn", 1) != 0;
    }

    bool m_bIsForbidden = false;
    float m_forbidTime;
    float m_currentTime;
    public void PlaySoundForbid(int index, float forbidTime)
    {
        if (BIsSoundOn == false)
        {
            return;
        }
        // The sound plays before the mute begins, so the triggering sound is heard. While a mute
        // is running, a further call neither plays nor extends it.
        PlaySound(index);
        if (m_bIsForbidden == true)
        {
            return;
        }

        // A span of 0.001 s or less starts no mute.
        if (forbidTime > 0.001f)
        {
            m_bIsForbidden = true;
            m_forbidTime = forbidTime;
            m_currentTime = 0;
        }
    }

    public void PlaySound(int index)
    {
        if (BIsSoundOn == false)
        {
            return;
        }
        if (m_bIsForbidden == true)
        {
            return;
        }
        AudioClip clip = m_arrClip[index];
        AudioSource source = GetAudioSource();
        if (source != null)
        {
            source.PlayOneShot(clip, 0.45f);
        }
    }

    void Update()
    {
        if (m_bIsForbidden == true)
        {
            m_currentTime += Time.deltaTime;
            // Example: a forbidTime of 0.5 at 60 fps ends the mute after about 30 frames, once the
            // summed deltaTime passes 0.5.
            if (m_currentTime > m_forbidTime)
            {
                m_bIsForbidden = false;
                m_currentTime = 0;
                m_forbidTime = 0;
            }
        }
    }

    Dictionary<int, float> m_dicTimeRecord = new Dictionary<int, float>();
    public void PlaySound(int index, float time)
    {
        // Example: with an interval of 0.5, calls at 1.0 and 1.3 play only the first, and a call
        // at 1.6 plays again. The time is stored even when sound is off or muted, so those calls
        // still start a new interval.
        if (m_dicTimeRecord.ContainsKey(index) && Time.time - m_dicTimeRecord[index] < time)
        {
            return;
        }
        m_dicTimeRecord[index] = Time.time;
        PlaySound(index);
    }

    AudioSource GetAudioSource()
    {
        for (int i = 0; i < m_arrSource.Length; i++)
        {
            if (m_arrSource[i].isPlaying == false)
            {
                return m_arrSource[i];
            }
        }
        // When every source is busy, the first one is shared, and PlayOneShot layers the new clip
        // over what it is already playing.
        return m_arrSource[0];
    }
}
