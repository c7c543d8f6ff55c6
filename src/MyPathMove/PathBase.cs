/*
 * Collects the world positions of this object's children in child order as a route; getPoints
 * rebuilds the list on every call, so moved or reordered children are always reflected, and each
 * call returns a new list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyPathMove
{
    // 路线基类: 线路经过子物体的位置 (按顺序), PathGroup 把子物体上的路线首尾相接
    public class PathBase : MonoBehaviour
    {
        List<Vector3> points = new List<Vector3>();

        /// <summary>
        /// 生成线路点
        /// </summary>
        protected virtual void Init()
        {
            points = new List<Vector3>();
            for (int i = 0; i < transform.childCount; i++)
            {
                points.Add(transform.GetChild(i).position);
            }
        }

        /// <summary>
        /// 返回线路所有点 (世界坐标)
        /// </summary>
        public virtual List<Vector3> getPoints()
        {
            Init();
            return points;
        }
    }
}
