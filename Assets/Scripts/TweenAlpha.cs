/*
 * Drives a Text component's alpha from the playback position of an Animation, and hides the object
 * when OnAniEnd is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : MonoBehaviour
{
    Animation m_ani ;

    void Start()
    {
        m_ani = GetComponent<Animation>();
        m_txt = GetComponent<Text>();
        m_color = m_txt.color;
    }
    Text m_txt;
    Color m_color;
    public void OnAniEnd()
    {
        gameObject.SetActive(false);
    }
    public void Update(){
        if (m_ani.isPlaying ){
            // Only the first AnimationState is read. Its normalizedTime becomes the alpha, so the
            // text fades in from 0 to 1 over one pass.
            foreach (AnimationState state in m_ani)
            {
                m_color.a = state.normalizedTime;
                m_txt.color = m_color;
                break;
            }
        }
    }
}
