using UnityEngine;

/// <summary>
/// The screen's touches as the game reads them.
/// </summary>
public class iPhoneToMouse
{
    public struct pos
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static int touchCount
    {
        get { return Input.touchCount; }
    }

    public static pos GetTouch(int index)
    {
        Touch t = Input.GetTouch(index);
        pos p = new pos();
        p.phase = t.phase;
        p.position = t.position;
        return p;
    }
}
