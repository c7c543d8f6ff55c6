/*
 * Smoothly follows a target from a fixed offset and clamps the result to an x/z box.
 * SetFollowTarget with isliji set to true measures the offset from the camera to the ground point
 * it looks at, on an object whose name contains "Plane", and snaps there. LateUpdate then eases
 * toward the target plus that offset each frame.
 */
using UnityEngine;
public class XCameraFollow : MonoBehaviour
{
    //! 最大最小值
    public float max_posZ = -21.56716f;
    public float min_posZ = -43.07f;
    public float max_posX = 29.32f;
    public float min_posX = -29.32f;

    private Transform target;

    public float speed = 5;

    string ground_name = "";
    Vector3 init_pos;

    private void Awake()
    {
        ground_name = "Plane";
        if (this.GetComponent<AudioListener>())
        {
            Destroy(this.GetComponent<AudioListener>());
        }
    }

    void Start()
    {
    }

    private void LateUpdate()
    {

        if (target != null)
        {
            var dest = target.position + init_pos;
            dest = LimitPos(dest);
            if (transform.position != dest)
            {
                // Each frame covers a fraction speed * deltaTime of the remaining distance, for
                // example 5 * 0.02 = 0.1, so the motion slows as it nears dest.
                transform.position = Vector3.Lerp(transform.position, dest, speed * Time.deltaTime);
            }
        }
    }

    Vector3 GetCamToGroundPos()
    {
        var rays = Physics.RaycastAll(transform.position, transform.forward, 1000);

        var hp = Vector3.zero;

        foreach (var ray in rays)
        {
            if (ray.collider.transform.name.Contains(ground_name))
            {
                hp = ray.point;
                break;
            }
        }

        var cp = transform.position;
        var dis = Vector3.Distance(hp, cp);
        var dir = (transform.position - hp);

        return dir.normalized * dis;
    }
    Vector3 LimitPos(Vector3 pos)
    {
        var limit_pos = pos;
        var x = Mathf.Clamp(pos.x, min_posX, max_posX);

        limit_pos.x = x;

        var z = Mathf.Clamp(pos.z, min_posZ, max_posZ);

        limit_pos.z = z;

        return limit_pos;
    }

    public void SetFollowTarget(Transform trans, bool isliji)
    {
        target = trans;

        if (target == null)
        {
            return;
        }

        // When isliji is false, init_pos keeps the value from an earlier call, or zero if there
        // was none, and the camera only eases in through LateUpdate.
        if (isliji)
        {
            init_pos = GetCamToGroundPos();
            var dest = target.position + init_pos;
            dest = LimitPos(dest);

            transform.position = dest;

        }

    }
}
