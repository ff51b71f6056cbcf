/*
 * Keeps which cars the player owns and which one is selected, both stored in PlayerPrefs. The
 * lazily created s_instance loads the selected index and parses the owned set from a
 * comma-separated string of ids. AddCar and SyncData write the set back in the same form. Car 0 is
 * always owned after loading, and CanBuyAnyCar checks unowned StaticData entries against the
 * game's money.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarInventory
{
    public const string SELECT_CAR = "selectCar";
    const string OPENED_CAR = "openedCar";
    static CarInventory m_instance;
    public static CarInventory s_instance
    {
        get
        {
            if (m_instance == null)
            {
                Init();
            }
            return m_instance;
        }
    }

    int m_currentSelectIndex;
    public int CurrentSelectIndex
    {
        get
        {
            return m_currentSelectIndex;
        }
        set
        {
            m_currentSelectIndex = value;
            // Because the setter saves, Init writes back the index it has just read.
            PlayerPrefs.SetInt(SELECT_CAR, value);
        }
    }
    public static void Init()
    {
        m_instance = new CarInventory();
        m_instance.CurrentSelectIndex = PlayerPrefs.GetInt(SELECT_CAR, 0);
        m_instance.m_setCurrentOpened = m_instance.GetOpenedCar(OpenCarStr);
    }
    public void AddCar(int index)
    {
        m_setCurrentOpened.Add(index);
        SaveCar();
    }
    public void SaveCar()
    {
        string res = string.Empty;
        int i = 0;
        int count = m_setCurrentOpened.Count;
        // Example: the set {0, 3, 5} is saved as "0,3,5"; the counter leaves out the comma after
        // the last id. HashSet order is not sorted, so the order of ids in the string may vary.
        foreach (int id in m_setCurrentOpened)
        {
            res += id.ToString();
            i++;
            if (i != count)
            {
                res += ",";
            }
        }
        PlayerPrefs.SetString(OPENED_CAR, res);
    }

    public static string OpenCarStr
    {
        get
        {
            return PlayerPrefs.GetString(OPENED_CAR, string.Empty);
        }
    }

    private HashSet<int> GetOpenedCar(string openCarStr)
    {
        HashSet<int> set = new HashSet<int>();

        string[] parts = openCarStr.Split(',');
        // Split returns at least one element, so an empty saved string gives one empty part, which
        // is skipped. int.Parse throws on any part that is not a whole number.
        if (parts != null && parts.Length > 0)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Equals(string.Empty))
                {
                    continue;
                }
                set.Add(int.Parse(parts[i]));
            }
        }
        // Car 0 is added whatever the string held, so an empty or reset save still owns the first
        // car.
        if (set.Contains(0) == false)
        {
            set.Add(0);
        }
        return set;
    }

    public HashSet<int> m_setCurrentOpened;
    public bool HasOpen(int index)
    {
        return m_setCurrentOpened.Contains(index);
    }

    public static void Reset()
    {
        // This clears only the stored values; an s_instance that is already loaded keeps its
        // in-memory set and index.
        PlayerPrefs.SetString(OPENED_CAR, string.Empty);
        PlayerPrefs.SetInt(SELECT_CAR, 0);
    }

    public bool CanBuyAnyCar
    {
        get
        {
            foreach (var kv in StaticData.s_instance.m_dicCarItem)
            {

                if (HasOpen(kv.Key))
                {
                    continue;
                }
                iCarItem item = kv.Value;
                // Returns true at the first unowned car whose price is within the current money.
                if (item.price <= Game.s_instance.Money)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool SyncData(ref string res)
    {
        #region 开启数据同步

        // Merges the owned set with an id string supplied by the caller: ids in res are added
        // locally, the merged set is saved, and res is replaced with the saved string. The result
        // is true when the local set held an id that res lacked. Example: local {0,2} and res
        // "0,5" return true, the local set becomes {0,2,5}, and res holds its saved string.
        HashSet<int> resCars = GetOpenedCar(res);

        bool bNeedAdjust = false;

        foreach (int id in m_setCurrentOpened)
        {
            if (resCars.Contains(id) == false)
            {
                bNeedAdjust = true;
                break;
            }
        }

        foreach (int id in resCars)
        {
            if (m_setCurrentOpened.Contains(id) == false)
            {
                m_setCurrentOpened.Add(id);
            }
        }
        SaveCar();
        res = OpenCarStr;
        return bNeedAdjust;

        #endregion
    }
}
