/*
 * Help screen whose only button starts the game through Game.DoStartGame.
 */
using UnityEngine;
using UnityEngine.UI;
using Mogo.Util;

public class UIHelp : UIUnit 
{
	void Start()
	{
		UIListener.Get (m_btnStartGame).onClick = OnClickStartGame;
	}
	void OnClickStartGame(GameObject go)
	{
		Game.s_instance.DoStartGame ();
	}

	public GameObject m_btnStartGame;
}
