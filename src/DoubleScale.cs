/*
 * Steps a zoom factor through a fixed list from 0.5 to 3.0. It keeps static ReachMax and ReachMin
 * flags, shared by all callers, that mark the ends. IndexOf uses exact equality, so a value not in
 * the list is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Rain
{
    public static class DoubleScale
    {
        static List<double> scales = new List<double>() { 0.5, 1.0, 1.5, 2.0, 3.0 };

        public static bool ReachMax = false;
        public static bool ReachMin = false;

        public static void Compare(double s)
        {
            // Only sets the flags: 0.5 sets ReachMin, 3.0 sets ReachMax, and any other value
            // clears both.
            int cur = scales.IndexOf(s);
            if (cur == 0)
            {
                ReachMax = false;
                ReachMin = true;
            }
            else if (cur == scales.Count - 1)
            {
                ReachMax = true;
                ReachMin = false;
            }
            else
            {
                ReachMax = false;
                ReachMin = false;
            }
        }
        /// <summary>
        /// GetNext(2.0) returns 3.0 and sets ReachMax. GetNext(1.0) returns 1.5 and clears both
        /// flags.
        /// </summary>
        public static double GetNext(double s)
        {
            double ret = s;
            int cur = scales.IndexOf(s);
            if (cur >= 0 && cur < scales.Count - 1)
            {
                ret = scales[cur + 1];
            }
            if (cur + 1 == scales.Count - 1)
            {
                ReachMax = true;
                ReachMin = false;
            }
            else
            {
                ReachMax = false;
                ReachMin = false;
            }
            return ret;
        }
        /// <summary>
        /// GetPrevious(1.0) returns 0.5 and sets ReachMin.
        /// </summary>
        public static double GetPrevious(double s)
        {
            double ret = s;
            int cur = scales.IndexOf(s);
            if (cur > 0 && cur < scales.Count)
            {
                ret = scales[cur - 1];
            }
            if (cur - 1 == 0)
            {
                ReachMin = true;
                ReachMax = false;
            }
            else
            {
                ReachMin = false;
                ReachMax = false;
            }
            return ret;
        }
    }
}
