/*
 * Wraps PlayerPrefs with keys prefixed by a fixed head plus the version string, so each version
 * reads and writes its own set of keys. The typed getters and setters store int and string
 * directly, store long as text and encode lists as delimited strings. is_version tells whether
 * Save has already stamped the current version.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XPlayerLoaderBase
{
    private const string k_head_base = "selvito_save_";
    protected string k_head
    {
        get
        {
            return k_head_base + version + "_";
        }
    }
    protected string version = "";

    public bool is_version = false;
    public XPlayerLoaderBase(string version)
    {
        this.version = version;

        var last_version = GetString("version");
        // The version key itself sits under the versioned prefix, so is_version is true only once
        // Save has run for this same version. It is therefore false on the first run after the
        // version changes.
        is_version = version.Equals(last_version);
    }

    //! 存储
    public void Save()
    {

        SetString("version", version);
        is_version = true;
    }

    //! int
    public int GetInt(string name, int a_default = 0)
    {
        return PlayerPrefs.GetInt(k_head + name, a_default);
    }
    public void SetInt(string name, int v)
    {
        PlayerPrefs.SetInt(k_head + name, v);
    }

    //! long
    public long GetLong(string name, long a_default = 0)
    {
        // PlayerPrefs has no long type, so the value is kept as text, and long.Parse throws if the
        // stored text is not a number.
        return long.Parse(PlayerPrefs.GetString(k_head + name, a_default.ToString()));
    }
    public void SetLong(string name, long v)
    {
        PlayerPrefs.SetString(k_head + name, v.ToString());
    }


    //! string
    public string GetString(string name, string a_default = "")
    {
        return PlayerPrefs.GetString(k_head + name, a_default);
    }
    public void SetString(string name, string v)
    {
        PlayerPrefs.SetString(k_head + name, v);
    }


    //! ArrayList
    public ArrayList GetArray(string name)
    {
        ArrayList r = new ArrayList();
        string str = GetString(name);

        // The format is groups split by '|' with items split by ';'. For example, "1;a|07" reads
        // as [[1, "a"], ["07"]], and empty groups and items are dropped.
        foreach (string strv in str.Split('|'))
        {
            if (!strv.Equals(""))
            {
                ArrayList v = new ArrayList();
                foreach (string i in strv.Split(';'))
                {
                    if (!i.Equals(""))
                    {
                        int ii;
                        // Only tokens that print back identically become int, so "07" or "+5" stay
                        // strings.
                        if (int.TryParse(i, out ii) && ii.ToString().Equals(i))
                        {
                            v.Add(ii);
                        }
                        else
                        {
                            v.Add(i);
                        }
                    }
                }
                r.Add(v);
            }
        }

        return r;
    }
    public List<ArrayList> GetAryAry(string name)
    {
        List<ArrayList> r = new List<ArrayList>();
        foreach (ArrayList a in GetArray(name))
        {
            r.Add(a);
        }
        return r;
    }
    public void SetArray(string name, ArrayList v)
    {
        string str = "";
        for (int i = 0; i < v.Count; ++i)
        {
            ArrayList a = (ArrayList)v[i];
            string aa = "";
            for (int ii = 0; ii < a.Count; ++ii)
            {
                object vv = a[ii];
                if (ii != 0)
                {
                    aa += ";";
                }
                // Items are written with ToString, so an item containing ';' or '|' splits into
                // several items on reading.
                aa += vv.ToString();
            }
            if (i != 0)
            {
                str += "|";
            }
            str += aa;
        }
        SetString(name, str);
    }
    public void SetAryAry(string name, List<ArrayList> aryary)
    {
        ArrayList ary = new ArrayList();
        foreach (ArrayList a in aryary)
        {
            // Each inner list is copied into a new ArrayList before encoding.
            object[] aa = a.ToArray();
            ary.Add(MakeArray(aa));
        }
        SetArray(name, ary);
    }
    public ArrayList MakeArray(params object[] v)
    {
        ArrayList r = new ArrayList();
        for (int i = 0; i < v.Length; ++i)
        {
            object a = v[i];
            r.Add(a);
        }
        return r;
    }


    //! Generic List
    public void SetList<T>(string name, List<T> l)
    {
        string str = "";
        foreach(T t in l)
        {
            str += t.ToString();
            str += "|";
        }
        if (str.IndexOf("|")>=0)
        {
            // Drops the trailing separator, and an empty list is stored as an empty string.
            str = str.Remove(str.Length - 1);
        }
        SetString(name, str);
    }
    public List<T> GetList<T>(string name)
    {
        List<T> ret = new List<T>();

        string[] strarr = GetString(name).Split(new char[]{'|'});
        for (int i = 0; i < strarr.Length; ++i)
        {
            if (!strarr[i].Equals(""))
            {
                // Each piece goes through Convert.ChangeType, so T must be convertible from
                // string. Empty pieces are skipped, so empty entries do not come back.
                T t = (T)System.Convert.ChangeType(strarr[i], typeof(T));
                ret.Add(t);
            }
        }
        return ret;
    }

}
