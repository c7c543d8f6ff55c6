/*
 * Tracks named cooldowns on a lazily created XCd singleton: a name stays in cd_s until an XLater
 * timer set for the given seconds removes it. Timer ids are kept in later_id_s so Clear can cancel
 * them and drop every cooldown at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 一段时间内只能操作某个功能
public class XCd : MonoBehaviour
{
    #region 单例
    private static XCd instance_ = null;
    private static XCd instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = XInstance.getInstance<XCd>();
            }
            return instance_;
        }
    }
    private List<string> cd_s = new List<string>();
    private List<int> later_id_s = new List<int>();
    #endregion

    /// <summary>
    /// Returns whether name was already cooling down; a new cooldown starts only when it was not,
    /// so the first call returns false and repeats within the window return true.
    /// </summary>
    public static bool Cd(string name, float seconds)
    {
        bool is_cd = instance.ToIsCd(name);
        if (!is_cd)
        {
            instance.ToCd(name, seconds);
        }
        return is_cd;
    }

    public static bool IsCd(string name)
    {
        return instance.ToIsCd(name);
    }

    public static void Clear()
    {
        if (instance_ != null)
        {
            instance_.ToClear();
        }
    }

    private void ToCd(string name, float seconds)
    {
        // A zero or negative duration records nothing, so Cd keeps returning false for that name.
        if (seconds <= 0)
        {
            return;
        }
        if (cd_s.Contains(name))
        {
            return;
        }
        cd_s.Add(name);
        int later_id = 0;
        // The lambda reads later_id when it fires, after Do has returned and the id was assigned,
        // so it removes its own id.
        later_id = XLater.Do(() =>
        {
            if (cd_s.Contains(name))
            {
                cd_s.Remove(name);
            }
            if (later_id_s.Contains(later_id))
            {
                later_id_s.Remove(later_id);
            }
        }, seconds);
        later_id_s.Add(later_id);
    }

    private bool ToIsCd(string name)
    {
        return cd_s.Contains(name);
    }

    private void ToClear()
    {
        cd_s.Clear();
        for(int i = 0; i< later_id_s.Count; i++)
        {
            XLater.Cancel(later_id_s[i]);
        }
        later_id_s.Clear();
    }

    void OnDestroy()
    {
        instance_ = null;
    }
}
