/*
 * Key-value save store that keeps string values in an in-memory dictionary in front of two
 * backends: PlayerPrefs (XSaveSys) and one file per key (XSaveBak). Init must run first to create
 * them. LoadAndCreate reads from the backend with the later save time, falls back to the other, or
 * creates new data, then starts both backends' interval saves. Setters only change the dictionary;
 * each backend writes the whole dictionary when it saves. Getters fill the dictionary lazily from
 * the chosen backend.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class XSave
{
    private XSaveSys sys;
    private XSaveBak bak;
    /// <summary>
    /// The backend that getters fall back to on a cache miss; Load switches it between sys and bak.
    /// </summary>
    private XSaveBase cur;

    #region instance
    private static XSave instance_;
    public static XSave instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new XSave();
            }
            return instance_;
        }
    }
    #endregion

    /// <summary>
    /// Every value set or read so far. A null value marks a key deleted through DeleteKey, and the
    /// backends enumerate this dictionary when saving.
    /// </summary>
    private Dictionary<string, string> keyAndValueS = new Dictionary<string, string>();

    public XSave()
    {

    }

    public void Init()
    {
        this.sys = new XSaveSys();
        this.bak = new XSaveBak();
        this.bak.Init();
        this.cur = this.sys;
    }

    public delegate int delLoadFunc();
    public delegate void delCreateFunc();
    public delegate void delClearFunc();
    //load按系统和备份最后保存时间读取，一个读取不正确或不存在，则从另一个读取
    //都读取不到，则创建新的
    public bool LoadAndCreate(delLoadFunc loadFunc, delCreateFunc createFunc, delClearFunc clearFunc)
    {
        // err reflects only the second load attempt. If that attempt threw, nothing is created and
        // false is returned; if it merely returned nonzero, createFunc builds new data that is
        // saved to PlayerPrefs at once. Example: sys throws and bak returns 1, so err is 0 and new
        // data is created.
        int first_err;
        bool b = this.Load(loadFunc, clearFunc, out first_err);
        if (!b)
        {
            if (first_err != 0)
            {
                return false;
            }

            createFunc();
            this.sys.Save();
        }
        this.sys.BeginIntervalSave();
        this.bak.BeginIntervalSave();
        return true;
    }

    private bool Load(delLoadFunc loadFunc, delClearFunc clearFunc, out int err)
    {
        err = 0;
        //要读取的以备份的较晚时间为参考
        long sys_save_dt = this.sys.GetSaveDt();
        long bak_save_dt = this.bak.GetSaveDt();
        //最后保存较早的最后读取，这样数据既不丢失
        this.cur = this.sys;
        XSaveBase other = this.bak;
        // On equal times, including both 0 when neither has saved, sys is tried first.
        if (bak_save_dt > sys_save_dt)
        {
            this.cur = this.bak;
            other = this.sys;
        }

        if (this.LoadCur(loadFunc, clearFunc, out err))
        {
            return true;
        }

        this.cur = other;
        if (this.LoadCur(loadFunc, clearFunc, out err))
        {
            return true;
        }

        return false;
    }

    private bool LoadCur(delLoadFunc loadFunc, delClearFunc clearFunc, out int err)
    {
        err = 0;
        try
        {
            // loadFunc must return 0 for success; any other return or an exception counts as
            // failure.
            if (loadFunc() == 0)
            {
                return true;
            }
            // A rejected load is cleared as a thrown one is, so values cached from this backend
            // are not served during the fallback attempt.
            this.keyAndValueS.Clear();
            clearFunc();
        }
        catch (Exception)
        {
            // -1 marks a thrown load, which LoadAndCreate treats as fatal instead of creating new
            // data.
            err = -1;
            this.keyAndValueS.Clear();
            clearFunc();
        }
        return false;
    }

    public void Save()
    {
        //直接调用立即保存
        this.sys.Save();
        this.sys.ReBeginIntervalSave();
    }

    public void DeleteAll()
    {
        this.keyAndValueS.Clear();
        this.sys.DeleteAll();
        this.bak.DeleteAll();
    }

    //json保存与加载
    public void SaveJson(string filePath)
    {
        // Writes the whole dictionary as JSON, replacing any existing file.
        string content = LitJson.JsonMapper.ToJson(this.keyAndValueS);
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }

        File.WriteAllText(filePath, content);
    }

    public int LoadJson(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return -1;
        }

        // Each entry goes through SetString on the shared instance, so it also cancels pending
        // deletes; a missing file returns -1 and leaves values unchanged.
        var jsonS = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(filePath));
        var enumerator = jsonS.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            XSave.instance.SetString(kvp.Key, kvp.Value);
        }

        return 0;
    }

    public string GetString(string key, string defaultValue = "")
    {
        string v = null;
        // A cached null from DeleteKey returns defaultValue without asking the backend; only
        // non-null backend values are cached.
        if (this.keyAndValueS.ContainsKey(key))
        {
            v = this.keyAndValueS[key];
        }
        else
        {
            v = this.cur.GetString(key, null);
            if (v != null)
            {
                this.keyAndValueS.Add(key, v);
            }
        }

        return v == null ? defaultValue : v;
    }

    public void SetString(string key, string v)
    {
        if (this.keyAndValueS.ContainsKey(key))
        {
            this.keyAndValueS[key] = v;
        }
        else
        {
            this.keyAndValueS.Add(key, v);
        }

        // Setting a key cancels a pending delete in both backends, so the next save writes it
        // instead of removing it.
        this.sys.CancelDeleteKey(key);
        this.bak.CancelDeleteKey(key);
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        // GetString returns "" for a missing key, and "" fails TryParse, so missing or non-numeric
        // values give defaultValue; for example, "42" gives 42 and "abc" gives defaultValue.
        string s = this.GetString(key);
        if (s == null)
        {
            return defaultValue;
        }

        int i;
        if (int.TryParse(s, out i))
        {
            return i;
        }
        return defaultValue;
    }

    public void SetInt(string key, int v)
    {
        this.SetString(key, v.ToString());
    }

    public long GetLong(string key, long defaultValue = 0)
    {
        string s = this.GetString(key);
        if (s == null)
        {
            return defaultValue;
        }

        long i;
        if (long.TryParse(s, out i))
        {
            return i;
        }
        return defaultValue;
    }

    public void SetLong(string key, long v)
    {
        this.SetString(key, v.ToString());
    }

    public void SetList<T>(string name, List<T> l)
    {
        this.SetString(name, XStrAry.Write(l, ","));
    }

    public List<T> GetList<T>(string name)
    {
        string s = this.GetString(name, null);
        if (s == null)
        {
            return null;
        }
        return XStrAry.Read<T>(s, ",");
    }

    public void SetDict<T, U>(string name, Dictionary<T, U> d)
    {
        this.SetString(name, XStrDict.WriteKv(d, ",", "|"));
    }

    public Dictionary<T, U> GetDict<T, U>(string name)
    {
        string s = this.GetString(name, null);
        if (s == null)
        {
            return null;
        }
        // The stored string must split on '|' into exactly two parts, which go to XStrDict.ReadKv
        // with ',' as separator; a missing key or any other count of parts gives null.
        String[] ss = s.Split('|');
        if (ss.Length != 2)
        {
            return null;
        }
        return XStrDict.ReadKv<T, U>(ss[0], ss[1], ",");
    }

    public void DeleteKey(string key)
    {
        if (this.keyAndValueS.ContainsKey(key))
        {
            // The key stays cached as null so getters return defaults, and both backends remove it
            // at their next save.
            this.keyAndValueS[key] = null;
        }
        this.sys.DeleteKey(key);
        this.bak.DeleteKey(key);
    }

    public Dictionary<string, string> GetKeyAndValueS()
    {
        // Returns the live dictionary, which XSaveBase.Save enumerates, so it must not change
        // during a save.
        return this.keyAndValueS;
    }
}
