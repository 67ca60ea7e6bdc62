/*
 * Turns a slide's shapes into a multiple-answer choice question and keeps the bullets, the stored
 * answer and the partial-credit score in line with that slide. BuildProblem gathers the slide's
 * shapes with findBulletsAndSubmit and passes the bullet shapes to AdjustBullets. AdjustBullets
 * rebuilds Bullets and concatenates the text of every checked bullet into _answer. BuildProblem
 * then restores HalfScore from the slide tag, runs the base build and refreshes the Question's
 * title and options. ModifyAnswer flips one bullet's checked state and rebuilds the problem in
 * non-strict mode.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Rain.PaperGenerateTool;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rain.Problem
{
    public class MultipleChoiceMA : MultipleChoice
    {
        /// <summary>
        /// Backing value for HalfScore, the score given when an answer is incomplete; it is
        /// mirrored in the slide tag PROBLEM_HALFSCORE.
        /// </summary>
        protected float _score_AnswerMissed;
        /// <summary>
        /// User-settings key; its value is compared with SCOREMODE_HALFALLOWED to decide whether
        /// new problems start with half the score as partial credit.
        /// </summary>
        internal const string SCOREMODE_KEY = "PROBLEMSCOREMODE";
        internal const string SCOREMODE_HALFALLOWED = "SCOREMODE_HALFALLOWED";
        internal const string SCOREMODE_ALLANSWERREQUIRED = "SCOREMODE_ALLANSWERREQUIRED";

        private bool _building;

        public override string Type
        {
            get { return "MultipleChoiceMA"; }
        }

        public override string TypeText
        {
            get { return Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICEMA_TEXT; }
        }

        public float HalfScore
        {
            get { return _score_AnswerMissed; }
            set
            {
                // Clamps the value. Negatives become 0, and anything above Score - 0.1 falls back
                // to Score / 2. For example, with Score 2 a value of 1.95 exceeds 1.9 and becomes
                // 1.0, while 1.5 is kept.
                if (value < 0f)
                {
                    value = 0f;
                }
                else if (value > (Score - 0.1f))
                {
                    value = Score / 2f;
                }

                // The clamped value goes through Utils.RoundWithDecimalPlaces with one decimal
                // place before it is stored.
                this._score_AnswerMissed = (float)Utils.RoundWithDecimalPlaces(value, 1);
                // The tag is written only when a slide exists and its stored value differs, so
                // rebuilding with an unchanged value leaves the tag alone; the "F1" format keeps
                // one decimal place.
                if (problemSlide != null && GetHalfScoreFromSlide() != _score_AnswerMissed)
                {
                    PPTTagUtils.SetSlideTag(problemSlide, PPTTagUtils.PROBLEM_HALFSCORE, _score_AnswerMissed.ToString("F1"), this.IsRainCourseware);
                }
            }
        }

        protected override MsoAutoShapeType AnswerShape
        {
            get { return MsoAutoShapeType.msoShapeRectangle; }
        }

        /// <summary>
        /// 创建一个新的多选题对象
        /// </summary>
        /// <param name="afterSlide">在指定幻灯片后创建</param>
        /// <param name="score">设置本题分数</param>
        /// <param name="libraryID">设置题库ID</param>
        public MultipleChoiceMA(Slide afterSlide, float score = 1f, int libraryID = 0)
            : base(afterSlide, score, libraryID)
        {
            // 全漏选得分
            if (Utils.GetUserSettingsValue(SCOREMODE_KEY) == SCOREMODE_HALFALLOWED)
            {
                // Partial credit defaults to half the score only when the user setting selects
                // half-allowed mode; otherwise the field stays at its default of 0.
                this.HalfScore = this.Score / 2f;
            }
        }

        /// <summary>
        /// 实例化一个已存在的题目
        /// </summary>
        /// <param name="slide">选择题所在的幻灯片</param>
        /// <param name="strict">是否开启严格模式</param>
        public MultipleChoiceMA(Slide slide, bool strict)
            : base(slide, strict)
        {

        }

        public MultipleChoiceMA(Slide afterSlide, Question question, Slide shapeSlide)
            : base(afterSlide, question, shapeSlide)
        {
            this.ResetWarningTipShape();
            // 恢复漏选得分设置
            if (Utils.GetUserSettingsValue(SCOREMODE_KEY) == SCOREMODE_HALFALLOWED)
            {
                // Applies the same half-score default as the new-problem constructor when the
                // problem is created from a Question and a shape slide.
                this.HalfScore = this.Score / 2f;
            }
        }

        public MultipleChoiceMA(Slide afterSlide, Question question, HtmlParseResult htmlRes)
            : base(afterSlide, question, htmlRes)
        {
            this.ResetWarningTipShape();
            // 恢复漏选得分设置
            if (Utils.GetUserSettingsValue(SCOREMODE_KEY) == SCOREMODE_HALFALLOWED)
            {
                // Applies the same half-score default when the problem is created from parsed
                // HTML.
                this.HalfScore = this.Score / 2f;
            }
        }

        public override void NewProblemSlide()
        {
            base.NewProblemSlide();
            // The type marker is applied after the base class has created the slide, because it
            // needs the new slide's shapes.
            this.SetTypeMarker();
        }

        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            // Re-entry guard: a call that arrives while a build is already running returns at
            // once, so nested calls cannot rebuild the shapes halfway through.
            if (_building)
                return;

            _building = true;
            try
            {
                //获取幻灯片中的所有形状
                List<Shape> titleShapes = new List<Shape>();
                List<Shape> bulletShapes = new List<Shape>();
                List<Shape> submitShapes = new List<Shape>();
                List<Shape> optionShapes = new List<Shape>();
                //清空基本内容形状
                TypeGroupShape = null;
                TitleBackgroundShape = null;
                TypeBlockShape = null;
                TypeTextShape = null;
                TipShape = null;
                SettingShape = null;
                WarningTipShape = null;

                // Each top-level shape is sorted into the title, bullet, submit or option lists;
                // the cached decoration shapes were cleared above so this pass can find them
                // again.
                foreach (Shape shape in problemSlide.Shapes)
                {
                    findBulletsAndSubmit(shape, ref titleShapes, ref bulletShapes, ref submitShapes, ref optionShapes);
                }

                //获取所有选项
                if (bulletShapes.Count == 0)
                    throw new ProblemException(104, this);

                //至少要有两个选项
                if (bulletShapes.Count < 2)
                    throw new ProblemException(105, this);

                //调整选项
                this.AdjustBullets(strict, bulletShapes, ref warningMsg);

                //调整提交按钮
                this.AdjustSubmit(strict, submitShapes);

                //增加设置界面
                this.ReadProblemSettings(strict);

                // Partial credit is read back from the slide tag on every build. A missing, empty
                // or unparsable tag yields 0, which the HalfScore setter keeps as 0.
                float halfScore = 0f;
                try
                {
                    string strHalfSCore = PPTTagUtils.GetSlideTag(problemSlide, PPTTagUtils.PROBLEM_HALFSCORE);
                    if (!string.IsNullOrEmpty(strHalfSCore))
                        halfScore = float.Parse(strHalfSCore);
                }
                catch { }
                this.HalfScore = halfScore;

                // Runs after HalfScore is restored, so the settings shape is rebuilt with the
                // current value.
                this.ResetSettingShape();

                //增加类型标识
                this.SetTypeMarker();

                //调用基类方法
                base.BuildProblem(strict, ref warningMsg);

                try
                {
                    // When no Question exists, a blank one is created; an existing one has its
                    // title and options cleared so that repeated builds do not append duplicates.
                    if (question == null)
                    {
                        question = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
                    }
                    else
                    {
                        //清空选项，防止重复
                        question.Options.Clear();
                        question.Title = "";
                    }
                    // Each title shape with a text frame overwrites the title, so the last such
                    // shape in slide order wins.
                    for (int i = 0; i < titleShapes.Count; i++)
                    {
                        if (titleShapes[i].HasTextFrame == MsoTriState.msoTrue)
                        {
                            question.Title = titleShapes[i].TextFrame.TextRange.Text;
                        }
                    }
                    // Every option shape with a text frame adds one QueOption tagged with the
                    // title just read; shapes without text are skipped.
                    for (int i = 0; i < optionShapes.Count; i++)
                    {
                        if (optionShapes[i].HasTextFrame == MsoTriState.msoTrue)
                        {
                            question.Options.Add(new QueOption(question.Title, optionShapes[i].TextFrame.TextRange.Text));
                        }
                    }
                }
                catch { }

            }
            finally
            {
                // The flag is cleared even when a ProblemException is thrown, so a failed build
                // does not block later builds.
                _building = false;
            }
        }

        /// <summary>
        /// Reconciles Bullets with the bullet shapes found on the slide. Existing bullets whose
        /// shape is still present are kept in their order, bullets whose shape has gone are
        /// dropped, and the remaining shapes become new bullets. The return value is the highest
        /// first-character code among the bullet texts, not the number of bullets.
        /// </summary>
        public override int AdjustBullets(bool strict, List<Shape> bulletShapes, ref string warningMsg)
        {
            bool answerDisplayChanged = false;
            this._answer = null;
            int bulletCount = 0;
            List<string> bulletTexts = new List<string>();

            // The index advances only when a bullet is kept; RemoveAt shifts the next bullet into
            // the same index.
            for (int i = 0; i < this.Bullets.Count; )
            {
                Bullet blt = this.Bullets[i];
                //在给定的列表中找到已经存在的选项
                if (bulletShapes.Contains(blt.Shape))
                {
                    //检查是否存在相同字母的选项
                    if (bulletTexts.Contains(blt.Text))
                    {
                        if (strict)
                        {
                            throw new ProblemException(107, this);
                        }
                        else
                        {
                            // In non-strict mode a duplicate letter is renamed to the character
                            // after the highest one seen so far. For example, the texts A, B, A
                            // give codes 65 and 66, so the second A becomes char 67, which is C.
                            blt.Text = ((char)(bulletCount + 1)).ToString();
                        }
                    }
                    bulletTexts.Add(blt.Text);

                    // Tracks the highest first-character code; this drives renaming and is the
                    // method's return value.
                    if (blt.Text[0] > bulletCount)
                    {
                        bulletCount = blt.Text[0];
                    }

                    //判断选项是否正确
                    if (blt.Checked) //该选项符合预期，则更新指示效果
                    {
                        // Every checked bullet appends its text, so checked A and C give "AC".
                        // Adding text to a null string yields the text itself. CheckBullet reports
                        // whether the answer display changed.
                        this._answer += blt.Text;
                        if (blt.CheckBullet(this.CorrectAnswerShown))
                            answerDisplayChanged = true;
                    }
                    //该选项符合要求
                    else
                    {
                        if (blt.CheckBullet(false))
                            answerDisplayChanged = true;
                    }

                    // Every bullet is forced to the rectangle shape that marks a multiple-answer
                    // option.
                    if (blt.Shape.AutoShapeType != this.AnswerShape)
                        blt.Shape.AutoShapeType = this.AnswerShape;

                    //移出列表，剩余项目应为新找到的选项
                    bulletShapes.Remove(blt.Shape);
                    // Removing the matched shape leaves only shapes that have no bullet yet, and
                    // these are handled by the loop below.
                    i++;
                }
                //移除不存在的选项
                else
                {
                    // The bullet's shape is no longer on the slide, so the bullet is discarded.
                    this.Bullets.RemoveAt(i);
                }
            }
            //增加新的选项
            foreach (Shape shape in bulletShapes)
            {
                // New bullets go through the same duplicate, highest-code and answer-display
                // handling as existing ones and are appended after them.
                Bullet blt = new Bullet(shape, this.IsRainCourseware);
                //检查是否存在相同字母的选项
                if (bulletTexts.Contains(blt.Text))
                {
                    if (strict)
                    {
                        throw new ProblemException(107, this);
                    }
                    else
                    {
                        blt.Text = ((char)(bulletCount + 1)).ToString();
                    }
                }
                bulletTexts.Add(blt.Text);

                if (blt.Text[0] > bulletCount)
                {
                    bulletCount = blt.Text[0];
                }

                //判断选项是否正确
                if (blt.Checked) //该选项符合预期，则更新指示效果
                {
                    this._answer += blt.Text;
                    if (blt.CheckBullet(this.CorrectAnswerShown))
                        answerDisplayChanged = true;
                }
                else
                {
                    if (blt.CheckBullet(false))
                        answerDisplayChanged = true;
                }

                if (shape.AutoShapeType != this.AnswerShape)
                    shape.AutoShapeType = this.AnswerShape;

                this.Bullets.Add(blt);
            }

            //没找到正确选项，按异常处理
            if (strict && string.IsNullOrEmpty(this._answer))
            {
                // In strict mode at least one checked bullet is required; non-strict mode allows
                // an empty answer.
                throw new ProblemException(102, this);
            }

            this.ResetWarningTipShape();

            if (answerDisplayChanged)
            {
                // One warning, carrying the slide index, is added when any bullet's answer display
                // changed.
                ProblemFactory.AppendMessage(ref warningMsg, Properties.Resources.String_RAINPROBLEM_WARNINGMSG_ANSWERDISPLAYCHANGED, (this.ProblemSlide as Slide).SlideIndex);
            }

            return bulletCount;
        }

        /// <summary>
        /// 更改选项
        /// </summary>
        /// <param name="answer"></param>
        public void ModifyAnswer(string answer, bool state)
        {
            // Sets or clears Checked on every bullet whose text equals answer and leaves the other
            // bullets as they are.
            if (state)
            {                
                foreach (Bullet blt in Bullets)
                {
                    if (blt.Text == answer)
                    {
                        blt.Checked = true;
                    }
                }
            }
            else
            {
                foreach (Bullet blt in Bullets)
                {
                    if (blt.Text == answer)
                    {
                        blt.Checked = false;
                    }
                }
            }

            string fullMsg = null;
            // A non-strict rebuild recomputes _answer and the display; its warning text is
            // discarded.
            this.BuildProblem(false, ref fullMsg);
        }

    }
}
