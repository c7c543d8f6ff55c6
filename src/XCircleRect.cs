/*
 * Draws a filled rounded rectangle from eight child images that fill this object's RectTransform
 * size. Start builds four straight pieces plus four masked corner holders, each holding one image.
 * Every frame Update compares the size and circle_r with cached copies and calls onChange to
 * reposition everything when they differ. Update also pushes clr to the images kept in img_s.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class XCircleRect : MonoBehaviour
{
    public float circle_r;
    public Color clr;
    float width_update;
    float height_update;
    float circle_r_update;
    Color clr_update;
    RectTransform rt;
    Image top;
    Image bottom;
    Image left;
    Image right;

    XCircleImage tl;
    Image tl_img;
    XCircleImage tr;
    Image tr_img;
    XCircleImage bl;
    Image bl_img;
    XCircleImage br;
    Image br_img;

    /// <summary>
    /// Holds the eight visible images (four straight pieces and four corner children) so a color
    /// change reaches each one in a single loop.
    /// </summary>
    List<Image> img_s = new List<Image>();

    void Awake()
    {
        rt = this.GetComponent<RectTransform>();
        if(rt == null)
        {
            rt = this.gameObject.AddComponent<RectTransform>();
        }
    }
    void Start()
    {
        top = CreateImage("top");
        bottom = CreateImage("bottom");
        left = CreateImage("left");
        right = CreateImage("right");

        tl = CreateCircleImage("tl");
        tr = CreateCircleImage("tr");
        bl = CreateCircleImage("bl");
        br = CreateCircleImage("br");
        
        tl_img = CreateImage("tl_img");
        tl_img.transform.SetParent(tl.transform, false);

        tr_img = CreateImage("tr_img");
        tr_img.transform.SetParent(tr.transform, false);

        bl_img = CreateImage("bl_img");
        bl_img.transform.SetParent(bl.transform, false);

        br_img = CreateImage("br_img");
        br_img.transform.SetParent(br.transform, false);

        img_s.Add(top);
        img_s.Add(bottom);
        img_s.Add(left);
        img_s.Add(right);
        img_s.Add(tl_img);
        img_s.Add(tr_img);
        img_s.Add(bl_img);
        img_s.Add(br_img);

        // The images start with their default color, so caching it here makes the following Update
        // apply clr only if it differs. Calling Update directly lays the pieces out before the
        // first frame; the cached sizes start at zero, so this happens whenever the size or radius
        // is non-zero.
        clr_update = top.color;
        Update();
    }

    void Update()
    {
        // sizeDelta is read as the rectangle's width and height, so the layout follows sizeDelta
        // rather than the computed rect.
        if(width_update != rt.sizeDelta.x || height_update != rt.sizeDelta.y || circle_r_update != circle_r)
        {
            width_update = rt.sizeDelta.x;
            height_update = rt.sizeDelta.y;
            circle_r_update = circle_r;
            onChange(width_update, height_update, circle_r_update);
        }
        if(!clr.Equals(clr_update))
        {
            clr_update = clr;
            foreach (var img in img_s)
            {
                // Each image receives the RGB of clr with alpha 1, since the three-argument Color
                // constructor sets alpha to 1.
                img.color = new Color(clr_update.r, clr_update.g, clr_update.b);
            }
        }
    }

    void onChange(float w, float h, float r)
    {
        float w_2 = w / 2f;
        float h_2 = h / 2f;

        // The radius is clamped to [0, half the shorter side]. For example, w=200, h=100 and r=80
        // give r=50.
        float limit = Mathf.Min(w_2, h_2);
        if(r > limit)
        {
            r = limit;
        }
        if(r < 0)
        {
            r = 0;
        }
        float r_2 = r / 2f;

        // Tracing w=200, h=100, r=20: x=80, y=30 and d=40, so the 40x40 corner holders sit at
        // (±80, ±30) and touch the outer edges.
        float x = w_2 - r;
        float y = h_2 - r;
        float x_2 = -x;
        float y_2 = -y;
        float d = r + r;
        
        tl.transform.localPosition = new Vector3(x_2, y, 0);
        tl.GetComponent<RectTransform>().sizeDelta = new Vector2(d, d);

        tr.transform.localPosition = new Vector3(x, y, 0);
        tr.GetComponent<RectTransform>().sizeDelta = new Vector2(d, d);

        bl.transform.localPosition = new Vector3(x_2, y_2, 0);
        bl.GetComponent<RectTransform>().sizeDelta = new Vector2(d, d);
        
        br.transform.localPosition = new Vector3(x, y_2, 0);
        br.GetComponent<RectTransform>().sizeDelta = new Vector2(d, d);

        // Each r×r corner image is offset by half a radius toward its outer corner, so it covers
        // only the outer quadrant of its holder. The holder's mask trims it to the rounded shape.
        tl_img.GetComponent<RectTransform>().sizeDelta = new Vector3(r, r, 0);
        tr_img.GetComponent<RectTransform>().sizeDelta = new Vector3(r, r, 0);
        bl_img.GetComponent<RectTransform>().sizeDelta = new Vector3(r, r, 0);
        br_img.GetComponent<RectTransform>().sizeDelta = new Vector3(r, r, 0);

        tl_img.transform.localPosition = new Vector3(-r_2, r_2, 0);
        tr_img.transform.localPosition = new Vector3(r_2, r_2, 0);
        bl_img.transform.localPosition = new Vector3(-r_2, -r_2, 0);
        br_img.transform.localPosition = new Vector3(r_2, -r_2, 0);

        // With the example numbers, top and bottom are 160x50 at y=±25 and together cover the full
        // height between the corners. Left and right are 20x60 at x=±90 and fill the strips
        // between the corner holders.
        float x_size = w - r - r;
        float y_size = h - r - r;

        top.GetComponent<RectTransform>().sizeDelta = new Vector2(x_size, h_2);
        bottom.GetComponent<RectTransform>().sizeDelta = new Vector2(x_size, h_2);
        left.GetComponent<RectTransform>().sizeDelta = new Vector2(r, y_size);
        right.GetComponent<RectTransform>().sizeDelta = new Vector2(r, y_size);

        top.transform.localPosition = new Vector3(0, h_2 / 2f, 0);
        bottom.transform.localPosition = new Vector3(0, -h_2 / 2f, 0);
        left.transform.localPosition = new Vector3(-(w_2 - r_2), 0, 0);
        right.transform.localPosition = new Vector3(w_2 - r_2, 0, 0);
    }


    Image CreateImage(string a_name)
    {
        var go = new GameObject();
        go.name = a_name;
        go.transform.SetParent(this.transform, false);
        return go.AddComponent<Image>();
    }
    XCircleImage CreateCircleImage(string a_name)
    {
        var go = new GameObject();
        go.name = a_name;
        go.transform.SetParent(this.transform, false);
        var ret = go.AddComponent<XCircleImage>();
        // showMaskGraphic is off, so the XCircleImage clips its child image without being drawn
        // itself.
        var m = ret.gameObject.AddComponent<Mask>();
        m.showMaskGraphic = false;
        return ret;
    }
}
