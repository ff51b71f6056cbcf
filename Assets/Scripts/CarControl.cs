/*
 * Turns touch input into static flags that Car and CarEffect read. s_isTurning is true while any
 * touch is down, and s_dir is 1 for a touch left of screen center and -1 otherwise.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{
    
    float m_time;
    public static int s_dir = 1;
    public static bool s_isTurning = false;

	// Use this for initialization
	void Start ()
	{
        m_time = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (Game.s_instance.m_isDone == true)
        {
            return;
        }

        if (iPhoneToMouse.touchCount > 0)
        {
            s_isTurning = true;

            iPhoneToMouse.pos p = iPhoneToMouse.GetTouch(0);
            // A stationary touch keeps the side set when it began or last moved.
            if (p.phase == TouchPhase.Began || p.phase == TouchPhase.Moved)
            {
                if (Screen.width / 2 > p.position.x)
                {
                    s_dir = 1;
                }
                else
                {
                    s_dir = -1;
                }
            }
        }
        else
        {
            s_isTurning = false;
        }
	}
}
