using UnityEngine;

public class Obstacle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Any collider entering the trigger crashes the car, whatever the other object is.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (Car.s_car != null)
        {
            Car.s_car.OnCrash();
        }

    }
    void OnTriggerExit2D(Collider2D other)
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {

    }
}
