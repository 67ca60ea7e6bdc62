/*
 * Models a polling question on a PowerPoint slide, built on the multiple-choice problem.
 * BuildProblem rebuilds it from the slide. It clears the cached shape references and sorts every
 * slide shape by tag through findBulletsAndSubmit. It then checks the bullet count, reads the
 * anonymity and score tags, reconciles bullets and submit shapes, and calls the base build before
 * copying title and option texts into the question data. _answer holds the largest number of
 * options a voter may pick, as a string. "1" means single choice, drawn with oval bullets; a
 * larger value means multiple choice, drawn with rectangles. ResetTipShape, SetAnswerTip and the
 * tip text all read or write _answer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Newtonsoft.Json;
using Rain.PaperGenerateTool;
using Rain.Properties;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace Rain.Problem
{
    /// <summary>
    /// 调查
    /// </summary>
    public class Polling : MultipleChoice
    {
        /// <summary>
        /// 匿名调查
        /// </summary>
        private bool _isAnonymous;

        /// <summary>
        /// 单选项
        /// </summary>
        [JsonIgnore]
        public bool SingleCheck;

        /// <summary>
        /// Set for as long as BuildProblem runs. A nested BuildProblem call made while it is set
        /// returns at once without rebuilding.
        /// </summary>
        private bool _building;

        /// <summary>
        /// Serialized type name. It becomes "AnonymousPolling" when the anonymity flag is on, while
        /// TypeTag stays "Polling" in both cases.
        /// </summary>
        public override string Type
        {
            get
            {
                if (IsAnonymous)
                {
                    return "AnonymousPolling";
                }
                else
                {
                    return "Polling";
                }
            }
        }

        [JsonIgnore]
        public override string TypeTag
        {
            get { return "Polling"; }
        }

        /// <summary>
        /// 默认文本
        /// </summary>
        protected override string DefaultBodyText
        {
            get { return Resources.String_RAINPROBLEM_BODY_POLLING_TEXT; }
        }

        /// <summary>
        /// Answer bullets start as ovals, the single-choice look; SetBulletShapeSingle(false) turns
        /// them into rectangles.
        /// </summary>
        protected override MsoAutoShapeType AnswerShape
        {
            get { return MsoAutoShapeType.msoShapeOval; }
        }

        /// <summary>
        /// Label for the type marker. The anonymous suffix resource is appended when the flag is
        /// on, and the IsAnonymous setter compares this text with the marker shape's text.
        /// </summary>
        public override string TypeText
        {
            get
            {
                if (IsAnonymous)
                {
                    return Resources.String_RAINPROBLEM_TYPE_POLLING + Resources.String_RAINPROBLEM_TYPE_POLLING_ANONYMOUSPART;
                }
                else
                {
                    return Resources.String_RAINPROBLEM_TYPE_POLLING;
                }
            }
        }

        /// <summary>
        /// The format resource is filled with _answer, the largest number of options a voter may
        /// choose, so an answer of "3" puts 3 into the tip.
        /// </summary>
        public override string TipShapeText
        {
            get
            {
                return string.Format(Resources.String_RAINPROBLEM_ANSWERTIPSHAPE_POLLING_TEXTFORMAT, _answer);
            }
        }

        /// <summary>
        /// Excluded from JSON and kept as a slide tag instead. Setting it writes the tag when
        /// needed and refreshes the type marker.
        /// </summary>
        [JsonIgnore]
        public bool IsAnonymous
        {
            get { return _isAnonymous; }
            set
            {
                _isAnonymous = value;
                // The tag stores "True" or "False". The case-insensitive compare skips rewriting a
                // tag that already matches, for example a stored "true".
                string anonymousStr = _isAnonymous ? "True" : "False";
                if (
                    !string.Equals(anonymousStr,
                                   PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_ANONYMOUSPOLLING),
                                   StringComparison.OrdinalIgnoreCase))
                {
                    PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_ANONYMOUSPOLLING, anonymousStr,
                                            IsRainCourseware);
                }
                // With an existing type text shape, only a differing text is replaced and the tip
                // shape is reset after the change. Without one, SetTypeMarker builds the marker.
                if (TypeTextShape != null)
                {
                    if (TypeTextShape.TextFrame.TextRange.Text != TypeText)
                    {
                        TypeTextShape.TextFrame.TextRange.Text = TypeText;
                        ResetTipShape();
                    }
                }
                else
                {
                    SetTypeMarker();
                }
                
            }
        }

        public Polling(Slide afterSlide, float score = 1f, int libraryID = 0) : base(afterSlide, score, libraryID)
        {
        }

        public Polling(Slide slide, bool strict) : base(slide, strict)
        {
        }

        public Polling(Slide afterSlide, Question question, HtmlParseResult htmlRes)
            : base(afterSlide, question, htmlRes)
        {
        }

        /// <summary>
        /// Recursively sorts one slide shape into the caller's lists by its problem tag, descending
        /// into groups. A group tagged "ProblemTypeMarker" becomes TypeGroupShape. Setting and tip
        /// shapes are stored on the problem directly, so if several shapes carry the same tag the
        /// last one visited wins. Any exception while reading a shape is swallowed, and that shape
        /// is skipped.
        /// </summary>
        protected override void findBulletsAndSubmit(Shape shape, ref List<Shape> bodyShapes,
                                                     ref List<Shape> bulletShapes,
                                                     ref List<Shape> submitShapes, ref List<Shape> itemShapes)
        {
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    // A failed tag lookup on a group is ignored, so its children are still
                    // visited.
                    try
                    {
                        //记录题型Marker
                        string tag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG);
                        if (string.Equals(tag, "ProblemTypeMarker"))
                        {
                            this.TypeGroupShape = shape;
                        }
                    }
                    catch
                    {
                    }
                    foreach (Shape childShape in shape.GroupItems)
                    {
                        findBulletsAndSubmit(childShape, ref bodyShapes, ref bulletShapes, ref submitShapes, ref itemShapes);
                    }
                }
                else
                {
                    string tag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG);
                    switch (tag)
                    {
                        case "ProblemBullet":
                            bulletShapes.Add(shape);
                            break;
                        case "ProblemSubmit":
                            submitShapes.Add(shape);
                            break;
                        case "ProblemItem":
                            itemShapes.Add(shape);
                            break;
                        case "ProblemSetting":
                            this.SettingShape = shape;
                            break;
                        // The tip is recognised by the "PollingAnswer" tag that AddTipShape
                        // writes.
                        case "PollingAnswer":
                            this.TipShape = shape;
                            break;
                        case "ProblemBody":
                            bodyShapes.Add(shape);
                            break;
                    }
                    // Title background, type block and type text shapes are matched by name, but
                    // only when they also carry a type tag. An untagged shape with the same name
                    // is not picked up.
                    tag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG);
                    if (!string.IsNullOrEmpty(tag))
                    {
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
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #region setupNewProblem

        /// <summary>
        /// 设置新题目页的内容
        /// </summary>
        public override void NewProblemSlide()
        {
            // A fresh poll starts as single choice: the answer is set to "1" before the type
            // marker is drawn.
            base.NewProblemSlide();
            _answer = "1";
            SetTypeMarker();
        }

        /// <summary>
        /// 设置新题目幻灯片的内容。
        /// </summary>
        /// <param name="ques"></param>
        public override void NewProblemSlide(Question ques, HtmlParseResult htmlRes)
        {
            base.NewProblemSlide(ques, htmlRes);
            // For an imported question the option limit becomes the answer. A limit above 1 also
            // switches the bullets to rectangles; for example, a limit of 3 gives a tip showing 3
            // and square bullets.
            _answer = ques.PollingOptionLimit.ToString();
            SetTip(TipShapeText);
            if (ques.PollingOptionLimit > 1)
            {
                this.SetBulletShapeSingle(false);
            }
        }

        #endregion

        /// <summary>
        /// Oval bullets stand for single choice and rectangles for multiple choice. ResetTipShape
        /// later reads the first bullet's shape to infer the answer when the stored one is not
        /// valid.
        /// </summary>
        public void SetBulletShapeSingle(bool state)
        {
            if (state)
            {
                for (int i = 0; i < Bullets.Count; i++)
                {
                    Bullets[i].Shape.AutoShapeType = MsoAutoShapeType.msoShapeOval;
                }
            }
            else
            {
                for (int i = 0; i < Bullets.Count; i++)
                {
                    Bullets[i].Shape.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
                }
            }
        }

        #region BuildProblem

        /// <summary>
        /// Reconciles the Bullets list with the bullet shapes just found on the slide. A bullet
        /// whose shape is gone is removed; a matched shape is taken out of bulletShapes, and the
        /// shapes left over become new bullets. A duplicate label throws error 107 in strict mode.
        /// Otherwise it is renamed to the character after the highest first character seen so far,
        /// so labels A, B, B become A, B, C. Checked marks are cleared on every bullet, and the
        /// highest first-character code is returned.
        /// </summary>
        public override int AdjustBullets(bool strict, List<Shape> bulletShapes, ref string warningMsg)
        {
            int maxOption = 0;
            List<string> tmpOptionNameList = new List<string>();
            // The index moves on only when a bullet is kept, because RemoveAt shifts the next item
            // into the same index.
            for (int li = 0; li < Bullets.Count; )
            {
                Bullet l = Bullets[li];
                if (bulletShapes.Contains(l.Shape))
                {
                    if (tmpOptionNameList.Contains(l.Text))
                    {
                        if (strict)
                        {
                            throw new ProblemException(107, this);
                        }
                        else
                        {
                            // maxOption is a character code, so adding 1 gives the next character:
                            // 'B' (66) becomes 'C' (67).
                            l.Text = ((char)(maxOption + 1)).ToString();
                        }
                    }
                    tmpOptionNameList.Add(l.Text);
                    if (l.Text[0] > maxOption)
                    {
                        maxOption = l.Text[0];
                    }
                    if (l.Checked)
                    {
                        l.Checked = false;
                    }
                    // Removing the matched shape leaves only unmatched shapes for the loop below,
                    // which turns them into new bullets.
                    bulletShapes.Remove(l.Shape);
                    li++;
                }
                else
                {
                    Bullets.RemoveAt(li);
                }
            }
            // Shapes that do not back an existing bullet become new Bullet objects and get the
            // same duplicate and uncheck handling.
            foreach (Shape shape in bulletShapes)
            {
                Bullet l = new Bullet(shape, IsRainCourseware);
                if (tmpOptionNameList.Contains(l.Text))
                {
                    if (strict)
                    {
                        throw new ProblemException(107, this);
                    }
                    else
                    {
                        l.Text = ((char)(maxOption + 1)).ToString();
                    }
                }
                tmpOptionNameList.Add(l.Text);
                if (l.Text[0] > maxOption)
                {
                    maxOption = l.Text[0];
                }
                if (l.Checked)
                {
                    l.Checked = false;
                }
                Bullets.Add(l);
            }
            return maxOption;
        }

        #endregion

        #region 提示

        /// <summary>
        /// The empty override means calls to refresh the warning tip do nothing for a poll.
        /// </summary>
        protected override void ResetWarningTipShape()
        {
        }

        /// <summary>
        /// After the base creates the tip, it is tagged "PollingAnswer" so that
        /// findBulletsAndSubmit finds it as TipShape on the next build.
        /// </summary>
        protected override void AddTipShape(string tip)
        {
            base.AddTipShape(tip);
            PPTTagUtils.SetShapeTag(TipShape, PPTTagUtils.PROBLEM_TAG, "PollingAnswer", IsRainCourseware);
        }

        /// <summary>
        /// Settles _answer before the base redraws the tip. A number read from the existing tip
        /// text wins. Otherwise a positive integer _answer is kept. Failing that, the first bullet
        /// decides: an oval gives "1" and any other shape gives "2", and with no bullets the answer
        /// is "1". For example, an empty tip with _answer "0" and rectangular bullets yields "2".
        /// </summary>
        public override void ResetTipShape()
        {
            string tip = "";
            if (TipShape != null)
            {
                if (!string.IsNullOrEmpty(TipShape.TextFrame.TextRange.Text))
                {
                    string originTip = "", afterText = "";
                    // Only the middle out value, tip, is used; if it is non-empty it replaces
                    // _answer below.
                    Utils.ExtraFirstNum(TipShape.TextFrame.TextRange.Text, ref originTip, ref tip, ref afterText);
                }
            }
            if (!string.IsNullOrEmpty(tip))
            {
                _answer = tip;
            }
            else
            {
                //判断_answer的合法性
                int num;
                if (int.TryParse(_answer, out num) && num > 0)
                {

                }
                else
                {
                    if ((Bullets.Count > 0) && Bullets[0].Shape != null)
                    {
                        if (Bullets[0].Shape.AutoShapeType == MsoAutoShapeType.msoShapeOval)
                        {
                            _answer = "1";
                        }
                        else
                        {
                            _answer = "2";
                        }
                    }
                    else
                    {
                        _answer = "1";
                    }
                }
            }
            base.ResetTipShape();
            if (TipShape != null)
            {
                // After the base reset, the tip shape is renamed to TIPTEXT_NAME when its name
                // differs.
                if (TipShape.Name != TIPTEXT_NAME)
                {
                    TipShape.Name = TIPTEXT_NAME;
                }
            }
        }

        /// <summary>
        /// Stores the given limit as the answer and rewrites the tip; 3 gives the format text with
        /// 3 in it.
        /// </summary>
        public void SetAnswerTip(int num)
        {
            _answer = num.ToString();
            SetTip(TipShapeText);
        }

        #endregion

        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            if (_building)
            {
                return;
            }
            _building = true;
            try
            {
                List<Shape> bodyShapes = new List<Shape>();
                List<Shape> bulletShapes = new List<Shape>();
                List<Shape> submitShapes = new List<Shape>();
                List<Shape> itemShapes = new List<Shape>();
                // Every cached shape reference is cleared, so only shapes found by the scan below
                // are used and deleted shapes do not linger.
                TypeGroupShape = null;
                TitleBackgroundShape = null;
                TypeBlockShape = null;
                TypeTextShape = null;
                SettingShape = null;
                TipShape = null;
                WarningTipShape = null;

                foreach (Shape shape in problemSlide.Shapes)
                {
                    findBulletsAndSubmit(shape, ref bodyShapes, ref bulletShapes, ref submitShapes, ref itemShapes);
                }

                #region 选项和提交

                // A poll needs at least two bullet shapes: none gives error 104 and exactly one
                // gives error 105.
                if (bulletShapes.Count == 0)//没有有效选项
                {
                    throw new ProblemException(104, this);
                }
                if (bulletShapes.Count < 2)
                {
                    throw new ProblemException(105, this);
                }
                // A missing or unreadable anonymity tag counts as not anonymous. Assigning
                // IsAnonymous then rewrites the tag if needed and refreshes the marker text.
                bool anonymous = false;
                try
                {
                    string tag = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_ANONYMOUSPOLLING);
                    if (string.Equals(tag, "True", StringComparison.OrdinalIgnoreCase))
                    {
                        anonymous = true;
                    }
                }
                catch
                {
                }
                this.IsAnonymous = anonymous;

                // Bullets are reconciled before the score, the settings shape and the base build
                // are handled; the returned highest label is not used here.
                AdjustBullets(strict, bulletShapes, ref warningMsg);//微调选项
                AdjustSubmit(strict, submitShapes);

                #endregion

                #region 分数

                // The score comes from the slide's score tag when it is present and parses.
                // Otherwise _defaultScore stays.
                float tmpScore = _defaultScore;
                try
                {
                    string tag = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_SCORE);
                    if (!string.IsNullOrEmpty(tag))
                    {
                        tmpScore = float.Parse(tag);
                    }
                }
                catch
                {
                }
                Score= tmpScore;

                #endregion

                ResetSettingShape();//更新设置

                SetTypeMarker();

                // The base build runs only after this class has set up bullets, the submit shape,
                // the score and the marker.
                base.BuildProblem(strict, ref warningMsg);

                #region 题目数据

                try
                {
                    // When missing, the question data is created with id -1 and single-choice
                    // type; when present, its options and title are cleared.
                    if (question == null)
                    {
                        question = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
                    }
                    else
                    {
                        question.Options.Clear();
                        question.Title = "";
                    }
                    // Each body shape with a text frame overwrites the title, so the last one
                    // wins. Each item shape with text becomes one option.
                    foreach (Shape bodyShape in bodyShapes)
                    {
                        if (bodyShape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            question.Title = bodyShape.TextFrame.TextRange.Text;
                        }
                    }
                    foreach (Shape itemShape in itemShapes)
                    {
                        if (itemShape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            question.Options.Add(new QueOption(question.Title, itemShape.TextFrame.TextRange.Text));
                        }
                    }
                }
                catch
                {
                }

                #endregion
            }
            finally
            {
                // Cleared in finally, so a thrown ProblemException does not block later builds.
                _building = false;
            }
        }
    }
}
