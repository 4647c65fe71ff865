/*
 * Returns the whole minutes between two DateTime values, ignoring which one is later; seconds are
 * dropped, so 1 day 2 h 30 min 45 s gives 1440 + 120 + 30 = 1590.
 */
using System;

namespace Client.Base.Tool
{
    /// <summary>
    /// 时间帮助工具
    /// </summary>
    class TimeTool
    {
        /// <summary>
        /// 计算两个时间相隔的分钟数量
        /// </summary>
        /// <param name="DateTime1"></param>
        /// <param name="DateTime2"></param>
        /// <returns></returns>
        public static int DateDiff(DateTime DateTime1, DateTime DateTime2)                                                              //传入两个DateTime型的时间，返回相隔的分钟数
        {
            // Stays 0 if anything in the try block throws, because the catch swallows the
            // exception and falls through to the return.
            int dateDiff = 0;
            try
            {
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);                                                                        //用两个时间产生两个TimeSpan
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                // Duration makes the span non-negative, so swapping the arguments gives the same
                // result.
                TimeSpan ts = ts1.Subtract(ts2).Duration();                                                                                 //两个TimeSpan相减，并求绝对值
                string hour = ts.Hours.ToString();
                string minute = ts.Minutes.ToString();
                string second = ts.Seconds.ToString();
                // Days, Hours and Minutes are the span's separate components, so they are
                // recombined into a total; the Seconds value read above plays no part.
                dateDiff = (ts.Days * 24 * 60 + Convert.ToInt32(hour) * 60 + Convert.ToInt32(minute));
            }
            catch
            {
            }

            return dateDiff;//最后返回时间
        }
    }
}
