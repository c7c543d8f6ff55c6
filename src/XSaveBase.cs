/*
 * Shared save logic for the backends, where subclasses supply the per-key Sys* operations. Save
 * writes every key in XSave's dictionary, applies queued deletions, then records the save time
 * under "xsave_dt", which XSave.Load compares to pick a backend. Any failed write or delete wipes
 * the whole backend, so its save time reads as 0 and loading prefers the other backend.
 */
using System.Collections.Generic;

public class XSaveBase
{
    private const string k_key_save_dt = "xsave_dt";

    public virtual void Init()
    {
    }

    protected virtual void OnSave()
    {
    }
    //规定每个数据都要保存所有数据，这样数据的缺少情况下仍能读取
    public void Save()
    {
        List<string> delKeyS = new List<string>();
        delKeyS.AddRange(this.delKeyS);
        // Pending deletions are taken and cleared before writing but applied after the writes, so
        // a key that DeleteKey left as null in the cache still ends up removed.
        this.delKeyS.Clear();
        var kav = XSave.instance.GetKeyAndValueS().GetEnumerator();
        while (kav.MoveNext())
        {
            string k = kav.Current.Key;
            string v = kav.Current.Value;
            if (this.SysSetOne(k, v) != 0)
            {
                this.DeleteAll();
                return;
            }
        }
        foreach (string k in delKeyS)
        {
            if (this.SysDelOne(k) != 0)
            {
                this.DeleteAll();
                return;
            }
        }
        //保存最后时间
        if (this.SysSetOne(k_key_save_dt, XTime.TimeStampMs.ToString()) != 0)
        {
            this.DeleteAll();
            return;
        }
        this.SysSave();
        this.OnSave();
    }

    public void DeleteAll()
    {
        this.delKeyS.Clear();
        this.SysDelAll();
    }

    public string GetString(string key, string defaultValue = "")
    {
        string v = null;
        this.SysGetOne(key, out v);
        return v == null ? defaultValue : v;
    }

    public void DeleteKey(string key)
    {
        // Deletions wait until Save, and each key is queued once.
        if (!this.delKeyS.Contains(key))
        {
            this.delKeyS.Add(key);
        }
    }

    public void CancelDeleteKey(string key)
    {
        int idx = this.delKeyS.IndexOf(key);
        if (idx >= 0)
        {
            this.delKeyS.RemoveAt(idx);
        }
    }

    public long GetSaveDt()
    {
        long dt;
        // A missing or non-numeric time reads as 0, the oldest possible.
        if (long.TryParse(this.GetString(k_key_save_dt, "0"), out dt))
        {
            return dt;
        }
        return 0;
    }

    //以下为各系统对应实现
    private List<string> delKeyS = new List<string>();

    protected virtual int SysSetOne(string k, string v)
    {
        return 0;
    }

    protected virtual int SysGetOne(string k, out string v)
    {
        v = null;
        return 0;
    }

    protected virtual int SysDelOne(string k)
    {
        return 0;
    }

    protected virtual int SysDelAll()
    {
        return 0;
    }

    protected virtual int SysSave()
    {
        return 0;
    }
}
