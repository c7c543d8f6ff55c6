using UnityEngine;

// 基地预制体上的引用
public class XBaseBuildObjectMono : MonoBehaviour
{
	// 出兵点
	public Transform off_point;
	// 死亡时爆炸
	public XRFModelExplode modelBoom;
}
