/*
 * Builds an "s4" good unit on the path_res path and sets is_guiwei; returns null if creation
 * fails.
 */
using UnityEngine;

public class XLittleFightObject : XFightObject
{
    public static XFightObject Create(string path_res, float x, float z, Quaternion rot_world, int lv)
    {
        var ret = Create<XLittleFightObject>(path_res, "s4", true, x, z, rot_world, lv);
        if(ret == null) { return null; }
        ret.is_guiwei = true;
        return ret;
    }
}
