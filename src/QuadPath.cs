/*
 * Builds a polyline from Quad primitives under this object, one per consecutive pair of local
 * points in paths, all using material, and reports the total length. OnDrawGizmos rebuilds only
 * when width, material or the points change from the cached copies. Each rebuild first destroys
 * every child of this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuadPath : MonoBehaviour
{
    public List<Vector2> paths = new List<Vector2>();
    public Material material;
    public float width = 1;
    private float curWidth;
    private Material curmaterial;
    private List<Vector2> curpaths = new List<Vector2>();
    [ShowOnly]
    public float length;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDrawGizmos()
    {
        // Equals(curmaterial, material) compares the two references and also handles a null
        // material.
        if (curWidth == width && Equals(curmaterial, material) && IsCurPathSame())
        {
            return;
        }
        curWidth = width;
        curmaterial = material;
        curpaths.Clear();
        curpaths.AddRange(paths);

        SetQuadPath();


        length = 0;
        for (int i = 1; i < paths.Count; i++)
        {
            var start = paths[i-1];
            var end = paths[i];
            length += Vector2.Distance(start, end);
        }


    }

    bool IsCurPathSame()
    {
        if(paths.Count != curpaths.Count)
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

    void SetQuadPath()
    {
        ResetPath();
        for (int i = 0; i+1 < paths.Count; i++)
        {
            // CreatePrimitive quads come with a MeshCollider as well as the renderer.
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
            go.GetComponent<MeshRenderer>().material = material;
            go.transform.SetParent(transform, false);

            var startPos = paths[i];
            var endPos = paths[i+1];
            go.transform.localPosition = startPos;
            DrawQuad(go, startPos, endPos, width);

        }
    }

    void DrawQuad(GameObject go, Vector3 startPos, Vector3 endPos, float width)
    {
        float pathWidth = 1;
        float segmentLength = Vector3.Distance(startPos, endPos);
        Transform goTrans = go.transform;
        // The unit quad is scaled to segment length by width; the z scale stays 1.
        goTrans.localScale = new Vector3(segmentLength, width, pathWidth);
        Vector2 dir = (endPos - startPos).normalized;
        Vector2 centerPos = (endPos + startPos) / 2;
        // Rotation comes from the angle to the left axis, negated when the segment rises, e.g.
        // (0,0) to (0,4) gives -90.
        float angle = Mathf.Acos(Vector3.Dot(Vector3.left, dir.normalized)) * Mathf.Rad2Deg;
        if (endPos.y > startPos.y)
        {
            angle = -angle;
        }

        goTrans.localEulerAngles = new Vector3(0, 0, angle);
        goTrans.localPosition = new Vector3(centerPos.x, centerPos.y, 0);

        float off_w = goTrans.localScale.y;
        // Lengthening by the width while staying centred makes each end overhang its point by
        // width/2. For example, a segment 4 long and 1 wide becomes 5 by 1.
        goTrans.localScale = new Vector3(goTrans.localScale.x + off_w, goTrans.localScale.y, goTrans.localScale.z);
    }

    [ContextMenu("清除")]
    void ResetPath()
    {
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }


    public List<Vector3> getWorldPosS()
    {
        var ret = new List<Vector3>();
        // Local points become world positions through a temporary child; z is 0 since paths holds
        // Vector2 values.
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
