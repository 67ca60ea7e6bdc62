/*
 * Implements the short-answer problem type on top of PPTProblem: HasCountableAnswers is false, the
 * answer key is empty, and a voice-allowed setting is kept as a slide tag. The two NewProblemSlide
 * overloads build a fresh slide with the body, an optional remark and score, the submit button,
 * the type marker and a tagged version-tip rectangle. BuildProblem later reconstructs the object
 * from an existing slide by passing every shape, group members included, through
 * findBulletsAndSubmit, which picks out body, submit, setting, type-marker and version-tip shapes
 * by their tags and names. Showing or hiding the correct answer also shows or hides the version
 * tip.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using Rain.PaperGenerateTool;
using Newtonsoft.Json;
using Rain.Properties;

namespace Rain.Problem
{
    public class SubjectiveQuestion: PPTProblem
    {       
        /// <summary>
        /// Mirrors the PROBLEM_VOICEALLOWED slide tag; ReadProblemSettings reloads it from the
        /// slide.
        /// </summary>
        private bool _voiceAllowed = false;
        public SubjQuesManager SQM = null;
        [JsonIgnore]
        public PPT.Shape VersionTipShape = null;

        public SubjectiveQuestion(PPT.Slide slide, bool strict)
            : base(slide, strict)
        {
        }
        public SubjectiveQuestion(PPT.Slide afterSlide, PaperGenerateTool.Question question, HtmlParseResult htmlRes)
            : base(afterSlide, question, htmlRes)
        {
        }

        public SubjectiveQuestion(PPT.Slide afterSlide, PaperGenerateTool.Question question, PPT.Slide shapeSlide)
            : base(afterSlide, question, shapeSlide)
        {

        }

        public SubjectiveQuestion(PPT.Slide afterSlide, float score = 10, int libraryID = 0)
            : base(afterSlide, score, libraryID)
        {
        }

        /// <summary>
        /// Re-entry guard for BuildProblem: a nested call while a build is running returns at once.
        /// </summary>
        private bool _building = false;

        public override bool? HasCountableAnswers
        {
            get
            {
                return false;
            }
        }

        public override string Type
        {
            get { return "ShortAnswer"; }
        }

        public override string TypeText
        {
            get { return Resources.String_RAINPROBLEM_TYPE_SUBJECTIVEQUESTION_TEXT; }
        }

        public override string Answer
        {
            get { return ""; }
        }

        public bool VoiceAllowed
        {
            get { return _voiceAllowed; }
            set
            {
                // The field is updated before the tag write, and the tag is written only once a
                // problem slide exists, as bool.ToString text that ReadProblemSettings parses
                // back.
                _voiceAllowed = value;
                if (problemSlide != null)
                    PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_VOICEALLOWED, value.ToString(), IsRainCourseware);
            }
        }

        protected override string DefaultBodyText
        {
            get { return Resources.String_RAINPROBLEM_BODY_SUBJECTIVEQUESTION_TEXT; }
        }

        /// <summary>
        /// Classifies one shape. A group is checked for the type-marker tag, each member is then
        /// visited recursively, and the group itself is not classified further. Other shapes are
        /// sorted by PROBLEM_TAG into the submit or body lists or the setting slot, and the version
        /// tip and named type-marker parts are recognized separately. Any exception while
        /// inspecting a shape is swallowed, so that shape is simply skipped.
        /// </summary>
        protected virtual void findBulletsAndSubmit(PPT.Shape shape,
            ref List<PPT.Shape> bodyShapes, ref List<PPT.Shape> submitShapes)
        {
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    try
                    {
                        if (String.Equals(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG), "ProblemTypeMarker"))
                        {
                            this.TypeGroupShape = shape;
                        }
                    }
                    catch
                    { }
                    foreach (PPT.Shape sp in shape.GroupItems)
                    {
                        findBulletsAndSubmit(sp, ref bodyShapes, ref submitShapes);
                    }
                    return;
                }
                switch (PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG))
                {
                    case "ProblemSubmit":
                        submitShapes.Add(shape);
                        break;
                    case "ProblemSetting":
                        this.SettingShape = shape;
                        break;
                    case "ProblemBody":
                        bodyShapes.Add(shape);
                        break;
                }
                if (!String.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "PRODUCTVERSIONTIP")))
                {
                    VersionTipShape = shape;
                }
                if (!String.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG)))
                {
                    // Only shapes carrying the type tag are matched by name, so an untagged shape
                    // with one of these names is ignored.
                    switch (shape.Name)
                    {
                        case TITLEBACKGROUND_NAME:
                            this.TitleBackgroundShape = shape;
                            break;
                        case TYPEBLOCK_NAME:
                            this.TypeBlockShape = shape;
                            break;
                        case TYPETEXT_NAME:
                            this.TypeTextShape = shape;
                            break;
                        case TIPTEXT_NAME:
                            this.TipShape = shape;
                            break;
                    }
                }

            }
            catch { }
        }

        public override void NewProblemSlide()
        {
            // After the base slide is built, the submit button is added when enabled, then the
            // type marker and a version tip placed from the warning-border layout.
            base.NewProblemSlide();
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
            SetTypeMarker();
            float left, top, width, height, fontsize;
            ComputeWarningBorder(out left, out top, out width, out height, out fontsize);
            AddVersionTip(problemSlide,Resources.String_RAINPROBLEM_WARNINGTIPTEXT_SUBJECTIVEQUESTION, left, fontsize, top, width, height);
        }

        public override void NewProblemSlide(Question question, HtmlParseResult htmlRes)
        {
            base.NewProblemSlide(question, htmlRes);
            DefaultHeight = diam;
            // The question number is prefixed unless the ID is -1; e.g. ID 3 and title "Define X"
            // give "3.Define X".
            AddItem(((question.ID == -1)?question.Title:(question.ID + "." + question.Title)), htmlRes, bodyLeft, bodyTop, bodyWidth, bodyHeight, "ProblemBody", Color.Black);
            // A remark is written only if the answer or the explanation is non-empty; with both
            // present it is the answer, a newline, then the explanation, otherwise whichever one
            // exists.
            if (!(String.IsNullOrEmpty(question.Answer) && String.IsNullOrEmpty(question.Explain)))
            {
                HasRemark = true;
                string remark = null;
                if (!String.IsNullOrEmpty(question.Answer))
                {
                    remark = question.Answer;
                    if (!String.IsNullOrEmpty(question.Explain))
                        remark = string.Format("{1}{0}{2}", Environment.NewLine,
                            remark, question.Explain);
                }
                else
                    remark = question.Explain;
                Remark = remark;
            }
            // Non-positive scores fall back to 10, e.g. a question scored 0 gets 10 points.
            if (question.Score > 0)
                this.Score = (float)question.Score;
            else
                Score = 10f;
            ResetTipShape();
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
            float left, top, width, height, fontsize;
            ComputeWarningBorder(out left, out top, out width, out height, out fontsize);
            AddVersionTip(problemSlide, Resources.String_RAINPROBLEM_WARNINGTIPTEXT_SUBJECTIVEQUESTION, left, fontsize, top, width, height);
        }

        /// <summary>
        /// Adds a borderless, solid-filled rectangle holding fixed-size, non-wrapping text anchored
        /// in the middle. Position and size are set again after the text and font, so the box ends
        /// at the passed geometry. The PRODUCTVERSIONTIP tag lets findBulletsAndSubmit recover the
        /// shape as VersionTipShape on a later BuildProblem.
        /// </summary>
        private static void AddVersionTip(PPT.Slide slide, string text, float left, float top, float width, float height, float fontSize)
        {
            PPT.Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            shape.TextFrame.AutoSize = PPT.PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.TextRange.Font.Size = fontSize;
            shape.TextFrame.TextRange.Text = text;
            shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type = PpBulletType.ppBulletNone;
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = height;
            shape.TextFrame.WordWrap = MsoTriState.msoFalse;
            shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            shape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            shape.Fill.Visible = MsoTriState.msoTrue;
            shape.Fill.Solid();
            shape.Fill.ForeColor.RGB = 15727355;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.TextFrame.TextRange.Font.Color.RGB = 4280312;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
            shape.TextFrame.TextRange.IndentLevel = 1;
            PPTTagUtils.SetShapeTag(shape, "PRODUCTVERSIONTIP", "PRODUCTVERSIONTIP");
        }

        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            if (_building) return;
            _building = true;
            try
            {
                List<PPT.Shape> bodyShapes = new List<PPT.Shape>(), submitShapes = new List<PPT.Shape>();

                // References from any earlier build are cleared first so a shape removed from the
                // slide is not kept; the scan refills only the ones it finds.
                this.TypeGroupShape = null;
                this.TitleBackgroundShape = null;
                this.TypeBlockShape = null;
                this.TypeTextShape = null;
                this.TipShape = null;
                this.SettingShape = null;
                foreach (PPT.Shape shape in problemSlide.Shapes)
                {
                    findBulletsAndSubmit(shape, ref bodyShapes, ref submitShapes);
                }
                // These steps run after the scan because they work on the shapes it collected.
                AdjustSubmit(strict, submitShapes);
                ReadProblemSettings(strict);
                ResetSettingShape();
                SetTypeMarker();
                try
                {
                    // Without an existing question a placeholder with ID -1 is created; otherwise
                    // its options and title are cleared before the title is read from the slide.
                    if (question == null)
                        question = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
                    else
                    {
                        question.Options.Clear();
                        question.Title = "";
                    }
                    // Each body shape with a text frame overwrites the title, so the last one in
                    // scan order wins; with none the title stays empty.
                    for (int i = 0; i < bodyShapes.Count; i++)
                    {
                        if (bodyShapes[i].HasTextFrame == MsoTriState.msoTrue)
                            question.Title = bodyShapes[i].TextFrame.TextRange.Text;
                    }
                }
                catch { }
            }
            finally
            {
                // Cleared in finally so an exception during the scan or settings does not block
                // every later build.
                _building = false;
            }
        }

        /// <summary>
        /// A missing or unparseable tag yields false. Assigning through VoiceAllowed writes the
        /// value back, so e.g. a tag of "true" is rewritten as "True".
        /// </summary>
        protected override void ReadProblemSettings(bool strict)
        {
            base.ReadProblemSettings(strict);
            bool voice = false;
            try
            {
                string slideTag = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_VOICEALLOWED);
                if (!String.IsNullOrEmpty(slideTag))
                    voice = Boolean.Parse(slideTag);
            }
            catch
            { }
            this.VoiceAllowed = voice;
        }

        protected override void AddSubmitButton()
        {
            base.AddSubmitButton();
            // Replaces the base button caption with the short-answer submit text.
            this.Submit.Shape.TextFrame.TextRange.Text = Resources.String_RAINPROBLEM_SUBMIT_SUBJECTIVEQUESTION_TEXT;
        }

        public override void ShowCorrectAnswer()
        {
            base.ShowCorrectAnswer();
            try
            {
                // The version tip becomes visible together with the answer; any error while
                // touching the shape is ignored.
                if (VersionTipShape != null && VersionTipShape.Visible == Microsoft.Office.Core.MsoTriState.msoFalse)
                    VersionTipShape.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch
            { }
        }

        public override void HideCorrectAnswer()
        {
            base.HideCorrectAnswer();
            try
            {
                // Hides the version tip again, ignoring errors as ShowCorrectAnswer does.
                if (VersionTipShape != null && VersionTipShape.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                    VersionTipShape.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            }
            catch
            { }
        }
    }
}
