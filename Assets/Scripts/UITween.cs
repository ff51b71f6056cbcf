/*
 * Abstract tween that lerps a Vector3 from a captured original to m_vecTarget over m_duration
 * seconds, applying each value through the subclass's OnChange. The subclasses map that vector
 * onto text alpha (x only), local scale or anchored position. Play records the start time and
 * reads the current value through GetOriginal, which is why the two-argument Play first writes the
 * original through SetOriginal. OneShot stops and invokes m_actOnAniDone, PingPong swaps the ends
 * and restarts, and Loop restarts.
 */
using UnityEngine;

public abstract class UITween : MonoBehaviour {

	public enum AniType
	{
		OneShot,
		PingPong,
		Loop,
	}
	public float m_duration;

	public Vector3 m_vecTarget;
	private bool m_bIsAnim;
	private float m_beginTime;

	public System.Action m_actOnAniDone;

	public AniType m_aniType;

	private Vector3 m_vecOriginal;

	/// <summary>
	/// GetOriginal must read the live value that OnChange writes, because PingPong rereads it to
	/// find the new start.
	/// </summary>
	protected abstract Vector3 GetOriginal();
	protected abstract void OnChange(Vector3 vec);
	protected abstract void SetOriginal(Vector3 vec);

	// Update is called once per frame
	void Update ()
	{	
		if (m_bIsAnim)
		{
			// A zero m_duration makes t infinite, or NaN when no time has passed; both take the end
			// branch at once.
			float t = (Time.time - m_beginTime) / m_duration;
			// Loop starts again from the original each time it reaches the target.
			if (t >= 1 || float.IsNaN(t))
			{		
				OnChange(m_vecTarget);
				if (m_aniType == AniType.OneShot)
				{
					m_bIsAnim = false;
					if (m_actOnAniDone != null)
					{
						m_actOnAniDone();
					}
				}
				else if ( m_aniType == AniType.PingPong)
				{
					// OnChange has just applied the target, so the ends swap. A scale tween from 1
					// to 2 next runs from 2 back to 1.
					m_beginTime = Time.time;
					m_vecTarget = m_vecOriginal;
					m_vecOriginal = GetOriginal();
				}
				else if (m_aniType == AniType.Loop)
				{
					m_beginTime = Time.time;
				}
			}
			else
			{
				Vector3 vec = Vector3.Lerp(m_vecOriginal, m_vecTarget, t);
				OnChange(vec);
			}		
		}
	}
	/// <summary>
	/// Halts without invoking m_actOnAniDone and applies vec directly.
	/// </summary>
	public void Stop( Vector3 vec  )
	{
		m_bIsAnim = false;
		OnChange(vec);
	}
	/// <summary>
	/// Starts from whatever value the component holds now.
	/// </summary>
	public void Play(Vector3 target )
	{
		m_vecTarget = target;
		Play();
	}

	public void Play( Vector3 original,  Vector3 target )
	{
		SetOriginal(original);
		m_vecTarget = target;
		Play();
	}
	public void Play()
	{
		m_beginTime = Time.time;
		m_bIsAnim = true;
		m_vecOriginal = GetOriginal();
	}
}

public class UITweenAlpha3DTxt : UITween
{
	private TextMesh mm_tm;
	public TextMesh m_tm
	{
		// Fetched lazily, so the tween works without relying on Awake.
		get{ if (mm_tm == null ) {
				mm_tm = GetComponent<TextMesh> ();
			}
			return mm_tm;
		}
	}

	void Awake()
	{
	
	}

	override protected void SetOriginal(Vector3 vec)
	{
		Color c = m_tm.color;
		c.a = vec.x;
		m_tm.color = c;
	}
	override protected Vector3 GetOriginal()
	{
		// Only x carries the alpha; y and z stay 0 and have no effect.
		return new Vector3(m_tm.color.a, 0, 0);
	}

	override protected void OnChange(Vector3 vec)
	{
		Color c = m_tm.color;
		c.a = vec.x;
		m_tm.color = c;
	}
}

public class UITweenScale : UITween
{

	override protected void SetOriginal(Vector3 vec)
	{
		transform.localScale = vec;
	}

	override protected Vector3 GetOriginal()
	{
		return transform.localScale;
	}

	override protected void OnChange(Vector3 vec)
	{
		transform.localScale = vec;
	}
}

public class UITweenPosition : UITween
{

	private RectTransform m_rt;

	void Awake()
	{
		// m_rt is only set here, so Play or Stop need this Awake to have run first.
		m_rt = GetComponent<RectTransform>();
	}

	override protected void SetOriginal(Vector3 vec)
	{
		m_rt.anchoredPosition = vec;
	}

	override protected Vector3 GetOriginal()
	{
		return m_rt.anchoredPosition;
	}

	override protected void OnChange(Vector3 vec)
	{
		m_rt.anchoredPosition = vec;
	}
}

public class UICarItem : MonoBehaviour
{
	public  RectTransform m_rt;
	public UITweenPosition m_tp;
	public UITweenScale m_ts;
	public UnityEngine.UI.Image m_img;
	public GameObject m_goShine;
}
