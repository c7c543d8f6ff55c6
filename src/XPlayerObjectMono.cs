using UnityEngine;

// 玩家预制体上的引用
public class XPlayerObjectMono : MonoBehaviour
{
	// 模型
	public GameObject model;
	// 下身, 上身, 武器 三个动画
	public Animator ani_lower;
	public Animator ani_upper;
	public Animator ani_weapon;
	// 发射点
	public Transform fire_point;
}
