/*
 * Controller that owns one model and an ordered list of views. It gives each of them a back
 * reference through SetC and runs the model's Update through the XUpdate registration made in the
 * constructor. ToDestroy, called directly or through LaterDestroy, undoes all of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseControl
{
    public BaseModel bm;
    /// <summary>
    /// The primary view is the first entry in the list, or null while no view is attached.
    /// </summary>
    protected BaseView bv
    {
        get{
            if (bv_s.Count > 0)
            {
                return bv_s[0];
            }
            else
            {
                return null;
            }
        }
    }
    protected List<BaseView> bv_s = new List<BaseView>();
    public BaseControl()
    {
        XUpdate.Reg(Update);
    }

    protected void SetM(BaseModel bm)
    {
        this.bm = bm;
        bm.SetC(this);
    }

    protected void SetV(BaseView bv)
    {
        // Inserting at index 0 makes this view the one bv returns, while AddV appends to the end
        // instead.
        bv_s.Insert(0, bv);
        bv.SetC(this);
    }

    protected T SetV<T>(GameObject go) where T : BaseView
    {
        var bv = go.AddComponent<T>();
        SetV(bv);
        return bv;
    }

    protected void AddV(BaseView bv)
    {
        bv_s.Add(bv);
        bv.SetC(this);
    }

    protected T AddV<T>(GameObject go) where T : BaseView
    {
        var bv = go.AddComponent<T>();
        AddV(bv);
        return bv;
    }

    public void RemoveV(BaseView bv)
    {
        bv_s.Remove(bv);
    }

    protected virtual void Update()
    {
        if (bm != null)
        {
            bm.Update();
        }
    }

    protected virtual void OnDestroy()
    {

    }

    public void ToDestroy(bool is_destroy_v = true)
    {
        XUpdate.UnReg(Update);

        // Cancels a pending LaterDestroy callback so it cannot run the teardown a second time.
        if (iT_laterDestroy > 0)
        {
            XLater.Cancel(iT_laterDestroy);
            iT_laterDestroy = 0;
        }

        if (bm != null)
        {
            bm.OnDestroy();
            bm.is_destroy = true;
        }

        for (int i = 0; i < bv_s.Count; ++i)
        {
            var bv = bv_s[i];
            bv.gameObject.SetActive(false);
            if (is_destroy_v)
            {
                // Unity defers Destroy, so each view is detached here to leave its parent
                // hierarchy at once. The deferred BaseView OnDestroy then calls RemoveV after this
                // loop has finished.
                bv.transform.SetParent(null);
                GameObject.Destroy(bv.gameObject);
            }
        }

        if (is_destroy_v)
        {
            bv_s.Clear();
        }

        this.OnDestroy();
    }

    protected int iT_laterDestroy;
    public void LaterDestroy(float s, bool is_destroy_v = true)
    {
        iT_laterDestroy = XLater.Do(()=>
        {
            // Cleared first so that the ToDestroy call below does not try to cancel this callback
            // while it is already running.
            iT_laterDestroy = 0;
            ToDestroy(is_destroy_v);
        }, s, false);
    }
}
