using System.Collections.Generic;
using UnityEngine;

// 战斗场景上的引用 (场景里绑定), XGame 挂在同一个物体上
public class XGameMono : MonoBehaviour
{
	// 寻路
	public GameObject astar;
	// 场景里的碰撞体 (墙, 障碍)
	public List<Collider> colliderS;
	// 地面
	public Collider floor;
	// 摄影机跟随和控制
	public XCameraFollow cameraFollow;
	public XCameraControl cameraControl;
	// 震屏的摄影机节点
	public Transform camshake;
}
