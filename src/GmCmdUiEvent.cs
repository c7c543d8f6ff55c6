/*
 * Sends both pointer-down and click on this UI element to one callback set through InputDown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GmCmdUiEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    private System.Action down_cb;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Replaces any earlier callback; null silences both events.
    /// </summary>
    public void InputDown(System.Action down_cb)
    {
        this.down_cb = down_cb;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (down_cb != null)
        {
            down_cb();
        }
    }

    /// <summary>
    /// A full tap raises both down and click, so the callback runs twice.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (down_cb != null)
        {
            down_cb();
        }
    }
}
