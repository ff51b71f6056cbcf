/*
 * Holds sprite arrays set in the editor and a lookup of the general sprites by asset name. The
 * first instance's Awake builds the lookup, and that instance becomes s_instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteBank : MonoBehaviour
{
    public Sprite[] m_arrSpGoldNum;
    public Sprite[] m_arrSpRecord;
    public Sprite[] m_arrSpScore;
    public Sprite[] m_arrSp;

    Dictionary<string, Sprite> m_dicSprite;
    public static SpriteBank s_instance;
    public SpriteBank()
    {

    }

    public Sprite GetSp(string name)
    {
        // Throws KeyNotFoundException for a name that is not in m_arrSp, and fails if Awake built
        // no dictionary.
        return m_dicSprite[name];
    }

    void Awake()
    {
        if (SpriteBank.s_instance != null)
        {
            // Later instances keep their own arrays but never build a dictionary.
            return;
        }
        SpriteBank.s_instance = this;

        if (m_arrSp != null)
        {
            m_dicSprite = new Dictionary<string, Sprite>();

            for (int i = 0; i < m_arrSp.Length; i++)
            {
                // Add throws if two sprites share a name.
                m_dicSprite.Add(m_arrSp[i].name, m_arrSp[i]);
            }
        }
    }
}
