/*
 * Builds fixed sample data for debugging: three score-range buckets with counts, and four labelled
 * values. Each call returns new lists of new objects, in the order they are added. The column list
 * reads the shared static testCount on every call, so changing it between calls changes only the
 * first item's value.
 */
using Rain.Lesson;
using System.Collections.Generic;
using System.Linq;

namespace Rain.Debug
{
    public static class DebugData
    {
        /// <summary>
        /// Mutable and shared by all callers; for example, setting it to 2 makes item A's value 3.
        /// </summary>
        public static int testCount = 0;

        public static List<QuizRusultData> GetFakeDataList()
        {
            List<QuizRusultData> x = new List<QuizRusultData>();

            QuizRusultData ad = new QuizRusultData()
            {
                from = 10,
                to = 60,
                count = 1
            };

            // The ranges meet end to end (10-60, 60-80, 80-100), and the counts total 12 across
            // the buckets.
            QuizRusultData bd = new QuizRusultData()
            {
                from = 60,
                to = 80,
                count = 5
            };

            QuizRusultData cd = new QuizRusultData()
            {
                from = 80,
                to = 100,
                count = 6
            };

            x.Add(ad);
            x.Add(bd);
            x.Add(cd);

            return x;

        }


        public static List<ProblemRusultData> GetFakeColumnDatalist()
        {

            List<ProblemRusultData> x = new List<ProblemRusultData>();

            ProblemRusultData ad = new ProblemRusultData()
            {
                label = "A this is item A",
                value = 1 + testCount
            };

            ProblemRusultData bd = new ProblemRusultData()
            {
                label = "B",
                value = 0
            };

            ProblemRusultData cd = new ProblemRusultData()
            {
                label = "C",
                value = 0
            };

            ProblemRusultData dd = new ProblemRusultData()
            {
                label = "D",
                value = 0
            };

            x.Add(ad);
            x.Add(bd);
            x.Add(cd);
            x.Add(dd);

            return x;

        }
    }
}
