// Stand-in for Dynamic Bone (no Unity here): holds the force; no bones are simulated.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public Vector3 m_Force = Vector3.zero;
}
