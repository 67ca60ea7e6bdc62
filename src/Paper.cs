/*
 * Keeps the client-side catalogue of papers, quizzes and folders for the active lesson.
 * PaperQuizInfo is the bindable record for one entry; its Paper_id and Quiz_id setters copy Time
 * into PaperTime or QuizTime, so Time must be set first. PaperManager fills its id-keyed
 * dictionaries and the bound PathList or PaperQuizList from server replies. It moves an entry from
 * PaperDic to QuizDic when a paper is published as a quiz, either through SendQuiz or through a
 * QuizNew notice handed to QuizSended. LessonQuiz and QuizNew are plain data holders for those
 * replies and notices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.ComponentModel;
using Newtonsoft.Json;
using System.Windows.Controls;

namespace Rain
{
    /// <summary>
    /// One row of the catalogue, used for folders (IsFolder), papers (IsPaper) and quizzes (neither
    /// flag). Setters that raise PropertyChanged skip it when the value is unchanged, except
    /// LocalPublishTime, which always raises it.
    /// </summary>
    public class PaperQuizInfo : INotifyPropertyChanged
    {
        private int _total;
        public int Total
        {
            get { return this._total; }
            set
            {
                if (value != this._total)
                {
                    this._total = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Total"));
                }
            }
        }

        private int _fileNum;
        public int FileNum
        {
            get { return this._fileNum; }
            set
            {
                if (value != this._fileNum)
                {
                    this._fileNum = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FileNum"));
                }
            }
        }

        private bool _isFolder;
        public bool IsFolder
        {
            get { return this._isFolder; }
            set
            {
                if (value != this._isFolder)
                {
                    this._isFolder = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsFolder"));
                }
            }
        }


        private string _updateTime;
        public string UpdateTime
        {
            get { return this._updateTime; }
            set
            {
                if (value != this._updateTime)
                {
                    this._updateTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UpdateTime"));
                }
            }
        }

        private string _CDTime;
        public string CDTime
        {
            get { return this._CDTime; }
            set
            {
                if (value != this._CDTime)
                {
                    this._CDTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CDTime"));
                }
            }
        }


        /// <summary>
        /// Publish time shifted to the local clock. The QuizTime setter computes it, and QuizSended
        /// overwrites it directly.
        /// </summary>
        private DateTime _localPublishTime;
        public DateTime LocalPublishTime
        {
            get { return this._localPublishTime; }
            set
            {
                this._localPublishTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LocalPublishTime"));
            }
        }

        private string _time;
        public string Time
        {
            get { return this._time; }
            set
            {
                if (value != this._time)
                {
                    this._time = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Time"));
                }
            }
        }

        private string paper_time;
        public string PaperTime
        {
            get { return this.paper_time; }
            set
            {
                if (value != this.paper_time)
                {
                    this.paper_time = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("PaperTime"));
                }
            }
        }
        
        private string quiz_time;
        public string QuizTime
        {
            get { return this.quiz_time; }
            set
            {
                if (value != this.quiz_time)
                {
                    this.quiz_time = value;
                    DateTime result;
                    // Tries "yyyy-MM-dd HH:mm:ss", then "yyyy-MM-dd HH:mm"; if neither matches,
                    // LocalPublishTime is DateTime.MinValue. Otherwise the local-minus-server clock
                    // gap is added, e.g. with the local clock 2 minutes ahead, 10:00:00 becomes
                    // 10:02:00.
                    if (!DateTime.TryParseExact(this.quiz_time, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out result))
                    {
                        DateTime.TryParseExact(this.quiz_time, "yyyy-MM-dd HH:mm", null, System.Globalization.DateTimeStyles.None, out result);
                    }
                    //mina-server的本地时间对应的UTC的时间
                    this.LocalPublishTime = result == DateTime.MinValue ? result : result.AddMilliseconds((DateTime.Now - Utils.GetServerDateTime()).TotalMilliseconds);
                    // QuizTime is announced after LocalPublishTime, so a handler for it already
                    // sees the recomputed local time.
                    OnPropertyChanged(new PropertyChangedEventArgs("QuizTime"));
                }
            }
        }

        private int direct_id;
        /// <summary>
        /// Folder id, stored without change notification; PaperManager uses it as the PathDic key.
        /// </summary>
        public int Direct_id
        {
            get {return direct_id;}
            set
            {
                direct_id = value;
            }
        }
        private int paper_id;
        public int Paper_id 
        { 
            get { return paper_id; }
            set 
            { 
                // While this row is not yet a quiz (quiz_id is 0 or less), the paper time is
                // copied from Time, so Time must already be set. The rows built in PaperManager do
                // that.
                paper_id = value;
                if (quiz_id <= 0)
                {
                    this.PaperTime = this.Time;
                }
            }
        }
        private int quiz_id;
        public int Quiz_id
        {
            get { return quiz_id; }
            set 
            { 
                // A positive id turns the row into a quiz: IsPaper goes false, and QuizTime is
                // reparsed from Time, which recomputes LocalPublishTime.
                quiz_id = value;
                if(quiz_id>0)
                {
                    this.IsPaper = false;
                    this.QuizTime = this.Time;
                }
                
            }
        }
        private string _title;
        public string Title
        {
            get { return this._title; }
            set
            {
                // Line breaks and vertical tabs become spaces so the title stays on one line; for
                // example, "Unit 1\r\nTest" becomes "Unit 1  Test" with two spaces. The change
                // check compares the cleaned text.
                string s = value;
                s = s.Replace('\n', ' ');
                s = s.Replace('\r', ' ');
                s = s.Replace('\u000B', ' ');
                if (s != this._title)
                {
                    this._title = s;
                    OnPropertyChanged(new PropertyChangedEventArgs("Title"));
                }
            }
        }
        private bool _quiz_end;
        /// <summary>
        /// Rows start as papers until Quiz_id or a caller says otherwise.
        /// </summary>
        private bool _isPaper = true;
        public bool IsPaper
        {
            get { return _isPaper; }
            set
            {
                if (value != this._isPaper)
                {
                    this._isPaper = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsPaper"));
                }
            }
        }
        /// <summary>
        /// The collected state is stored in _quiz_end. The directory loaders fill it from the
        /// server's quiz_end flag.
        /// </summary>
        public bool IsCollected
        {
            get { return _quiz_end; }
            set
            {
                if (value != this._quiz_end)
                {
                    this._quiz_end = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsCollected"));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }
    /// <summary>
    /// Every list and dictionary is public and shared with callers. Each loader clears the
    /// collections it rebuilds before filling them, and Dictionary.Add throws on a repeated id.
    /// </summary>
    public class PaperManager
    {
        /// <summary>
        /// 存放试卷的所有信息，用试卷的ID作为key
        /// </summary>
        public Dictionary<int, PaperQuizInfo> PaperDic = new Dictionary<int, PaperQuizInfo>();
        /// <summary>
        /// 存放试题的所有信息，用试题的ID作为key
        /// </summary>
        public Dictionary<int, PaperQuizInfo> QuizDic = new Dictionary<int, PaperQuizInfo>();

        /// <summary>
        /// 存放目录的所有信息，用目录的ID作为key
        /// </summary>
        public Dictionary<int, PaperQuizInfo> PathDic = new Dictionary<int, PaperQuizInfo>();

        /// <summary>
        /// Bound list of the current top-level rows. A directory load orders them folders, quizzes,
        /// papers; a lesson load orders them quizzes, then papers.
        /// </summary>
        public ObservableCollection<PaperQuizInfo> PathList = new ObservableCollection<PaperQuizInfo>();
        /// <summary>
        /// 试卷的遍历链表
        /// </summary>
        public ObservableCollection<PaperQuizInfo> PaperQuizList = new ObservableCollection<PaperQuizInfo>();
       
        public PaperManager()
        {

        }

        /// <summary>
        /// Reloads the lesson's quizzes and papers from the server, quizzes first, and leaves
        /// PathDic and PaperQuizList untouched. Each row's IsPaper flag is set from the list it
        /// arrived in.
        /// </summary>
        public void GetLessonQuizList()
        {
            PathList.Clear();
            PaperDic.Clear();
            QuizDic.Clear();
            PaperRet paperRet = new PaperRet();
            paperRet.GetLessonQuizList();
            // Both lists come from Quiz_data, which stays empty if the request failed, leaving
            // PathList empty.
            List<PaperQuizInfo> Paper_list = paperRet.Quiz_data.Paper_list;
            List<PaperQuizInfo> Quiz_list = paperRet.Quiz_data.Quiz_list;
            for (int i = 0; i < Quiz_list.Count; i++)
            {
                Quiz_list[i].IsPaper = false;
                QuizDic.Add(Quiz_list[i].Quiz_id, Quiz_list[i]);
                this.PathList.Add(Quiz_list[i]);
            }
            for (int i = 0; i < Paper_list.Count; i++)
            {
                Paper_list[i].IsPaper = true;
                PaperDic.Add(Paper_list[i].Paper_id, Paper_list[i]);
                this.PathList.Add(Paper_list[i]);
            }
        }
        /// <summary>
        /// Loads the top-level directory with id -1 and builds rows for folders, quizzes and papers
        /// in that order. PathList, PaperDic, QuizDic and PathDic are all cleared first.
        /// </summary>
        public void GetPaperQuizDirectory()
        {
            PathList.Clear();
            PaperDic.Clear();
            QuizDic.Clear();
            PathDic.Clear();
            PaperDirectRet paperRet = new PaperDirectRet();
            paperRet.GetPaperQuizDirect(-1);
            for (int i = 0; i < paperRet.directory.Count; i++)
            {
                PaperQuizInfo piq = new PaperQuizInfo();
                piq.IsFolder = true;
                piq.IsPaper = false;
                // A folder shows its update time as Time.
                piq.Time = paperRet.directory[i].update_time;
                piq.UpdateTime = paperRet.directory[i].update_time;
                piq.FileNum = paperRet.directory[i].count;
                piq.Title = paperRet.directory[i].title;
                piq.Direct_id = paperRet.directory[i].id;
                PathDic.Add(piq.Direct_id, piq);
                this.PathList.Add(piq);
            }
            for (int i = 0; i < paperRet.quizzes.Count; i++)
            {
                PaperQuizInfo piq = new PaperQuizInfo();
                piq.IsFolder = false;
                piq.IsPaper = false;
                // Time is set before QuizTime and Quiz_id because the Quiz_id setter copies Time
                // into QuizTime again.
                piq.Time = paperRet.quizzes[i].publish_time;
                piq.QuizTime = paperRet.quizzes[i].publish_time;
                piq.Title = paperRet.quizzes[i].title;
                piq.Quiz_id = paperRet.quizzes[i].id;
                piq.IsCollected = paperRet.quizzes[i].quiz_end;
                QuizDic.Add(piq.Quiz_id, piq);
                this.PathList.Add(piq);
            }
            for (int i = 0; i < paperRet.papers.Count; i++)
            {
                PaperQuizInfo piq = new PaperQuizInfo();
                piq.IsFolder = false;
                piq.IsPaper = true;
                // Time is set before Paper_id, whose setter copies Time into PaperTime while
                // Quiz_id is still 0.
                piq.Time = paperRet.papers[i].create_time;
                piq.PaperTime = paperRet.papers[i].create_time;
                piq.Title = paperRet.papers[i].title;
                piq.Paper_id = paperRet.papers[i].id;
                PaperDic.Add(piq.Paper_id, piq);
                this.PathList.Add(piq);
            }
        }

        /// <summary>
        /// Loads one folder's contents into PaperQuizList only. Rows whose ids are already in the
        /// dictionaries are still listed, but the dictionaries keep the earlier objects rather than
        /// these new rows.
        /// </summary>
        public void UpdatePaperQuizDirectory(int id)
        {
            PaperQuizList.Clear();
            PaperDirectRet paperRet = new PaperDirectRet();
            paperRet.GetPaperQuizDirect(id);
            for (int i = 0; i < paperRet.quizzes.Count; i++)
            {
                PaperQuizInfo piq = new PaperQuizInfo();
                piq.IsFolder = false;
                piq.IsPaper = false;
                piq.Time = paperRet.quizzes[i].publish_time;
                piq.QuizTime = paperRet.quizzes[i].publish_time;
                piq.Title = paperRet.quizzes[i].title;
                piq.Quiz_id = paperRet.quizzes[i].id;
                piq.IsCollected = paperRet.quizzes[i].quiz_end;
                if (!QuizDic.ContainsKey(piq.Quiz_id))
                {
                    QuizDic.Add(piq.Quiz_id, piq);
                }
                this.PaperQuizList.Add(piq);
            }
            for (int i = 0; i < paperRet.papers.Count; i++)
            {
                PaperQuizInfo piq = new PaperQuizInfo();
                piq.IsFolder = false;
                piq.IsPaper = true;
                piq.Time = paperRet.papers[i].create_time;
                piq.PaperTime = paperRet.papers[i].create_time;
                piq.Title = paperRet.papers[i].title;
                piq.Paper_id = paperRet.papers[i].id;
                if (!PaperDic.ContainsKey(piq.Paper_id))
                {
                    PaperDic.Add(piq.Paper_id, piq);
                }
                this.PaperQuizList.Add(piq);
            }
        }

        /// <summary>
        /// Rebuilds PathList from the cached dictionaries, then merges the server's current lesson
        /// list. New quizzes are added, and papers the server no longer lists are dropped.
        /// </summary>
        public void UpdateLessonQuizList()
        {
            PathList.Clear();
            for (int i = 0; i < QuizDic.Count; i++)
            {
                this.PathList.Add(QuizDic.ElementAt(i).Value);
                // A cached paper whose Paper_id matches a quiz's Paper_id is dropped from
                // PaperDic, so its paper row is not listed alongside the quiz that carries its id.
                if (PaperDic.ContainsKey(QuizDic.ElementAt(i).Value.Paper_id))
                {
                    PaperDic.Remove(QuizDic.ElementAt(i).Value.Paper_id);
                }
            }

            for (int i = 0; i < PaperDic.Count; i++)
            {
                this.PathList.Add(PaperDic.ElementAt(i).Value);
            }
            // The server is asked only after PathList has been rebuilt from the cache, so the
            // cached rows appear even if this request fails.
            PaperRet paperRet = new PaperRet();
            paperRet.GetLessonQuizList();
                        
            for (int i = 0; i < paperRet.Quiz_data.Quiz_list.Count; i++)
            {
                if (!QuizDic.ContainsKey(paperRet.Quiz_data.Quiz_list[i].Quiz_id))
                {
                    QuizDic.Add(paperRet.Quiz_data.Quiz_list[i].Quiz_id, paperRet.Quiz_data.Quiz_list[i]);
                    // PathList starts with the quizzes in QuizDic order, so index QuizDic.Count -
                    // 1 lands just after the last quiz. With 3 cached quizzes, a new one goes in
                    // at index 3, ahead of the first paper.
                    this.PathList.Insert(QuizDic.Count - 1, paperRet.Quiz_data.Quiz_list[i]);
                }
            }

            // Papers missing from the server's paper list are removed from both PathList and
            // PaperDic.
            for (int i = 0; i < PaperDic.Count; i++)
            {
                KeyValuePair<int, PaperQuizInfo> paperqquizinfo = PaperDic.ElementAt(i);
                bool findpaper = false;
                for (int j = 0; j < paperRet.Quiz_data.Paper_list.Count; j++)
                {
                    if (paperRet.Quiz_data.Paper_list[j].Paper_id == paperqquizinfo.Key)
                    {
                        findpaper = true;
                        break;
                    }
                }
                if (!findpaper)
                {
                    RemovePaper(paperqquizinfo.Key);
                    PaperDic.Remove(paperqquizinfo.Key);
                    // Removing an entry moves the next one into index i, so i is stepped back to
                    // examine it.
                    i--;
                }
            }
        }

        /// <summary>
        /// Removes only the first PathList paper whose Paper_id matches.
        /// </summary>
        void RemovePaper(int id)
        {
            for (int i = 0; i < PathList.Count; i++)
            {
                if (PathList[i].IsPaper && PathList[i].Paper_id == id)
                {
                    PathList.RemoveAt(i);
                    break;
                }
            }
        }
        /// <summary>
        /// Publishes the paper as a quiz. On success, PublishPaperRet has already rewritten the
        /// paper's Quiz_id, QuizTime and IsPaper, and the same object moves from PaperDic to
        /// QuizDic under its new Quiz_id. On failure it returns false and leaves the dictionaries
        /// alone; PathList is not touched in either case.
        /// </summary>
        public bool SendQuiz(ref PaperQuizInfo paper)
        {
            int paperid = paper.Paper_id;
            PublishPaperRet publishPaperRet = new PublishPaperRet();
            if (publishPaperRet.SendQuiz(ref paper))
            {
                if (PaperDic.ContainsKey(paper.Paper_id))
                {
                    PaperDic.Remove(paper.Paper_id);
                }
                // If QuizDic already holds that id, the existing entry is kept and the paper is
                // only dropped from PaperDic.
                if (!QuizDic.ContainsKey(paper.Quiz_id))
                {
                    QuizDic.Add(paper.Quiz_id, paper);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies a published-quiz notice. The paper with Paperid leaves PaperDic and, unless
        /// QuizDic already holds the quiz id, is turned into that quiz. An unknown Paperid changes
        /// nothing.
        /// </summary>
        public void QuizSended(QuizNew quiz)
        {
            PaperQuizInfo paper = null;
            if (PaperDic.ContainsKey(quiz.Paperid))
            {
                paper = PaperDic[quiz.Paperid];
                PaperDic.Remove(quiz.Paperid);
            }
            if (!QuizDic.ContainsKey(quiz.Quiz) && paper!=null)
            {
               
                paper.IsPaper = false;
                // Setting Quiz_id copies Time into QuizTime. The next two lines then replace
                // QuizTime and LocalPublishTime with the notice's own publish time, so the final
                // LocalPublishTime carries no server clock offset.
                paper.Quiz_id = quiz.Quiz;
                paper.QuizTime = quiz.PublishTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                paper.LocalPublishTime = quiz.PublishTime.ToLocalTime();
                QuizDic.Add(paper.Quiz_id, paper);
            }
        }

        /// <summary>
        /// Marks a known quiz as collected; an unknown id is ignored.
        /// </summary>
        public void QuizCollected(int quizid)
        {
            if(QuizDic.ContainsKey(quizid))
            {
                QuizDic[quizid].IsCollected = true;
            }
        }
    }

    /// <summary>
    /// Target of JsonConvert.PopulateObject in PaperRet. Both lists start empty, so a failed reply
    /// leaves nothing to iterate.
    /// </summary>
    public class LessonQuiz
    {
        public List<PaperQuizInfo> Paper_list;
        public List<PaperQuizInfo> Quiz_list;
        public LessonQuiz()
        {
            this.Paper_list = new List<PaperQuizInfo>();
            this.Quiz_list = new List<PaperQuizInfo>();
        }
    }

    /// <summary>
    /// Notice of a published quiz; QuizSended reads its Quiz, Paperid and PublishTime.
    /// </summary>
    public class QuizNew
    {
        public string Type;
        public int Quiz;
        public int Paperid;
        public string Title;
        public int Total;
        public long Dt;
        public DateTime PublishTime;
    }

    
}
