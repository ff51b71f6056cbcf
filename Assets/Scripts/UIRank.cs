/*
 * Leaderboard screen backed by an AVOSCloud table named Rank. OnShow builds a fixed pool of row
 * views once, hides them behind a loading indicator and requests the top scores. GetTop queries
 * the table by descending score, sorts the results again by parsed score and passes them to a
 * callback that fills the rows through TimerHeap. SaveScore adds one new table row per call.
 */
using UnityEngine;
using UnityEngine.UI;

using AVOSCloud;
using System;
using System.Collections.Generic;
using Mogo.Util;


public class UIRank : UIUnit
{
    const string tbName = "Rank";



    #region 初始化和按钮事件
    void Start()
    {
        UIListener.Get(m_btnMenu).onClick = OnClickMenu;
    }

    void OnClickMenu(GameObject go)
    {
        UIMgr.s_instance.ShowPreUI();
    }

    void CreatePrefab()
    {
        m_listGrid = new List<UIRankContent>();
        for (int i = 0; i < m_girdNum; i++)
        {
            var obj = GameObject.Instantiate(m_perfabGird);
            obj.transform.SetParent(m_root.transform,false);

            m_listGrid.Add(obj);
        }
    }

    protected override void OnShow()
    {
        m_goLoading.SetActive(true);
        // Row views are created on the first show and reused after that.
        if (m_listGrid == null)
        {
            CreatePrefab();
        }

        m_root.SetActive(false);
        UpdateData();
    }

    void UpdateData()
    {
        GetTop(m_girdNum, list =>
        {
            // The root is shown by the first timer; the rows are filled by the second.
            TimerHeap.AddTimer(0, 0, () =>
            {
                m_root.SetActive(true);
            });
            TimerHeap.AddTimer(100, 0, () =>
            {
                // Row i shows rank i+1; rows left over from an earlier, longer list are hidden by
                // the loop below.
                for (int i = 0; i < list.Count && i < m_girdNum; i++)
                {
                    var name = list[i]["name"].ToString();
                    m_listGrid[i].Init((i + 1).ToString(), name, list[i]["score"].ToString());

                    m_listGrid[i].gameObject.SetActive(true);
                }

                for (int i = list.Count; i < m_girdNum; i++)
                {
                    m_listGrid[i].gameObject.SetActive(false);
                }

                // A value of 1 scrolls to the top, where the best scores are.
                m_scrollView.verticalNormalizedPosition = 1;
                m_goLoading.SetActive(false);
            });

        });


    }

    public int m_girdNum = 50;
    #endregion

    #region 数据处理


    public static void SaveScore(string name, string score)
    {
        Debug.Log("name:" + name + ",score:" + score);
        // Each save creates a new row, so one name can appear several times.
        AVObject avObj = new AVObject(tbName);

        // score must be an integer string, since int.Parse throws otherwise.
        avObj["score"] = int.Parse(score);
        avObj["name"] = name;



        avObj.SaveAsync().ContinueWith(t =>
        {
            if (!t.IsFaulted) // 保存成功
            {
                Debug.Log("Save score success!");
            }
            else
                Debug.Log("fail");
        });
    }

    public void GetTop(int num, System.Action<List<AVObject>> onGet)
    {
        AVQuery<AVObject> q = new AVQuery<AVObject>(tbName);
        // The query returns at most num rows, those with the highest scores.
        q = q.OrderByDescending("score").Limit(num);

        List<AVObject> res = new List<AVObject>();
        q.FindAsync().ContinueWith(
            t =>
            {
                // A failed query gives an empty list, so the screen still stops loading.
                var results = t.IsFaulted ? new List<AVObject>() : t.Result;
                foreach (AVObject item in results)
                {
                    res.Add(item);
                }

                // Sorted again in descending order on parsed scores; equal scores compare as
                // equal.
                res.Sort((a, b) =>
                {
                    var aScore = int.Parse(a["score"].ToString());
                    var bScore = int.Parse(b["score"].ToString());

                    if (aScore > bScore)
                    {
                        return -1;
                    }
                    else if (aScore == bScore)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                });

                int index = 0;
                foreach (var item in res)
                {
                    Debug.Log(string.Format("{0},name:{1},score:{2}", index++, item["name"], item["score"]));
                }

                if (onGet != null)
                {
                    onGet(res);
                }
            });



    }
    #endregion
    public GameObject m_goLoading;

    public GameObject m_btnMenu;
    public GameObject m_root;

    public UIRankContent m_perfabGird;
    public ScrollRect m_scrollView;
    List<UIRankContent> m_listGrid;
}
