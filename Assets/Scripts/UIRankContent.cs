/*
 * One leaderboard row; Init writes rank, name and score into its three labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankContent : MonoBehaviour 
{
	public Text m_lblNumber;
	public Text m_lblName;
	public Text m_lblScore;

	public void Init(string no,string name,string score)
	{
		m_lblNumber.text = no;
		m_lblName.text = name;
		m_lblScore.text = score;
	}
}
