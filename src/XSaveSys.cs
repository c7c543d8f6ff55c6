/*
 * PlayerPrefs backend that also saves itself every 180 seconds; iT holds the pending timer and is
 * null when none is scheduled.
 */
using UnityEngine;

public class XSaveSys : XSaveBase
{
    private const float k_save_invoke_time = 180f;

    private Coroutine iT;
    
    //退出能保存
    protected override void OnSave()
    {
        // Each completed save restarts the countdown, but only if a timer is already running.
        this.ReBeginIntervalSave();
    }

    public void BeginIntervalSave()
    {
        if (iT != null)
        {
            return;
        }
        this.iT = XInstance.StartInvokeAfter(this.OnBeginIntervalSave, k_save_invoke_time, true);
    }

    public void ReBeginIntervalSave()
    {
        if (this.iT != null)
        {
            Coroutine tid = iT;
            this.iT = null;
            XInstance.StopInvokeAfter(tid);
            this.BeginIntervalSave();
        }
    }

    private void OnBeginIntervalSave()
    {
        // iT is cleared first so the save's OnSave restart does nothing, and BeginIntervalSave
        // then schedules the next run.
        this.iT = null;

        this.Save();
        this.BeginIntervalSave();
    }

    //playerPrefs
    protected override int SysSetOne(string k, string v)
    {
        PlayerPrefs.SetString(k, v);
        return 0;
    }

    protected override int SysGetOne(string k, out string v)
    {
        if (!PlayerPrefs.HasKey(k))
        {
            v = null;
        }
        else
        {
            v = PlayerPrefs.GetString(k);
            // An empty string may hide an int stored under the key. Reading it with defaults 0 and
            // -1 gives the same number only when an int is stored: a stored 7 gives "7", while no
            // int gives 0 and -1.
            if(string.IsNullOrEmpty(v))
            {
                int i = PlayerPrefs.GetInt(k, 0);
                int j = PlayerPrefs.GetInt(k, -1);

                if (i.Equals(j))
                {
                    v = i.ToString();
                }
            }
        }
        return 0;
    }

    protected override int SysDelOne(string k)
    {
        PlayerPrefs.DeleteKey(k);
        return 0;
    }

    protected override int SysDelAll()
    {
        PlayerPrefs.DeleteAll();
        return 0;
    }

    protected override int SysSave()
    {
        PlayerPrefs.Save();
        return 0;
    }
}
