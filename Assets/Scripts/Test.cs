/*
 * Draws an IMGUI Retry button whose click reloads the scene named Main.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
        int width = 100;
        int height = 50;
        // Places the button's centre at a quarter of the screen width and height. On an 800-wide
        // screen, x is (400 - 100) / 2 = 150, so the centre sits at 200.
        float x = (Screen.width * 0.5f - width) / 2;
        float y = (Screen.height * 0.5f - height) / 2;
        if (GUI.Button(new Rect(x, y, width, height), "Retry!"))
        {
            Application.LoadLevel("Main");
        }
    }
}
