/*
 * Drag-to-pan camera rig that keeps its height fixed and clamps x and z to a box. Awake measures
 * the offset from the camera to the point its forward ray hits on an object whose name contains
 * plane_name. Positions given to SetPos and MoveToPos are therefore ground points, which GerPos
 * shifts by that offset. MoveToPos starts a timed glide driven by Update, which blocks dragging
 * until EndOver clears both flags; at other times Update pans the camera from XTouch drags.
 */
using UnityEngine;

public class XCameraControl : MonoBehaviour
{
    string mouseX = "Mouse X";
    string mouseY = "Mouse Y";
    private const float mouseY_speed = 0.05f;
    private const float mouseX_speed = 0.01f;
    float cam_posY;//! 摄像机的Y坐标

    public float max_posZ = 97f;
    public float min_posZ = -12f;
    public float max_posX = 25f;
    public float min_posX = 0;
    public float default_posx;
    public float default_posz;
    private string plane_name = "camera_plane";

    void Awake()
    {
        cam_posY = transform.position.y;
        InitNewPos();
        SetPosToDefault();
    }


    //! 设置摄像机坐标
    public void SetPos(Vector3 target_pos)
    {

        EndOver();
        cam_posY = transform.position.y;
        transform.position = GerPos(target_pos);
    }

    public void SetPosToDefault()
    {
        var pos = new Vector3(default_posx, 0, default_posz);

        SetPos(pos);
    }

    public Vector3 GetPos()
    {
        // Inverse of GerPos without clamping: it returns the ground point the camera is looking
        // at.
        return transform.position - newpos;
    }

    Vector3 newpos;
    void InitNewPos()
    {
        var rays = Physics.RaycastAll(transform.position, transform.forward, 1000);

        var hp = Vector3.zero;

        foreach (var ray in rays)
        {
            if (ray.collider.transform.name.Contains(plane_name))
            {
                hp = ray.point;
                break;
            }
        }

        var cp = transform.position;
        var dis = Vector3.Distance(hp, cp);
        var dir = (transform.position - hp);

        // This equals the camera position minus the hit point. If nothing named plane_name is hit,
        // hp stays zero and the offset is the camera's own position.
        newpos = dir.normalized * dis;
    }

    public Vector3 GerPos(Vector3 target_pos)
    {
        target_pos += newpos;
        target_pos = ClampPos(target_pos);
        return target_pos;
    }

    /// <summary>
    /// negativeInfinity means no drag is in progress, so panning only starts after a press has been
    /// seen.
    /// </summary>
    private Vector2 lastMousePos = Vector2.negativeInfinity;
    //! 移动摄像机
    bool isStop;
    public void MoveToPos(float dt, Vector3 target_pos, float cam_pos_back_dis = 0)
    {
        move_dt = dt;
        isStop = true;
        isEnd = true;
        target_pos.z -= cam_pos_back_dis;
        target_pos = GerPos(target_pos);
        // end_speed is the distance to the target, measured at cam_posY, divided by dt. For
        // example, 10 units over a dt of 2 gives 5 units per second, and Update moves along
        // end_dir at that speed until timer reaches dt.
        end_dir = (target_pos - transform.position);
        var go_len = Vector3.Distance(new Vector3(target_pos.x, cam_posY, target_pos.z), transform.position);
        end_speed = go_len / dt;
    }
    //! 固定坐标
    Vector3 ClampPos(Vector3 pos)
    {
        if (isBanLimit) return pos;
        var x = Mathf.Clamp(pos.x, min_posX, max_posX);
        pos.x = x;
        var z = Mathf.Clamp(pos.z, min_posZ, max_posZ);
        pos.z = z;
        return pos;
    }

    private bool isEnd;
    private Vector3 end_dir;
    private float end_speed;
    private float move_dt;
    float timer;
    void Update()
    {
        if (isEnd)
        {
            timer += Time.deltaTime;
            transform.Translate(end_dir.normalized * Time.deltaTime * end_speed, Space.World);
            if (timer >= move_dt)
            {
                EndOver();
            }
        }

        if (isStop) return;
        OnMove();
    }

    void EndOver()
    {
        // Returns early when no glide is running, so SetPos leaves the timer and flags untouched.
        if (isEnd ==false)
        {
            return;
        }
        timer = 0;
        isEnd = false;
        isStop = false;
    }

    public bool isBanLimit = false;
    public bool isBanMove = false;
    void OnMove()
    {
        if (isBanMove == true)
        {
            return;
        }
        var mousePos = XTouch.GetMousePosition();
        if (XTouch.GetMouseButtonDown())
        {
            lastMousePos = mousePos;
        }
        else if (XTouch.GetMouseButtonUp())
        {
            lastMousePos = Vector2.negativeInfinity;
        }
        if (XTouch.GetMouseButton() && (!lastMousePos.Equals(Vector2.negativeInfinity)))
        {
            // Drags are scaled to a 1080-wide screen, e.g. 1.5 on a 720-wide one.
            float adapt = (1080f / Screen.width);
            if (adapt <= 0)
            {
                adapt = 1.0f;
            }


            float x = (mousePos.x - lastMousePos.x) * adapt;
            float y = (mousePos.y - lastMousePos.y) * adapt;
            lastMousePos = mousePos;

            var dx = x * mouseX_speed;
            var dy = y * mouseY_speed;
            // The camera moves against the drag. On a 1080-wide screen, a 100-pixel rightward drag
            // gives dx 1 and moves the camera one unit along -right. The move is scaled by
            // timeScale, so a paused game stops panning.
            var target_pos = transform.position - transform.right * dx * Time.timeScale - transform.up * dy * Time.timeScale;
            target_pos.y = cam_posY;
            target_pos = ClampPos(target_pos);
            transform.position = target_pos;
        }
    }
}
