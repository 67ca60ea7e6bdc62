/*
 * Builds and maintains a single exercise slide inside a PowerPoint presentation. It inserts a
 * blank slide or adopts an existing one, then derives a layout grid (body box, answer rows, button
 * diameter) from the slide layout size. On that grid it adds a grouped title bar (background,
 * colour block, type text, tip), a settings picture and a submit button, and places parsed
 * question content (text runs, pictures, tables) in flowing rows. Score, Remark and HasRemark are
 * mirrored into slide tags through PPTTagUtils, so the slide carries its own settings. NewSlide
 * must run before anything that reads the layout fields, because it ends with InitRainProblemData.
 * AddItem and AssertNewLeftTop share a placement cursor (newLeft, newTop, itemH).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Microsoft.Office.Core;

using Newtonsoft.Json;

using Rain.Properties;
using System.ComponentModel;

namespace Rain.Problem
{
    public abstract class PPTProblem
        :RainProblem
    {
        #region 静态字段
        ///题型文字默认的字体大小
        protected static float TYPETEXT_FONTSIZE
        {
            // Every read goes through ApplyResources, so a culture switch is picked up lazily on
            // the next access instead of needing an explicit refresh call.
            get
            {
                ApplyResources();
                return _TYPETEXT_FONTSIZE;
            }
        }
        /// <summary>
        /// Name of the resource culture the cached font sizes were last loaded for. It starts as
        /// null, so the first read reloads unless the current culture name is also null, in which
        /// case the built-in defaults 26 and 20 stay.
        /// </summary>
        private static string CURRESNAME = null;
        private static float _TYPETEXT_FONTSIZE = 26;
        /// <summary>
        /// Reloads both cached font sizes from the string resources, but only when the current
        /// culture name differs (ignoring case) from the one recorded last time. Each parse sits in
        /// its own try so a failure in one does not block the other.
        /// </summary>
        private static void ApplyResources()
        {
            if (!String.Equals(CURRESNAME, ResourcesManager.CurrentUsedCultureName, StringComparison.OrdinalIgnoreCase))
            {
                //刷新TYPETEXT_FONTSIZE
                try
                {
                    // A parsed negative value is replaced by the default 26; zero and positive
                    // values are kept as parsed.
                    if (float.TryParse(
                        Rain.Properties.Resources.String_RAINPROBLEM_TYPEMARKER_TYPETEXT_FONTSIZE,
                        out _TYPETEXT_FONTSIZE)
                        && _TYPETEXT_FONTSIZE < 0)
                    { _TYPETEXT_FONTSIZE = 26; }
                }
                catch { }
                //刷新TIPTEXT_FONTSIZE
                try
                {
                    // Same rule as above for the tip text, with 20 as the fallback for negative
                    // values.
                    if (float.TryParse(
                        Rain.Properties.Resources.String_RAINPROBLEM_TYPEMARKER_TIPTEXT_FONTSIZE,
                        out _TIPTEXT_FONTSIZE)
                        && _TIPTEXT_FONTSIZE < 0)
                    { _TIPTEXT_FONTSIZE = 20; }
                }
                catch { }
                //记录资源版本
                CURRESNAME = ResourcesManager.CurrentUsedCultureName;
            }
        }
        ///Tips字的高度偏移量
        protected static float TIPTEXT_TOP = 8.6f;
        ///Tips默认的字体大小
        protected static float TIPTEXT_FONTSIZE
        {
            // Lazily refreshed in the same way as TYPETEXT_FONTSIZE; both getters share one
            // ApplyResources pass.
            get
            {
                ApplyResources();
                return _TIPTEXT_FONTSIZE;
            }
        }
        private static float _TIPTEXT_FONTSIZE = 20;
        #endregion

        #region static class members

        /// <summary>
        /// Starting row height for AddItem's flow layout. It is restored at the start of each
        /// AddItem call and again after every wrap in AssertNewLeftTop.
        /// </summary>
        private const float ITEMH_DEFAULT = 50;

        /// <summary>
        /// Horizontal position of the AddItem placement cursor. AssertNewLeftTop may reset it to
        /// the row's left edge when it wraps.
        /// </summary>
        private float newLeft;
        /// <summary>
        /// Vertical position of the AddItem cursor. It only grows, by itemH, each time
        /// AssertNewLeftTop starts a new row.
        /// </summary>
        private float newTop;

        /// <summary>
        /// Height of the tallest item in the current AddItem row. AssertNewLeftTop uses it both as
        /// the wrap step and in its "twice as tall" wrap test.
        /// </summary>
        private float itemH = ITEMH_DEFAULT;
        /// <summary>
        /// Top coordinates of the answer rows, one per itemCount. InitRainProblemData clears and
        /// rebuilds the list; AddSubmitButton and AddItem read its last entry, so the list must not
        /// be empty when they run.
        /// </summary>
        protected List<float> itemsTop = new List<float>();
        /// <summary>
        /// Number of answer rows. It controls the length of itemsTop and the row spacing
        /// pageHeight/(itemCount*2); with 4 rows on a 540-point-high layout the step is 67.5.
        /// </summary>
        protected int itemCount = 4;

        /// <summary>
        /// Fallback table cell size used by AddItem when a cell's height or width string is empty.
        /// </summary>
        private const float
        cellDefaultWidth = 150,
        cellDefaultHeight = 30;

        #region 标题栏与题型标识

        /// <summary>
        /// Geometry of the full-width title strip. Its 50-point height is also what SetTypeMarker
        /// passes as the height of the colour block and the type text box.
        /// </summary>
        protected const float
            TITLEBACKGROUND_LEFT = 0,
            TITLEBACKGROUND_TOP = 0,
            TITLEBACKGROUND_HEIGHT = 50;
        /// <summary>
        /// Shape name given to the background. SetTypeMarker later selects the title parts by these
        /// names to group them, so the names must stay distinct on the slide.
        /// </summary>
        protected const string
            TITLEBACKGROUND_NAME = "TitleBackground";

        /// <summary>
        /// Colour block at the left edge of the title strip. Only the left, top and width values
        /// are used when the block is created; its height comes from TITLEBACKGROUND_HEIGHT.
        /// </summary>
        protected const float
            TYPEBLOCK_LEFT = 0,
            TYPEBLOCK_TOP = 0,
            TYPEBLOCK_WIDTH = 15,
            TYPEBLOCK_HEIGHT = 50;
        /// <summary>
        /// Name given to the colour block, used when the title parts are collected by name for
        /// grouping.
        /// </summary>
        protected const string
            TYPEBLOCK_NAME = "ColorBlock";

        /// <summary>
        /// Position of the question-type caption. It starts 20 points in, just past the 15-point
        /// colour block.
        /// </summary>
        protected const float
            TYPETEXT_LEFT = 20,
            TYPETEXT_TOP = 0,
            TYPETEXT_WIDTH = 150,
            TYPETEXT_HEIGHT = 50;
        /// <summary>
        /// Name given to the type text box. It is both the grouping key and a name FindShapes can
        /// match.
        /// </summary>
        protected const string TYPETEXT_NAME = "TypeText";

        /// <summary>
        /// Minimum left edge and width of the tip box. ResetTipShape pushes the box further right
        /// if the type caption's text extends past this point.
        /// </summary>
        protected const float
            TIPTEXT_LEFT = 90,
            TIPTEXT_WIDTH = 180,
            TIPTEXT_HEIGHT = 40;
        /// <summary>
        /// Name given to the tip box. SetTypeMarker adds it to the group only when TipShape exists.
        /// </summary>
        protected const string TIPTEXT_NAME = "TipText";

        /// <summary>
        /// The settings picture is anchored from the right: on a 960-point-wide layout its left
        /// edge is 960 - 112 - 10 = 838. SETTINGPIC_HEIGHT is also reused as the height of the tip
        /// box.
        /// </summary>
        protected const float
            SETTINGPIC_RIGHT = 10,
            SETTINGPIC_TOP = 5,
            SETTINGPIC_WIDTH = 112,
            SETTINGPIC_HEIGHT = 40;
        #endregion

        #endregion

        #region page & page body class members
        /// <summary>
        /// Layout grid derived from the slide layout size by InitRainProblemData. Everything that
        /// places content reads these fields, so they hold zero until that method has run.
        /// </summary>
        protected float
            pageWidth,
            pageHeight,
            bodyLeft,
            bodyTop,
            bodyWidth,
            bodyHeight,
            itemsLeft,
            itemsWidth,
            itemsHeight,
            diam;
        #endregion
        #region PPT元素

        /// <summary>
        /// 题目所在的PPT内容对象
        /// </summary>
        protected Presentation pres;

        /// <summary>
        /// 练习所在Slide
        /// </summary>
        protected Slide problemSlide;

        /// <summary>
        /// PPTX获取插入练习Slide的位置（前一个Slide）
        /// </summary>
        protected Slide afterSlide;

        /// <summary>
        /// 题目出现默认高度
        /// </summary>
        protected float DefaultHeight;

        /// <summary>
        /// 题干文本框
        /// </summary>
        protected Shape body;

        /// <summary>
        /// Set by the question-based constructors only after the slide is built. NewProblemSlide
        /// overloads therefore receive the question as a parameter and must not rely on this field.
        /// </summary>
        [JsonIgnore]
        public Rain.PaperGenerateTool.Question question;

        #endregion

        #region 数值属性

        /// <summary>
        /// True unless Paper.PaperInfo reports the presentation as a paper. AdjustSubmit uses this
        /// to decide whether a submit button must exist or must be removed.
        /// </summary>
        [JsonIgnore]
        public override bool ShowSubmit { get { return !Paper.PaperInfo.IsPaper(pres); } }
        /// <summary>
        /// 题目本身的得分
        /// </summary>
        public override float Score
        {
            // The base value is the source of truth; the slide tag is a persisted copy kept in
            // step by the setter.
            get { return base.Score; }
            // Writes the tag only when a slide exists and the stored value differs.
            // GetScoreFromSlide returns -1 when the tag is missing, so the first assignment always
            // writes. The value is stored with one decimal, for example 2 becomes "2.0".
            set
            {
                base.Score = value;
                if (problemSlide != null)
                {
                    if (GetScoreFromSlide() != base.Score)
                    { PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_SCORE, base.Score.ToString("F1"), IsRainCourseware); }
                }
            }
        }
        [DefaultValue(null)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public override string Remark
        {
            get { return base.Remark; }
            // Unlike Score, the remark tag is rewritten on every assignment once a slide exists,
            // with no comparison against the stored value.
            set
            {
                base.Remark = value;
                if (problemSlide != null)
                {
                    PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_REMARK, value, IsRainCourseware);
                }
            }
        }
        [DefaultValue(false)]
        public override bool HasRemark
        {
            get { return base.HasRemark; }
            // Stored in the slide tag as the bool's string form, which ReadProblemSettings later
            // reads back with bool.Parse.
            set
            {
                base.HasRemark = value;
                if (problemSlide != null)
                {
                    PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_HAS_REMARK, value.ToString(), IsRainCourseware);
                }
            }
        }
        #endregion

        #region Shape属性
        /// <summary>
        /// Caption shape in the title bar. SetTypeMarker creates or repairs it, and ResetTipShape
        /// reads its text bounds to position the tip.
        /// </summary>
        [JsonIgnore]
        public Shape TypeTextShape;//题型文字的Shape
        /// <summary>
        /// Settings picture created by AddSetting. It stays null when the picture path is empty or
        /// the file is missing.
        /// </summary>
        [JsonIgnore]
        public Shape SettingShape;//设置按钮Shape

        /// <summary>
        /// 题目名称对应的形状
        /// </summary>
        [JsonIgnore]
        protected Shape TypeGroupShape { get; set; }

        [JsonIgnore]
        protected Shape TitleBackgroundShape;//标题的背景的Shape

        [JsonIgnore]
        protected Shape TypeBlockShape;//题型的色条Shape


        [JsonIgnore]
        public Shape TipShape;//显示tip的Shape 
        [JsonIgnore]
        public virtual string TipShapeText
        {
            // Inserts the score into the resource format string, then removes every ".0"
            // substring. If the format renders a whole score as "3.0", it displays as "3".
            get
            {
                return
                    string.Format(
                        Rain.Properties.Resources.String_RAINPROBLEM_TIPSHAPE_GENERAL_TEXTFORMAT,
                        Score
                    ).Replace(".0", "");
            }
        }

        #endregion


        /// <summary>
        /// 题目的Slide
        /// </summary>
        public override object ProblemSlide
        {
            // Exposed as object so callers outside this class do not need the PowerPoint Slide
            // type.
            get { return this.problemSlide; }
        }

        #region 全局资源
        protected virtual string DefaultBodyText
        {
            get
            {
                return Rain.Properties.Resources.String_RAINPROBLEM_BODY_GENERAL_TEXT;
            }
        }
        /// <summary>
        /// Exact, case-sensitive comparison against the resource text, so text that differs only in
        /// case or whitespace counts as edited.
        /// </summary>
        internal bool IsDefaultBodyText(string text)
        { return text == this.DefaultBodyText; }
        #endregion

        #region 读取器
        [JsonIgnore]
        public Presentation Pres { get { return this.pres; } }
        #endregion

        /// <summary>
        /// For a new question. With no afterSlide the question goes into the active presentation,
        /// and NewSlide inserts it as the first slide.
        /// </summary>
        public PPTProblem(Slide afterSlide, float score = 1, int libraryID = 0)
            : base(score, libraryID)
        {
            if(afterSlide!=null)
            pres = afterSlide.Parent as Presentation;
            else
                pres = Globals.ThisAddIn.Application.ActivePresentation;
            this.afterSlide = afterSlide;
            // Builds the slide and lays out the grid before Score is assigned, so the Score setter
            // finds a non-null problemSlide and writes the score tag.
            NewProblemSlide();
            this.Score = score;
        }

        #region PPT添加新的slide

        /// <summary>
        /// 在给定Slide之后根据试题创建题目
        /// </summary>
        /// <param name="afterSlide"></param>
        /// <param name="question"></param>
        /// <param name="shapeSlide"></param>
        public PPTProblem(Slide afterSlide, Rain.PaperGenerateTool.Question question, Slide shapeSlide)
            : base()
        {
            if (afterSlide != null)
                pres = afterSlide.Parent as Presentation;
            else
                pres = Globals.ThisAddIn.Application.ActivePresentation;
            this.afterSlide = afterSlide;
            // Dispatches to the overridable NewProblemSlide overload. Overrides run before
            // this.question is assigned on the next line.
            NewProblemSlide(question, shapeSlide);
            this.question = question;
        }

        /// <summary>
        /// 140727 在给定Slide之后根据试题及解析结果创建题目
        /// </summary>
        /// <param name="afterSlide"></param>
        /// <param name="question"></param>
        /// <param name="htmlRes"></param>
        public PPTProblem(Slide afterSlide, Rain.PaperGenerateTool.Question question, Rain.PaperGenerateTool.HtmlParseResult htmlRes)
            : base()
        {
            if (afterSlide != null)
                pres = afterSlide.Parent as Presentation;
            else
                pres = Globals.ThisAddIn.Application.ActivePresentation;
            this.afterSlide = afterSlide;
            NewProblemSlide(question, htmlRes);
            this.question = question;
        }

        #endregion

        #region 对空白或没有指定课件的slide的操作
        /// <summary>
        /// 打开已有的题目幻灯片时，将其实例化的同时，初始化内部数据
        /// </summary>
        /// <param name="slide">特定的幻灯片</param>
        /// <param name="strict">严格指定，虚假的问题直接踢掉</param>
        public PPTProblem(Slide slide, bool strict)
            : base()
        {
            this.pres = slide.Parent as Presentation;
            this.problemSlide = slide;
            // Whether the slide is treated as course content depends only on whether the second
            // type tag has a value; later tag writes in this class pass this flag along.
            this.IsRainCourseware = !string.IsNullOrEmpty(PPTTagUtils.GetSlideTag(this.problemSlide, PPTTagUtils.PROBLEM_TYPE_TAG[1]));
            #region 压缩scheme以来的PPT的兼容性
            if (this.IsRainCourseware)//是云端的问题类型
            {
                // On a slide identified through the second tag, any leftover value under the first
                // tag name is deleted, so the type is stored under one key only.
                if (!string.IsNullOrEmpty(PPTTagUtils.GetSlideTag(this.problemSlide, PPTTagUtils.PROBLEM_TYPE_TAG[0])))
                {
                    this.problemSlide.Tags.Delete(PPTTagUtils.PROBLEM_TYPE_TAG[0]);
                }
            }
            #endregion
            InitRainProblemData();
        }

        /// <summary>
        /// 初始化内部的数据，原本内部有数据的情况下，更新数据到目前的课件中
        /// </summary>
        public override void InitRainProblemData()
        {
            // The method runs again on existing instances (end of NewSlide, the loading
            // constructor), so clearing keeps itemsTop at exactly itemCount entries and keeps its
            // last entry current.
            itemsTop.Clear();
            pageWidth = problemSlide.CustomLayout.Width;
            pageHeight = problemSlide.CustomLayout.Height;
            bodyLeft = pageWidth / 10;
            bodyTop = pageHeight / 16;
            bodyWidth = pageWidth / 10 * 8;
            bodyHeight = pageHeight / 16 * 5;
            itemsLeft = pageWidth / 5;
            itemsWidth = pageWidth / 10 * 7;
            itemsHeight = pageHeight / 16 * 1.5f;
            itemsTop.Add(pageHeight / 16 * 6.5f);
            // Each following row is pageHeight/(itemCount*2) below the previous one. With
            // itemCount 1 the loop does not run and only the first top exists.
            for (int i = 1; i < itemCount; i++)
            {
                itemsTop.Add(itemsTop[i - 1] + pageHeight / (itemCount * 2));
            }
            // The button diameter is 80% of whichever is smaller, the row height or the left
            // margin, so it fits both vertically and in the margin.
            float diamByHeight = itemsHeight * 0.8f;
            float diamByLeft = itemsLeft * 0.8f;
            diam = diamByHeight < diamByLeft ? diamByHeight : diamByLeft;
        }
        #endregion

        #region 课件缩放到图片


        /// <summary>
        /// 不会改变该题目的显示状态
        /// 仅限于导出时
        /// </summary>
        public override void ShowCorrectAnswer()
        {
            base.ShowCorrectAnswer();
            //设置提交按钮
            try
            {
                var submit = this.Submit;
                if (submit != null && submit.Shape != null)
                {
                    // Submit is also told to serialise itself in its shown state, not just made
                    // visible on the slide.
                    submit.SetPropertiesForJsonSerialize(true);
                    if (submit.Shape.Visible == MsoTriState.msoFalse)
                    { submit.Shape.Visible = MsoTriState.msoTrue; }
                }
            }
            catch { }
            //设置设置按钮
            try
            {
                if (this.SettingShape != null && this.SettingShape.Visible == MsoTriState.msoFalse)
                { this.SettingShape.Visible = MsoTriState.msoTrue; }
            }
            catch { }
        }
        /// <summary>
        /// 不会改变该题目的显示状态
        /// 仅限于导出时
        /// </summary>
        public override void HideCorrectAnswer()
        {
            // Mirror of ShowCorrectAnswer: the submit shape and the settings picture are hidden,
            // each change guarded separately.
            base.HideCorrectAnswer();
            try
            {
                var submit = this.Submit;
                if (submit != null && submit.Shape != null)
                {
                    submit.SetPropertiesForJsonSerialize(false);
                    if (submit.Shape.Visible == MsoTriState.msoTrue)
                    { submit.Shape.Visible = MsoTriState.msoFalse; }
                }
            }
            catch { }
            try
            {
                if (this.SettingShape != null && this.SettingShape.Visible == MsoTriState.msoTrue)
                { this.SettingShape.Visible = MsoTriState.msoFalse; }
            }
            catch { }
        }

        #endregion
        #region 0608 Create Problem and Submit
        ///生成问题slide、Tips框及说明
        /// <summary>
        /// 新建问题slide.为新建的题目添加解释框
        /// </summary>
        public override void NewProblemSlide()
        {
            #region 添加问题
            NewSlide();
            #endregion
            #region 添加解释标签
            body = this.problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, bodyLeft, bodyTop, bodyWidth, bodyHeight);
            body.Fill.Visible = MsoTriState.msoFalse;
            body.Line.Visible = MsoTriState.msoFalse;
            // The "ProblemBody" tag is what FindShapes matches when it searches by tag.
            PPTTagUtils.SetShapeTag(body, PPTTagUtils.PROBLEM_TAG, "ProblemBody", IsRainCourseware);
            // setTips turns autosize off and applies the 26-point font. Word wrap is set after it
            // so the placeholder breaks inside the fixed body width.
            setTips(body, DefaultBodyText, 26);
            body.TextFrame.WordWrap = MsoTriState.msoTrue;
            #endregion

        }

        /// <summary>
        /// Inserts the blank question slide, tags it, adds the settings picture and computes the
        /// layout grid. Callers that place content or a submit button need all of this done first.
        /// </summary>
        protected virtual void NewSlide()
        {
            #region 找到新问题应该插入的位置
            int index = 1;
            CustomLayout layout = null;
            if (afterSlide != null)
            {
                // Slide indexes are 1-based. The new slide goes right after afterSlide and reuses
                // its custom layout.
                index = afterSlide.SlideIndex + 1;
                layout = afterSlide.CustomLayout;
            }
            else
            {
                index = 1;
                // Without afterSlide the slide goes first, using the master's first custom layout,
                // or a newly added one when the master has none.
                if (pres.SlideMaster.CustomLayouts.Count > 0)
                {
                    layout = pres.SlideMaster.CustomLayouts[1];
                }
                else { layout = pres.SlideMaster.CustomLayouts.Add(1); }
            }
            #endregion

            //题目
            problemSlide = pres.Slides.AddSlide(index, layout);
            try
            {
                // When AppVersion is WPP, the slide is fetched again from the collection by index
                // rather than using the object AddSlide returned. Any error is ignored and the
                // returned object is kept.
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                { problemSlide = pres.Slides[problemSlide.SlideIndex]; }
            }
            catch { }
            //设置Tags
            problemSlide.Layout = PpSlideLayout.ppLayoutBlank;
            //给Slide设置“这是个练习”的标记
            PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_TAG, TypeTag, IsRainCourseware);
            //设置问题右上角的设置按钮
            AddSetting();

            // Must stay last: AddSubmitButton and the body text box need the grid computed from
            // the new slide's layout.
            InitRainProblemData();
        }

        /// <summary>
        /// In this base version only the slide and the title bar are created; the question and the
        /// shape slide are not read here.
        /// </summary>
        public virtual void NewProblemSlide(Rain.PaperGenerateTool.Question question, Slide shapeSlide)
        {
            NewSlide();
            this.SetTypeMarker();
        }
        /// <summary>
        /// In this base version only the slide and the title bar are created; the HTML parse result
        /// is not read here.
        /// </summary>
        public virtual void NewProblemSlide(Rain.PaperGenerateTool.Question question, Rain.PaperGenerateTool.HtmlParseResult htmlRes)
        {
            NewSlide();
            this.SetTypeMarker();
        }

        ///将问题slide中含有submit按钮的设为该题目的submit，没有的就生成一个
        /// <summary>
        /// 为题目添加提交按钮
        /// </summary>
        protected virtual void AddSubmitButton()
        {
            Shape submitShape = this.problemSlide.Shapes.AddShape(
                MsoAutoShapeType.msoShapeRoundedRectangle,
                bodyLeft + bodyWidth - 4 * diam, itemsTop[itemCount - 1] + pageHeight / (itemCount * 2),
                3 * diam, diam * 0.8F);
            try
            {
                // When AppVersion is WPP, the last shape in the collection (the one just added) is
                // taken instead of the object AddShape returned.
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                { submitShape = this.problemSlide.Shapes[this.problemSlide.Shapes.Count]; }
            }
            catch { }
            submitShape.Fill.Visible = MsoTriState.msoTrue;
            submitShape.Fill.Solid();
            submitShape.Line.Visible = MsoTriState.msoTrue;
            // PowerPoint RGB values keep red in the low byte, so the colour is built as R + (G <<
            // 8) + (B << 16).
            submitShape.Fill.ForeColor.RGB = (int)Color.Gray.R +
                            ((int)Color.Gray.G << 8) + ((int)Color.Gray.B << 16);
            submitShape.Line.ForeColor.RGB = 0;
            submitShape.Line.Weight = 3;
            submitShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            submitShape.TextFrame.TextRange.Font.Color.RGB = 16777215;
            submitShape.TextFrame.TextRange.Font.Size = 16;
            submitShape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            submitShape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            submitShape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            submitShape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            submitShape.TextFrame.TextRange.Text = Rain.Properties.Resources.String_RAINPROBLEM_SUBMIT_GENERAL_TEXT;
            submitShape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            submitShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            submitShape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;


            // Two tags identify the button: PROBLEM_TAG marks its role as the submit control, and
            // the type tag records which question type owns it.
            PPTTagUtils.SetShapeTag(submitShape, PPTTagUtils.PROBLEM_TAG, "ProblemSubmit", IsRainCourseware);
            PPTTagUtils.SetShapeTag(submitShape, PPTTagUtils.PROBLEM_TYPE_TAG, TypeTag, IsRainCourseware);

            // The wrapper is replaced outright, so a previously held Submit is dropped without its
            // shape being deleted.
            this.Submit = new Submit(submitShape);
        }

        /// <summary>
        /// 对转换上来的每个页面的洋模子进行处理
        /// </summary>
        /// <param name="strict">严格</param>
        /// <param name="submitShapes">可能的洋模子列表</param>
        protected void AdjustSubmit(bool strict, List<Shape> submitShapes)
        {//提交按钮的处理
            if (this.ShowSubmit)//有提交按钮
            {
                if (submitShapes.Count > 1)//出现了不止一个的可编辑文字框
                { throw new ProblemException(108, this); }//给用户自行修改
                else if (submitShapes.Count == 0)//没有检测到可编辑文字框
                {
                    if (strict) //且为严格时
                    {
                        if (Globals.ThisAddIn.IsSlideShow)
                        {
                            //放映中不添加提交按钮
                            this.Submit = null;
                        }
                        else//在编辑时抛异常要用户自行修改
                        {
                            throw new ProblemException(103, this);
                        }
                    }
                    else//没有检测到可编辑文字框，用户容忍自动生成
                    { AddSubmitButton(); }
                }
                else if (submitShapes.Count == 1)//恰好检测到了问题的唯一可编辑文字框
                {
                    try
                    {
                        // Outside the excluded slide-show case, a hidden candidate is made
                        // visible. Errors are swallowed so a COM failure here does not stop the
                        // wrapping below.
                        if (submitShapes[0].Visible != MsoTriState.msoTrue)
                        {
                            //B#574795#BUG：生成测试实时操作会混乱左侧
                            //是因为这里的问题引起的，在当前教师文件内生成测试时会将其教师洋模子的可见性设置
                            //为不可见，造成在普通视图灰色，本句增加上述判断以规避问题
                            if(
                                Globals.ThisAddIn.IsSlideShow == true
                                &&Globals.ThisAddIn.ActivePres != null
                                &&String.Equals(
                                    Globals.ThisAddIn.ActivePres.OPres.FullName,
                                    Globals.ThisAddIn.Application.ActivePresentation.FullName)
                                )
                            { }
                            else
                            { submitShapes[0].Visible = MsoTriState.msoTrue; }

                        }
                    }
                    catch { }
                    // The existing wrapper is kept when it already refers to this shape object;
                    // otherwise a new wrapper is created.
                    if (this.Submit == null || this.Submit.Shape != submitShapes[0])
                    {
                        this.Submit = new Submit(submitShapes[0]);
                    }
                }
            }
            else//没提交按钮
            {
                if (submitShapes.Count > 1)//出现了不止一个的可编辑文字框
                { throw new ProblemException(108, this); }//给用户自行修改
                else//出现0个或1个可编辑文字框，则直接删掉
                {
                    if (submitShapes.Count == 1)
                    {
                        // A failed delete is ignored, but Submit is still cleared, so the shape
                        // may remain on the slide without a wrapper.
                        try
                        { submitShapes[0].Delete(); }
                        catch { }
                    }
                    this.Submit = null;
                }
            }
        }
        #endregion
        #region 创建设置按钮
        /// <summary>
        /// 添加设置按钮
        /// </summary>
        private void AddSetting()
        {
            try
            {
                string imgPath = Globals.ThisAddIn.ProblemSettingsPicturePath;
                if (string.IsNullOrEmpty(imgPath)) return;
                if (!File.Exists(imgPath)) return;
                // LinkToFile is false and SaveWithDocument is true, so the picture is embedded in
                // the presentation rather than referencing the path.
                SettingShape = problemSlide.Shapes.AddPicture(imgPath,
                                MsoTriState.msoFalse, MsoTriState.msoTrue,
                                problemSlide.CustomLayout.Width - SETTINGPIC_WIDTH - SETTINGPIC_RIGHT, SETTINGPIC_TOP,
                                SETTINGPIC_WIDTH, SETTINGPIC_HEIGHT);
                try
                {
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    { SettingShape = problemSlide.Shapes[problemSlide.Shapes.Count]; }
                }
                catch { }
                // Tagged with the same pair of tags as the submit button, with its own role value
                // "ProblemSetting".
                PPTTagUtils.SetShapeTag(SettingShape, PPTTagUtils.PROBLEM_TAG, "ProblemSetting", IsRainCourseware);
                PPTTagUtils.SetShapeTag(SettingShape, PPTTagUtils.PROBLEM_TYPE_TAG, TypeTag, IsRainCourseware);
            }
            catch { }
        }

        /// <summary>
        /// Brings the settings picture back to its canonical state. A missing picture is added; one
        /// that was resized or rotated is deleted and re-added from the file; otherwise it is made
        /// visible (except in the excluded slide-show case) and moved back into place. Finally it
        /// is raised above the title group.
        /// </summary>
        protected void ResetSettingShape()
        {
            if (SettingShape == null)
            { AddSetting(); }
            else
            {
                // Exact float comparisons: any resize, even a fraction of a point, triggers a
                // delete and re-insert instead of a resize.
                if (
                    SettingShape.Width != SETTINGPIC_WIDTH
                    || SettingShape.Height != SETTINGPIC_HEIGHT
                    || SettingShape.Rotation != 0)
                {
                    SettingShape.Delete();
                    SettingShape = null;
                    AddSetting();
                }
                else
                {
                    try
                    {
                        if (SettingShape.Visible != MsoTriState.msoTrue)
                        {
                            if (  
                                Globals.ThisAddIn.IsSlideShow == true
                                &&Globals.ThisAddIn.ActivePres != null
                                &&String.Equals(
                                    Globals.ThisAddIn.ActivePres.OPres.FullName,
                                    Globals.ThisAddIn.Application.ActivePresentation.FullName)
                                )
                            { }
                            else
                            { SettingShape.Visible = MsoTriState.msoTrue; }
                        }
                    }
                    catch { }
                    RelocateShape(
                        SettingShape,
                        problemSlide.CustomLayout.Width - SETTINGPIC_WIDTH - SETTINGPIC_RIGHT,
                        SETTINGPIC_TOP,
                        SETTINGPIC_WIDTH,
                        SETTINGPIC_HEIGHT);
                }
            }
            // ZOrderPosition grows toward the front, so a value not greater than the group's means
            // the picture sits behind or at the group and is brought to the front.
            if (TypeGroupShape != null && SettingShape != null && SettingShape.ZOrderPosition <= TypeGroupShape.ZOrderPosition)
            { SettingShape.ZOrder(MsoZOrderCmd.msoBringToFront); }
        }
        #endregion

        #region 题型与Tips框
        /// <summary>
        /// 在固定的位置添加一个Tips框并更新至全局变量中
        /// </summary>
        /// <param name="tip">Tips</param>
        protected virtual void AddTipShape(string tip)
        {
            TipShape = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                TIPTEXT_LEFT, TIPTEXT_TOP, TIPTEXT_WIDTH, SETTINGPIC_HEIGHT);
            try
            {
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                { TipShape = problemSlide.Shapes[problemSlide.Shapes.Count]; }
            }
            catch { }
            // The text and styling are applied before the name and tag, and word wrap is then
            // turned off so a long tip stays on one line.
            SetTip(tip);
            TipShape.Name = TIPTEXT_NAME;
            TipShape.TextFrame.WordWrap = MsoTriState.msoFalse;
            PPTTagUtils.SetShapeTag(
                TipShape,
                PPTTagUtils.PROBLEM_TYPE_TAG,
                "ProblemTypeMarker",
                IsRainCourseware
            );
        }
        /// <summary>
        /// 单 独设置Tip
        /// </summary>
        /// <param name="tip"></param>
        public virtual void SetTip(string tip)
        {
            // A no-op while no tip box exists. setTips forces black text, so the tip colour is set
            // afterwards.
            if (TipShape != null)
            {
                setTips(TipShape, tip, TIPTEXT_FONTSIZE);
                TipShape.TextFrame.TextRange.Font.Color.RGB = 0x808080;
            }
        }
        /// <summary>
        /// 更新Tip的文本，并微调位置
        /// 如果有不一样的当前题型的标识，就很据Tip重新添加
        /// </summary>
        public virtual void ResetTipShape()
        {
            string tipText = this.TipShapeText;
            float left = TIPTEXT_LEFT;
            try
            {
                if (TypeTextShape != null)
                {
                    float trLeft = TypeTextShape.TextFrame.TextRange.BoundLeft +
                        TypeTextShape.TextFrame.TextRange.BoundWidth +
                        TypeTextShape.TextFrame.MarginRight;
                    if (left < trLeft)
                    { left = trLeft; }
                }
            }
            catch { }
            if (TipShape != null)//直接更新
            {
                RelocateShape(
                    TipShape,
                    left, TIPTEXT_TOP, 0, 0);
                // Case-insensitive comparison, so a change in letter case alone does not re-apply
                // the text and full styling.
                if (!(String.Equals(TipShape.TextFrame.TextRange.Text, tipText, StringComparison.OrdinalIgnoreCase)))
                {
                    SetTip(tipText);
                }
                else
                {
                    if (TipShape.Fill.Visible != MsoTriState.msoFalse)
                    { TipShape.Fill.Visible = MsoTriState.msoFalse; }
                    if (TipShape.Line.Visible != MsoTriState.msoFalse)
                    { TipShape.Line.Visible = MsoTriState.msoFalse; }
                    if (TipShape.TextFrame.TextRange.Font.Color.RGB != 0x808080)
                    { TipShape.TextFrame.TextRange.Font.Color.RGB = 0x808080; }
                }
                if (TipShape.Visible != MsoTriState.msoTrue)
                { TipShape.Visible = MsoTriState.msoTrue; }
            }
            else
            {
                AddTipShape(tipText);
                // A newly added box starts at TIPTEXT_LEFT, so it is pushed right when the caption
                // is wider.
                if (TipShape.Left < left)
                { TipShape.Left = left; }
            }
            // Keeps the tip in front of the title background, using the same z-order test as the
            // other title parts.
            if (this.TitleBackgroundShape != null && TipShape.ZOrderPosition <= TitleBackgroundShape.ZOrderPosition)
            { TipShape.ZOrder(MsoZOrderCmd.msoBringToFront); }
        }

        ///读取栏目数据
        protected virtual void ReadProblemSettings(bool strict)
        {
            float score = _defaultScore;
            try
            {
                string str = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_SCORE);
                if (!string.IsNullOrEmpty(str))
                    score = float.Parse(str);
            }
            catch { }
            if (score <= 0 && strict)
            { throw new ProblemException(109, this); }
            this.Score = score;
            try
            {
                string str = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_HAS_REMARK);
                // The remark fields are written directly instead of through the properties, so
                // reading them does not write the same tags back. Both reads share one try, so a
                // bool.Parse failure also skips the remark text.
                if (!string.IsNullOrEmpty(str))
                    this._hasRemark = bool.Parse(str);
                str = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_REMARK);
                if (!string.IsNullOrEmpty(str))
                    this._remark = str;
            }
            catch { }
        }

        /// <summary>
        /// 在当前题目打上题目类型标签（文字、进度条、背景框）
        /// </summary>
        public override void SetTypeMarker()
        {
            //获取题型Shape
            try
            {//清除非法的类型标记
                if (TypeGroupShape != null)
                {
                    if (TypeGroupShape.Type != MsoShapeType.msoGroup)
                    {
                        // SkipProcessingSelection is raised around the delete and reset in
                        // finally, so the flag is cleared even when Delete throws.
                        Globals.ThisAddIn.SkipProcessingSelection = true;
                        try { TypeGroupShape.Delete(); TypeGroupShape = null; }
                        finally { Globals.ThisAddIn.SkipProcessingSelection = false; }
                    }
                    else
                    {
                        // Ids of the group's members. Each current part reference must appear
                        // among them, otherwise the group no longer matches the fields and is
                        // dissolved.
                        Dictionary<int, Shape> dict = new Dictionary<int, Shape>();
                        Globals.ThisAddIn.SkipProcessingSelection = true;
                        try
                        {
                            foreach (Shape item in TypeGroupShape.GroupItems)
                            { dict[item.Id] = item; }
                            if (TypeBlockShape == null
                                || !dict.ContainsKey(TypeBlockShape.Id)
                                || TypeTextShape == null
                                || !dict.ContainsKey(TypeTextShape.Id)
                                || TitleBackgroundShape == null
                                || !dict.ContainsKey(TitleBackgroundShape.Id)
                                || TipShape == null
                                || !dict.ContainsKey(TipShape.Id)
                               )
                            {
                                // Ungrouping keeps the member shapes on the slide, so they can be
                                // reused by the code below and regrouped later.
                                TypeGroupShape.Ungroup();
                                TypeGroupShape = null;
                            }
                        }
                        catch
                        {
                            // When inspecting or ungrouping fails, the whole group is deleted as a
                            // fallback. The part fields may then refer to deleted shapes, which
                            // the later steps reach inside their own try blocks.
                            try { TypeGroupShape.Delete(); TypeGroupShape = null; }
                            catch { }
                        }
                        finally
                        { Globals.ThisAddIn.SkipProcessingSelection = false; }
                    }
                }
            }
            catch { }
            #region 更新标题背景
            try
            {
                // Each part keeps a fixed fill or text colour. Existing shapes are compared to it
                // and rewritten only when they differ.
                int TitleBackgroundColorRGB = 0xF8F7F6;
                if (TitleBackgroundShape == null)
                {
                    // A new background spans the full layout width and the 50-point title height
                    // at the top-left corner.
                    TitleBackgroundShape = problemSlide.Shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle,
                        TITLEBACKGROUND_LEFT, TITLEBACKGROUND_TOP,
                        problemSlide.CustomLayout.Width,
                        TITLEBACKGROUND_HEIGHT);
                    TitleBackgroundShape.Fill.Visible = MsoTriState.msoTrue;
                    TitleBackgroundShape.Fill.Solid();
                    TitleBackgroundShape.Fill.ForeColor.RGB = TitleBackgroundColorRGB;
                    TitleBackgroundShape.Line.Visible = MsoTriState.msoFalse;
                    TitleBackgroundShape.Name = TITLEBACKGROUND_NAME;
                    PPTTagUtils.SetShapeTag(
                        TitleBackgroundShape,
                        PPTTagUtils.PROBLEM_TYPE_TAG,
                        "ProblemTypeMarker",
                        IsRainCourseware
                    );
                }
                else
                {
                    if (TitleBackgroundShape.Visible != MsoTriState.msoTrue)
                    { TitleBackgroundShape.Visible = MsoTriState.msoTrue; }
                    // Only the position is restored (size 0 means unchanged), so a background that
                    // has since been stretched keeps its size.
                    RelocateShape(
                        TitleBackgroundShape,
                        TITLEBACKGROUND_LEFT, TITLEBACKGROUND_TOP, 0, 0);
                    if (TitleBackgroundShape.Fill.Visible != MsoTriState.msoTrue)
                    { TitleBackgroundShape.Fill.Visible = MsoTriState.msoTrue; }
                    if (TitleBackgroundShape.Fill.Type != MsoFillType.msoFillSolid)
                    { TitleBackgroundShape.Fill.Solid(); }
                    if (TitleBackgroundShape.Fill.ForeColor.RGB != TitleBackgroundColorRGB)
                    { TitleBackgroundShape.Fill.ForeColor.RGB = TitleBackgroundColorRGB; }
                    if (TitleBackgroundShape.Line.Visible != MsoTriState.msoFalse)
                    { TitleBackgroundShape.Line.Visible = MsoTriState.msoFalse; }
                }
            }
            catch { }
            #endregion
            #region 更新题型颜色块
            try
            {
                int TypeBlockColorRGB = 0xF49E63;
                if (TypeBlockShape == null)
                {
                    TypeBlockShape = problemSlide.Shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle,
                        TYPEBLOCK_LEFT, TYPEBLOCK_TOP,
                        TYPEBLOCK_WIDTH,
                        TITLEBACKGROUND_HEIGHT);
                    TypeBlockShape.Fill.Visible = MsoTriState.msoTrue;
                    TypeBlockShape.Fill.Solid();
                    TypeBlockShape.Fill.ForeColor.RGB = TypeBlockColorRGB;
                    TypeBlockShape.Line.Visible = MsoTriState.msoFalse;
                    TypeBlockShape.Name = TYPEBLOCK_NAME;
                    PPTTagUtils.SetShapeTag(
                        TypeBlockShape,
                        PPTTagUtils.PROBLEM_TYPE_TAG,
                        "ProblemTypeMarker",
                        IsRainCourseware
                    );
                }
                else
                {
                    if (TypeBlockShape.Visible != MsoTriState.msoTrue)
                    { TypeBlockShape.Visible = MsoTriState.msoTrue; }
                    RelocateShape(
                        TypeBlockShape,
                        TYPEBLOCK_LEFT, TYPEBLOCK_TOP, 0, 0);
                    if (TypeBlockShape.Fill.Visible != MsoTriState.msoTrue)
                    { TypeBlockShape.Fill.Visible = MsoTriState.msoTrue; }
                    if (TypeBlockShape.Fill.Type != MsoFillType.msoFillSolid)
                    { TypeBlockShape.Fill.Solid(); }
                    if (TypeBlockShape.Fill.ForeColor.RGB != TypeBlockColorRGB)
                    { TypeBlockShape.Fill.ForeColor.RGB = TypeBlockColorRGB; }
                    if (TypeBlockShape.Line.Visible != MsoTriState.msoFalse)
                    { TypeBlockShape.Line.Visible = MsoTriState.msoFalse; }
                }
                // The block must sit in front of the background or it would be hidden by it.
                if (TitleBackgroundShape != null && TypeBlockShape.ZOrderPosition <= TitleBackgroundShape.ZOrderPosition)
                { TypeBlockShape.ZOrder(MsoZOrderCmd.msoBringToFront); }
            }
            catch { }
            #endregion
            #region 更新题目名称
            try
            {
                // The caption text colour is 0; setTips also writes 0, so the explicit set mainly
                // matters when repairing an existing box.
                int TypeTextColorRGB = 0;
                if (TypeTextShape == null)
                {
                    TypeTextShape = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                     TYPETEXT_LEFT, TYPETEXT_TOP, TYPETEXT_WIDTH, TITLEBACKGROUND_HEIGHT);
                    TypeTextShape.Fill.Visible = MsoTriState.msoFalse;
                    TypeTextShape.Line.Visible = MsoTriState.msoFalse;
                    TypeTextShape.Name = TYPETEXT_NAME;
                    // The caption text comes from TypeText and uses the culture-dependent
                    // TYPETEXT_FONTSIZE, which can trigger the resource refresh.
                    setTips(TypeTextShape, TypeText, TYPETEXT_FONTSIZE);
                    TypeTextShape.TextFrame.WordWrap = MsoTriState.msoFalse;
                    TypeTextShape.TextFrame.TextRange.Font.Color.RGB = TypeTextColorRGB;
                    PPTTagUtils.SetShapeTag(
                        TypeTextShape,
                        PPTTagUtils.PROBLEM_TYPE_TAG,
                        "ProblemTypeMarker",
                        IsRainCourseware
                    );
                }
                else
                {
                    if (TypeTextShape.Visible != MsoTriState.msoTrue)
                    { TypeTextShape.Visible = MsoTriState.msoTrue; }
                    RelocateShape(
                        TypeTextShape,
                        TYPETEXT_LEFT, TYPETEXT_TOP, 0, 0
                        );
                    if (TypeTextShape.Fill.Visible != MsoTriState.msoFalse)
                    {
                        TypeTextShape.Fill.Visible = MsoTriState.msoFalse;
                    }
                    if (TypeTextShape.Line.Visible != MsoTriState.msoFalse)
                    {
                        TypeTextShape.Line.Visible = MsoTriState.msoFalse;
                    }
                    // Case-insensitive comparison, so only a real difference in text replaces the
                    // caption, and the existing formatting is otherwise kept.
                    if (!(String.Equals(
                        TypeText,
                        TypeTextShape.TextFrame.TextRange.Text,
                        StringComparison.OrdinalIgnoreCase)))
                    {
                        TypeTextShape.TextFrame.TextRange.Text = TypeText;
                    }
                    if (TypeTextShape.TextFrame.TextRange.Font.Color.RGB != TypeTextColorRGB)
                    {
                        TypeTextShape.TextFrame.TextRange.Font.Color.RGB = TypeTextColorRGB;
                    }
                }
                if (TitleBackgroundShape != null && TypeTextShape.ZOrderPosition <= TitleBackgroundShape.ZOrderPosition)
                { TypeTextShape.ZOrder(MsoZOrderCmd.msoBringToFront); }
            }
            catch { }
            #endregion
            #region 更新Tip
            // Refreshing the tip must follow the caption update, because its left edge is computed
            // from the caption's text bounds.
            try { this.ResetTipShape(); }
            catch { }
            #endregion
            #region 更新TypeGroupShape至5项任务：0.检测类型；1检测背景；2检测色条；3检测题型文字；4检测Tips；
            try
            {//确认此时该题的毛玻璃GroupShape可见
                // A group that survived validation may have been hidden; it is made visible
                // instead of being rebuilt.
                if (this.TypeGroupShape != null && TypeGroupShape.Visible != MsoTriState.msoTrue)
                {
                    TypeGroupShape.Visible = MsoTriState.msoTrue;
                }

                if (this.TypeGroupShape == null)
                {
                    // Shapes are selected by name. If any name cannot be found, Range throws and
                    // the outer catch leaves TypeGroupShape null, so the next call tries again.
                    List<string> tshapeNames = new List<string>() { 
                        TITLEBACKGROUND_NAME, TYPEBLOCK_NAME, TYPETEXT_NAME };
                    if (this.TipShape != null)
                    { tshapeNames.Add(TIPTEXT_NAME); }

                    Globals.ThisAddIn.SkipProcessingSelection = true;
                    try
                    {
                        ShapeRange tshapes = problemSlide.Shapes.Range(tshapeNames.ToArray());
                        // Grouping is wrapped with SkipProcessingSelection like the other group
                        // operations, and the flag is reset in finally.
                        TypeGroupShape = tshapes.Group();
                    }
                    finally { Globals.ThisAddIn.SkipProcessingSelection = false; }
                    #region Re-fetch the group from the slide by its id
                    try
                    {
                        // The group returned by Group() is replaced with the slide collection item
                        // that has the same Id. If the lookup fails, the returned object is kept.
                        for (int i = 1; i <= problemSlide.Shapes.Count; i++)
                        {
                            if (TypeGroupShape.Id == problemSlide.Shapes[i].Id)
                            {
                                TypeGroupShape = problemSlide.Shapes[i];
                                break;
                            }
                        }
                    }
                    catch { }
                    #endregion
                    // The group gets the "ProblemTypeMarker" tag, which FindShapes checks to
                    // report a whole title group as one result.
                    PPTTagUtils.SetShapeTag(TypeGroupShape,
                        PPTTagUtils.PROBLEM_TYPE_TAG,
                        "ProblemTypeMarker",
                        IsRainCourseware);
                }
            }
            catch { }
            #endregion
            #region 调整层叠顺序
            // Final stacking: the background goes to the back, then the group and finally the
            // settings picture come to the front, leaving the settings picture on top.
            try
            {
                if (TypeGroupShape != null)
                {
                    if (TitleBackgroundShape != null)
                    { TitleBackgroundShape.ZOrder(MsoZOrderCmd.msoSendToBack); }
                    TypeGroupShape.ZOrder(MsoZOrderCmd.msoBringToFront);
                    if (SettingShape != null)
                    { SettingShape.ZOrder(MsoZOrderCmd.msoBringToFront); }
                }
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Writes each coordinate only when it differs from the current value. A width or height of
        /// zero or less means "keep the current size", which the callers above use to move shapes
        /// without resizing them.
        /// </summary>
        public static void RelocateShape(Shape shape, float left, float top, float width = 0, float height = 0)
        {
            if (shape.Left != left)
            { shape.Left = left; }
            if (shape.Top != top)
            { shape.Top = top; }
            if (width > 0 && shape.Width != width)
            { shape.Width = width; }
            if (height > 0 && shape.Height != height)
            { shape.Height = height; }
        }

        /// <summary>
        /// 设置Tips的模样
        /// </summary>
        /// <param name="shape">设置Tips的Shape，tipsText空为单行模式</param>
        /// <param name="tips">改变后Tips文字，没有则正常为单行</param>
        protected static void setTips(Shape shape, string tips, float fontSize)
        {
            shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            // The text is replaced first, so every following font setting applies to the whole new
            // text range.
            shape.TextFrame.TextRange.Text = tips;
            shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type = PpBulletType.ppBulletNone;
            shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorNone;
            shape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            shape.Fill.Visible = MsoTriState.msoFalse;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.TextFrame.TextRange.Font.Color.RGB = 0;
            shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
            shape.TextFrame.TextRange.IndentLevel = 1;
            shape.TextFrame.TextRange.Font.Size = fontSize;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
        }
        #endregion
        #region 教师从课件中读取内容，得到的是正确答案
        /// <summary>
        /// 从课件中读取题目的满分
        /// </summary>
        /// <returns></returns>
        public float GetScoreFromSlide()
        {
            float score = -1;
            try
            {
                string str = PPTTagUtils.GetSlideTag(this.problemSlide, PPTTagUtils.PROBLEM_SCORE);
                if (!string.IsNullOrEmpty(str))
                    score = float.Parse(str);
            }
            catch { }
            return score;
        }
        /// <summary>
        /// 从课件中读取题目的半对分
        /// </summary>
        /// <returns></returns>
        public float GetHalfScoreFromSlide()
        {
            float score = -1;
            try
            {
                string str = PPTTagUtils.GetSlideTag(this.problemSlide, PPTTagUtils.PROBLEM_HALFSCORE);
                if (!string.IsNullOrEmpty(str))
                    score = float.Parse(str);
            }
            catch { }
            return score;
        }
        #endregion
        
        #region 140727

        /// <summary>
        /// 添加页面元素
        /// </summary>
        /// <param name="content"></param>
        /// <param name="htmlRes"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="tag"></param>
        /// <param name="fontColor"></param>
        public void AddItem(string content, Rain.PaperGenerateTool.HtmlParseResult htmlRes, float left, float top, float width, float height, string tag, Color fontColor)
        {
            List<KeyValuePair<string, string>> stuff = TagSpliter.SplitText2MagWPair(content.Trim());
            newLeft = left;
            newTop = top;
            // Each call starts a fresh flow, so leftover cursor and row height from an earlier
            // call do not carry over.
            itemH = ITEMH_DEFAULT;

            Shape showItem = null;
            int id;
            List<Shape> shapeList = new List<Shape>();

            for (int i = 0; i < stuff.Count; ++i)
            {
                showItem = null;
                switch (stuff[i].Key)
                {
                    case "Img":
                        #region img
                        {
                            // The segment value is an image id into htmlRes.ImagePath. Ids without
                            // an entry are skipped and add no shape.
                            id = Convert.ToInt32(stuff[i].Value);
                            Rain.PaperGenerateTool.ImageInfo stuffInfo;
                            if (htmlRes.ImagePath.ContainsKey(id))
                            {
                                stuffInfo = htmlRes.ImagePath[id];
                                // The wrap check runs before placement, so a picture that would
                                // cross the slide's right edge starts on the next row.
                                AssertNewLeftTop(
                                    Convert.ToSingle(stuffInfo.width),
                                    Convert.ToSingle(stuffInfo.height),
                                    left, top);
                                showItem = AddPic(
                                    Globals.Ribbons.RainRibbon.TempDir + @"\" + stuffInfo.src,
                                    newLeft, newTop,
                                    Convert.ToSingle(stuffInfo.width), Convert.ToSingle(stuffInfo.height));
                                newLeft += showItem.Width;
                                if (showItem.Height > itemH)
                                {
                                    itemH = showItem.Height;
                                }
                                // The cursor's top follows the placed shape's top, so a row change
                                // already applied to newTop carries into the next segment.
                                newTop = showItem.Top;
                            }
                        }
                        #endregion
                        break;
                    case "Txt":
                        // Empty text segments are skipped entirely.
                        if (!string.IsNullOrEmpty(stuff[i].Value))
                        {
                            showItem = AddRectText(stuff[i].Value, newLeft, newTop, width, height);
                            showItem.TextFrame.WordWrap = MsoTriState.msoTrue;
                            if (showItem.TextFrame.TextRange.BoundWidth > width)
                            {
                                showItem.Width = width;
                            }
                            // After word wrap the box is sized to the text's bounds plus its
                            // margins, so the flow advances by the visible text width.
                            showItem.Width = showItem.TextFrame.TextRange.BoundWidth + showItem.TextFrame.MarginLeft + showItem.TextFrame.MarginRight;
                            showItem.Height = showItem.TextFrame.TextRange.BoundHeight + showItem.TextFrame.MarginTop + showItem.TextFrame.MarginBottom;

                            AssertNewLeftTop(Convert.ToSingle(showItem.Width), Convert.ToSingle(showItem.Height), left, top);
                            showItem.Left = newLeft;
                            showItem.Top = newTop;
                            #region 更改字体颜色
                            // Builds the font colour with the alpha byte set and red in the low
                            // byte, matching the byte order used for other colours here.
                            showItem.TextFrame.TextRange.Font.Color.RGB =
                             unchecked((int)0xFF << 24) | fontColor.B << 16 | fontColor.G << 8 | fontColor.R;
                            #endregion
                            newLeft += showItem.Width;
                            if (showItem.Height > itemH)
                            {
                                itemH = showItem.Height;
                            }
                            newTop = showItem.Top;
                        }
                        break;
                    case "Table":
                        #region 表格
                        {
                            // Tables are looked up by id in TableRectData; an unknown id leaves
                            // showItem null, so nothing is tagged or collected for this segment.
                            id = Convert.ToInt32(stuff[i].Value);
                            if (!htmlRes.TableRectData.ContainsKey(id))
                            {
                                break;
                            }
                            List<List<Rain.PaperGenerateTool.CellInfo>> tableCells = htmlRes.TableRectData[id];
                            int nRs = tableCells.Count; int nCs = 0;
                            List<float> rowHeights = new List<float>();
                            List<float> columnWidths = new List<float>();

                            string tableContentTestText = "";
                            #region Deal cells
                            // Builds the table grid: the column count is the widest row, each row
                            // height is the tallest cell in that row, and each column width is the
                            // widest cell in that column. Cells with empty size strings use the
                            // 30x150 defaults.
                            for (int row = 0; row < nRs; ++row)
                            {
                                List<Rain.PaperGenerateTool.CellInfo> nextRow = tableCells[row];
                                if (nextRow.Count > nCs)
                                { nCs = nextRow.Count; }
                                #region this row
                                for (int col = 0; col < nextRow.Count; ++col)
                                {
                                    #region deal cell
                                    //处理单元格内的img
                                    #region deal img
                                    if (!string.IsNullOrEmpty(nextRow[col].content)
                                        && nextRow[col].content.Contains("#Img:"))
                                    {
                                        var cellContentStuff
                                            = TagSpliter.SplitText2MagWPair(nextRow[col].content);
                                        StringBuilder textTrans = new StringBuilder();
                                        for (int z = 0; z < cellContentStuff.Count; ++z)
                                        {
                                            switch (cellContentStuff[z].Key)
                                            {
                                                case "Img":
                                                    {
                                                        int imgId = Convert.ToInt32(cellContentStuff[z].Value);
                                                        Rain.PaperGenerateTool.ImageInfo stuffInfo;
                                                        // A missing image id skips just that segment; the
                                                        // remaining parts of the cell are still handled.
                                                        if (!htmlRes.ImagePath.ContainsKey(imgId))
                                                        { continue; }
                                                        stuffInfo = htmlRes.ImagePath[imgId];
                                                        AssertNewLeftTop(
                                                            Convert.ToSingle(stuffInfo.width),
                                                            Convert.ToSingle(stuffInfo.height),
                                                            left, top);
                                                        showItem = AddPic(
                                                            Globals.Ribbons.RainRibbon.TempDir + @"\" + stuffInfo.src,
                                                            newLeft, newTop,
                                                            Convert.ToSingle(stuffInfo.width), Convert.ToSingle(stuffInfo.height));
                                                        newLeft += showItem.Width;
                                                        if (showItem.Height > itemH)
                                                        {
                                                            itemH = showItem.Height;
                                                        }
                                                        newTop = showItem.Top;
                                                    }
                                                    break;
                                                case "Txt":
                                                    textTrans.Append(cellContentStuff[z].Value);
                                                    break;
                                            }
                                        }
                                        nextRow[col].content = textTrans.ToString();
                                    }
                                    #endregion

                                    tableContentTestText += nextRow[col].content.Trim();
                                    // Example: a row whose cells give heights "" and "45" first
                                    // records 30, then raises it to 45.
                                    float curRowH = string.IsNullOrEmpty(tableCells[row][col].height) ? cellDefaultHeight : Convert.ToSingle(tableCells[row][col].height);
                                    float curColW = string.IsNullOrEmpty(tableCells[row][col].width) ? cellDefaultWidth : Convert.ToSingle(tableCells[row][col].width);
                                    if (rowHeights.Count <= row)
                                    {
                                        rowHeights.Add(curRowH);
                                    }
                                    else if (curRowH > rowHeights[row])
                                    {
                                        rowHeights[row] = curRowH;
                                    }

                                    if (columnWidths.Count <= col)
                                    {
                                        columnWidths.Add(curColW);
                                    }
                                    else if (curColW > columnWidths[col])
                                    {
                                        columnWidths[col] = curColW;
                                    }
                                    #endregion
                                }
                                #endregion
                            }
                            #endregion
                            // The table is created only if some cell has visible text, so a table
                            // made only of pictures leaves just those pictures.
                            if (!string.IsNullOrWhiteSpace(tableContentTestText))
                            {
                                // AddTable returns the table at the cursor; AssertNewLeftTop then
                                // checks its real size and it is moved again in case the cursor
                                // wrapped.
                                showItem = AddTable(htmlRes, id, nRs, nCs, newLeft, newTop, rowHeights, columnWidths);
                                AssertNewLeftTop(Convert.ToSingle(showItem.Width), Convert.ToSingle(showItem.Height), left, top);
                                showItem.Left = newLeft;
                                showItem.Top = newTop;
                                newLeft += showItem.Width;
                                if (showItem.Height > itemH)
                                {
                                    itemH = showItem.Height;
                                }
                                newTop = showItem.Top;
                            }
                        }
                        #endregion
                        break;
                }
                // showItem holds the last shape created in this segment, or null if the segment
                // added nothing.
                if (showItem != null)
                {
                    // An empty tag leaves the shape untagged, but it is still collected for the
                    // relocation pass.
                    if (!string.IsNullOrEmpty(tag))
                    {
                        PPTTagUtils.SetShapeTag(showItem, PPTTagUtils.PROBLEM_TAG, tag, IsRainCourseware);
                    }
                    shapeList.Add(showItem);
                }
            }
            // For a SubjectiveQuestion whose first shape is taller than the given height, the area
            // is stretched down to where the submit button row starts. On a 540-high layout with
            // top 100 that is 489.375 - 100 = 389.375.
            float designH = height;
            if (this is SubjectiveQuestion) // 如果是主观题
                if (shapeList.Count > 0)
                    if (shapeList[0].Height > height)    // 如果第一个元素就比预设高
                        designH = itemsTop[itemCount - 1] + pageHeight / (itemCount * 2) - top;
            // The second pass replaces the rough positions from the loop above with the final
            // centred, wrapped layout.
            RelocateShapes(shapeList, DefaultHeight, designH, width, left, top);
        }

        /// <summary>
        /// 调整整体布局
        /// </summary>
        /// <param name="shapeList">答案元素Shape列表</param>
        /// <param name="defaultH">默认高度</param>
        /// <param name="designH">题面上布局的行高</param>
        /// <param name="designW">题面上布局的列宽</param>
        /// <param name="left">top和left是布局偏移量</param>
        /// <param name="top"></param>
        public virtual void RelocateShapes(List<Shape> shapeList, float defaultH, float designH, float designW, float left, float top)
        {
            if (shapeList.Count == 0) return;
            float newLeft = left;
            // The block height is measured from top to the last shape's bottom and capped at
            // designH. For example designH 200 with the last bottom at top+120 gives a first row
            // at top+40.
            float totalHeight = shapeList[shapeList.Count - 1].Top + shapeList[shapeList.Count - 1].Height - top;
            if (totalHeight > designH) totalHeight = designH;
            float newTop = top + (designH - totalHeight) / 2;
            float newImgTop = newTop;
            if (problemSlide.CustomLayout.Height > problemSlide.CustomLayout.Width)
                newImgTop = newTop - (itemsHeight - defaultH) / 2;
            for (int i = 0; i < shapeList.Count; ++i)
            {
                #region 处理布局
                #region 图片高度小于默认高度时按比例放大
                // Shapes without text are treated as pictures. A picture shorter than
                // DefaultHeight is scaled up proportionally, for example 20x40 at DefaultHeight 60
                // becomes 30x60.
                if (shapeList[i].Height < DefaultHeight && shapeList[i].TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    float ratio = DefaultHeight / shapeList[i].Height;
                    shapeList[i].Height = DefaultHeight;
                    shapeList[i].Width = shapeList[i].Width * ratio;
                }
                #endregion
                //图片高度不超过布局最大高度
                if (shapeList[i].Height > designH)
                {
                    #region 如果是文字就调整字体大小，如果不是就调整大小
                    // Text that is too tall is first limited to designW, then its font shrinks one
                    // point at a time until the text bounds fit within designH.
                    if (shapeList[i].TextFrame.HasText == MsoTriState.msoTrue)
                    {
                        #region 先压制宽度，后减小字号
                        if (shapeList[i].Width > designW)
                            shapeList[i].Width = designW;
                        while (shapeList[i].TextFrame.TextRange.BoundHeight > designH)
                        {
                            shapeList[i].TextFrame.TextRange.Font.Size -= 1;
                        }
                        #endregion
                    }
                    else
                    {
                        // Pictures taller than the box are scaled down proportionally to exactly
                        // designH.
                        float ratio = designH / shapeList[i].Height;
                        shapeList[i].Height = designH;
                        shapeList[i].Width = shapeList[i].Width * ratio;
                    }
                    #endregion
                }
                //另起一行
                if (newLeft > left && newLeft + shapeList[i].Width > left + designW)
                {
                    newLeft = left;
                    newTop += defaultH;
                    newImgTop += defaultH;
                    // After a wrap the row height drops back to DefaultHeight and grows again with
                    // the shapes placed in the new row.
                    defaultH = DefaultHeight;
                }

                #region 设置位置
                if (shapeList[i].TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    shapeList[i].Left = newLeft;
                    shapeList[i].Top = newTop;//  // 统一图、文上下对齐
                }
                else
                {
                    shapeList[i].Left = newLeft;
                    shapeList[i].Top = newImgTop;
                }
                #endregion

                // The row height follows the tallest shape so far, and it becomes the step to the
                // next row.
                if (shapeList[i].Height > defaultH)
                {
                    defaultH = shapeList[i].Height;
                }
                newLeft += shapeList[i].Width;
                // A shape that reaches past the right edge ends the row at once, so the next shape
                // starts on a new line.
                if (newLeft > left + designW)
                {
                    newLeft = left;
                    newTop += defaultH;
                    #region 140728 调整对齐
                    //测试用的图、文调整上下对齐
                    newImgTop += defaultH;
                    #endregion
                }
                #endregion
            }
        }

        /// <summary>
        /// Decides whether the next item of the given size starts a new row. Away from the row
        /// start, it wraps when the item's right edge would reach the slide width or the item is
        /// more than twice as tall as the current row. A wrap moves down by itemH and resets itemH
        /// without raising it to the new item's height; otherwise itemH grows to the item's height.
        /// </summary>
        private void AssertNewLeftTop(float width, float height, float left, float top)
        {
            // 是否超过Slide边界
            if (newLeft > left)
            {// not the beginning
                // Example: itemH 50, newLeft 700, width 300 on a 960-wide slide gives 1000 >= 960,
                // so it wraps; an item 120 tall also wraps because 120 > 100.
                if ((newLeft + width >= Pres.PageSetup.SlideWidth) || height > itemH * 2)
                {
                    newLeft = left;
                    newTop += itemH;
                    itemH = ITEMH_DEFAULT;
                    return;
                }
            }
            if (height > itemH)
            {
                itemH = height;
            }
        }

        /// <summary>
        /// Embeds the picture file into the slide at the given position and size (not linked to the
        /// file).
        /// </summary>
        public Shape AddPic(string filepath, float left, float top, float width, float height)
        {
            Shape shape = problemSlide.Shapes.AddPicture(filepath,
                Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,
                left, top, width, height);
            return shape;
        }

        /// <summary>
        /// Creates a styled text box and fills it segment by segment. The seed text " " from
        /// AddRect is cleared, then each segment is appended with InsertAfter. "&lt;sub&gt;" and
        /// "&lt;sup&gt;" set the matching flag; any other key clears both, so a script setting does
        /// not carry into plain text.
        /// </summary>
        public Shape AddRectText(string text, float left, float top, float width, float height)
        {
            Shape showItem = AddRect(left, top, width, height, " ");
            showItem.TextFrame.TextRange.Text = "";
            TextRange textrange = showItem.TextFrame.TextRange;
            TagSpliter tsptr = new TagSpliter();
            List<KeyValuePair<string, string>> textSeg = tsptr.Split2(text);
            for (int seg = 0; seg < textSeg.Count; ++seg)
            {
                TextRange textsub = textrange.InsertAfter(textSeg[seg].Value);
                switch (textSeg[seg].Key)
                {
                    case "<sub>":
                        textsub.Font.Subscript = MsoTriState.msoTrue;
                        break;
                    case "<sup>":
                        textsub.Font.Superscript = MsoTriState.msoTrue;
                        break;
                    default:
                        textsub.Font.Subscript = MsoTriState.msoFalse;
                        textsub.Font.Superscript = MsoTriState.msoFalse;
                        break;
                }
            }
            return showItem;
        }

        /// <summary>
        /// Creates a table of nRs x nCs whose total size is the sum of the row heights and column
        /// widths, applies a table style by its id string, sets every row and column size and fills
        /// the cells. Cell pictures become separate slide pictures placed at the cell's top-left
        /// corner; only the text parts go into the cell.
        /// </summary>
        public Shape AddTable(Rain.PaperGenerateTool.HtmlParseResult htmlRes, int ID, int nRs, int nCs, float left, float top, List<float> rowH, List<float> colW)
        {
            List<List<Rain.PaperGenerateTool.CellInfo>> tableCells = htmlRes.TableRectData[ID];

            float height = 0;
            float width = 0;

            for (int i = 0; i < rowH.Count; ++i)
            {
                height += rowH[i];
            }
            for (int i = 0; i < colW.Count; ++i)
            {
                width += colW[i];
            }
            Shape tableShape = problemSlide.Shapes.AddTable(nRs, nCs, left, top, width, height);
            Table tableTable = tableShape.Table;
            // The second argument makes the style's own settings replace the table's current
            // formatting.
            tableTable.ApplyStyle("{5940675A-B579-460E-94D1-54222C63F5DA}", true);
            tableShape.Height = height;
            tableShape.Width = width;
            for (int row = 0; row < nRs; ++row)
            {
                for (int col = 0; col < nCs; ++col)
                {
                    // Row and column sizes are reassigned inside the inner loop, once per cell;
                    // the final values equal rowH and colW.
                    tableTable.Rows[row + 1].Height = rowH[row];
                    tableTable.Columns[col + 1].Width = colW[col];

                    Cell tableCell = tableTable.Cell(row + 1, col + 1);
                    if (row < tableCells.Count && col < tableCells[row].Count && !string.IsNullOrEmpty(tableCells[row][col].content))
                    {//如果存在该对象，且不空
                        string cellContent = tableCells[row][col].content.Trim();
                        if (!string.IsNullOrEmpty(cellContent))
                        {
                            List<KeyValuePair<string, string>> stuff
                                = TagSpliter.SplitText2MagWPair(cellContent);
                            StringBuilder textTrans = new StringBuilder();
                            for (int i = 0; i < stuff.Count; ++i)
                            {
                                switch (stuff[i].Key)
                                {
                                    case "Img":
                                        #region img
                                        {
                                            int ID2 = Convert.ToInt32(stuff[i].Value);
                                            Rain.PaperGenerateTool.ImageInfo stuffInfo;
                                            if (!htmlRes.ImagePath.ContainsKey(ID2))
                                            { continue; }
                                            stuffInfo = htmlRes.ImagePath[ID2];
                                            // The cell's top-left corner is the table origin plus
                                            // the widths of earlier columns and the heights of
                                            // earlier rows, using 1-based table indexes.
                                            float cellleft = tableShape.Left;
                                            float celltop = tableShape.Top;
                                            for (int j = 0; j < col; ++j)
                                            {
                                                cellleft += tableTable.Columns[j + 1].Width;
                                            }
                                            for (int j = 0; j < row; ++j)
                                            {
                                                celltop += tableTable.Rows[j + 1].Height;
                                            }
                                            float cellheight = Convert.ToSingle(stuffInfo.height);
                                            float cellwidth = Convert.ToSingle(stuffInfo.width);
                                            AddPic(
                                                Globals.Ribbons.RainRibbon.TempDir + @"\" + stuffInfo.src,
                                                cellleft, celltop,
                                                cellwidth, cellheight);
                                        }
                                        #endregion
                                        break;
                                    case "Txt":
                                        textTrans.Append(stuff[i].Value);
                                        break;
                                }
                            }

                            //这一步搞定单元格内的文字内容
                            tableCell.Shape.TextFrame.MarginTop = 0;
                            tableCell.Shape.TextFrame.MarginRight = 0;
                            tableCell.Shape.TextFrame.MarginLeft = 0;
                            tableCell.Shape.TextFrame.MarginBottom = 0;
                            if (!string.IsNullOrEmpty(textTrans.ToString()))
                            {
                                tableCell.Shape.TextFrame.TextRange.Text = textTrans.ToString();
                            }
                            // The table width is restored after writing a cell, because setting
                            // text can change the table's size.
                            tableShape.Width = width;
                        }
                    }
                }
            }
            return tableShape;
        }

        /// <summary>
        /// Creates a text box that grows to fit its text, with no visible fill or line, black
        /// 26-point text in a fixed font face. When AppVersion is WPP, the newest shape is fetched
        /// from the collection instead of using the returned object.
        /// </summary>
        protected Shape AddRect(float left, float top, float width, float height, string tagText)
        {
            Shape ctrlRect = problemSlide.Shapes.AddTextbox(
                MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
            try
            {
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                { ctrlRect = problemSlide.Shapes[problemSlide.Shapes.Count]; }
            }
            catch { }
            ctrlRect.TextFrame.TextRange.Text = tagText;
            ctrlRect.TextFrame.TextRange.ParagraphFormat.Bullet.Type = PpBulletType.ppBulletNone;
            ctrlRect.TextFrame.AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
            ctrlRect.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            ctrlRect.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            ctrlRect.Fill.ForeColor.RGB = Color.Transparent.ToArgb();
            ctrlRect.Line.ForeColor.RGB = Color.Transparent.ToArgb();
            ctrlRect.Fill.Visible = MsoTriState.msoFalse;
            ctrlRect.Line.Weight = 1.00F;
            ctrlRect.Line.Visible = MsoTriState.msoFalse;
            ctrlRect.TextFrame.TextRange.Font.Color.RGB = 0;
            ctrlRect.TextFrame.TextRange.ParagraphFormat.Alignment =
                PpParagraphAlignment.ppAlignLeft;
            ctrlRect.TextFrame.TextRange.IndentLevel = 1;
            ctrlRect.TextFrame.TextRange.Font.Size = 26;
            ctrlRect.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            ctrlRect.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            ctrlRect.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            ctrlRect.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            return ctrlRect;
        }

        #endregion
        #region 140727 更新
        /// <summary>
        /// Computes a full-width band near the bottom of the slide. Portrait: height W/12 and font
        /// W/30; landscape: height W/25 and font W/60. Top is H - height*11/6. On 960x540 that
        /// gives height 38.4, font 16 and top 469.6.
        /// </summary>
        protected void ComputeWarningBorder(
            out float left, out float width, out float height, out float fontSize, out float top)
        {
            left = 0;
            width = this.problemSlide.CustomLayout.Width;
            height = 50;
            fontSize = 18;
            if (problemSlide.CustomLayout.Width < problemSlide.CustomLayout.Height)
            {
                height = problemSlide.CustomLayout.Width / 12;
                fontSize = problemSlide.CustomLayout.Width / 30;
            }
            else
            {
                height = problemSlide.CustomLayout.Width / 25;
                fontSize = problemSlide.CustomLayout.Width / 60;
            }
            //问题舞台的布局是统一的，应规定位置刚刚好在第一个题型背景的上面
            top = problemSlide.CustomLayout.Height - height * 11 / 6;
            //把水印放在submit上图层，所以这个应该是提交按钮上面
            if (this.Submit != null && this.Submit.Shape != null)
            {
                // If the band straddles the submit button's top edge it moves above the button;
                // with the button at 489.375, top becomes 489.375 - 38.4 = 450.975.
                if (top < this.Submit.Shape.Top
                    && top + height > this.Submit.Shape.Top)
                {
                    top = this.Submit.Shape.Top - height;
                }
                else if (top > this.Submit.Shape.Top
                    && top < this.Submit.Shape.Top + this.Submit.Shape.Height)
                {
                    // If the band's top falls inside the button, the band moves to just below the
                    // button instead.
                    top = this.Submit.Shape.Top + this.Submit.Shape.Height;
                }
            }
        }

        /// <summary>
        /// 向文件中添加为练习版本不兼容信息
        /// </summary>
        /// <param name="slide">添加信息的slide，改函数会为其添加Shape信息</param>
        public static void AddExportExceptionShape(Slide slide)
        {
            #region 计算标签应该的大小
            float scale;
            if (slide.CustomLayout.Height > slide.CustomLayout.Width)
            { scale = slide.CustomLayout.Width / 3; }
            else
            { scale = slide.CustomLayout.Width / 4; }
            float R = scale / 3;
            #endregion
            #region 创建形状
            Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle,
                slide.CustomLayout.Width - scale, 0, scale, R);
            #endregion
            #region 调整形状上的字体字形
            shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.TextRange.Text = 
                Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_ERRORTIPSHAPE_TEXT;
            shape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            shape.Fill.Visible = MsoTriState.msoTrue;
            shape.Fill.Solid();
            shape.Fill.ForeColor.RGB = (int)System.Drawing.Color.Red.R +
                            ((int)System.Drawing.Color.Red.G << 8) 
                            + ((int)System.Drawing.Color.Red.B << 16);
            shape.Line.Visible = MsoTriState.msoFalse;
            // Node 4 is moved to x = left + R/1.732f at height R, and the left text margin uses
            // the same R/1.732f offset, so the text starts past that point.
            shape.Nodes.SetPosition(4, slide.CustomLayout.Width - scale + R / 1.732f, R);
            shape.TextFrame.TextRange.Font.Color.RGB = 0xFFFFFF;
            shape.TextFrame.TextRange.Font.Size = R/2;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            shape.TextFrame.MarginLeft = R/1.732f;
            #endregion
        }
        #endregion
        #region 找特定的题型属性栏对象
        /// <summary>
        /// 在某个slide的所有形状中寻找特定的形状的shape，组内也会搜索
        /// </summary>
        /// <param name="slide">这个slide可能会有点"Unable to get the Parent property of the Group class."
        /// 的com报错异常，是个正常情况，可以不考虑的</param>
        /// <param name="tag">通过tag标记名搜索，应考虑lanChange，内部通过PPTTagUtils.PROBLEM_TAG标记名访问tag，
        /// 并且只搜索题型类形状；虽然与其相关，但与传name参数对应的功能不同</param>
        /// <param name="name">通过name搜索，问题类型构造函数时，所有形状名字是固定的</param>
        /// <param name="result">搜索到的结果</param>
        internal static void FindShapes(Slide slide, string tag, string name, ref List<Shape> result)
        {
            for (int i = 1; i <= slide.Shapes.Count; ++i)
            {
                try
                { FindShapes(slide.Shapes[i], tag, name, ref result); }
                catch { }
            }
        }
        /// <summary>
        /// 在某个形状中寻找特定的形状的shape，组内也会搜索
        /// </summary>
        /// <param name="shape">要搜索的形状，组合形状会递归搜索其子项</param>
        /// <param name="tag">通过tag标记名搜索，应考虑lanChange，内部通过PPTTagUtils.PROBLEM_TAG标记名访问tag，
        /// 并且只搜索题型类形状；虽然与其相关，但与传name参数对应的功能不同</param>
        /// <param name="name">通过name搜索，问题类型构造函数时，所有形状名字是固定的</param>
        /// <param name="result">搜索到的结果</param>
        internal static void FindShapes(Shape shape, string tag, string name, ref List<Shape> result)
        {
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    if (tag == "ProblemTypeMarker")
                    {
                        #region 属性栏组内的组合图形一切皆是属性栏形状
                        try
                        {
                            if (String.Equals(
                                PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG),
                                "ProblemTypeMarker"
                                )
                            )
                            {
                                if (result == null)
                                { result = new List<Shape>(); }
                                result.Add(shape);
                            }
                        }
                        catch { }

                        #endregion
                    }
                    // Recursion into group items happens for every tag value, so tagged shapes
                    // inside any group are still found.
                    foreach (Shape item in shape.GroupItems)
                    { FindShapes(item, tag, name, ref result); }
                }
                else
                {
                    if (!string.IsNullOrEmpty(tag))
                    {
                        if (tag == PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG)
                            ||
                            tag == PPTTagUtils.GetShapeTag(shape, "PRODUCTVERSIONTIP")
                            )
                        {
                            if (result == null)
                            { result = new List<Shape>(); }
                            result.Add(shape);
                        }
                    }
                    // Name matching is limited to shapes that carry a non-empty type tag, so an
                    // unrelated shape with the same name is not returned.
                    if (!string.IsNullOrEmpty(name) &&
                        !string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG)) &&
                        name == shape.Name
                        )
                    {
                        if (result == null)
                        { result = new List<Shape>(); }
                        result.Add(shape);

                    }
                }
            }
            catch { }
        }
        #endregion

    }
}
