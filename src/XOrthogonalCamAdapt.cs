/*
 * Scales an orthographic camera so the standard width stays visible. Each frame it compares the
 * screen's height/width ratio with the standard ratio and passes their quotient to XOrthogonalCam
 * as adapt_per, adding that component if it is missing.
 */
using UnityEngine;

public class XOrthogonalCamAdapt : MonoBehaviour
{
    [Header("标准宽度")]
    public int standard_width;

    [Header("标准高度")]
    public int standard_height;

    public XOrthogonalCam oc;

    bool orthographic;
    float org_ratio = 0f;
    float last_ratio = 0f;
    private void Awake()
    {
        last_ratio = org_ratio = standard_height / (float)standard_width;
        
        var cam = GetComponent<Camera>();
        if(cam != null)
        {
            orthographic = cam.orthographic;
        }
        else
        {
            orthographic = false;
        }

        oc = GetComponent<XOrthogonalCam>();
        if (oc == null)
        {
            oc = this.gameObject.AddComponent<XOrthogonalCam>();
        }
    }

    void Start()
    {
        CheckSetSize();
    }

    void Update()
    {
        CheckSetSize();
    }

    void CheckSetSize()
    {
        // Perspective cameras, and objects without a Camera, are left unchanged.
        if(!orthographic)
        {
            return;
        }

        var new_ratio = Screen.height / (float)Screen.width;
        if(new_ratio != last_ratio)
        {
            // For example, a standard of 1080x1920 (ratio 1.78) on a 1080x2340 screen (ratio 2.17)
            // gives 1.22, growing the size so the visible width matches.
            oc.SetAdaptPer(new_ratio / org_ratio);
            last_ratio = new_ratio;
        }
    }

    public float GetOrthoSize(float offset = 0)
    {
        return oc.org_size + offset;
    }
}
