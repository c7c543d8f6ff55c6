/*
 * Moves a Transform along a DOTweenPath loaded from a resource, with eased start, brake and stop.
 * Create clones the path under a new parent object placed beside the target and attaches this
 * component. The target then either becomes a child of the path object or has its pose copied from
 * it each frame in Update. StartPathMove and PausePathMove ramp the path tween's timeScale through
 * a second tween held in pathStartStopTween, and StopPathMove brakes and then destroys the parent
 * object. onMove gates the per-frame copying and facing, while moveOnPath guards the one-shot
 * completion callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DOTweenPathMove : MonoBehaviour
{
    DG.Tweening.DOTweenPath path;//路径
    DG.Tweening.Tweener pathStartStopTween;
    System.Action onPathCompleteCB;
    public Transform transNeedPath;//需要跟随的路径的物体
    bool moveOnPath = false;
    GameObject parent;
    Vector3 lastPos = Vector3.zero;
    float speedTimeScale = 1f;
    float defaultDuration;
    bool setAhead = false;
    bool onMove = false;
    bool isSetChild = false;

    public static DOTweenPathMove Create(Transform trans_need_path, string path_res, Vector3 pos_local, Quaternion rot_local
    , bool isSetChild = false, System.Action onPathCompleteCB = null, float runSpeedPer = 1f, bool setAhead = false)
    {
        if (trans_need_path == null)
        {
            return null;
        }

        if (string.IsNullOrEmpty(path_res))
        {
            return null;
        }

        GameObject go = XTools.Clone(path_res);

        if (go == null)
        {
            return null;
        }

        DG.Tweening.DOTweenPath tpath = go.GetComponent<DG.Tweening.DOTweenPath>();

        if (tpath == null)
        {
            Debug.Log("path_res has no DOTweenPath path_res:" + path_res);
            UnityEngine.Object.Destroy(go);
            return null;
        }

        // The new parent takes the target's old parent, so pos_local and rot_local are in the same
        // space as the target's own local pose; the cloned path sits at the parent's origin.
        GameObject parent = new GameObject(go.name + "PathParent");

        Transform oldParent = trans_need_path.parent;

        if (oldParent != null)
        {
            parent.transform.SetParent(oldParent, false);
        }

        parent.transform.localPosition = pos_local;
        parent.transform.localRotation = rot_local;

        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.name = go.name + "_pathmove";

        DOTweenPathMove pathMove = go.AddComponent<DOTweenPathMove>();

        pathMove.SetMoveOnPath(trans_need_path, tpath, isSetChild, onPathCompleteCB, runSpeedPer);
        pathMove.parent = parent;
        pathMove.setAhead = setAhead;

        return pathMove;
    }

    public static DOTweenPathMove CreateOnce(Transform trans_need_path, string path_res, Vector3 pos_local, Quaternion rot_local
    , bool isSetChild = false, System.Action onPathCompleteCB = null, float runSpeedPer = 1f, bool setAhead = false)
    {
        DOTweenPathMove ret = null;
        // ret is assigned before the path can complete, so the closure sees it. On completion the
        // path is stopped at once, and onPathCompleteCB runs just before the path objects are
        // destroyed.
        ret = Create(trans_need_path, path_res, pos_local, rot_local, isSetChild, ()=> {
            ret.StopPathMove(0f, onPathCompleteCB);
        }, runSpeedPer, setAhead);
        return ret;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (onMove)
        {
            if (!isSetChild)
            {
                SyncPosAndRot();
            }

            if (setAhead)
            {
                SetAhead();
            }
        }

    }

    private void OnDestroy()
    {
        StopPathStartStopTween();
    }

    public bool IsMoveOnPath { get { return moveOnPath; } }
    public DOTweenPath MyPath { get { return path; } }
    public Tween MyPathTween
    {
        get
        {
            if(path != null)
            {
                return path.GetTween();
            }

            return null;
        }
    }

    public DG.Tweening.Plugins.Core.PathCore.Path MyPathPath
    {
        get
        {
            return MyPath.path;
        }
    }

    void SetMoveOnPath(Transform go_need_path, DG.Tweening.DOTweenPath tpath, bool isSetChild = false, System.Action onPathCompleteCB = null, float runSpeedPer = 1f)
    {
        this.isSetChild = isSetChild;
        path = tpath;
        transNeedPath = go_need_path;

        // As a child at zero local pose, the target follows the path object through the hierarchy,
        // and Update skips SyncPosAndRot for it.
        if (isSetChild)
        {
            transNeedPath.transform.SetParent(transform);
            transNeedPath.transform.localPosition = Vector3.zero;
            transNeedPath.transform.localRotation = Quaternion.identity;
        }
        
        // Hooks completion and sets the starting timeScale; the later speed ramps aim at
        // speedTimeScale times their factor.
        MyPathTween.onComplete = OnPathComplete;
        this.onPathCompleteCB = onPathCompleteCB;
        moveOnPath = true;
        speedTimeScale = runSpeedPer;
        path.GetTween().timeScale = speedTimeScale;
    }


    /// <summary>开始移动  启动加速过程或失速过程</summary>  
    /// <param name="startup_time">启动时间</param>
    /// <param name="speed_scale">启动后速度 倍率：new = oldspeed * speed_scale</param>
    public void StartPathMove(float startup_time = 0f, float speed_scale = 1f, System.Action onStartUpOver = null)
    {
        if (path == null)
        {
            return;
        }

        StopPathStartStopTween();
        // Ramps timeScale from its current value (0 after a pause) to speedTimeScale * speed_scale
        // over startup_time. For example, runSpeedPer 1.5 and speed_scale 2 end at 3.
        pathStartStopTween = DOTween.To(() =>
        {
            return path.GetTween().timeScale;
        }, x =>
        {
            path.GetTween().timeScale = x;
        }, this.speedTimeScale * speed_scale, startup_time);

        pathStartStopTween.onComplete = () =>
        {
            StopPathStartStopTween();

            onStartUpOver?.Invoke();
        };
        path.DOPlay();
        onMove = true;
    }

    /// <summary>暂停路径移动  brake_time为刹住时间</summary>
    public void PausePathMove(float brake_time = 0f, System.Action onBrakeOver = null)
    {

        if (path == null)
        {
            return;
        }
        StopPathStartStopTween();

        // Without brake time the path pauses and onBrakeOver runs right away. Otherwise timeScale
        // eases to 0, and the same steps run when that ramp completes.
        if (brake_time <= 0)
        {
            onMove = false;
            StopPathStartStopTween();
            path.DOPause();
            onBrakeOver?.Invoke();
            return;
        }

        pathStartStopTween = DOTween.To(() =>
        {
            return path.GetTween().timeScale;
        }, x =>
        {
            path.GetTween().timeScale = x;
        }, 0f, brake_time);

        pathStartStopTween.onComplete = () =>
        {
            onMove = false;
            StopPathStartStopTween();
            path.DOPause();
            onBrakeOver?.Invoke();
        };

    }

    /// <summary>
    /// Each new ramp first drops the previous one together with its completion action, so only one
    /// tween writes timeScale at a time.
    /// </summary>
    void StopPathStartStopTween()
    {
        if (pathStartStopTween != null)
        {
            pathStartStopTween.onComplete = null;
            pathStartStopTween.Kill();
            pathStartStopTween = null;
        }
    }



    /// <summary>停止路径移动</summary>
    public void StopPathMove(float stop_time = 0f, System.Action onStopOver = null)
    {
        if (path == null)
        {
            return;
        }

        // The caller's onStopOver is the first entry of the multicast, so it runs while the path
        // and parent still exist; DestroyPath follows it.
        System.Action m_onStopOver = () =>
        {
            onStopOver?.Invoke();
        };

        m_onStopOver += () =>
        {
            onMove = false;
            DestroyPath();
        };

        PausePathMove(stop_time, m_onStopOver);


    }

    void DestroyPath()
    {
        onPathCompleteCB = null;

        if (pathStartStopTween != null)
        {
            pathStartStopTween.Kill();
            pathStartStopTween = null;
        }

        if (path != null)
        {
            if (path.GetTween() != null)
            {
                path.GetTween().Kill();
            }

            // Destroying parent also removes the path object and this component beneath it;
            // without a parent, only this object is destroyed.
            if(parent != null)
            {
                // A child target is handed back to its old parent before the path objects go.
                if (isSetChild && transNeedPath != null)
                {
                    transNeedPath.SetParent(parent.transform.parent, true);
                }
                Destroy(parent);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        moveOnPath = false;
    }

    void OnPathComplete()
    {
        // moveOnPath makes the completion callback fire at most once, and DestroyPath clears the
        // callback so a destroyed path reports nothing.
        if (IsMoveOnPath)
        {
            onPathCompleteCB?.Invoke();
            onPathCompleteCB = null;
            moveOnPath = false;
        }
    }

    public void SetOnPathCompleteCB(System.Action cb)
    {
        // Adds to any callback already set rather than replacing it.
        this.onPathCompleteCB += cb;
    }

    public void SetPathduration(float duration)
    {
        if (path != null)
        {
            path.duration = duration;
        }

    }

    public void SetPathTimeScale(float scale)
    {
        this.speedTimeScale = scale;
        path.GetTween().timeScale = scale;
    }

    public void SetSpeed(float speed)
    {
        if(path == null)
        {
            return;
        }
        if (!path.isSpeedBased)
        {
            return;
        }
      
        // Only speed-based paths are adjusted. timeScale becomes speed / duration, e.g. speed 10
        // and duration 5 give 2, and that value is also the target of later speed ramps.
        var scale = speed / path.duration;//这是个冗余的计算　实际影响scale为duration
        SetPathTimeScale(scale);
    }

    void SetAhead()
    {
        var pos = transNeedPath.position;

        // A zero lastPos counts as not yet recorded, so the first call stores the position and
        // leaves the rotation alone.
        if(lastPos == Vector3.zero)
        {
            lastPos = pos;
            return;
        }

        var move_direction = pos - lastPos;
        // Flattened so the facing only yaws; a standstill keeps the last facing.
        move_direction.y = 0;
        if (move_direction == Vector3.zero)
        {
            return;
        }

        transNeedPath.rotation = Quaternion.LookRotation(move_direction);
        lastPos = pos;
    }

    void SyncPosAndRot()
    {
        if (transNeedPath == null)
        {
            return;
        }
        Transform oldParent = transNeedPath.parent;

        // Recomputes the target's local pose against its current parent from this path object on
        // every moving frame, through XTools helpers.
        transNeedPath.transform.localPosition = XTools.GetLocalPositionInContainer(transform, oldParent);
        transNeedPath.transform.localRotation = XTools.GetLocalRotationInContainer(transform, oldParent);
    }


    public void SetWayPointEnd(Vector3 end_pos)
    {
        if (MyPathPath != null)
        {
            // Overwrites the last waypoint of the path data with end_pos; nothing else is rebuilt
            // here.
            MyPathPath.wps[MyPathPath.wps.Length - 1] = end_pos;
        }
    }

}
