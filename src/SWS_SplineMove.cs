/*
 * Moves a separate Transform along a cloned SWS path. Create clones the path prefab next to the
 * mover, adds this component to the clone, and attaches a splineMove to the mover that reads the
 * clone's PathManager. StartPathMove, PausePathMove and StopPathMove ramp the splineMove's speed
 * through one shared DOTween tweener, and each of them kills the running tweener before starting
 * another. The stored speed is the ramp-up target and also scales the optional turn-toward-motion
 * done in Update. The splineMove and the clone are destroyed on stopping, on reaching the path end
 * through CreateOnce, or when the mover is lost.
 */
using DG.Tweening;
using SWS;
using UnityEngine;
using UnityEngine.Events;

public class SWS_SplineMove : MonoBehaviour
{
    //移动
    private splineMove path;

    /// <summary>
    /// Mover position from the previous frame, used by SetAhead; Vector3.zero means no sample has
    /// been taken yet.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    /// <summary>
    /// The single speed ramp shared by start, pause and stop; null when no ramp is running.
    /// </summary>
    private Tweener pathStartStopTween;

    /// <summary>
    /// Invoked at most once when splineMove reports movementEnd, then cleared.
    /// </summary>
    System.Action onPathCompleteCB;

    /// <summary>
    /// Target speed set by SetSpeed: StartPathMove ramps up to it and SetAhead multiplies the turn
    /// rate by it.
    /// </summary>
    float speed = 1f;

    /// <summary>
    /// Turn-rate factor for SetAhead; Create always overwrites this default with its own argument,
    /// which defaults to 1.
    /// </summary>
    float ahead_speed = 360;

    public Transform transNeedPath;

    /// <summary>
    /// True from SetMoveOnPath until the path end is reached or the path is destroyed; it gates
    /// CheckNoTransDestroy and OnPathComplete.
    /// </summary>
    bool moveOnPath;

    GameObject parent;

    float defaultDuration;

    bool setAhead;

    /// <summary>
    /// True from a start until a pause completes; SetAhead runs only then, and SetWayPointEnd
    /// refuses changes while it is set.
    /// </summary>
    bool onMove;

    /// <summary>
    /// Returns null when the mover or resource name is missing or the clone fails; a clone without
    /// a PathManager is destroyed and null is returned.
    /// </summary>
    public static SWS_SplineMove Create(UnityEngine.Transform trans_need_path, string path_res, UnityEngine.Vector3 pos_local, UnityEngine.Quaternion rot_local, System.Action onPathCompleteCB = null, float speed = 1f, bool setAhead = false, float ahead_speed = 1f)
    {
        if (trans_need_path == null)
            return null;

        if (string.IsNullOrEmpty(path_res))
            return null;

        GameObject go = XTools.Clone(path_res);
        if (go == null)
        {
            return null;
        }
        if (go.GetComponent<SWS.PathManager>() == null)
        {
            UnityEngine.Debug.Log("path_res has no PathManager path_res:" + path_res);
            GameObject.Destroy(go);
            return null;
        }

        // The clone takes the mover's parent with worldPositionStays false, so pos_local and
        // rot_local are in the same space as the mover's own local pose; with no parent they are
        // world values.
        Transform trans_pare = trans_need_path.parent;
        if (trans_pare != null)
            go.transform.SetParent(trans_pare, false);
        go.transform.localPosition = pos_local;
        go.transform.localRotation = rot_local;
        go.name = go.name + "_splinemove";
        SWS_SplineMove scomp = go.AddComponent<SWS_SplineMove>();
        // setAhead must be set before SetMoveOnPath, which picks the rotation mode from it.
        scomp.setAhead = setAhead;
        scomp.ahead_speed = ahead_speed;
        scomp.SetMoveOnPath(trans_need_path, onPathCompleteCB, speed);
        return scomp;
    }

    public static SWS_SplineMove CreateOnce(UnityEngine.Transform trans_need_path, string path_res, UnityEngine.Vector3 pos_local, UnityEngine.Quaternion rot_local, System.Action onPathCompleteCB = null, float runSpeedPer = 1f, bool setAhead = false, float ahead_speed = 1f)
    {
        SWS_SplineMove ret = null;
        // The lambda captures ret, which holds the new component once Create returns; at the path
        // end it stops immediately, which destroys the path and the clone, and then calls the
        // caller's callback.
        ret = Create(trans_need_path, path_res, pos_local, rot_local, delegate () { ret.StopPathMove(0f, onPathCompleteCB); }, runSpeedPer, setAhead, ahead_speed);
        return ret;
    }


    void Start()
    {
    }

    void Update()
    {
        if (onMove)
        {
            if (setAhead)
            {
                SetAhead();
            }
        }
        // Runs every frame, even before StartPathMove, so a destroyed mover tears down the path
        // right away.
        CheckNoTransDestroy();
    }

    void OnDestroy()
    {
        CancelPathStartStopTween();
    }

    public bool IsMoveOnPath
    {
        get
        {
            return moveOnPath;
        }
    }

    public splineMove MyPath
    {
        get
        {
            return path;
        }
    }

    void SetMoveOnPath(UnityEngine.Transform go_need_path, System.Action onPathCompleteCB = null, float speed = 1f)
    {
        transNeedPath = go_need_path;
        // The splineMove lives on the mover, not on this clone, which is why DestroyPath removes
        // it separately.
        path = transNeedPath.gameObject.AddComponent<splineMove>();
        path.pathContainer = GetComponent<PathManager>();
        // With setAhead the path leaves rotation alone and SetAhead turns the mover; otherwise
        // splineMove orients the mover with Z rotation locked.
        if (setAhead)
        {
            path.pathMode = PathMode.Ignore;
        }
        else
        {
            path.lockRotation = AxisConstraint.Z;
        }
        path.movementEnd.AddListener(OnPathComplete);
        this.onPathCompleteCB = onPathCompleteCB;
        moveOnPath = true;

        // Sets the path's speed at once, so a later StartPathMove ramp starts from this value
        // unless a pause has brought it to 0.
        SetSpeed(speed);
    }

    public void StartPathMove(float startup_time = 0f, float speed_scale = 1f, System.Action onStartUpOver = null)
    {
        if (path == null)
            return;
        CancelPathStartStopTween();
        // Ramps path speed from its current value up to the stored target speed over startup_time;
        // zero makes it immediate. The stored target speed itself is left as it is.
        pathStartStopTween = DOTween.To(() => path.speed, x => path.ChangeSpeed(x), speed, startup_time);
        pathStartStopTween.onComplete = delegate ()
        {
            CancelPathStartStopTween();
            if (onStartUpOver != null)
            {
                onStartUpOver();
            }
        };
        // A paused path resumes where it stopped; otherwise movement begins from the path start.
        if (path.IsPaused())
            path.Resume();
        else
            path.StartMove();
        onMove = true;
    }

    public void PausePathMove(float brake_time = 0f, System.Action onBrakeOver = null)
    {
        if (path == null)
            return;
        CancelPathStartStopTween();
        // A zero or negative brake_time pauses immediately and calls onBrakeOver synchronously.
        if (0f >= brake_time)
        {
            onMove = false;
            CancelPathStartStopTween();
            path.Pause(0f);

            if (onBrakeOver != null)
            {
                onBrakeOver();
            }
        }
        else
        {
            // Brakes by tweening the path's speed to 0, then pauses; the stored target speed is
            // kept, so StartPathMove ramps back up to it.
            pathStartStopTween = DOTween.To(() => path.speed, x => path.ChangeSpeed(x), 0f, brake_time);
            pathStartStopTween.onComplete = delegate ()
            {
                onMove = false;
                CancelPathStartStopTween();
                path.Pause(0f);

                if (onBrakeOver != null)
                {
                    onBrakeOver();
                }
            };
        }
    }

    void CancelPathStartStopTween()
    {
        if (pathStartStopTween != null)
        {
            // onComplete is cleared before Kill so that a killed ramp never runs its pause or
            // startup callback.
            pathStartStopTween.onComplete = null;
            pathStartStopTween.Kill();
            pathStartStopTween = null;
        }
    }

    public void StopPathMove(float stop_time = 0f, System.Action onStopOver = null)
    {
        if (path == null)
            return;
        // The stop work runs as the brake callback: with stop_time 2 the mover slows to 0 over 2
        // seconds, then the path and this clone are destroyed and onStopOver runs.
        System.Action stopAfterBrake = new System.Action(() =>
        {
            path.Stop();
            onMove = false;
            DestroyPath();
            if (onStopOver != null)
            {
                onStopOver();
            }
        });
        PausePathMove(stop_time, stopAfterBrake);
    }

    void DestroyPath()
    {
        CancelPathStartStopTween();

        if (path != null)
        {
            path.movementEnd.RemoveAllListeners();
            path.Stop();
            GameObject.Destroy(path);
        }
        GameObject.Destroy(this.gameObject);

        moveOnPath = false;
    }

    private void CheckNoTransDestroy()
    {
        // This applies only while moveOnPath is true; once the path end has been reached, losing
        // the mover no longer destroys the clone.
        if (this.transNeedPath == null && moveOnPath)
        {
            DestroyPath();
        }
    }

    void OnPathComplete()
    {
        if (IsMoveOnPath)
        {
            // The callback is cleared after its call, so repeated movementEnd events invoke it
            // only once.
            if (null != onPathCompleteCB)
            {
                onPathCompleteCB();
                onPathCompleteCB = null;
            }
            moveOnPath = false;
        }
    }

    public void SetOnPathCompleteCB(System.Action cb)
    {
        // Adds to any callback already set, including the stop wrapper from CreateOnce.
        onPathCompleteCB += cb;
    }

    public void SetSpeed(float speed)
    {
        // With no path, the value is not stored either.
        if (path == null)
            return;
        this.speed = speed;
        path.ChangeSpeed(speed);
    }

    void SetAhead()
    {
        if (transNeedPath == null)
            return;
        Vector3 pos = transNeedPath.position;
        // The first call only records the position.
        if (lastPos == Vector3.zero)
        {
            lastPos = pos;
            return;
        }

        Vector3 v3Dir = pos - lastPos;
        // Turning is kept on the horizontal plane; a mover that has not moved this frame keeps
        // its facing.
        v3Dir.y = 0f;
        if (v3Dir == Vector3.zero)
            return;
        Quaternion rotation = Quaternion.LookRotation(v3Dir);
        // The Slerp fraction is ahead_speed * speed * deltaTime: with ahead_speed 1, speed 2 and a
        // 0.02 s frame it closes 4% of the angle this frame, and values of 1 or more snap straight
        // to the direction.
        transNeedPath.rotation = Quaternion.Slerp(transNeedPath.rotation, rotation, ahead_speed * speed * Time.deltaTime);
        lastPos = pos;
    }

    public void SetWayPointEnd(UnityEngine.Vector3 end_pos_world)
    {
        if (onMove)
        {
            UnityEngine.Debug.Log("只能在开始移动前初始化前修改");
            return;
        }
        // Treats the clone's last child as the final waypoint and moves it to a world position;
        // this is only allowed before moving starts.
        transform.GetChild(transform.childCount - 1).position = end_pos_world;
    }
}
