/*
 * Models a slide-based question and the errors raised while building it. ProblemFactory.NewProblem
 * reads the slide's problem-type tag, picks a concrete RainProblem subclass and calls BuildProblem
 * on it, so callers get the problem already built. ProblemException turns a numeric status into a
 * localized message, prefixed with the slide index when the slide can be read. RainProblem is the
 * abstract base that holds score, remark and metadata, with Json.NET attributes deciding what is
 * serialized. Submit wraps the submit button shape and can cache its geometry so the serialized
 * values do not depend on the live shape.
 */
using System;
using System.Collections.Generic;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Rain.Problem
{
    /// <summary>
    /// 发生在题目构建过程中的异常
    /// </summary>
    public class ProblemException : Exception
    {
        /// <summary>
        /// 冗余的正确选项
        /// </summary>
        public const int REDUNDANT_CORRECT_ITEM = 101;
        /// <summary>
        /// 正确选项不存在
        /// </summary>
        public const int CORRECT_ITEM_NOT_EXISTED = 102;
        /// <summary>
        /// 提交按钮不存在
        /// </summary>
        public const int SUBMIT_NOT_EXISTED = 103;
        /// <summary>
        /// Slide中不存在题目
        /// </summary>
        public const int PROBLEM_NOT_EXISTED = 104;
        /// <summary>
        /// 题目少于两个选项
        /// </summary>
        public const int ITEM_COUNT_LESS_THEN_TWO = 105;
        /// <summary>
        /// 题目选项标签不存在
        /// </summary>
        public const int ITEM_LABEL_NOT_EXISTED = 106;
        /// <summary>
        /// 冗余的的选项标签
        /// </summary>
        public const int REDUNDANT_ITEM_LABEL = 107;
        /// <summary>
        /// 冗余的的提交按钮
        /// </summary>
        public const int REDUNDANT_SUBMIT_BUTTON = 108;
        /// <summary>
        /// 题目分值为0
        /// </summary>
        public const int PROBLEM_SCORE_IS_ZERO = 109;

        /// <summary>
        /// Stored as given. Values other than the constants above fall to the unknown-message
        /// resource in Message.
        /// </summary>
        int _status;
        RainProblem _problem;
        /// <summary>
        /// Not set by the constructor, so it holds default(DateTime) unless a caller assigns it.
        /// </summary>
        public DateTime TimeStamp;
        /// <summary>
        /// 异常状态码
        /// </summary>
        public int Status { get { return _status; } }
        /// <summary>
        /// 出现异常的题目
        /// </summary>
        public RainProblem Problem { get { return _problem; } }
        /// <summary>
        /// 错误信息
        /// </summary>
        public override string Message
        {
            get
            {
                // Picks the resource string for the status. When a slide is attached, it then
                // formats FORMATWITHSLIDEINDEX with the slide index as argument 0 and that string
                // as argument 1.
                String msg = String.Empty;
                switch (_status)
                {
                    case REDUNDANT_CORRECT_ITEM:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_REDUNDANT_CORRECT_ITEM;
                        break;
                    case CORRECT_ITEM_NOT_EXISTED:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_CORRECT_ITEM_NOT_EXISTED;
                        break;
                    case SUBMIT_NOT_EXISTED:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_SUBMIT_NOT_EXISTED;
                        break;
                    case PROBLEM_NOT_EXISTED:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_PROBLEM_NOT_EXISTED;
                        break;
                    case ITEM_COUNT_LESS_THEN_TWO:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_ITEM_COUNT_LESS_THEN_TWO;
                        break;
                    case ITEM_LABEL_NOT_EXISTED:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_ITEM_LABEL_NOT_EXISTED;
                        break;
                    case REDUNDANT_ITEM_LABEL:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_REDUNDANT_ITEM_LABEL;
                        break;
                    case REDUNDANT_SUBMIT_BUTTON:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_REDUNDANT_SUBMIT_BUTTON;
                        break;
                    case PROBLEM_SCORE_IS_ZERO:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_PROBLEM_SCORE_IS_ZERO;
                        break;
                    default:
                        msg = Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_UNKNOWN;
                        break;
                }
                if (_problem != null && _problem.ProblemSlide != null)
                {
                    // If ProblemSlide is not a PowerPoint.Slide, the cast gives null and reading
                    // SlideIndex throws. That error, or any other failure reading the slide, is
                    // swallowed and the message is returned without the index.
                    try
                    {
                       msg = String.Format(Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_FORMATWITHSLIDEINDEX,
                           (_problem.ProblemSlide as PowerPoint.Slide).SlideIndex, msg);
                    }
                    catch
                    {
                    }
                }
                return msg;
            }
        }
        /// <summary>
        /// 初始化异常
        /// </summary>
        /// <param name="status">记录异常状态码</param>
        /// <param name="problem">发生异常的题目</param>
        public ProblemException(int status, RainProblem problem)
        {
            // No message is passed to the base constructor; the Message override supplies the
            // text.
            _status = status;
            _problem = problem;
        }
    }

    /// <summary>
    /// 题目对象工厂
    /// </summary>
    public static class ProblemFactory
    {
        /// <summary>
        /// 创建新的题目
        /// </summary>
        /// <param name="slide">题目页</param>
        /// <param name="strict">是否严格模式</param>
        /// <param name="warningMsg">处于非严格模式下追加的警告信息</param>
        /// <returns>题目对象</returns>
        public static RainProblem NewProblem(Microsoft.Office.Interop.PowerPoint.Slide slide, bool strict, ref string warningMsg)
        {
            // A tag that matches no case, including null or empty, falls to MultipleChoiceSA, the
            // same as "MultipleChoice".
            string tag = GetProblemTypeTag(slide);
            RainProblem problem = null;
            switch (tag)
            {
                case "MultipleChoice":
                    problem = new MultipleChoiceSA(slide, strict);
                    break;
                case "MultipleChoiceMA":
                    problem = new MultipleChoiceMA(slide, strict);
                    break;
                case "Polling":
                    problem = new Polling(slide, strict);
                    break;
                case "ShortAnswer":
                    problem = new SubjectiveQuestion(slide, strict);
                    break;
                default:
                    problem = new MultipleChoiceSA(slide, strict);
                    break;
            }
            // Anything BuildProblem throws reaches the caller and no problem is returned.
            // warningMsg is passed by reference so its additions reach the caller.
            problem.BuildProblem(strict, ref warningMsg);
            return problem;
        }

        /// <summary>
        /// 获取题目类型标记
        /// </summary>
        /// <param name="slide">题目Slide</param>
        /// <returns>题目类型标记，如果为null表示找不到</returns>
        static string GetProblemTypeTag(PowerPoint.Slide slide)
        {
            // The slide's own tag wins. Only when it is null or empty is the type tag read from
            // the first shape that PPTProblem.FindShapes returns for "ProblemSetting". Every
            // failure in that fallback is swallowed, so the result may still be null or empty.
            string tag = PPTTagUtils.GetSlideTag(slide, PPTTagUtils.PROBLEM_TAG);
            if (string.IsNullOrEmpty(tag))
            {
                #region 特殊处理题目类型标记找不到的情况
                try
                {
                    List<Microsoft.Office.Interop.PowerPoint.Shape> problemSettingShapeList = null;
                    PPTProblem.FindShapes(slide, "ProblemSetting", null, ref problemSettingShapeList);
                    if (problemSettingShapeList != null && problemSettingShapeList.Count > 0)
                    {
                        try
                        {
                            tag = PPTTagUtils.GetShapeTag(problemSettingShapeList[0], PPTTagUtils.PROBLEM_TYPE_TAG);
                        }
                        catch { }
                    }
                }
                catch { }
                #endregion
            }
            return tag;
        }
        /// <summary>
        /// 递归查找符合条件的shape的题目类型标签
        /// </summary>
        /// <param name="shape">要查找的目标shape</param>
        /// <returns>查找到的题目类型标签</returns>
        static string FindProblemType(PowerPoint.Shape shape)
        {
            // Depth-first search. A group returns the first non-empty tag among its items, in
            // order. A single shape yields its type tag only when its problem tag is ProblemBullet
            // or ProblemSubmit. Exceptions are swallowed, leaving null or whatever tag was found
            // before the failure.
            string tag = null;
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    foreach (var item in shape.GroupItems)
                    {
                        tag = FindProblemType(item as PowerPoint.Shape);
                        if (!String.IsNullOrEmpty(tag)) break;
                    }
                }
                else
                {
                    try
                    {
                        string pt = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG);
                        if (pt == "ProblemBullet" || pt == "ProblemSubmit")
                        {
                            tag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG);
                        }
                    }
                    catch { }
                }
            }
            catch
            {
            }
            return tag;
        }
        /// <summary>
        /// 向错误信息追加一条信息，并自动加上相关的slide信息
        /// </summary>
        /// <param name="warningMsg">记录错误信息的字符串的引用</param>
        /// <param name="warning">要追加的错误信息</param>
        /// <param name="pptSlideIndex">错误信息所关联的Slide下标</param>
        internal static void AppendMessage(ref string warningMsg, String warning, int pptSlideIndex)
        {
            // Prefixes the warning with the slide index and makes sure existing text ends with a
            // line break, then appends the line plus Environment.NewLine. "A" becomes "A", a
            // newline, the formatted warning and a newline; an empty string becomes the formatted
            // warning and a newline.
            string msg = String.Format(Properties.Resources.String_RAINPROBLEM_EXCEPTIONMSG_FORMATWITHSLIDEINDEX, pptSlideIndex, warning);
            if (!String.IsNullOrEmpty(warningMsg) && !warningMsg.EndsWith("\r") && !warningMsg.EndsWith("\n"))
                warningMsg = String.Format("{1}{0}", Environment.NewLine, warningMsg);
            warningMsg = String.Format("{1}{2}{0}", Environment.NewLine, warningMsg, msg);
        }
    }

    /// <summary>
    /// 题目虚基类
    /// </summary>
    public abstract class RainProblem
    {
        /// <summary>
        /// 数据库题目编号
        /// </summary>
        [JsonIgnore]
        public int? ProblemID { get; set; }
        /// <summary>
        /// 是否有计分答案
        /// </summary>
        [JsonIgnore]
        public abstract Nullable<bool> HasCountableAnswers { get; }
        /// <summary>
        /// 是否显示提交按钮
        /// </summary>
        [JsonIgnore]
        public abstract bool ShowSubmit { get; }
        /// <summary>
        /// 题目的提交按钮
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Submit Submit { get; set; }
        /// <summary>
        /// 题目是否已经发布
        /// </summary>
        [JsonIgnore]
        public bool IsSend { get; set; }
        /// <summary>
        /// 答题截至时间
        /// </summary>
        [JsonIgnore]
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// 计时的开始时间
        /// </summary>
        [JsonIgnore]
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// 是否是雨课堂课件
        /// </summary>
        [JsonIgnore]
        public bool IsRainCourseware { get; set; }
        /// <summary>
        /// 题目类型
        /// </summary>
        public abstract string Type { get; }
        /// <summary>
        /// 获取可打印的题目类型文本
        /// </summary>
        public abstract string TypeText { get; }
        /// <summary>
        /// 获取题目类型标签
        /// </summary>
        [JsonIgnore]
        public virtual string TypeTag { get { return Type; } }
        /// <summary>
        /// 题库题目编号
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int LibraryID { get; private set; }
        /// <summary>
        /// 题目分数
        /// </summary>
        public virtual float Score
        {
            get { return _score; }
            // Every assignment, including those from the constructor and ResetScore, is rounded to
            // one decimal place by Utils.RoundWithDecimalPlaces.
            set { _score = (float)Utils.RoundWithDecimalPlaces(value, 1); }
        }
        /// <summary>
        /// 故意不能解析的属性
        /// </summary>
        protected float _defaultScore = 1.0f;
        #region 解析答案，Fire the engines and step out of the way, here be monsters.
        /// <summary>
        /// A null remark is left out of JSON because of DefaultValue(null) combined with
        /// DefaultValueHandling.Ignore.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public virtual string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 是否有答案解析
        /// </summary>
        [DefaultValue(false)]
        public virtual bool HasRemark
        {
            // Set separately from Remark and never derived from it; nothing here keeps the two in
            // step.
            get { return _hasRemark; }
            set { _hasRemark = value; }
        }
        protected float _score;
        protected String _remark;
        protected bool _hasRemark;
        #endregion
        /// <summary>
        /// 正确答案
        /// </summary>
        public abstract string Answer { get; }
        /// <summary>
        /// 获取题目Slide
        /// </summary>
        [JsonIgnore]
        public abstract object ProblemSlide { get; }
        /// <summary>
        /// 破坏性设置的 每一题被设置的教案相对应的页的编号
        /// 设置教案对应的页码。
        /// </summary>
        [JsonIgnore]
        public object LessonSlide
        {
            // Plain auto-property that nothing in this class sets or reads.
            get;
            set;
        }
        /// <summary>
        /// 题目构建
        /// </summary>
        /// <param name="strict">是否严格模式</param>
        /// <param name="warningMsg">处于非严格模式下追加的警告信息</param>
        public abstract void BuildProblem(bool strict, ref string warningMsg);
        /// <summary>
        /// 初始化题目数据
        /// </summary>
        public abstract void InitRainProblemData();
        /// <summary>
        /// 将题目页的模板替换为带数据占位符的题目页
        /// </summary>
        public abstract void NewProblemSlide();
        /// <summary>
        /// 将带数据占位符的题目页替换为带数据的题目页
        /// </summary>
        public abstract void SetTypeMarker();
        /// <summary>
        /// 是否显示正确答案
        /// </summary>
        [JsonIgnore]
        internal bool CorrectAnswerShown = true;
        /// <summary>
        /// 显示正确答案
        /// </summary>
        public virtual void ShowCorrectAnswer()
        {
            // The base only sets the flag; derived types can override to act on it.
            CorrectAnswerShown = true;
        }
        /// <summary>
        /// 隐藏正确答案
        /// </summary>
        public virtual void HideCorrectAnswer()
        {
            CorrectAnswerShown = false;
        }

        /// <summary>
        /// Score is stored rounded through its setter, while _defaultScore keeps the raw argument.
        /// LibraryID is set only here, and a value of 0 is omitted from JSON.
        /// </summary>
        public RainProblem(float score = 1.0f, int libraryID = 0)
        {
            LibraryID = libraryID;
            Score = score;
            _defaultScore = score;
        }
        /// <summary>
        /// 重置分值
        /// </summary>
        public void ResetScore()
        {
            // Reassigns through the setter, so the constructor's score is rounded again in the
            // same way.
            Score = _defaultScore;
        }
    }

    /// <summary>
    /// 封装题目的提交按钮对象
    /// </summary>
    public class Submit
    {
        /// <summary>
        /// Cached geometry for JSON. A null field means the getter reads the live shape instead.
        /// </summary>
        private float? _width, _height, _top, _left;
        /// <summary>
        /// 获取按钮宽度
        /// </summary>
        public float Width
        {
            get
            {
                try
                {
                    // Uses the cached value first, otherwise the live shape. Any exception while
                    // reading, including one from a null shape, gives 0.
                    return _width ?? submitShape.Width;
                }
                catch { return 0; }
            }
        }
        /// <summary>
        /// 获取按钮高度
        /// </summary>
        public float Height
        {
            get
            {
                try
                {
                    // Follows the same cache-then-shape rule as Width, returning 0 on failure.
                    return _height ?? submitShape.Height;
                }
                catch { return 0; }
            }
        }
        /// <summary>
        /// 获取按钮左边距
        /// </summary>
        public float Left
        {
            get
            {
                try
                {
                    // Follows the same cache-then-shape rule as Width, returning 0 on failure.
                    return _left ?? submitShape.Left;
                }
                catch { return 0; }
            }
        }
        /// <summary>
        /// 获取按钮上边距
        /// </summary>
        public float Top
        {
            get
            {
                try
                {
                    // Follows the same cache-then-shape rule as Width, returning 0 on failure.
                    return _top ?? submitShape.Top;
                }
                catch { return 0; }
            }
        }
        /// <summary>
        /// 获取提交按钮
        /// </summary>
        [JsonIgnore]
        public PowerPoint.Shape Shape
        {
            get
            {
                // Excluded from JSON, so only the four geometry values are serialized.
                return submitShape;
            }
        }
        /// <summary>
        /// 初始化 RainProblemItem 实例
        /// </summary>
        /// <param name="submitShape">对应的PowerPoint题目按钮</param>
        public Submit(PowerPoint.Shape submitShape)
        {
            // There is no null check; with a null shape the geometry getters return 0 until values
            // are cached.
            this.submitShape = submitShape;
        }
        /// <summary>
        /// 设置属性以便Json序列化/反序列化
        /// </summary>
        public void SetPropertiesForJsonSerialize(bool clear = false)
        {
            // clear drops the cache, so the getters read the live shape again.
            if (clear)
            {
                _width = null;
                _height = null;
                _left = null;
                _top = null;
                return;
            }
            // Snapshots all four values. If any read fails, all four become 0 rather than a mix of
            // fresh and earlier values.
            try
            {
                _width = submitShape.Width;
                _height = submitShape.Height;
                _left = submitShape.Left;
                _top = submitShape.Top;
            }
            catch
            {
                _width = 0;
                _height = 0;
                _left = 0;
                _top = 0;
            }
        }

        /// <summary>
        /// RainProblemItem依赖的PowerPoint形状对象
        /// </summary>
        private PowerPoint.Shape submitShape;
    }
}
