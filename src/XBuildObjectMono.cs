using UnityEngine;

// 蛋 (孵化建筑) 预制体上的引用
public class XBuildObjectMono : MonoBehaviour
{
	// 出兵点
	public Transform off_point;
	// 可孵化时显示的蛋
	public GameObject dan;
	// 蛋的待机动画
	public Animator ani;
}
