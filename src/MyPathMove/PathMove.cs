/*
 * Places this object at the point that lies the public distance along the joined points of path_s,
 * measured from the first point. FixedUpdate retries Init until the joined list has at least two
 * points; isMove then latches and the list is never rebuilt. Update walks on from the stored
 * position when distance grows, restarts from the first point when it shrinks, and stops on the
 * last point past the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyPathMove
{
    public class PathMove : MonoBehaviour
    {
        /// <summary>
        /// 运动路线
        /// </summary>
        public List<PathBase> path_s = new List<PathBase>();
        public PathBase path
        {
            get {
                if (path_s.Count > 0)
                {
                    return path_s[0]; 
                }
                else
                {
                    return null;
                }
            }
        }

        Transform player;
        List<Vector3> linePointList = new List<Vector3>();

        bool isMove;
        /// <summary>
        /// Index of the current segment's end point, so the segment runs from lineItem-1 to
        /// lineItem. lineCurDistance holds how far along that segment the object is.
        /// </summary>
        int lineItem = 1;
        float lineDistance;
        float lineCurDistance;
        /// <summary>
        /// 距离（主要）首尾的距离
        /// </summary>
        public float distance;
        float curDistance;

        private void Awake()
        {
            player = transform;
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
            if (!isMove)
            {
                return;
            }

            if (distance != curDistance)
            {
                if (distance < curDistance)
                {
                    curDistance = 0;
                }
                if (curDistance == 0)
                {
                    lineItem = 1;
                    lineCurDistance = 0;
                   
                }
                // Example: points (0,0,0),(3,0,0),(3,4,0) and distance 5 from 0. The 3-long first
                // segment is used up with 2 left over, lineItem becomes 2, and then 2 of the
                // 4-long second segment is walked.
                float d = distance - curDistance;
                while (d > 0)
                {
                    if (lineItem >= linePointList.Count)
                    {
                        break;
                    }
                    lineCurDistance += d;
                    lineDistance = Vector3.Distance(linePointList[lineItem - 1], linePointList[lineItem]);
                    if (lineCurDistance >= lineDistance)
                    {
                        d = lineCurDistance - lineDistance;
                        lineItem++;
                        lineCurDistance = 0;
                    }
                    else
                    {
                        d = 0;
                    }
                }
                // A negative distance walks nothing, so the walked distance is kept at 0.
                curDistance = Mathf.Max(distance, 0);
            }
            Vector3 v;
            if (lineItem < linePointList.Count)
            {
                // At the start of a segment the start point is used directly, so no ratio is
                // computed.
                if (lineCurDistance == 0)
                {
                    v = linePointList[lineItem - 1];
                }
                else
                {
                    // In the example above, the ratio is 2/4, which gives (3,2,0).
                    v = Vector3.Lerp(linePointList[lineItem - 1], linePointList[lineItem], lineCurDistance / lineDistance);
                }
            }
            else
            {
                // Past the last segment the object stays on the final point.
                v = linePointList[linePointList.Count - 1];
            }
            player.position = v;
        }


        //设置路线
        void Init()
        {
            if (isMove)
            {
                return;
            }
            linePointList = PathGroup.addPathS(path_s);
            if (linePointList.Count >= 2)
            {
                isMove = true;
            }
        }
    }
}
