/*
 * Builds one polyline from the PathBase components on this object's direct children, in child
 * order, and returns it from getPoints. Init gathers the children and passes them to the static
 * addPathS, which joins their point lists. FixedUpdate and OnDrawGizmos both call Init, so the
 * list is rebuilt on every physics step and every gizmo pass.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyPathMove
{
    public class PathGroup : PathBase
    {
        List<PathBase> path_s = new List<PathBase>();
        List<Vector3> linePointList = new List<Vector3>();


        private void Awake()
        {
            
        }

        // Start is called before the first frame update
        void Start()
        {

        }

        private void FixedUpdate()
        {
            Init();
        }

        // Update is called once per frame
        void Update()
        {

        }

        protected override void Init()
        {
            path_s = new List<PathBase>();

            for (int i = 0; i < transform.childCount; i++)
            {
                // Only direct children are checked, and a child without a PathBase is skipped.
                PathBase p = transform.GetChild(i).GetComponent<PathBase>();
                if (p != null)
                {
                    path_s.Add(p);
                }
            }

            linePointList = addPathS(path_s);
        }

        public void OnDrawGizmos()
        {
            Init();
            // Each consecutive pair of points is drawn as a yellow segment, so fewer than two
            // points draw nothing.
            for (int i = 0; i < linePointList.Count - 1; i++)
            {
                Debug.DrawLine(linePointList[i], linePointList[i + 1], Color.yellow);
            }
        }

        /// <summary>
        /// 返回线路所有点
        /// </summary>
        /// <returns></returns>
        public override List<Vector3> getPoints()
        {
            // Returns the field built by the last Init, not a copy.
            return linePointList;
        }

        /// <summary>
        /// 添加路线组
        /// </summary>
        /// <param name="path_s"></param>
        public static List<Vector3> addPathS(List<PathBase> path_s)
        {
            List<Vector3> linePointList = new List<Vector3>();
            for (int i = 0; i < path_s.Count; i++)
            {
                List<Vector3> lps = path_s[i].getPoints();
                // One empty path makes the whole result empty, which discards the points already
                // joined.
                if (lps.Count <= 0)
                {
                    return new List<Vector3>();
                }
                int start = -1;
                if (linePointList.Count > 0 && lps.Count > 0)
                {
                    //两个点相同,下一个将第一个点删除
                    if (linePointList[linePointList.Count - 1].Equals(lps[0]))
                    {
                        // Example: with [A,B] joined and next [B,C], start is 2, AddRange gives
                        // [A,B,B,C] and RemoveAt(2) leaves [A,B,C]. The two points must be exactly
                        // equal for this to happen.
                        start = linePointList.Count;
                    }
                }
                linePointList.AddRange(lps);
                //删除重复点
                if (start >= 0)
                {
                    linePointList.RemoveAt(start);
                }
            }

            return linePointList;
        }
    }
}
