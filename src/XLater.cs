/*
 * Runs callbacks after a delay by polling deadlines each frame on a singleton component, measured
 * in milliseconds from one of two XWatch clocks chosen by is_realtime. Do queues an entry in add_s
 * and returns its id; Update moves queued entries into one_s, fires those whose deadline has
 * passed, then sweeps out the ones marked is_del. Cancel either drops a still queued entry or
 * marks a live one, so nothing is removed from one_s while it is being walked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 过Xms后 执行方法 (单例) 方法的执行在 update中 时间误差较大
// 摄影机的跟随变化建议不使用此组件实现
public class XLater : MonoBehaviour
{
    #region 单例
    private static XLater instance_ = null;
    private static XLater instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = XInstance.getInstance<XLater>();
            }
            return instance_;
        }
    }
    #endregion

    class XLaterOne
    {
        public int id;
        public Action cb;
        public Action<string> cb2;
        public string param;
        public long deadline;
        public bool is_realtime;
        /// <summary>
        /// Set when the entry fires or is cancelled; the second loop in Update then removes it.
        /// </summary>
        public bool is_del;

        // 是否受monobehaviour系统管理
        public bool is_mb;
        public MonoBehaviour mb;

    }
    private List<XLaterOne> one_s = new List<XLaterOne>();
    /// <summary>
    /// Ids start at 1 and only grow, so 0 never names an entry and ToCancel ignores it.
    /// </summary>
    private int cur_id = 1;
    private List<XLaterOne> add_s = new List<XLaterOne>();
    private List<XLaterOne> remove_s = new List<XLaterOne>();

    private XWatch watch_;
    private XWatch watch
    {
        get
        {
            if (watch_ == null)
            {
                watch_ = XWatch.Create("XLater", false);
            }
            return watch_;
        }
    }

    private XWatch watch_realtime_;
    private XWatch watch_realtime
    {
        get
        {
            if (watch_realtime_ == null)
            {
                watch_realtime_ = XWatch.Create("XLater", true);
            }
            return watch_realtime_;
        }
    }

    void OnDestroy()
    {
        instance_ = null;
    }

    public static int Do(Action cb, float seconds = 0, bool is_realtime = false)
    {
        return instance.ToDo(null, cb, null, seconds, "", is_realtime);
    }

    public static int Do(Action<string> cb, float seconds, string param = "", bool is_realtime = false)
    {
        return instance.ToDo(null, null, cb, seconds, param, is_realtime);
    }

    public static int Do(MonoBehaviour mb, Action cb, float seconds, bool is_realtime = false)
    {
        return instance.ToDo(mb, cb, null, seconds, "", is_realtime);
    }

    public static int Do(MonoBehaviour mb, Action<string> cb, float seconds, string param = "", bool is_realtime = false)
    {
        return instance.ToDo(mb, null, cb, seconds, param, is_realtime);
    }

    public static void Cancel(int later_id)
    {
        if (instance_ != null)
        {
            instance_.ToCancel(later_id);
        }
    }

    public static void Clear()
    {
        if (instance_ != null)
        {
            instance_.ToClear();
        }
    }

    // 库逻辑
    void Update()
    {
        long now = watch.ms;
        long now_realtime = watch_realtime.ms;
        // Entries added by callbacks during this Update wait in add_s until the next frame, so the
        // loop below never sees the list grow under it.
        one_s.AddRange(add_s);
        add_s.Clear();
        for (int i = 0; i < one_s.Count; i++)
        {
            XLaterOne one = one_s[i];
            if (!one.is_del)
            {
                long cur = one.is_realtime ? now_realtime : now;
                if (one.deadline <= cur)
                {
                    OnInvoke(one);
                }
            }
        }
        for (int i = 0; i < one_s.Count; i++)
        {
            if (one_s[i].is_del)
            {
                // Stepping i back after RemoveAt keeps the next entry from being skipped.
                one_s.RemoveAt(i);
                i--;
            }
        }
    }

    public int ToDo(MonoBehaviour mb, Action cb, Action<string> cb2, float seconds, string param, bool is_realtime)
    {
        // The deadline is the clock's current ms plus the delay in ms: with the clock at 5000 and
        // seconds 1.5 it becomes 6500, and a delay of 0 fires on the first Update that sees the
        // entry.
        long time = (is_realtime ? watch_realtime.ms : watch.ms) + (long)(seconds * 1000);
        XLaterOne one = new XLaterOne();
        one.id = cur_id;
        one.cb = cb;
        one.cb2 = cb2;
        one.param = param;
        one.deadline = time;
        one.is_realtime = is_realtime;
        one.is_del = false;
        one.is_mb = mb != null;
        one.mb = mb;
        this.add_s.Add(one);
        int id = cur_id;
        cur_id++;
        return id;
    }

    public void ToCancel(int later_id)
    {
        if (later_id <= 0)
        {
            return;
        }
        // A still queued entry is not yet in one_s, so it can be removed outright.
        for (int i = 0; i < this.add_s.Count; i++)
        {
            if (this.add_s[i].id == later_id)
            {
                this.add_s.RemoveAt(i);
                return;
            }
        }
        for (int i = 0; i < one_s.Count; i++)
        {
            XLaterOne one = this.one_s[i];
            if (one.id == later_id)
            {
                one.is_del = true;
                return;
            }
        }
    }

    public void ToClear()
    {
        this.one_s.Clear();
        this.add_s.Clear();
        this.remove_s.Clear();
        // Dropping both watches makes the getters create fresh ones on next use.
        if (this.watch_ != null)
        {
            this.watch_.ToDestroy();
            this.watch_ = null;
        }
        if (this.watch_realtime_ != null)
        {
            this.watch_realtime_.ToDestroy();
            this.watch_realtime_ = null;
        }
    }

    // 满足时基调用
    void OnInvoke(XLaterOne one)
    {
        // Marked before the callback runs so it fires at most once, even when the callback throws
        // or the owning MonoBehaviour is gone.
        one.is_del = true;
        // Entries tied to a MonoBehaviour are dropped silently once Unity reports it destroyed.
        if (one.is_mb && one.mb == null)
        {
            return;
        }
        if (one.cb != null)
        {
            one.cb();
        }
        else if (one.cb2 != null)
        {
            one.cb2(one.param);
        }
    }
}
