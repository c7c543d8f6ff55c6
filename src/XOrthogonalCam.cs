/*
 * Keeps the camera's orthographic size at cur_size times adapt_per, reapplying it every frame so
 * that a running tween of cur_size is shown. org_size records the size the camera started with.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class XOrthogonalCam : MonoBehaviour
{
    Camera cam;

    [SerializeField]
    public float org_size = 0;
    [SerializeField]
    float cur_size = 0;

    [SerializeField]
    float adapt_per = 1f;

    void Awake()
    {
        cam = GetComponent<Camera>();
        org_size = cur_size = cam.orthographicSize;
    }

    void Start()
    {
    }

    void Update()
    {
        UpdateSize();
    }

    void UpdateSize()
    {
        // For example, a cur_size of 5 with an adapt_per of 1.2 gives a size of 6.
        var size = cur_size * adapt_per;
        if(!cam.orthographicSize.Equals(size))
        {
            cam.orthographicSize = size;
        }
    }

    public void SetSize(float v)
    {
        DOKill();
        cur_size = v;
        UpdateSize();
    }
    public void SetAdaptPer(float v)
    {
        adapt_per = v;
        UpdateSize();

    }

    Tween sizeTween;
    public void DOOrthoSize(float v, float t, Action cb = null)
    {
        DOKill();
        // SetUpdate(true) makes the tween ignore timeScale. SetSize and each new tween kill the
        // current tween first, so only one writer changes cur_size at a time.
        sizeTween = DOTween.To(() => this.cur_size, s => this.cur_size = s, v, t).SetEase(Ease.Linear).SetUpdate(true);
        sizeTween.onComplete += ()=> 
        {
            sizeTween = null;
            cb?.Invoke();
        };
    }

    public void DOKill()
    {
        if(sizeTween != null)
        {
            sizeTween.Kill();
            sizeTween = null;
        }
    }
}
