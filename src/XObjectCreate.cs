/*
 * Chooses the concrete fight class from the sid string: "bs3" building units become mother units
 * linked to their build, "s4" becomes a little unit, and any other sid builds a plain
 * XFightObject. Building units are always good and get an empty path resource.
 */
using UnityEngine;

public class XObjectCreate
{
    public static XFightObject CreateBuildFight(XBuildObject build, string sid, float x, float z, Quaternion rot_world, int lv)
    {
        XFightObject ret = null;
        if (sid.Equals("bs3"))
        {
            ret = XMotherFightObject.Create(x, z, rot_world, lv);
            if (ret != null) { (ret as XMotherFightObject).build = build; }
        }
        else
        {
            ret = XFightObject.Create("", sid, true, x, z, rot_world, lv);
        }
        return ret;
    }
    public static XFightObject CreateFight(string path_res, string sid, bool isGood, float x, float z, Quaternion rot_world, int lv)
    {
        XFightObject ret = null;
        if (sid.Equals("s4"))
        {
            ret = XLittleFightObject.Create(path_res, x, z, rot_world, lv);
        }
        else
        {
            ret = XFightObject.Create(path_res, sid, isGood, x, z, rot_world, lv);
        }
        return ret;
    }
}
