using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public float rot_speed = 360f;
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(target != null)
        {
            LookAt();
        }
    }

    /// <summary>
    /// Turns only about the world up axis, by at most rot_speed degrees per second, toward the
    /// target flattened to this object's height.
    /// </summary>
    void LookAt()
    {
        var pos = target.position - transform.position;
        pos.y = 0;

        var angle = Vector3.Angle(transform.forward, pos);
        var cross = Vector3.Cross(transform.forward, pos);
        // Angle alone is unsigned; the cross product's y picks the turn direction.
        float sign = ((cross.y >= 0) ? 1 : -1);

        // Clamping to the remaining angle keeps the turn from overshooting the target.
        angle = Mathf.Min(rot_speed * Time.deltaTime, Mathf.Abs(angle));
        //rot
        transform.Rotate(transform.up, angle * sign, Space.World);
    }

    public bool IsLookAt()
    {
        bool ret = false;
        if(target == null)
        {
            return ret;
        }
        var pos = target.position - transform.position;
        pos.y = 0;
        // Tolerance is one frame's turn, e.g. 360 at 60 fps gives 6 degrees.
        ret = Vector3.Angle(transform.forward, pos) < rot_speed * Time.deltaTime;

        return ret;
    }
}
