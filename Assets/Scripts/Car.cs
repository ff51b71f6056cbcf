/*
 * Drives the player's car each frame: it turns while input is held, eases velocity toward the
 * facing direction at a capped speed, and straightens back toward the current road. Every step is
 * scaled by m_dtCar, which is the frame time times SpeedFix, so raising SpeedFix through SpeedUP
 * speeds up the whole motion, up to 1.22. OnEnterRoad sets the target heading, and after 0.1 s it
 * starts the re-alignment that Turn runs once turning has decayed. CenterLineAdjust nudges the car
 * sideways toward the road center. Triggers pass gold pickups and guide lines on, and OnCrash
 * stops all further updates.
 */
using UnityEngine;
using System.Collections;
using Mogo.Util;

public class Car : MonoBehaviour
{
    public TurnEffect m_turnEffect;
    public static Car s_car;

    //最大速度
    public float m_fSpeedMax;

    //当前速度
    public Vector3 m_vecCurrentSpeed;

    //减小速度的加速度
    float m_fAStop;

    public float m_fAStopNormal;

    public float m_fAStopWhenAdjust;

    //增加速度的加速度
    public float m_fASpeedUp;

    public float m_fTurnSpeed;

    //当前速度
    public float m_fCurTurnSpeed;

    //转弯产生的加速
    public float m_fATurnSpeed;

    public CarEffect m_effect;

    public float m_lineAdjustSpeed = 2;

    public float m_fAdjustSpeed;

    float m_fAdjustBeginTime;

    float m_fTargetRotation;

    bool m_bIsAdjusting;

    bool m_bIsDied;

    float m_dtCar;

    float m_timeCountForGuide = 0;

    float m_fix = 1f;

    float m_fixMax = 1.22f;

    float m_turnNeedTime = 0.1f;

    string GoldTag = "gold";
    public float SpeedFix
    {
        get
        {
            return m_fix;
        }
        set
        {
            // Only the upper bound is enforced; a lower value is stored as given.
            m_fix = value;
            if (m_fix > m_fixMax)
            {
                m_fix = m_fixMax;
            }
        }
    }

    /// <summary>
    /// Growth slows as the factor rises: steps of 0.01 below 1.1, 0.0025 below 1.2, then 0.001
    /// until the 1.22 cap. Starting from 1.0, ten calls reach about 1.1.
    /// </summary>
    public void SpeedUP()
    {
        if (SpeedFix < 1.1f)
        {
            SpeedFix += 0.01f;
        }
        else if (SpeedFix < 1.2f)
        {
            SpeedFix += 0.0025f;
        }
        else
        {
            SpeedFix += 0.001f;
        }
    }

    void Start()
    {
        s_car = this;
        m_fAStop = m_fAStopNormal;
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.sprite = Game.s_instance.CurrentCar.GetSp();

        SpeedFix = m_fix;
    }

	// Update is called once per frame
	void Update ()
	{
        if(m_bIsDied == true)
        {
            return;
        }

        // m_dtCar is computed first because Turn, SlowDown, SpeedUp, the move and CenterLineAdjust
        // all use it in this frame.
        m_dtCar = Time.deltaTime * m_fix;
        Turn();

        // Drag pulls each axis toward zero before thrust pulls each axis toward the facing
        // direction at full speed. Velocity therefore slides from the old heading to the new one
        // instead of snapping.
        SlowDown();

        SpeedUp();

        transform.Translate(m_vecCurrentSpeed * m_dtCar, Space.World);

        CenterLineAdjust();
	}

    void CenterLineAdjust()
    {
        if (Road.s_curRoad == null)
        {
            return;
        }

        // This acts only on a straight road, and only when the car is neither turning nor rotating
        // back to the road heading.
        if (m_fCurTurnSpeed == 0 && m_bIsAdjusting == false && Road.s_curRoad.m_isCorner == false)
        {
            Vector3 adjustSpeed = Road.s_curRoad.transform.right.normalized;
            Vector3 toBoundCenter = Road.s_curRoad.GetBounds().center - transform.position;

            // dot is the signed sideways distance to the road center along the road's right axis.
            // Within 0.1 the car counts as centered.
            float dot = Vector3.Dot(toBoundCenter, adjustSpeed);

            if (Mathf.Abs(dot) < 0.1f)
            {
                return;
            }

            if (dot < 0)
            {
                adjustSpeed = -adjustSpeed;
            }

            // No push is added while the car is already moving toward the center faster than 0.1
            // along that axis.
            if (Vector3.Dot(m_vecCurrentSpeed, adjustSpeed) > 0.1f)
            {
                return;
            }

            // The step is capped at the remaining distance so the car lands on the center instead
            // of passing it. Example: m_lineAdjustSpeed 2 and m_dtCar 0.02 give a 0.04 step, so
            // with 0.03 left the car moves 0.03.
            if (m_lineAdjustSpeed * m_dtCar < Mathf.Abs(dot))
            {
                transform.Translate(adjustSpeed * m_lineAdjustSpeed * m_dtCar, Space.World);
            }
            else
            {
                transform.Translate(adjustSpeed * Mathf.Abs(dot), Space.World);
            }
        }
    }


    public void BeginAdjust()
    {
        // This runs through Invoke from OnEnterRoad, and re-alignment starts only when the current
        // road is not a corner.
        if (Road.s_curRoad.m_isCorner == false)
        {
            m_bIsAdjusting = true;
            m_fAdjustBeginTime = Time.time;
        }
    }

    public void EndAdjust()
    {
        m_bIsAdjusting = false;
        m_fAStop = m_fAStopNormal;
    }

    public void OnEnterRoad(Road road)
    {
        // Cancelling first keeps a pending BeginAdjust from an earlier road from firing on this
        // one.
        CancelInvoke("BeginAdjust");
        if (road.m_isCorner == false)
        {
            Invoke("BeginAdjust", 0.1f);
            // The target heading is the road's z angle mapped into 0..360 so DoAdjustRotation can
            // compare it with the car's angle.
            m_fTargetRotation = Define.GetFormatEuler(road.transform.eulerAngles.z);
        }
        else
        {
            EndAdjust();
        }
    }

    IEnumerator TurnEffect()
    {
        yield return new WaitForSeconds(0.2f);
        m_effect.Turn();
    }
    void Turn()
    {
        if (CarControl.s_isTurning == true)
        {
            // Holding input resets turn speed to full every frame and cancels any re-alignment.
            // The 0.5 s form of PlaySound keeps the turn sound from restarting every frame.
            m_fCurTurnSpeed = m_fTurnSpeed;
            EndAdjust();
            AudioManager.s_instance.PlaySound(2, 0.5f);
            StartCoroutine(TurnEffect());
            m_timeCountForGuide += m_dtCar;
            // Once input has been held longer than m_turnNeedTime in scaled time, both turn guides
            // are hidden and the count restarts.
            if (m_timeCountForGuide > m_turnNeedTime)
            {
                UIScoreMgr.s_instance.ShowTurnGuide(false, false);
                UIScoreMgr.s_instance.ShowTurnGuide(false, true);
                m_timeCountForGuide = 0;
            }

        }
        else
        {
            m_timeCountForGuide = 0;
        }

        if (m_fCurTurnSpeed > 0)
        {
            m_turnEffect.Play();
            CameraControl.s_instance.SlowDown();
            // CarControl.s_dir, which is 1 or -1, picks the rotation direction about z.
            transform.Rotate(Vector3.forward.normalized * m_fCurTurnSpeed * m_dtCar * CarControl.s_dir, Space.Self);
            // After input is released, turn speed decays by m_fATurnSpeed per scaled second and is
            // clamped to exactly 0, which the == 0 checks here and in CenterLineAdjust rely on.
            m_fCurTurnSpeed -= m_fATurnSpeed * m_dtCar;
            if (m_fCurTurnSpeed < 0)
            {
                m_fCurTurnSpeed = 0;
            }
        }
        else if (m_fCurTurnSpeed == 0 && m_bIsAdjusting == true)
        {
            m_turnEffect.Stop();
            DoAdjustRotation();
            CameraControl.s_instance.SpeedUp();
        }
    }

    void DoAdjustRotation()
    {
        // Both angles lie in 0..360, so a gap above 180 means the shorter way crosses 0/360.
        // Example: current 350 and target 10 give a gap of 340; cur is larger, so sign is +1 and
        // the car turns 20 degrees forward through 360.
        float cur = Define.GetFormatEuler(transform.eulerAngles.z);

        float dir = Mathf.Abs(cur - m_fTargetRotation);

        int sign = 1;
        if (cur > m_fTargetRotation)
        {
            if (dir > 180)
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }
        }
        else
        {
            if (dir > 180)
            {
                sign = -1;
            }
            else
            {
                sign = 1;
            }
        }
        float adjust = m_fAdjustSpeed * m_dtCar * sign;

        if (dir > 180)
        {
            dir = 360 - dir;
        }

        float endz = cur + adjust;

        // If this frame's step would pass the target, the car snaps to it and alignment ends.
        // Otherwise the stronger m_fAStopWhenAdjust drag stays on while it rotates.
        if (Mathf.Abs(adjust) > dir)
        {
            transform.eulerAngles = Vector3.forward.normalized * m_fTargetRotation;
            EndAdjust();
        }
        else
        {

            m_fAStop = m_fAStopWhenAdjust;
            transform.eulerAngles = Vector3.forward.normalized * endz;
        }
    }

    public void OnCrash()
    {
        // Two walls can be hit in the same frame; the car crashes once.
        if (m_bIsDied)
        {
            return;
        }
        Bow();
        Die();
    }

    void Die()
    {
        m_turnEffect.Stop();
        m_bIsDied = true;
        Game.s_instance.OnCrash();
    }

    void Bow()
    {
        CameraShake.s_instance.Shake();
        AudioManager.s_instance.PlaySound(1);
        ScreenFlash.s_instance.Flash();
        m_effect.Boom();
    }

    void SpeedUp()
    {
        float dtSpeedUp = m_fASpeedUp * m_dtCar;
        Vector3 dir = transform.up.normalized;

        float speedUpx = dtSpeedUp * dir.x;
        float speedUpy = dtSpeedUp * dir.y;
        float speedUpz = dtSpeedUp * dir.z;

        float speedMaxx = m_fSpeedMax * dir.x;
        float speedMaxy = m_fSpeedMax * dir.y;
        float speedMaxz = m_fSpeedMax * dir.z;

        // Each axis moves toward the facing direction (transform.up) times m_fSpeedMax by at most
        // one step, so no axis passes that cap.
        m_vecCurrentSpeed.x = FixPara(m_vecCurrentSpeed.x, speedUpx, speedMaxx);
        m_vecCurrentSpeed.y = FixPara(m_vecCurrentSpeed.y, speedUpy, speedMaxy);
        m_vecCurrentSpeed.z = FixPara(m_vecCurrentSpeed.z, speedUpz, speedMaxz);
    }

    void SlowDown()
    {
        float currentAStop = m_fAStop * m_dtCar; 
        m_vecCurrentSpeed.x = FixPara(m_vecCurrentSpeed.x, currentAStop, 0);
        m_vecCurrentSpeed.y = FixPara(m_vecCurrentSpeed.y, currentAStop, 0);
        m_vecCurrentSpeed.z = FixPara(m_vecCurrentSpeed.z, currentAStop, 0);
    }

    /// <summary>
    /// Moves val toward gap by the size of para without crossing it. Example: val 3, para 0.5 and
    /// gap 0 give 2.5, while val 0.2 with the same step gives 0. This serves as drag when gap is 0
    /// and as thrust toward a per-axis target.
    /// </summary>
    public float FixPara(float val, float para, float gap)
    {
        if (para < 0)
        {
            para = -para;
        }

        if (val < gap)
        {
            val += para;
            if (val > gap)
            {
                val = gap;
            }
        }
        else
        {
            val -= para;
            if (val < gap)
            {
                val = gap;
            }
        }
        return val;
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // Gold is matched by object name, not by tag, and its Gold component sits on the parent
        // object.
        if (other.transform.name.Equals(GoldTag))
        {
            Gold gold = other.transform.parent.GetComponent<Gold>();
            Game.s_instance.OnEatGold(gold);
        }
        else if (other.transform.CompareTag("Guide"))
        {
            // The hint is for the next corner ahead; type 2 (out to the left) is passed as the flag.
            int roadType = MapMgr.s_instance.GetNextCorner().m_type;
            EventDispatcher.TriggerEvent<bool>(InGameEvent.OnEnterGuideLine, roadType == 2);
        }
        else if (other.transform.CompareTag("GuideLeft"))
        {

            EventDispatcher.TriggerEvent(InGameEvent.OnLeaveGuideLine);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {

    }
}
