using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds menu sprites and the background texture as set in the inspector.
/// </summary>
public class MenuRes : MonoBehaviour
{
    public Sprite[] m_arrSpTopAni;
    public Sprite m_spHelp;
    public Sprite m_spPlay;
    public Sprite m_spStar;
    public Sprite m_spCarShop;
    public Sprite m_spRank;
    public Sprite m_spSoundOn;
    public Sprite m_spSoundOf;
    public Texture m_textureBg;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
