using System.Collections.Generic;
using UnityEngine;

namespace MyPathMove
{
    // 路线基类: 由子类生成线路上的点, PathGroup 把子物体上的路线首尾相接
    public abstract class PathBase : MonoBehaviour
    {
        /// <summary>
        /// 生成线路点
        /// </summary>
        protected abstract void Init();

        /// <summary>
        /// 返回线路所有点 (世界坐标)
        /// </summary>
        public abstract List<Vector3> getPoints();
    }
}
