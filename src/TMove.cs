/*
 * Holds two unrelated movers. TarMove walks its object forward along its current facing every
 * frame while a tween turns it toward a target, so it travels a curved line. It stops once it is
 * close enough, or once it is as far from its start as the target was, and then fires the arrival
 * callback. XTweenCurveMoveToTarget hides its object for a delay, then flies it from one transform
 * toward another. Update steers straight at the end at the speed needed to arrive when time runs
 * out, while two chained Y tweens first lift the object by yPLus and then drop it to the end
 * height, and the object is destroyed when time is up.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class TarMove : MonoBehaviour
{
    /// <summary>
    /// 到达目标的判定距离 当大于这个点同时离出生点更远则停止目标
    /// </summary>
    float endReachedDistance = 0.2F;
    /// <summary>
    /// 转头时间
    /// </summary>
    float rotToAheadTime = 1F;
    /// <summary>
    /// 到达目标的回调
    /// </summary>
    [HideInInspector]
    private System.Action targetEd;
    /// <summary>
    /// Zero until SetRunSpeed is called, so a target set earlier only turns the object without
    /// moving it.
    /// </summary>
    private float moveSpeed;
    private Vector3 target;
    private bool onMove = false;
    private Tweener rotTweener = null;
    /// <summary>
    /// Position when SetTarget was called; the travelled distance is measured from here.
    /// </summary>
    private Vector3 orgPos;

	void Awake ()
    {
	
	}

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Move();
	}

    private void OnDestroy()
    {
        CancelRotTweener();
    }

    private void Move()
    {
        if (!onMove)
            return;
        Vector3 orgForward = transform.forward;
        // Movement follows the current facing, not the line to the target, so the path bends while
        // the turn tween runs.
        transform.Translate(orgForward * moveSpeed * Time.deltaTime, Space.World);
        CheckMoveEnd();
    }

    private void CheckMoveEnd()
    {
        float tarOffsetDistance = Vector3.Distance(transform.position, target);
        float orgTargetDistance = Vector3.Distance(target, orgPos);
        float orgChangeDistance = Vector3.Distance(transform.position, orgPos);
        // Example: with start (0,0,0) and target (10,0,0), the move ends at any point 10 units
        // from the start, even if the turn has left it off target.
        if (tarOffsetDistance <= endReachedDistance || orgChangeDistance >= orgTargetDistance)
        {
            ClearTarget(true);
        }
    }

    private void CancelRotTweener()
    {
        if(null != rotTweener)
        {
            rotTweener.Kill();
            rotTweener = null;
        }
    }

    private void SetRot()
    {
        // The target direction is fixed when SetTarget runs; it is not re-aimed during the move.
        Quaternion qua = Quaternion.LookRotation(target - transform.position);
        rotTweener = transform.DOLocalRotateQuaternion(qua, rotToAheadTime);
    }

    /// <summary>
    /// 设置目标
    /// </summary>
    /// <param name="v3">位置</param>
    /// <param name="targetEd">到达目标的回调</param>
    public void SetTarget(Vector3 v3, System.Action targetEd = null)
    {
        CancelRotTweener();
        onMove = true;
        orgPos = transform.position;
        target = v3;
        this.targetEd = targetEd;
        SetRot();
    }

    /// <summary>
    /// 需要停止和移动时 可以执行清除目标
    /// </summary>
    /// <param name="aIsTargetEd">是否是到达目标执行回调 通知外部逻辑</param>
    public void ClearTarget(bool aIsTargetEd = false)
    {
        CancelRotTweener();
        onMove = false;
        System.Action ed = aIsTargetEd ? targetEd : null;
        // Cleared before the call, so a callback that sets a new target keeps its own new
        // callback.
        targetEd = null;
        if (null != ed)
            ed(); 
    }

    public float GetRunSpeed()
    {
        return moveSpeed;
    }

    /// <summary>
    /// 设置移动速度
    /// </summary>
    /// <param name="speed"></param>
    public void SetRunSpeed(float speed)
    {
        moveSpeed = speed;
    }

    public void SetRotToHeadTime(float time)
    {
        rotToAheadTime = time;
    }
}




/// <summary>
/// 曲线移动到指定位置
/// </summary>
public class XTweenCurveMoveToTarget : MonoBehaviour
{
    /// <summary>
    /// 延迟执行时间
    /// </summary>
    public float laterTime;

    /// <summary>
    /// Y移动时间
    /// </summary>
    public float time;
    /// <summary>
    /// 在原先的Y上面加一个新值
    /// </summary>
    public float yPLus;

    Tweener tweener = null;

    /// <summary>
    /// 起始点
    /// </summary>
    public Transform startTrans;
    /// <summary>
    /// 终止点
    /// </summary>
    public Transform endTrans;

    /// <summary>
    /// Only increases while Update runs, which starts after the delayed activation.
    /// </summary>
    float passTime = 0;

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="moveObj"></param>
    /// <param name="startTrans"></param>
    /// <param name="endTrans"></param>
    /// <param name="time"></param>
    /// <param name="yPLus">移动到某个位置时 需要在Y上再加移动的距离 这个是个带方向的距离 如朝上移动0.1 可以输入yPLus = 0.1f</param>
    public static void Create(GameObject moveObj, Transform startTrans, Transform endTrans, float time, float yPLus, float laterTime = 0)
    {
        var comp = moveObj.AddComponent<XTweenCurveMoveToTarget>();
        comp.startTrans = startTrans;
        comp.endTrans = endTrans;
        comp.time = time;
        comp.yPLus = yPLus;
        comp.laterTime = laterTime;
    }

    // Use this for initialization
    void Start()
    {
        if (startTrans == null || endTrans == null)
        {
            DestroySelf();
            return;
        }
        // The object stays hidden during laterTime; Update does not run while it is inactive, so
        // passTime counts from the reveal.
        gameObject.SetActive(false);
        this.Later(() => {
            if (startTrans == null || endTrans == null)
            {
                DestroySelf();
                return;
            }
            gameObject.SetActive(true);
            //曲线移动 上下也需要计算时间占比
            this.transform.position = startTrans.position;
            float nowY = this.transform.position.y;
            // The rise takes 70% of time and the fall the remaining 30%, and both run alongside
            // Update's straight-line move.
            tweener = transform.DOMoveY(nowY + yPLus, time * 0.7f, false).SetEase(Ease.OutQuint);
            tweener.onComplete = delegate ()
            {
                tweener = transform.DOMoveY(endTrans.position.y, time * 0.3f).SetEase(Ease.InQuint);
            };
        }, laterTime, true);
    }

    // Update is called once per frame
    void Update()
    {
        if (startTrans == null || endTrans == null)
        {
            DestroySelf();
            return;
        }
        float t = Time.deltaTime;
        passTime += t;
        //位置差
        float distance = Vector3.Distance(this.transform.position, endTrans.position);
        //剩余时间
        float remainTime = time - passTime;
        if (remainTime <= 0)
        {
            // Destroys the moved object itself, not only this component.
            DestroySelf();
            return;
        }
        // Example: with 6 units left, time 2 and passTime 0.5, speed is 6 / 1.5 = 4, which reaches
        // a still end exactly when time runs out.
        float speed = distance / remainTime;
        Vector3 dir = (endTrans.position - this.transform.position).normalized;
        this.transform.Translate(dir * speed * t, Space.World);
    }

    private void OnDestroy()
    {
        if(null != tweener)
        {
            tweener.onComplete = null;
            tweener.Kill();
            tweener = null;
        }
    }

    private void DestroySelf()
    {
        Destroy(this.gameObject);
    }
}
