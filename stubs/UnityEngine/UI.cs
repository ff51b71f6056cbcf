// Stand-in for Unity's UI and event system: graphics hold their state (nothing is drawn); the
// host delivers clicks and drags to IPointerClickHandler and IDragHandler components.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in m_calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        public Image m_image;
        public Image image { get { return m_image ?? (m_image = GetComponent<Image>()); } set { m_image = value; } }
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// A plain field here: setting it moves nothing, whereas in Unity setting it scrolls the
        /// content.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}
