/*
 * Maps an angle in degrees into 0..360; for example, -30 becomes 330 and 725 becomes 5.
 */
using UnityEngine;

public class Define
{
    public static float GetFormatEuler(float euler)
    {
        if (euler > 360 || euler < -360)
        {
            euler %= 360;
        }

        if (euler < 0)
        {
            euler = 360 + euler;
        }
        return euler;
    }
}
