using UnityEngine;

// 事件物体预制体上的设置
public class XEventObjectMono : MonoBehaviour
{
	// 能否点击
	public bool isClick;
	// 能否被攻击 (作为目标和碰撞)
	public bool isCollider;
}
