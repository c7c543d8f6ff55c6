/*
 * Measures a RectTransform as an axis-aligned rectangle in world space and compares such
 * rectangles for overlap and containment. WorldRect is the shared base; CameraWorldRect projects
 * its corners to the screen through Camera.main. CanvasRect instead multiplies local scales up the
 * parent chain until it reaches a Canvas.
 */
using UnityEngine;

public static class XRectTransformExtensions
{
    // 是否与UI重叠
    public static bool Overlaps(this RectTransform a, RectTransform b)
    {
        Rect rectA = a.WorldRect();
        Rect rectB = b.WorldRect();
        return rectA.Overlaps(rectB);
    }
    /// <summary>
    /// With allowInverse true, Rect.Overlaps also handles rectangles whose width or height is
    /// negative.
    /// </summary>
    public static bool Overlaps(this RectTransform a, RectTransform b, bool allowInverse)
    {
        return a.WorldRect().Overlaps(b.WorldRect(), allowInverse);
    }
    // 是否包含UI
    public static bool In(this RectTransform a, RectTransform b)
    {
        Rect rectA = a.WorldRect();
        Rect rectB = b.WorldRect();
        // The rectangle counts as inside only when both its min and max corners lie within b.
        return rectB.Contains(rectA.min) && rectB.Contains(rectA.max);
    }
    // UI的世界坐标位置
    public static Rect WorldRect(this RectTransform rectTransform)
    {
        float width = rectTransform.rect.width * rectTransform.lossyScale.x;
        float height = rectTransform.rect.height * rectTransform.lossyScale.y;
        var po = rectTransform.position;
        // Rotation is ignored. Example: a width of 100, lossy x scale of 2 and pivot x of 0.5 give
        // width 200, starting 100 left of the position.
        return new Rect(po.x - width * rectTransform.pivot.x, po.y - height * rectTransform.pivot.y, width, height);
    }
    // UI的屏幕坐标位置
    public static Rect CameraWorldRect(this RectTransform rectTransform)
    {
        var po = rectTransform.position;
        float width = rectTransform.rect.width * rectTransform.lossyScale.x;
        float height = rectTransform.rect.height * rectTransform.lossyScale.y;
        Rect rect = new Rect(po.x - width * rectTransform.pivot.x, po.y - height * rectTransform.pivot.y, width, height);
        // 3d标准
        rect.min = Camera.main.WorldToScreenPoint(new Vector3(rect.min.x, rect.min.y, po.z));
        // Both corners keep the object's own z so the projection uses its depth.
        rect.max = Camera.main.WorldToScreenPoint(new Vector3(rect.max.x, rect.max.y, po.z));
        return rect;
    }
    // UI的画布宽高
    public static Vector2 CanvasRect(this RectTransform rectTransform)
    {
        float width = rectTransform.rect.width;
        float height = rectTransform.rect.height;
        width *= rectTransform.localScale.x;
        height *= rectTransform.localScale.y;
        var tr = rectTransform.parent as RectTransform;
        while (tr != null)
        {
            // The loop stops before the Canvas object, so the canvas's scale is left out. It also
            // stops at the first parent that is not a RectTransform.
            if(tr.gameObject.GetComponent<Canvas>() != null)
            {
                break;
            }
            width *= tr.localScale.x;
            height *= tr.localScale.y;
            tr = tr.parent as RectTransform;
        }
        return new Vector2(width, height);
    }
}
