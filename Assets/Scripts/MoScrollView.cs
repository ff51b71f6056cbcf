/*
 * Shifts the content sideways by each drag's x delta, leaving y as is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Dragging moves m_content along x, between 0 and m_posEnd.
/// </summary>
public class MoScrollView : MonoBehaviour, IDragHandler
{
    public RectTransform m_content;
    public Vector2 m_posEnd;

    public void OnDrag(PointerEventData eventData)
    {
        float x = m_content.anchoredPosition.x + eventData.delta.x;
        // Min and Max allow a negative end: with m_posEnd.x = -500, x stays within -500..0.
        x = Mathf.Clamp(x, Mathf.Min(m_posEnd.x, 0), Mathf.Max(m_posEnd.x, 0));
        m_content.anchoredPosition = new Vector2(x, m_content.anchoredPosition.y);
    }
}
