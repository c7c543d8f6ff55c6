using Pathfinding.RVO;
using UnityEngine;

/// <summary>
/// Copies the bias into the RVO simulator once at Start; later edits have no effect.
/// </summary>
public class MyRVOSimSetter : MonoBehaviour
{
    public RVOSimulator rvosim;

    //偏移多少度通过对方 左负右正
    [Header("偏移多少度通过对方 左负右正")] public float symmetryBreakingBias = 0.1f;


    // Start is called before the first frame update
    void Start()
    {
        rvosim.GetSimulator().symmetryBreakingBias = symmetryBreakingBias;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
