using Pathfinding;
using UnityEngine;

// 士兵预制体上的引用
public class XFightObjectMono : MonoBehaviour
{
	// 模型
	public GameObject model;
	// 发射点
	public Transform fire_point;
	// 弹夹里的子弹, 没子弹时隐藏
	public Renderer[] zidan_s;
	// 炸飞效果
	public XRagdollBoom modelBoom;
	// 寻路挖洞, 站定时开启
	public NavmeshCut nav_mesh_cut;
	// 按等级换贴图: texture1_smr 的第 texture1_index 个材质, -1 不换
	public SkinnedMeshRenderer texture1_smr;
	public int texture1_index = -1;
	// 按等级显示的装饰物, 第i个对应等级i+1
	public GameObject[] object1_gos;
	public GameObject[] object2_gos;
	public GameObject[] object3_gos;
	// 表情, 第0个是平常的
	public GameObject[] emote_gos;
}
