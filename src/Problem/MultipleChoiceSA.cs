/*
 * Turns a slide's shapes into a single-answer choice question and keeps the bullets and the stored
 * answer in line with that slide. BuildProblem collects the shapes, passes the bullet shapes to
 * AdjustBullets, refreshes the settings, type marker and base state, and then rewrites the
 * Question's title and options. AdjustBullets keeps at most one checked bullet. In strict mode a
 * second checked bullet raises an exception; otherwise that bullet is unchecked. ModifyAnswer
 * checks exactly the bullets matching a letter and rebuilds the problem without strict mode.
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
    public class MultipleChoiceSA : MultipleChoice
    {
        /// <summary>
        /// True while BuildProblem runs; it stops nested calls from rebuilding the slide a second
        /// time.
        /// </summary>
        private bool _building;

        /// <summary>
        /// 创建一个新的单选题对象
        /// </summary>
        /// <param name="afterSlide">在指定幻灯片后创建</param>
        /// <param name="score">设置本题分数</param>
        /// <param name="libraryID">设置题库ID</param>
        public MultipleChoiceSA(Slide afterSlide, float score = 1f, int libraryID = 0)
            : base(afterSlide, score, libraryID)
        {
        }

        /// <summary>
        /// 实例化一个已存在的题目
        /// </summary>
        /// <param name="slide">选择题所在的幻灯片</param>
        /// <param name="strict">是否开启严格模式</param>
        public MultipleChoiceSA(Slide slide, bool strict)
            : base(slide, strict)
        {

        }

        public MultipleChoiceSA(Slide afterSlide, Question question, Slide shapeSlide)
            : base(afterSlide, question, shapeSlide)
        {
            // Refreshes the warning tip shape once the base constructor has built the problem from
            // a Question.
            this.ResetWarningTipShape();
        }

        public MultipleChoiceSA(Slide afterSlide, Question question, HtmlParseResult htmlRes)
            : base(afterSlide, question, htmlRes)
        {
            this.ResetWarningTipShape();
        }

        public override string Type
        {
            // The type string for this single-answer class is "MultipleChoice", and the
            // multiple-answer class uses "MultipleChoiceMA".
            get { return "MultipleChoice"; }
        }

        public override string TypeText
        {
            get { return Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICESA_TEXT; }
        }

        protected override MsoAutoShapeType AnswerShape
        {
            // Single-answer bullets are forced to ovals, which sets them apart from the rectangles
            // of the multiple-answer type.
            get { return MsoAutoShapeType.msoShapeOval; }
        }

        public override void NewProblemSlide()
        {
            base.NewProblemSlide();
            this.SetTypeMarker();
        }

        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            // A call made while a build is in progress returns immediately and does nothing.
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

                // Sorts every top-level shape into title, bullet, submit or option lists; the
                // decoration shape references were reset above so they are found again.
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
                // No partial-credit step happens here; the settings shape is rebuilt straight
                // after the settings are read.
                this.ResetSettingShape();

                //增加类型标识
                this.SetTypeMarker();

                //调用基类方法
                base.BuildProblem(strict, ref warningMsg);

                try
                {
                    // Creates a blank Question if none exists; otherwise clears its options and
                    // title so rebuilding does not duplicate them.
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
                    // The last title shape with a text frame sets the title.
                    for (int i = 0; i < titleShapes.Count; i++)
                    {
                        if (titleShapes[i].HasTextFrame == MsoTriState.msoTrue)
                        {
                            question.Title = titleShapes[i].TextFrame.TextRange.Text;
                        }
                    }
                    // Adds one QueOption per option shape that has a text frame, in the order the
                    // shapes were found.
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
                // Always clears the guard, including when validation throws.
                _building = false;
            }
        }

        /// <summary>
        /// Rebuilds Bullets from the slide's bullet shapes. Matched bullets are kept, bullets whose
        /// shape is missing are removed, and unmatched shapes are added as new bullets. The first
        /// checked bullet becomes _answer, and the method returns the highest first-character code
        /// among the bullet texts.
        /// </summary>
        public override int AdjustBullets(bool strict, List<Shape> bulletShapes, ref string warningMsg)
        {
            bool answerDisplayChanged = false;
            this._answer = null;
            int bulletCount = 0;
            List<string> bulletTexts = new List<string>();

            // The index is not advanced after RemoveAt, because the following bullet moves into
            // slot i.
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
                            // A duplicate letter is renamed one past the highest code so far in
                            // non-strict mode. For example, the texts A, C, A rename the second A
                            // to D (67 + 1).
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
                        // Only the first checked bullet, in list order, sets the answer and shows
                        // its correct-answer marking.
                        if (this._answer == null)
                        {
                            this._answer = blt.Text;
                            if (blt.CheckBullet(this.CorrectAnswerShown))
                                answerDisplayChanged = true;
                        }
                        //单选题只允许一个正确选项
                        else
                        {
                            if (strict)
                            {
                                // Strict mode clears the answer, updates this bullet's display and
                                // then throws because a second bullet is checked.
                                this._answer = null;
                                if (blt.CheckBullet(this.CorrectAnswerShown))
                                    answerDisplayChanged = true;
                                throw new ProblemException(101, this);
                            }
                            // Non-strict mode unchecks every extra checked bullet. For example,
                            // with A and B both checked, the answer is "A" and B is unchecked.
                            blt.Checked = false;
                            if (blt.CheckBullet(false))
                                answerDisplayChanged = true;
                        }
                    }
                    //该选项符合要求
                    else
                    {
                        if (blt.CheckBullet(false))
                            answerDisplayChanged = true;
                    }

                    // Each kept bullet's shape is forced to the oval answer shape.
                    if (blt.Shape.AutoShapeType != this.AnswerShape)
                        blt.Shape.AutoShapeType = this.AnswerShape;

                    //移出列表，剩余项目应为新找到的选项
                    bulletShapes.Remove(blt.Shape);
                    // The matched shape has already been removed from bulletShapes, so the shapes
                    // left over are new options.
                    i++;
                }
                //移除不存在的选项
                else
                {
                    // Drops a bullet whose shape is no longer among the slide's bullet shapes.
                    this.Bullets.RemoveAt(i);
                }
            }
            //增加新的选项
            foreach (Shape shape in bulletShapes)
            {
                // New bullets follow the same renaming and single-answer rules; a checked new
                // bullet becomes the answer only if no existing bullet was checked.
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
                    if (this._answer == null)
                    {
                        this._answer = blt.Text;
                        if (blt.CheckBullet(this.CorrectAnswerShown))
                            answerDisplayChanged = true;
                    }
                    //单选题只允许一个正确选项
                    else
                    {
                        if (strict)
                        {
                            this._answer = null;
                            if (blt.CheckBullet(this.CorrectAnswerShown))
                                answerDisplayChanged = true;
                            throw new ProblemException(101, this);
                        }
                        blt.Checked = false;
                        if (blt.CheckBullet(false))
                            answerDisplayChanged = true;
                    }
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
                // Strict mode requires one checked bullet; non-strict mode can leave _answer null.
                throw new ProblemException(102, this);
            }

            this.ResetWarningTipShape();

            if (answerDisplayChanged)
            {
                // Appends a single answer-display warning with the slide index if any bullet's
                // display changed.
                ProblemFactory.AppendMessage(ref warningMsg, Properties.Resources.String_RAINPROBLEM_WARNINGMSG_ANSWERDISPLAYCHANGED, (this.ProblemSlide as Slide).SlideIndex);
            }

            return bulletCount;
        }

        /// <summary>
        /// 更改选项
        /// </summary>
        /// <param name="answer"></param>
        public void ModifyAnswer(string answer)
        {
            // Checks every bullet whose text equals answer and unchecks all the others; an answer
            // that matches no bullet leaves every bullet unchecked.
            foreach (Bullet blt in Bullets)
            {
                blt.Checked = blt.Text == answer;
            }

            string fullMsg = null;
            // Rebuilds in non-strict mode so _answer and the display follow the new check state;
            // warnings are discarded.
            this.BuildProblem(false, ref fullMsg);
        }
    }
}
