/*
 * Lets code attach a click callback to any UI object: Get returns the object's UIListener, adding
 * one if absent, and each pointer click calls onClick with that object when one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
