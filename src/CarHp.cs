/*
 * Shows one hit-point number as a UI label that follows a world position. Awake moves the object
 * under a single canvas that all instances share. Each ShowHp call then moves the label, writes
 * the number and puts back the scale it had before reparenting.
 */
using Cyrero.Common;
using UnityEngine;
using UnityEngine.UI;

public class CarHp : MonoBehaviour
{
    public Text text;
    Vector3 initScale;


    /// <summary>
    /// This is found by name once and reused by every instance. Unity reports a destroyed canvas as
    /// null, so the field is looked up again after the canvas is destroyed.
    /// </summary>
    public static Transform hp_canvas;

    void Awake()
    {
        initScale = transform.localScale;
        if (hp_canvas == null)
            hp_canvas = GameObject.Find("hp_canvas").transform;
        transform.SetParent(hp_canvas);
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowHp(int hp, Vector3 pos)
    {
        if (transform == null) return;
        transform.position = XTools.Get3DToUIPos(gameObject, pos, null);
        text.text = "" + hp;
        SetScale();
    }

    void SetScale()
    {
        if (transform.localScale != initScale)
            transform.localScale = initScale;
    }
}
