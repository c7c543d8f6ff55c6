using UnityEngine;
using Pathfinding;
using System;

/// <summary>
/// Contract for a character that walks to a single target. Clearing or replacing the target decides
/// whether the arrival callback still matters.
/// </summary>
public interface MoveAStarInterface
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
}
