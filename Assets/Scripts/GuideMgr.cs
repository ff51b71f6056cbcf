/*
 * Drives the tutorial for the first five rounds. Init, called from Game.Awake, creates the
 * instance, and its constructor subscribes to guide events only while NeedGuide holds. Entering a
 * guide line shows the turn hint for that side; leaving it hides both hints. NeedGuide reads
 * Game.s_instance, so Game must exist before either is used.
 */
using UnityEngine;
using Mogo.Util;

public class GuideMgr {

    public static GuideMgr s_instance;
	float m_releaseTime = Time.time;
	public enum EState{
		WaiteEnterLine,
		WaiteTurn,
		Holding,
		WaitRelease,
		Releasing,
		Done
	};

	float m_totalTurnTime = 0;
	const float m_needTurnTime = 0.5f;
	

	EState m_curState;

	private GuideMgr()
	{
		if(!NeedGuide)
		{
			return;
		}
		EventDispatcher.AddEventListener<bool>(InGameEvent.OnEnterGuideLine, OnEnterGuideLine);
		EventDispatcher.AddEventListener(InGameEvent.OnLeaveGuideLine, OnLeaveGuideLine);
		EventDispatcher.AddEventListener(InGameEvent.OnTurn, OnTurn);
		EventDispatcher.AddEventListener(InGameEvent.OnRelease, OnRelease);
	}



	public static void Init(){
		s_instance = new GuideMgr ();
				
	}

	void OnEnterGuideLine(bool left)
	{
		UIScoreMgr.s_instance.ShowTurnGuide (true, left);
	}
	void OnLeaveGuideLine()
	{
		UIScoreMgr.s_instance.ShowTurnGuide (false, false);
		// Both sides are hidden because the event does not say which hint was shown.
		UIScoreMgr.s_instance.ShowTurnGuide (false, true);
	}
	public void UpdateState()
	{
	}
	void OnRelease()
	{
	}

	void OnTurn()
	{
	}

	public bool NeedGuide
	{
		get{
			return Game.s_instance.m_startGameTime < 5;
		}
	}
}
