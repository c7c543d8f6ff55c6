/*
 * Tells a short tap from a hold on this object. Pointer down starts a timer on unscaled time; a
 * release before target_timer fires PointClick, while reaching target_timer fires Press_cb and
 * cancels the pending tap.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class XIPointCom : MonoBehaviour {
    [HideInInspector]
    public float target_timer = 0.5f;
    public System.Action PointClick;
    public System.Action Press_cb;
    public System.Action Input_down_cb;
    public System.Action Update_cb;

    void Start() {
        XTouch.OnDown(gameObject, OnPointerDown);
        XTouch.OnUp(gameObject, OnPointerUp);
    }

    float timer;
    bool isclick;
    void Update() {
        if (isclick) {
            timer += Time.unscaledDeltaTime;
            if (timer >= target_timer) {
                timer = 0;
                isclick = false;
                if (Press_cb != null) {
                    Press_cb();
                }
            }
        }
        // Fires on every frame in which XTouch reports any mouse button, not only presses on this
        // object, and Update_cb runs every frame.
        if (XTouch.GetMouseButtonAny() && Input_down_cb != null) {
            Input_down_cb();
        }
        if (Update_cb != null) {
            Update_cb();
        }
    }

    void OnPointerDown(PointerEventData eventData) {
        isclick = true;
    }
    void OnPointerUp(PointerEventData eventData) {
        if (isclick) {
            isclick = false;
            if (PointClick != null) {
                PointClick();
            }
            timer = 0;
        }
    }

}
