/*
 * Builds the fixed car catalog once, on first access to s_instance. Each name gets one iCarItem
 * keyed by its index, with a sprite name of "hero" plus the index and a price set by index range.
 * iCarItem.GetSp resolves that sprite through SpriteBank, so it needs SpriteBank's Awake to have
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

public struct iCarItem
{
    public string name;
    public int index;
    public string imgName;
    public int price;
    public Color color;

    public Sprite GetSp()
    {
        return SpriteBank.s_instance.GetSp(imgName);
    }
}


public class StaticData
{
    private static StaticData m_instance;
    public static StaticData s_instance
    {
        get 
        {
            if (m_instance == null)
            {
                m_instance = new StaticData();
            }
            return m_instance;
        }
    }

    public Dictionary<int, iCarItem> m_dicCarItem;
    /// <summary>
    /// One name per car; the constructor makes a car for each entry.
    /// </summary>
    private string[] m_arrName = new string[18] { "红色敞篷跑车",
        "出租车",
	    "警车",
	    "跑跑卡丁车",
	    "坦克",
	    "悍马",
	    "大黄蜂",
	    "野马",
	    "科尼塞克AgeraX",
	    "帕加尼Zonda R",
	    "兰博基尼lp670",
	    "法拉利ENZO",
	    "布加迪威龙",
	    "F1",
	    "先驱音速",
	    "AE86",
	    "蝙蝠车",
	    "跟斗云",};
    public StaticData()
    {
        m_dicCarItem = new Dictionary<int, iCarItem>();

        for (int i = 0; i < m_arrName.Length; i++)
        {
            iCarItem item = new iCarItem();

            // Example: index 5 looks up the sprite "hero5".
            item.imgName = "hero" + i;
            item.index = i;
            item.name = m_arrName[i];
            // Prices by index: 0 costs 0, the default; 1–2 cost 20; 3 costs 50; 4–6 cost 100; 7–8
            // cost 200; 9–12 cost 300; 13–15 cost 500; 16 costs 1000; and 17 costs 2000.
            if (i > 16)
            {
                item.price = 2000;
            }
            else if (i > 15)
            {
                item.price = 1000;
            }
            else if (i > 12)
            {
                item.price = 500;
            }
            else if (i > 8)
            {
                item.price = 300;
            }
            else if (i > 6)
            {
                item.price = 200;
            }
            else if (i > 3)
            {
                item.price = 100;
            }
            else if (i > 2)
            {
                item.price = 50;
            }
            else if (i > 0)
            {
                item.price = 20;
            }
            item.color = Color.white;
            m_dicCarItem.Add(i, item);
        }
    }
}
