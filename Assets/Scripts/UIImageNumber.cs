/*
 * Draws an int as a centred row of digit Images made as children of this object: SetNumber grows
 * the Image pool to the digit count, hides leftover Images when the number gets shorter, and sets
 * each shown one's sprite and x position; SetColor tints the pool and stores the colour for Images
 * created later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows a number with one Image per digit, sprites[d] for digit d.
/// </summary>
public class UIImageNumber : MonoBehaviour
{
    public float m_digitWidth = 30;

    List<Image> m_listImg = new List<Image>();
    Color m_color = Color.white;

    public void SetNumber(int num, ref Sprite[] sprites)
    {
        string digits = num.ToString();
        while (m_listImg.Count < digits.Length)
        {
            var go = new GameObject("num" + m_listImg.Count, typeof(RectTransform));
            go.transform.SetParent(transform, false);
            var img = go.AddComponent<Image>();
            img.color = m_color;
            m_listImg.Add(img);
        }

        for (int i = 0; i < m_listImg.Count; i++)
        {
            bool show = i < digits.Length;
            m_listImg[i].gameObject.SetActive(show);
            if (show)
            {
                m_listImg[i].sprite = sprites[digits[i] - '0'];
                // For 3 digits and m_digitWidth 30, x is -30, 0 and 30, so the row stays centred
                // on this object.
                m_listImg[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((i - (digits.Length - 1) * 0.5f) * m_digitWidth, 0);
            }
        }
    }

    public void SetColor(Color c)
    {
        m_color = c;
        for (int i = 0; i < m_listImg.Count; i++)
        {
            m_listImg[i].color = c;
        }
    }
}
