/*
 * Data types for replies to a subjective question, plus the request that fetches them.
 * SubjQuesRet.GetSubjQuesReplys posts the query, fills itself from the JSON response in two
 * passes, and returns its own Problem_results_list of SubjQuesReplyInfo items. Each reply holds
 * its answer text and pictures in a SubjQuesAnswer made of PicItem entries. SubjQuesReplyInfo
 * raises PropertyChanged for data binding, and its JsonIgnore properties hold display state that
 * the JSON never sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Windows.Media;
using Rain;
using System.Windows.Controls;
using System.Windows;

namespace Rain
{
    public class PicItem
    {
        public string Pic { get; set; }
        public string Thumb { get; set; }
    }
    /// <summary>
    /// Pics starts as an empty list; the Pic and Thumb getters of SubjQuesReplyInfo rely on this
    /// when they read its Count.
    /// </summary>
    public class SubjQuesAnswer
    {
        public List<PicItem> Pics;
        public string Content;

        public SubjQuesAnswer()
        {
            Pics = new List<PicItem>();
        }
    }
    public class SubjQuesReplyInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Must be set before Pic, Thumb or Content is read, because each of them dereferences it.
        /// </summary>
        public SubjQuesAnswer Subj_result;
        private string _end_time;
        private string _edate;
        private string _etime;
        private string _content;
        private string _user_name;
        private bool picLoaded = false;
        private bool hasPic = false;
        private bool isSend = true;
        private ImageSource _avatarImage = null;
        private ImageSource _picImage = null;
        //
        // 摘要:
        //     当前讨论回复内容ID。
        public int Problem_result_id { get; set; }
        //
        // 摘要:
        //     当前讨论回复分数。
        public float Score { get; set; }
        //
        // 摘要:
        //     原是回复分数。
        public float Source_score { get; set; }
        //
        // 摘要:
        //     user_id。
        public int User_id { get; set; }
        //
        // 摘要:
        //     讨论结束日期和时间，日期格式：year-month-day hour:minute。,year-month-day，例如
        //     2015-02-10, hour:minute例如13:03
        public string End_time
        {
            set
            {
                // State changes only when the value differs. A value with exactly one space is
                // split into EDate before the space and ETime after it. Any other shape keeps the
                // previous EDate and ETime but still stores the whole string.
                if (value != _end_time)
                {
                    string[] portions = value.Split(' ');
                    if (portions.Length == 2)
                    {
                        this.EDate = portions[0].ToString();
                        this.ETime = portions[1].ToString();
                    }
                    _end_time = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("End_time"));
                }
            }
            get { return _end_time; }
        }
        public string EDate
        {
            set
            {
                if (value != _edate)
                {
                    _edate = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EDate"));
                }
            }
            get { return _edate; }
        }
        public string ETime
        {
            set
            {
                if (value != _etime)
                {
                    _etime = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ETime"));
                }
            }
            get { return _etime; }
        }
        /// <summary>
        /// Read-only alias of Problem_result_id.
        /// </summary>
        public int ID
        {
            get
            {
                return this.Problem_result_id;
            }
        }
        //
        // 摘要:
        //     图片url。
        public string Pic
        {
            get
            {
                // Only the first picture is exposed, and a reply without pictures yields null.
                if (Subj_result.Pics.Count > 0)
                {
                    return Subj_result.Pics[0].Pic;
                }
                else
                {
                    return null;
                }
            }
        }
        //
        // 摘要:
        //     图片缩略url。
        public string Thumb
        {
            get
            {
                if (Subj_result.Pics.Count > 0)
                {
                    return Subj_result.Pics[0].Thumb;
                }
                else
                {
                    return null;
                }
            }
        }
        //
        // 摘要:
        //     当前讨论回复文本内容。
        public string Content
        {
            get
            {
                // When Subj_result.Content is non-empty, each read re-runs the setter with it, so
                // the answer text overrides any directly set value and a read can raise
                // PropertyChanged. When the answer text is empty, the last set value is returned.
                if (!string.IsNullOrEmpty(this.Subj_result.Content))
                {
                    this.Content = this.Subj_result.Content;
                }
                return _content;
            }
            set
            {
                string input = value;
                // Each vertical tab, tab, carriage return and line feed becomes one space, so
                // "a\r\nb" is stored as "a  b" with two spaces.
                input = input.Replace(Convert.ToString('\v'), " ");
                input = input.Replace(Convert.ToString('\t'), " ");
                input = input.Replace(Convert.ToString('\r'), " ");
                input = input.Replace(Convert.ToString('\n'), " ");
                // The comparison uses the cleaned text, so a value that differs only in those
                // characters raises no event.
                if (input != _content)
                {
                    _content = input;
                    OnPropertyChanged(new PropertyChangedEventArgs("Content"));
                }
            }
        }
        //
        // 摘要:
        //     user_name。
        public string User_name
        {
            set
            {
                if (value != _user_name)
                {
                    _user_name = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("User_name"));
                }
            }
            get { return _user_name; }
        }
        //
        // 摘要:
        //     用户46×46头像url。
        public string User_avatar_46 { get; set; }
        //
        // 摘要:
        //     当前讨论回复是否收藏。
        public bool Is_collect { get; set; }

        [JsonIgnore()]
        public bool PicLoaded
        {
            set
            {
                // Unlike the text properties, these flags raise PropertyChanged on every set, even
                // when the value is unchanged.
                this.picLoaded = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PicLoaded"));
            }
            get { return picLoaded; }
        }
        [JsonIgnore()]
        public bool HasPic
        {
            set
            {
                this.hasPic = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HasPic"));
            }
            get { return this.hasPic; }
        }
        [JsonIgnore()]
        public bool IsSend
        {
            set
            {
                this.isSend = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsSend"));
            }
            get { return this.isSend; }
        }
        [JsonIgnore()]
        public ImageSource AvatarImage
        {
            set
            {
                this._avatarImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AvatarImage"));
            }
            get
            {
                // With no avatar set, or after setting null, each read converts the default_64x
                // resource.
                if (this._avatarImage == null)
                {
                    return Utils.BitmapToImageSource(Rain.Properties.Resources.default_64x);
                }
                return this._avatarImage;
            }
        }
        [JsonIgnore()]
        public ImageSource PicImage
        {
            set
            {
                this._picImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PicImage"));
            }
            get { return this._picImage; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the delegate is null, so the event is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
    }
    public class SubjQuesRet : RainDataRet
    {
        //
        // 摘要:
        //     1:newer,-1:older
        public int Direction;
        public int Lesson_id;
        public int Problem_id;
        //
        // 摘要:
        //     剩余讨论回复数量。
        public int Rest_num;
        //
        // 摘要:
        //     当前获取回的回复数量。
        public int Response_num;
        //
        // 摘要:
        //     讨论问题回复列表。
        public List<SubjQuesReplyInfo> Problem_results_list;

        public SubjQuesRet()
        {
            Problem_results_list = new List<SubjQuesReplyInfo>();
        }

        /// <summary>
        /// Clears earlier results first, and the returned list is the field itself, so the next
        /// call empties it again. A lessonid of zero or less returns the empty list without sending
        /// any request.
        /// </summary>
        public List<SubjQuesReplyInfo> GetSubjQuesReplys(int start, int count, int lessonid, int problemid, int direct)
        {
            Problem_results_list.Clear();
            if (lessonid <= 0)
                return Problem_results_list;
            RainUser au = Globals.ThisAddIn.ActiveUser;
            // The query carries the active user's id and auth token, the current culture name and
            // the paging arguments, with direct sent as direction.
            CallRet r = Utils.PostJSON("/api/subjective_problem_result_list_pc",
                new { user_id = au.UserID, auth = au.Auth, version = "1.2",
                    lang = ResourcesManager.CurrentUsedCultureName,
                    start = start, count = count, lesson_id = lessonid,
                    problem_id = problemid, direction = direct });
            if (r.OK)
            {
                try
                {
                    // The first pass fills the inherited OK and Data from the response envelope.
                    // Only when OK is true is Data parsed again into this object, which fills the
                    // list, Rest_num, Response_num and the other fields.
                    JsonConvert.PopulateObject(r.Response, this);
                    if (OK)
                    {
                        JsonConvert.PopulateObject(this.Data.ToString(), this);
                    }
                }
                catch
                {
                }
            }
            // A failed call or a parse error returns whatever the list held at that point, which
            // may be empty or partly filled, and no error is reported.
            return this.Problem_results_list;
        }
    }
}
