/*
 * Component attached to a spawn point that creates fighters there. Create returns null when no
 * point is given. Init stores the path prefix and the number of paths, and Spawn turns these into
 * a path resource name before creating the fighter at the point's container-local pose.
 */
using UnityEngine;

public class XFightObjSpawn : MonoBehaviour
{
    Transform off_point;
    string path_type_res;
    int path_num_max;
    public static XFightObjSpawn Create(Transform off_point, string path_type_res = null, int path_num_max = 0)
    {
        if (off_point==null) { return null; }
        XFightObjSpawn mno = off_point.gameObject.AddComponent<XFightObjSpawn>();
        mno.Init(off_point, path_type_res, path_num_max);
        return mno;
    }

    private void Start()
    {
    }
    private void Update()
    {
    }

    public void Init(Transform off_point, string path_type_res = null, int path_num_max = 0) {
        this.off_point = off_point;
        this.path_type_res = path_type_res;
        this.path_num_max = path_num_max;
    }
    public XFightObject Spawn(string sid, bool isGood, int lv, Vector3 lookat, int path_num = 0)
    {
        string res;
        // With no prefix there is no path. A positive path_num picks that number directly, so the
        // prefix plus 2 gives the prefix followed by 2. Otherwise a number is drawn from
        // XShaiZi.Range(1, path_num_max + 1).
        if (string.IsNullOrEmpty(path_type_res))
        {
            res = null;
        }
        else {
            if (path_num > 0)
            {
                res = path_type_res + path_num;
            }
            else {
                int curpath = XShaiZi.Range(1, path_num_max + 1);
                res = path_type_res + curpath;
            }
        }
        Transform cont = XGame.instance.cur_container;
        Vector3 local_pos_v3 = XTools.GetLocalPositionInContainer(off_point, cont);
        Quaternion local_q = XTools.GetLocalRotationInContainer(off_point,cont);
        XFightObject fight = XObjectCreate.CreateFight(res, sid, isGood, local_pos_v3.x, local_pos_v3.z, local_q, lv);
        // The fighter is turned to face along the lookat direction from its own position.
        fight.transform.LookAt(fight.transform.position + lookat) ;
        return fight;
    }
}
