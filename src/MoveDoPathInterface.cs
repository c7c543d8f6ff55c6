using UnityEngine;
using System;

/// <summary>
/// Contract for a character following a recorded path file. The path is placed by the world offset
/// and rotation given at creation. Starting, braking and stopping each take a duration and an
/// optional callback for when that phase ends. A zero duration applies the change at once.
/// </summary>
public interface MoveDoPathInterface
{
    /// <summary>
    /// 创建寻路
    /// </summary>
    /// <param name="path_res">路线文件（在NPCMonster/move目录下）</param>
    /// <param name="pos_world">偏移位置</param>
    /// <param name="rot_world">偏移旋转</param>
    void CreateMyPath(Transform trans_need_path, string path_res, Vector3 pos_world, Quaternion rot_world, Action onPathCompleteCB = null, float runSpeedPer = 1f, bool setAhead = false);

	/// <summary>
	/// 创建1次寻路
	/// </summary>
	/// <param name="path_res">路线文件（在NPCMonster/move目录下）</param>
	/// <param name="pos_world">偏移位置</param>
	/// <param name="rot_world">偏移旋转</param>
	void CreateMyPathOnce(Transform trans_need_path, string path_res, Vector3 pos_world, Quaternion rot_world, Action onPathCompleteCB = null, float runSpeedPer = 1f, bool setAhead = false);
    /// <summary>
    /// 开始移动
    /// </summary>
    /// <param name="startup_time">启动时间</param>
    /// <param name="speed_scale">启动过程中的速度衰减比例（第一帧移动距离等于 1 / speed_scale）</param>
    /// <param name="onStartUpOver">启动结束回调</param>
    void StartMove(float startup_time = 0, float speed_scale = 1, Action onStartUpOver = null);

    /// <summary>
    /// 暂停移动（定时递减）
    /// </summary>
    /// <param name="brake_time">递减时间（0表示无减速）</param>
    /// <param name="onBrakeOver">制动完成回调</param>
    void PauseMove(float brake_time = 0, Action onBrakeOver = null);

    /// <summary>
    /// 暂停移动（速度变为0）
    /// </summary>
    void StopMove(float stop_time = 0, Action onStopOver = null);

    /// <summary>
    /// 更改速度
    /// </summary>
    /// <param name="speed"></param>
    void ChangeSpeed(float speed);
}
