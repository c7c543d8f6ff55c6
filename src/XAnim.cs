using UnityEngine;

// 界面动画: 持有本物体或子物体上的 Animator
public class XAnim : MonoBehaviour
{
	public Animator ani;

	void Awake()
	{
		ani = GetComponent<Animator>();
		if (ani == null)
		{
			ani = GetComponentInChildren<Animator>(true);
		}
	}
}
