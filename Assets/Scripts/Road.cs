/*
 * Represents a single road piece. It reports its sprite bounds for overlap tests, snaps itself
 * onto the exit of the previous piece, and tells Car and Game when the car passes over it.
 * ConnectToAnotherRoad relies on the previous piece's GetEdgePos and GetOutRotationZ, both driven
 * by that piece's m_type: 0 exits along its up axis, 1 along its right axis and 2 along its
 * negative right axis. Entering the trigger updates the static s_curRoad. Leaving a corner piece
 * adds score at most once, until Init clears the flag.
 */
using UnityEngine;
using System;

public class Road : MonoBehaviour
{
    public Transform m_goCameraPos;

	public GameObject[] m_goSnowObject;

    public Transform m_posGold;
    public static Road s_curRoad;

    public Gold m_gold;

    public int m_id = 0;
    public bool m_isCorner;
    public int m_type;

    public float m_outRotation;

	public  float m_fixX = 0f;
	public  float m_fixX2 = 0f;

    private SpriteRenderer m_sr;
    private SpriteRenderer Sr
    {
        get
        {
            if (m_sr == null)
            {
                // Bounds always come from the first child's sprite, not from this object.
                m_sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
            }
            return m_sr;
        }
    }

    public bool IsCrash(Road road)
    {
        Bounds b1 = GetBounds();
        Bounds b2 = road.GetBounds();
        Vector3 vec = b2.center - b1.center;
        // Two pieces only count as crashing when they overlap by more than 0.3 on both axes. For
        // example, widths 4 and 4 give a limit of 4, so centres 3.8 apart (3.8 + 0.3 = 4.1) do not
        // crash.
        return (Mathf.Abs(vec.x) + 0.3) < (b1.size.x + b2.size.x) * 0.5f && (Mathf.Abs(vec.y) + 0.3) < (b1.size.y + b2.size.y) * 0.5f;
    }

    public Bounds GetBounds()
    {
        return Sr.bounds;
    }

    public bool m_isVisible = true;


    bool m_bHasAddScore = false;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider entering sets this as the current road, whether or not a car exists.
        s_curRoad = this;
        if (Car.s_car != null)
        {
            Car.s_car.OnEnterRoad(this);
        }

    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (m_bHasAddScore)
        {
            return;
        }


        if (m_isCorner)
        {
            Game.s_instance.OnAddScore();
            m_bHasAddScore = true;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {

    }

    void OnBecameVisible()
    {
        m_isVisible = true;
    }

    void OnBecameInvisible()
    {
        m_isVisible = false;
    }

    public Vector3 GetEdgePos()
    {

        switch (m_type)
        {
            case 0:
                return transform.position + transform.up.normalized * Sr.bounds.size.y * 0.5f;
            case 1:
                return transform.position + transform.right.normalized * Sr.bounds.size.x * 0.5f;
            case 2:
                return transform.position - transform.right.normalized * Sr.bounds.size.x * 0.5f;
        }
        // An m_type other than 0, 1 or 2 yields the world origin.
        return Vector3.zero;
    }

    public void ConnectToAnotherRoad(Road road)
    {

        // Takes the previous piece's rotation plus its m_outRotation turn about z.
        transform.eulerAngles = road.GetOutRotationZ();
        Vector3 pos = road.GetEdgePos();
        if (road.m_type == 0)
        {
            // All three branches offset by half of this piece's own sprite height, so its near end
            // meets the previous piece's exit point.
            transform.position = pos + road.transform.up.normalized * Sr.bounds.size.y * 0.5f;
        }
        else if (road.m_type == 1)
        {
            transform.position = pos + road.transform.right.normalized * Sr.bounds.size.y * 0.5f;
        }
        else if (road.m_type == 2)
        {
            transform.position = pos - road.transform.right.normalized * Sr.bounds.size.y * 0.5f;
        }

		// The fine-tuning offsets m_fixX and m_fixX2 are scaled by the map's x scale so they match
		// the map's size.
		float s = MapMgr.s_instance.transform.localScale.x;

		if (m_isCorner) {
			transform.Translate (transform.right.normalized * m_fixX * s, Space.World);
		} 
		if(!m_isCorner) {
			if (road.m_type == 1) {
				transform.Translate (transform.right.normalized * m_fixX * s, Space.World);
				transform.Translate ((transform.up.normalized * (-0.01f)) * s, Space.World);
			} else if (road.m_type == 2) {
				transform.Translate (transform.right.normalized * m_fixX2 * s, Space.World);	
			}

		}
    }

    public Vector3 GetOutRotationZ()
    {
        return Vector3.forward * m_outRotation + transform.eulerAngles;
    }

    public void Init()
    {
        m_bHasAddScore = false;

		if (m_goSnowObject != null) {
			for (int i = 0; i < m_goSnowObject.Length; i++) {
				// Random.Range(0, 2) yields 0 or 1 and is drawn again for each element. So only
				// the first two entries can be shown, each independently with even odds.
				int r = UnityEngine.Random.Range (0, 2);
				if ( r == i) {   
					m_goSnowObject [i].SetActive (true);
				} else {
					m_goSnowObject [i].SetActive (false);
				}
			}		
		}
    }
}
