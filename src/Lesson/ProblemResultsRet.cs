/*
 * A problem-results record: problem id, totals, the answer string, a list of ProblemRusultData
 * entries and a right-answer count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Rain.Lesson
{
    public class ProblemResultsRet: RainRet
    {
        private List<ProblemRusultData> _data;
        
        public int ProblemID { get; set; }
        public int Total { get; set; }
        public int Member { get; set; }
        public string Answer { get; set; }
        public List<ProblemRusultData> Data
        {
            get { return _data; }
            set { _data = value; }
        }
        public int RightCount { get; set; }

    }
}
