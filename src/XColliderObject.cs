/*
 * Builds a scene prop from the per-scene attribute table. It clones the prop's res, places it at
 * (x, 0, z) in the current container and turns its rotate child by angle. It returns null when the
 * lookup or the clone fails.
 */
using UnityEngine;

public class XColliderObject
{
    public static GameObject Create(string sid, string scene, float x, float z, float angle)
    {
        SattributeSceneTable sdata = XStaticMgr.instance.GetSattributeSceneTable(scene, sid);
        if (sdata == null) { return null; }
        GameObject obj = XTools.Clone(sdata.res);
        if (obj == null) { return null; }
        obj.transform.SetParent(XGame.instance.cur_container, false);
        obj.transform.localPosition = new Vector3(x, 0, z);
        obj.transform.Find("rotate").localEulerAngles = new Vector3(0, angle, 0);
        return obj;
    }
}
