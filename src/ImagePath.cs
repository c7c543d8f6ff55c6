/*
 * Draws a polyline of UI Image segments under this object from the local points in paths, and
 * reports its total length. OnDrawGizmos rebuilds the segments only when width, color or the
 * points differ from the cached copies. SetImagePath clears all children and adds one rotated,
 * stretched Image per consecutive pair of points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImagePath : MonoBehaviour
{
    public List<Vector2> paths = new List<Vector2>();
    public Color Color = Color.red;
    public float width = 5;
    private float curWidth = 5;
    private Color curColor = Color.red;
    private List<Vector2> curpaths = new List<Vector2>();
    [ShowOnly]
    public float length;
    private Transform lineTrans => transform;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnDrawGizmos()
    {
        if (curWidth == width && curColor.Equals(Color) && IsCurPathSame())
        {
            return;
        }
        curWidth = width;
        curColor = Color;
        curpaths.Clear();
        curpaths.AddRange(paths);

        SetImagePath();

        length = 0;
        // Length sums the distances between consecutive points, e.g. (0,0),(3,4),(3,10) gives 5 +
        // 6 = 11.
        for (int i = 1; i < paths.Count; i++)
        {
            var start = paths[i - 1];
            var end = paths[i];
            length += Vector2.Distance(start, end);
        }

    }

    bool IsCurPathSame()
    {
        if (paths.Count != curpaths.Count)
        {
            return false;
        }

        for (int i = 0; i < paths.Count; i++)
        {
            if (!paths[i].Equals(curpaths[i]))
            {
                return false;
            }
        }

        return true;
    }

    [ContextMenu("预览")]
    void SetImagePath()
    {
        ResetPath();
        for (int i = 0; i + 1 < paths.Count; i++)
        {
            GameObject go = new GameObject("imgPre");
            go.transform.SetParent(lineTrans, false);
            go.AddComponent<Image>();
            var startPos = paths[i];
            var endPos = paths[i + 1];

            go.transform.localPosition = startPos;
            DrawImage(go, startPos, endPos, width, Color);

        }
    }

    [ContextMenu("清除")]
    void ResetPath()
    {
        // Removes every child of this object, not only the segments it created.
        while (lineTrans.childCount > 0)
        {
            DestroyImmediate(lineTrans.GetChild(0).gameObject);
        }
    }

    void DrawImage(GameObject go, Vector2 startPos, Vector2 endPos, float height, Color color)
    {
        var length = Vector2.Distance(startPos, endPos);
        RectTransform lineRectTransform = go.GetComponent<RectTransform>();
        // 定义UI image 的宽高
        lineRectTransform.sizeDelta = new Vector2(length, height);
        // 定义UI image 的颜色
        go.GetComponent<UnityEngine.UI.Image>().color = color;

        // The angle is measured from the left axis and negated when the segment rises. For
        // example, (0,0) to (10,0) gives 180, and (0,0) to (0,10) gives -90.
        Vector2 dir = (endPos - startPos).normalized;
        Vector2 centerPos = (endPos + startPos) / 2;
        // 定义UI image 的角度 角度
        float angle = Mathf.Acos(Vector3.Dot(Vector3.left, dir.normalized)) * Mathf.Rad2Deg;
        if (endPos.y > startPos.y)
        {
            angle = -angle;
        }
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        go.transform.localPosition = centerPos;

        float off_w = lineRectTransform.sizeDelta.y;
        // The segment is lengthened by its height and stays centred, so each end overhangs its
        // point by half the width and neighbouring segments overlap at joints. For example, a
        // segment 10 long and 5 wide becomes 15 by 5.
        lineRectTransform.sizeDelta = new Vector2(lineRectTransform.sizeDelta.x + off_w, lineRectTransform.sizeDelta.y);
    }


    public List<Vector3> getWorldPosS()
    {
        var ret = new List<Vector3>();
        // Converts points to world space through a temporary child, which applies this transform's
        // position, rotation and scale; the child is destroyed before returning.
        var tempTrans = new GameObject().transform;
        tempTrans.SetParent(transform, false);
        foreach (var v3 in paths)
        {
            tempTrans.localPosition = v3;
            ret.Add(tempTrans.position);
        }

        DestroyImmediate(tempTrans.gameObject);

        return ret;
    }

}
