using UnityEngine;

// 界面动画: BaseView 在本物体或子物体上有 Animator 时添加
public class XAnim : MonoBehaviour
{
}
