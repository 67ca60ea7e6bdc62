/*
 * A quiz-results record deserialized from JSON. Its Data list of score buckets feeds several
 * computed views for display. IndexList, ValueList, QuizShowList and collection each build a new
 * list from Data on every read and label each bucket by formatting its from/to values through a
 * resource string. Each of these views needs Data to be non-null. They are JsonIgnore, so they are
 * not serialized back.
 */
using Newtonsoft.Json;
using Rain.PieControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Rain.Lesson
{
    public class QuizResultsRet : RainRet
    {
        [JsonIgnore]
        private List<string> PieColors = new List<string>() { "#0670A6", "#34BACF", "#E52C65", "#FF9051", "#FFF35F"};
        [JsonIgnore]
        private List<string> color = new List<string>() { "#9fe0f6", "#3fe3c3", "#9defbf", "#f4d4ad", "#f5f185"};
        public int QuizID { get; set; }
        public bool QuizFinished { get; set; }
        public int Total { get; set; }
        public int Member { get; set; }
        public bool IsAllPoll { get; set; }
        public bool AllPollAnswered { get; set; }
        public string PublishTime { get; set; }
        public string Deadline { get; set; }
        public string AnswerTime { get; set; }
        public string DT { get; set; }
        public int Limit { get; set; }
        public List<QuizRusultData> Data { get; set; }

        [JsonIgnore]
        public List<int> IndexList
        {
            get
            {
                // One entry per bucket position, so three buckets give [0, 1, 2].
                List<int> IndexList = new List<int>();
                for (int i = 0; i < this.Data.Count; i++) {
                    IndexList.Add(i);
                }
                return IndexList;
            }
        }
        [JsonIgnore]
        public List<KeyValuePair<string, int>> ValueList
        {
           get {
                // Pairs each bucket's formatted range label with its count, in Data order.
                List<KeyValuePair<string, int>> valuelist = new List<KeyValuePair<string, int>>();
                foreach (QuizRusultData qrd in this.Data) {
                    valuelist.Add(new KeyValuePair<string, int>(string.Format(Properties.Resources.String_RESULTS_QUIZ_SCORERANGE, qrd.from, qrd.to), qrd.count));
                }
                return valuelist;
            }
        }
        [JsonIgnore]
        public List<QuizShowData> QuizShowList
        {
            get
            {
                List<QuizShowData> valuelist = new List<QuizShowData>();
                for (int i = 0; i < this.Data.Count; i++) {
                    QuizRusultData qrd = this.Data[i];
                    // Index keeps the bucket's position, which matches the value at the same place
                    // in IndexList.
                    QuizShowData qsd = new QuizShowData()
                    {
                        Name = string.Format(Properties.Resources.String_RESULTS_QUIZ_SCORERANGE, qrd.from, qrd.to),
                        Num = qrd.count,
                        Index = i
                    };
                    valuelist.Add(qsd);
                }
                return valuelist;
            }
        }
        [JsonIgnore]
        public PieDataCollection<PieSegment> collection
        {
            get {
                // Reading this property has a side effect: it resets Total and sets it to the sum
                // of the bucket counts, which replaces any deserialized Total. Counts of 3, 5 and
                // 2 leave Total at 10.
                PieDataCollection<PieSegment> collection = new PieDataCollection<PieSegment>();
                collection.CollectionName = "";
                this.Total = 0;
                for (int i = 0; i < this.Data.Count; i++) {
                    QuizRusultData qrd = this.Data[i];
                    PieSegment PIE = new PieSegment();
                    PIE.Name = string.Format(Properties.Resources.String_RESULTS_QUIZ_SCORERANGE, qrd.from, qrd.to);
                    PIE.Value = qrd.count;
                    this.Total+= qrd.count;
                    // The sixth bucket (i = 5) reuses the first color, because 5 % 5 = 0.
                    PIE.Color = (Color)ColorConverter.ConvertFromString(this.PieColors[i % 5]);
                    collection.Add(PIE);
                }
                return collection;
            }
        }
    }
}
