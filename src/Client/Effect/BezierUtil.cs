/*
 * Math helpers for curved and straight movement between points. They provide a Bezier point
 * formula, a sampler that turns it into an array of points, and a two-point linear blend.
 */
using UnityEngine;


namespace Client.Effect
{
    public static class BezierUtil
    {
        public static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {

            // Computes the quadratic Bezier (1-t)^2*p0 + 2(1-t)t*p1 + t^2*p2. Example: t=0.5 gives
            // 0.25*p0 + 0.5*p1 + 0.25*p2.
            float u = 1 - t;
            float tt = t * t;
            float uu = u * u;

            Vector3 p = (uu) * p0;
            p += 2 * u * t * p1;
            p += tt * p2;
            return p;
        }


        public static Vector3[] GetBeizerList(Vector3 startPoint,Vector3 controlPoint,Vector3 endPoint,int segmentNum) 
        {
            // A segmentNum of 0 returns an empty array, and a negative one throws when the array
            // is created.
            Vector3[] path = new Vector3[segmentNum];

            //这里从起点算贝塞尔曲线，方便计算  
            for (int i = 1; i <= segmentNum; i++)
            {
                // t runs from 1/segmentNum to 1, so the start point is left out and the last entry
                // equals endPoint. Example: segmentNum 4 gives t = 0.25, 0.5, 0.75 and 1.
                float t = i / (float)segmentNum;
                Vector3 pixel = CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
                path[i - 1] = pixel;
                Debug.Log(path[i-1]);
            }

            return path;
        }

        /// <summary>
        /// 曲线插值
        /// </summary>
        /// <param name="P0">负责人物弧度的点的坐标</param>
        /// <param name="P1">人物进行移动的点的坐标</param>
        /// <param name="t">当前在区间内的位置(单位时间内会插值)</param>
        public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, float t)
        {
            Vector3 BezierV3 = Vector3.zero;
            float u = 1 - t;
            // A straight linear blend: t=0 gives P0, t=1 gives P1 and t=0.5 gives the midpoint; t
            // outside 0 to 1 extrapolates.
            BezierV3 = u * P0 + P1 * t;
            return BezierV3;
        }
    }
}
