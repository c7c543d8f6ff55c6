using UnityEngine;
using System;

/// <summary>
/// Same target contract as MoveAStarInterface, plus a time to turn toward the move direction.
/// </summary>
public interface MoveTarMoveInterface
{
	/// <summary>
	/// 设置移动速度
	/// </summary>
	/// <param name="speedRat"></param>
	void SetRunSpeed(float speedRat);

	/// <summary>
	/// 清除寻路目标
	/// </summary>
	void ClearTarget(bool aIsTargetEd = false);

	/// <summary>
	/// 设置寻路目标
	/// </summary>
	/// <param name="v3">位置</param>
	/// <param name="targetEd">回调</param>
	void SetTarget(Vector3 v3, Action targetEd = null);
    
	/// <summary>
    /// 设置转向多长时间到移动方向
    /// </summary>
	void SetRotToHeadTime(float time);
}
