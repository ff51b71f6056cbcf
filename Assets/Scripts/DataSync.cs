/*
 * Synchronises car data with a cloud object of class "CarShop" keyed by "id". SyncData sets the
 * state to Syncing and has GetOpenCar fetch the first matching object's "car" string, or an empty
 * string if there is none. On a later TimerHeap tick it hands that string to CarInventory; if
 * CarInventory reports a change, UploadData saves the result, otherwise the sync ends as Done.
 * m_avo is shared between the fetch and the upload, and reaching Done or Fail triggers
 * m_actOnSyncDone.
 */
using System;
using AVOSCloud;
using Mogo.Util;
using UnityEngine;

public class DataSync {
    /// <summary>
    /// The cloud object found by the last GetOpenCar, or created by UploadData; null means no
    /// object is known yet.
    /// </summary>
    AVObject m_avo;

    private EDataSyncState m_state;
    private static DataSync m_instance;
    public System.Action m_actOnSyncDone;

    public DataSync()
    {
    }

    /// <summary>
    /// Created on first read if nothing was assigned; the setter can replace or clear the shared
    /// instance.
    /// </summary>
    public static DataSync s_instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new DataSync();
            }
            return m_instance;
        }

        set
        {
            m_instance = value;
        }
    }

    /// <summary>
    /// Setting Done or Fail schedules the sync callback through TimerHeap, so it runs on the next
    /// Game.Update tick on the main thread instead of inside the SDK's task continuation.
    /// </summary>
    public EDataSyncState State
    {
        get { return m_state; }
        set
        {
            m_state = value;
            // Syncing never fires the callback; only the two end states do, and only if a callback
            // is set at that moment.
            if ((m_state == EDataSyncState.Done || m_state == EDataSyncState.Fail) && m_actOnSyncDone != null)
            {
                TimerHeap.AddTimer(0, 0, ()=> { m_actOnSyncDone.Invoke(); });
            }
        }
    }

    public void SyncData(string uid)
    {
        State = EDataSyncState.Syncing;
        GetOpenCar(uid, res =>
        {
            // Defers the inventory work to TimerHeap.Tick in Game.Update rather than running it in
            // the query continuation.
            TimerHeap.AddTimer(0, 0, () =>
            {
                // res is passed by ref so CarInventory can rewrite it; a true result means the
                // rewritten string is uploaded.
                if (CarInventory.s_instance.SyncData(ref res))
                {
                    UploadData(uid, res);
                }
                else
                {
                    State = EDataSyncState.Done;
                }
            });
        });
    }

    public void UploadData(string uid, string data)
    {
        // A new object is created only when GetOpenCar found none; its "id" is set once and kept
        // for later uploads.
        if (m_avo == null)
        {
            m_avo = new AVObject("CarShop");
            m_avo["id"] = uid;
        }
        m_avo["car"] = data;
        Debug.Log("Upload id:" + m_avo["id"]);
        m_avo.SaveAsync().ContinueWith((t) =>
        {
            // A faulted save ends the sync as Fail, a successful one as Done, and either schedules
            // m_actOnSyncDone.
            State = t.IsFaulted ? EDataSyncState.Fail : EDataSyncState.Done;
        });
    }

    public void GetOpenCar(string uid, System.Action<string> getRes)
    {
        AVQuery<AVObject> query = new AVQuery<AVObject>("CarShop")
            .WhereEqualTo("id", uid);
        query.FindAsync().ContinueWith(t => {
            // A failed query ends the sync as Fail; getRes is not called.
            if (t.IsFaulted)
            {
                State = EDataSyncState.Fail;
                return;
            }
            // Cleared before the scan so an object from an earlier sync is not reused when this
            // query returns no rows.
            m_avo = null;
            // Only the first result is kept; any further objects with the same id are ignored.
            foreach (var avo in t.Result)
            {
                m_avo = avo;
                break;
            }
            if (m_avo != null)
            {
                getRes.Invoke(m_avo["car"].ToString());
            }
            else
            {
                getRes.Invoke(string.Empty);
            }
        });
    }
}
