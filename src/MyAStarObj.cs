/*
 * Drives an A* Pathfinding AIPath toward one destination at a time and calls a callback on
 * arrival. Awake stops the agent and disables its RVO and navmesh cut. SetTarget starts moving
 * and, with useCol, turns RVO avoidance on and the navmesh cut off, while ClearTarget reverses
 * both. Update ends the move on arrival or after two seconds without moving, and retargets to a
 * midpoint while the seeker's path is in error.
 */
using System;
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;

public class MyAStarObj : MonoBehaviour
{
    private AIPath ai;
    private Seeker seeker;
    [HideInInspector] public bool useCol;
    [HideInInspector] public bool isTargetIng;
    private Action targetEd;
    private Vector3 lastV3 = Vector3.zero;
    private float noMoveTime = 0;
    private const float k_noMoveTime = 2f;
    private RVOController rc;
    private float moveTime = 0;
    private NavmeshCut navCut;
    private float noPathTime = 0;

    private void Awake()
    {
        ai = GetComponent<AIPath>();
        if (ai == null) Debug.LogError("Error : This MyAStarObj don't have an IAstarAI.");
        ai.canMove = false;

        seeker = GetComponent<Seeker>();
        if (seeker == null) Debug.LogError("Error : This MyAStarObj don't have an Seeker.");

        rc = GetComponent<RVOController>();
        if (rc != null)
        {
            rc.enabled = false;
        }


        navCut = GetComponent<NavmeshCut>();
        if (navCut != null)
        {
            navCut.enabled = false;
        }


        // Added at runtime so paths are simplified with graph raycasts only, not physics raycasts.
        var modify = gameObject.AddComponent<RaycastModifier>();
        modify.quality = RaycastModifier.Quality.Low;
        modify.useRaycasting = false;
        modify.useGraphRaycasting = true;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var curV3 = transform.localPosition;
        // Movement under 0.1 units in local position counts as standing still; after k_noMoveTime
        // seconds of that, the target counts as reached.
        if (Vector3.Distance(lastV3, curV3) > 0.1f)
        {
            noMoveTime = 0;
            lastV3 = curV3;
        }
        else
        {
            noMoveTime += Time.deltaTime;
        }

        if (isTargetIng)
        {
            var tg_distance = Vector3.Distance(transform.position, ai.destination);
            if (ai.reachedDestination || tg_distance <= ai.endReachedDistance || noMoveTime >= k_noMoveTime)
            {
                ClearTarget(true);
            }
        }

        if (isTargetIng)
        {
            if (moveTime < k_noMoveTime)
            {
                moveTime += Time.deltaTime;
            }
            else
            {
                // Once k_noMoveTime seconds of moving have passed, RVO is enabled again each frame
                // if useCol is set.
                if (rc != null && useCol)
                {
                    rc.enabled = true;
                }
            }
        }

        CheckPathError();
    }

    public void SetTarget(Vector3 v3, System.Action targetEd = null)
    {
        isTargetIng = true;
        ai.canMove = true;
        ai.destination = v3;
        noMoveTime = 0;
        if (rc != null && useCol)
        {
            rc.enabled = true;
        }

        if (navCut != null && useCol)
        {
            navCut.enabled = false;
        }

        moveTime = 0;
        this.targetEd = targetEd;
    }

    public void ClearTarget(bool aIsTargetEd = false)
    {
        ai.canMove = false;
        // The callback is taken and the state reset before invoking it, so a callback that calls
        // SetTarget is not undone.
        var tg = aIsTargetEd ? targetEd : null;
        targetEd = null;
        isTargetIng = false;
        if (rc != null && useCol)
        {
            rc.enabled = false;
        }

        if (navCut != null && useCol)
        {
            navCut.enabled = true;
        }

        noPathTime = 0;
        tg?.Invoke();
    }

    public float GetTargetRemainingDistance()
    {
        return ai.remainingDistance;
    }

    public float GetRunSpeed()
    {
        return ai.maxSpeed;
    }

    public void SetRunSpeed(float speed)
    {
        ai.maxSpeed = speed;
    }
    
    public void SetRotSpeed(float speed)
    {
        ai.rotationSpeed = speed;
    }

    private void CheckPathError()
    {
        if (isTargetIng)
        {
            if (seeker != null && seeker.GetCurrentPath() != null && seeker.GetCurrentPath().error)
            {
                var dt = Time.deltaTime;
                noPathTime += dt;
                // While the path stays in error, the agent is pushed forward at maxSpeed; once the
                // error outlasts repathRate, it heads for a midpoint instead.
                if (noPathTime > ai.repathRate)
                {
                    noPathTime = 0;
                    Debug.Log("SetMiddleTarget");
                    SetMiddleTarget();
                }
                else
                {
                    transform.Translate(transform.forward * ai.maxSpeed * dt, Space.World);
                }
            }
        }
        else
        {
            noPathTime = 0;
        }
    }


    public void SetMiddleTarget()
    {
        // Targets the midpoint of here and the destination, at the destination's height, keeping
        // the same arrival callback. For example, from (0,0,0) toward (10,2,4) it is (5,2,2).
        var pos = (transform.position + ai.destination) / 2;
        pos.y = ai.destination.y;
        SetTarget(pos, targetEd);
    }
}
