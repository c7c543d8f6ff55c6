/*
 * Turns an animated character into a ragdoll. Start caches its Animator, the parent
 * CharacterController, the child colliders and rigidbodies and their masses, then Reset keeps the
 * ragdoll parts inert. Explode turns animation off and physics on, pushes the parts away from a
 * point, and after a delay either hides the object or freezes the parts again. XLater handles are
 * kept so that pending actions are cancelled on destroy.
 */
using UnityEngine;
using Pathfinding;

public class XRagdollBoom : MonoBehaviour
{
    [Header("爆炸位置")]
    public Vector3 v3ExplosionPosition;//爆炸位置

    [Header("爆炸力度")]
    public float fExplosionForce = 500;//爆炸力度

    [Header("总体质量")]
    public float totalMass = 1;//总体质量

    [Header("爆炸后是否销毁")]
    public bool is_after_destroy = true;
    [Header("爆炸后多久销毁")]
    public float after_destroy_time = 5;

    private Animator anim;
    private CharacterController cc;
    private Collider[] cols;
    private Rigidbody[] rigidbodies;

    /// <summary>
    /// XLater handles for the delayed test explosion and for the post-explosion action; 0 means
    /// nothing is pending.
    /// </summary>
    private int debugLate = 0;
    private int expLate = 0;

    /// <summary>
    /// Masses read once in Init; Reset scales these rather than the current masses, so repeated
    /// resets do not compound.
    /// </summary>
    private float[] rigidbody_masses = null;

    private void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        if (debugLate != 0)
        {
            XLater.Cancel(debugLate);
        }
        if (expLate != 0)
        {
            XLater.Cancel(expLate);
        }
    }

    private void Init()
    {
        anim = GetComponent<Animator>();
        if (anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }
        cc = GetComponentInParent<CharacterController>();
        cols = GetComponentsInChildren<Collider>();
        rigidbodies = GetComponentsInChildren<Rigidbody>();

        if (rigidbodies != null)
        {
            rigidbody_masses = new float[rigidbodies.Length];
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbody_masses[i] = rigidbodies[i].mass;
            }
        }

        // Reset needs the cached arrays and masses, so it runs last.
        Reset();
    }

    public void EditorTest()
    {
        Reset();

        if(debugLate != 0)
        {
            XLater.Cancel(debugLate);
        }
        if(expLate != 0)
        {
            XLater.Cancel(expLate);
        }
        debugLate = XLater.Do(() => 
        {
            Explode();
        }, 0.5f, false);
    }

    public void Explode()
    {
        Transform par = this.transform.parent;
        if (par != null)
        {
            // The parent's own collider and A* agent movement are turned off, so the parent stops
            // colliding and stops path movement while the body falls.
            var col = par.GetComponent<Collider>();
            if(col != null)
            {
                col.enabled = false;
            }
            var ai = par.GetComponent<IAstarAI>();
            if(ai != null)
            {
                ai.canMove = false;
            }
        }

        Vector3 curPos = this.transform.position;
        if(rigidbodies != null && rigidbodies.Length > 0)
        {
            curPos = rigidbodies[0].transform.position;
            // The explosion centre is the first rigidbody's position at ground height plus the
            // offset: a body at (3, 1.2, 4) with offset (0, -1, 0) gives (3, -1, 4).
            curPos.y = 0;
        }

        Vector3 explodePos = curPos + v3ExplosionPosition;

        //停止动画
        if(anim != null)
        {
            anim.enabled = false;
        }
        if (cc != null)
            cc.enabled = false;

        if (cols != null)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = true;
            }
        }

        if(rigidbodies != null)
        {
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbodies[i].isKinematic = false;
            }
        }

        if (rigidbodies != null && rigidbodies.Length > 0)
        {
            rigidbodies[0].AddExplosionForce(fExplosionForce, explodePos, 0, 0);
            //小尾巴飞起来
            for (int i = 11; i < rigidbodies.Length; i++)
            {
                rigidbodies[i].AddExplosionForce(fExplosionForce / 20, explodePos, 0, 0);
            }
        }

        // The parent's collider and agent stay disabled in both branches; Reset does not restore
        // them.
        if (is_after_destroy)
        {
            expLate = XLater.Do(() =>
            {
                HideTrans();
            }, after_destroy_time, false);
        }
        else
        {
            expLate = XLater.Do(() =>
            {
                DisEnableCols();
            }, after_destroy_time, false);
        }
    }

    /// <summary>
    /// 隐藏自己
    /// </summary>
    void HideTrans()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 禁用所有碰撞
    /// </summary>
    void DisEnableCols()
    {
        if (cols != null)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }
        }
        if (rigidbodies != null)
        {
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbodies[i].isKinematic = true;
            }
        }
    }

    /// <summary>
    /// 初始化 复位状态
    /// </summary>
    void Reset()
    {
        this.gameObject.SetActive(true);
        if (anim != null)
        {
            anim.enabled = true;
        }
        if (cc != null)
        {
            cc.enabled = true;
        }
        if (cols != null)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }
        }
        if (rigidbodies != null)
        {
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                // Example: an original mass of 2 with totalMass 1.5 gives 3.
                rigidbodies[i].mass = rigidbody_masses[i] * totalMass;
                rigidbodies[i].isKinematic = true;
            }
        }
    }
}
