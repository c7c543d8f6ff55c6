/*
 * Model base that keeps its controller from SetC and gets Update from that controller each tick.
 * It is flagged is_destroy after its OnDestroy runs.
 */
using UnityEngine;

public class BaseModel
{
    protected BaseControl bc;
    public bool is_destroy = false;
    public BaseModel()
    {
    }

    public void SetC(BaseControl bc)
    {
        this.bc = bc;
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
