/*
 * MonoBehaviour view base that keeps its controller from SetC and forwards Unity's Awake and
 * OnDestroy to overridable hooks. When destroyed, it removes itself from the controller's view
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseView : MonoBehaviour
{
    protected BaseControl bc;

    public void SetC(BaseControl bc)
    {
        this.bc = bc;
    }

    protected XAnim anim;
    private void Awake()
    {
        OnAwake();
    }

    private void OnDestroy()
    {
        OnOnDestroy();
    }

    protected virtual void OnAwake()
    {
        var anim = gameObject.GetComponent<Animator>();
        if (anim == null)
        {
            // The search also covers children, including inactive ones, and XAnim is added only
            // when some Animator exists.
            anim = gameObject.GetComponentInChildren<Animator>(true);
        }
        if (anim != null)
        {
            this.anim = gameObject.AddComponent<XAnim>();
        }
    }

    protected virtual void OnOnDestroy()
    {
        if (bc != null)
        {
            bc.RemoveV(this);
        }
    }
}
