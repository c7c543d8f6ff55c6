using UnityEngine;

// 汽车预制体上的引用
public class XCarObjectMono : MonoBehaviour
{
	// 死亡时爆炸
	public XRFModelExplode modelBoom;
	// 车上的蛋, 每掉一点血隐藏一个
	public GameObject[] eggs;
}
