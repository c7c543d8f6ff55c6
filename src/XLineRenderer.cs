/*
 * Draws a trail behind obj by adding the target's position, in the parent's local space, as a new
 * LineRenderer point whenever it moves. Each point gets a millisecond timestamp from an XWatch.
 * The shader's clip value is set to the share of trail length whose points are older than time
 * seconds. Instances share one static count so the last one destroyed releases its watch. OnEnable
 * clears the points and timestamps together so their indices stay aligned.
 */
using System.Collections.Generic;
using UnityEngine;

public class XLineRenderer : MonoBehaviour
{
    public Transform obj;
    public float time = 5;
    private string k_clip_name = "_ClipRange";
    private string k_flow_name = "_FlowSpeed";
    List<int> dt_s = new List<int>();

    /// <summary>
    /// These properties read and write the renderer's own material instance, which Unity creates on
    /// first access to lr.material.
    /// </summary>
    private float clip { get { return lr.material.GetFloat(k_clip_name); } set { lr.material.SetFloat(k_clip_name, value); } }
    private float flow { get { return lr.material.GetFloat(k_flow_name); } set { lr.material.SetFloat(k_flow_name, value); } }
    private Material material { get { return lr.material; } set { lr.material = value; } }

    private LineRenderer lr;
    private float zdeep;
    XWatch watch;
    static int watch_count = 0;
    float default_flow;
    
    void Awake()
    {
        lr = GetComponent<LineRenderer>();
        watch = XWatch.Create("XLineRenderer");
        watch_count++;
        default_flow = flow;
    }

    void Start()
    {
        
    }
    
    void Update()
    {
        var ms = watch.ms;
        var parent = transform.parent;
        var pos_next = XTools.GetLocalPositionInContainer(obj, parent);
        bool addPoint = true;
        // The comparison ignores z because each stored point is pushed back by the growing zdeep.
        if (lr.positionCount > 0)
        {
            var pos_end = lr.GetPosition(lr.positionCount - 1);
            pos_end.z = pos_next.z;
            if (pos_end.Equals(pos_next))
            {
                addPoint = false;
            }
        }
        if(addPoint)
        {
            // With exactly one point, that point is moved to the current position without the z
            // offset before the second point is added.
            if (lr.positionCount == 1)
            {
                lr.SetPosition(lr.positionCount - 1, pos_next);
            }
            lr.positionCount = lr.positionCount + 1;
            pos_next.z += zdeep;
            lr.SetPosition(lr.positionCount - 1, pos_next);
            dt_s.Add(ms);
        }
        zdeep += .1f;

        if(dt_s.Count >= 2)
        {
            float delta_used = 0, delta_all = 0;
            // Example: segments of length 2 and 6, where only the first segment's end point is
            // older than time, give clip = 2/8 = 0.25.
            for (int i = 1; i < dt_s.Count; i++)
            {
                var pos1 = lr.GetPosition(i);
                var pos0 = lr.GetPosition(i - 1);
                var delta = Vector3.Distance(pos1, pos0);
                int dt = dt_s[i];
                float s = (ms - dt) / 1000f;
                if (s > time) delta_used += delta;
                delta_all += delta;
            }
            if(delta_all > 0)
            {
                clip = delta_used / delta_all;
            }
        }
        if(XUpdate.IsPause())
        {
            flow = 0;
            return;
        }
        // Flow drops to 0 while XUpdate reports a pause and returns to the value taken from the
        // material otherwise.
        flow = default_flow;
    }

    private void OnDestroy()
    {
        if(watch != null)
        {
            watch_count--;
            if(watch_count <= 0)
            {
                watch.ToDestroy();
            }
            watch = null;
        }
    }

    void OnEnable()
    {
        lr.positionCount = 0;
        zdeep = 0f;
        dt_s.Clear();
    }

    public void SetMaterial(Material a_material)
    {
        // After copying, default_flow is re-read so the unpaused flow speed follows the new
        // material.
        material.CopyPropertiesFromMaterial(a_material);
        default_flow = flow;
    }
}
