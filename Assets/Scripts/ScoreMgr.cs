/*
 * Stores the best score in PlayerPrefs under one key behind a lazily created singleton.
 * CheckNewRecord saves the score only when it is strictly greater than the stored one.
 */
using UnityEngine;

public class ScoreMgr {

    private const string RECORD_TAG = "HeighestRecord";

    private static ScoreMgr m_instance;
    public static ScoreMgr s_instance
    {
        get{
            if(m_instance == null)
            {
                m_instance = new ScoreMgr();
            }
            return m_instance;
        }
    }

    public ScoreMgr()
    {

    }

    public bool CheckNewRecord(int score)
    {
        int highestScore = GetRecord();
        // An equal score is not a new record and is not saved.
        if (score > highestScore)
        {
            SaveRecord(score);
            return true;
        }
        return false;
    }

    public int GetRecord()
    {
        return PlayerPrefs.GetInt(RECORD_TAG, 0);
    }

    public void SaveRecord(int record)
    {
        PlayerPrefs.SetInt(RECORD_TAG, record);
    }

    /// <summary>
    /// Static, so the record can be cleared without creating the singleton.
    /// </summary>
    public static void Reset()
    {
        PlayerPrefs.SetInt(RECORD_TAG, 0);
    }
}
