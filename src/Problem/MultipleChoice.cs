/*
 * Builds and maintains multiple-choice problem slides in PowerPoint: one option text box per row
 * and, left of it, a lettered bullet shape that records whether that option is correct. A slide is
 * built in one of three ways: as a blank problem, from an imported Question whose formula and
 * bookmark shapes sit on a separate source slide, or from an HTML parse result. The Bullets list,
 * the `_answer` string, WarningTipShape and the layout fields inherited from PPTProblem
 * (itemCount, itemsTop, itemsLeft, bodyLeft, diam) carry state between these steps. Shapes are
 * copied through the system clipboard, and each source shape is deleted once it is consumed.
 * AddOptions later re-reads the slide through its shape tags to append one more option, and
 * BuildProblem reorders Bullets by their Text.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Rain.PaperGenerateTool;
using Rain.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Rain.Problem
{
    /// <summary>
    /// 多项选择题型的基类。否则8个类写8明显冗余次代码糟糕，能处理的一起处理了
    /// </summary>
    public abstract class MultipleChoice : PPTProblem
    {
        /// <summary>
        /// 题干下面的formTips，缺信息就会出现
        /// </summary>       
        [Newtonsoft.Json.JsonIgnore]
        public Shape WarningTipShape;
        [Newtonsoft.Json.JsonIgnore]
        public ColCResManager RM;
        /// <summary>
        /// Answer string taken from the imported Question's Answer. When it is null or empty,
        /// ResetWarningTipShape shows the warning tip. For polling problems, AddOptions compares it
        /// with "1" to choose the new bullet's outline.
        /// </summary>
        protected string _answer;
        /// <summary>
        /// One Bullet per option, appended in row order by the NewProblemSlide overloads and by
        /// AddOptions. BuildProblem reorders it alphabetically by Text.
        /// </summary>
        public List<Bullet> Bullets = new List<Bullet>();

        public MultipleChoice(Slide afterSlide, float score = 1.0f, int libraryID = 0) : base(afterSlide, score, libraryID)
        { }

        public MultipleChoice(Slide slide, bool strict) : base(slide, strict)
        { }//parse

        public MultipleChoice(Slide afterSlide, Question question, Slide shapeSlide) : base(afterSlide, question, shapeSlide)
        { }

        public MultipleChoice(Slide afterSlide, Question question, HtmlParseResult htmlRes) : base(afterSlide, question, htmlRes)
        { }

        /// <summary>
        /// Every type derived from this class reports countable answers.
        /// </summary>
        public override bool? HasCountableAnswers { get { return true; } }

        /// <summary>
        /// Read-only here; in this class `_answer` is assigned only by the two import overloads of
        /// NewProblemSlide.
        /// </summary>
        public override string Answer
        {
            get
            {
                return _answer;
            }
        }

        /// <summary>
        /// Autoshape outline given to every bullet this class creates through NewBulletShape.
        /// </summary>
        protected abstract MsoAutoShapeType AnswerShape { get; }
        /// <summary>
        /// Placeholder text placed in each new option box. IsDefaultItemTips compares against it to
        /// tell untouched options from edited ones.
        /// </summary>
        protected virtual string DefaultItemTips
        {
            get
            {
                return Resources.String_RAINPROBLEM_ITEM_GENERAL_TEXT;
            }
        }

        /// <summary>
        /// Uses ordinal string equality, so the text must match exactly, with no trimming and no
        /// case folding.
        /// </summary>
        internal bool IsDefaultItemTips(string text)
        {
            return text == DefaultItemTips;
        }

        /// <summary>
        /// Recursively sorts a shape into the caller's lists by its PROBLEM_TAG value, and records
        /// role shapes (setting, warning, title background, type block, type text, tip) in fields.
        /// Any exception is swallowed, so a shape whose tags cannot be read is silently left
        /// unclassified.
        /// </summary>
        protected virtual void findBulletsAndSubmit(Shape shape, ref List<Shape> bodyShapes, ref List<Shape> bulletShapes, ref List<Shape> submitShapes, ref List<Shape> itemShapes)
        {
            try
            {
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    try
                    {
                        // A group tagged as the type marker is kept as TypeGroupShape. Its own
                        // tag-read failure is ignored so that its children are still visited.
                        if (string.Equals(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG), "ProblemTypeMarker"))
                        {
                            this.TypeGroupShape = shape;
                        }
                    }
                    catch { }
                    // Nested groups are walked depth-first, and each child goes into the same
                    // lists.
                    foreach (Shape item in shape.GroupItems)
                    {
                        findBulletsAndSubmit(item, ref bodyShapes, ref bulletShapes, ref submitShapes, ref itemShapes);
                    }
                    // The group itself is never classified by PROBLEM_TAG; only its leaf shapes
                    // are.
                    return;
                }
                // Shapes with a missing or unrecognised tag fall through. SettingShape and
                // WarningTipShape are overwritten, so when several shapes carry those tags the
                // last one visited wins.
                switch (PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG))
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
                    case "ProblemWarning":
                        this.WarningTipShape = shape;
                        break;
                    case "ProblemBody":
                        bodyShapes.Add(shape);
                        break;
                }
                // Only shapes that carry a problem-type tag are matched by name. A shape can
                // therefore land in one of the lists and also fill a named role.
                if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG)))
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
                        case TIPTEXT_NAME:
                            this.TipShape = shape;
                            break;
                    }
                }
            }
            catch { }
        }

        public override void SetTypeMarker()
        {
            // The warning tip is raised after the base marker work so that it ends up above the
            // marker shapes.
            base.SetTypeMarker();
            if (WarningTipShape != null)
            {
                WarningTipShape.ZOrder(MsoZOrderCmd.msoBringToFront);
            }
        }

        /// <summary>
        /// Blank-problem layout: itemCount empty option boxes and bullets labelled A, B, C and so
        /// on, one per row at itemsTop[i]. The submit button is added last.
        /// </summary>
        public override void NewProblemSlide()
        {
            base.NewProblemSlide();
            for (int i = 0; i < itemCount; i++)
            {
                // Borderless, unfilled text box tagged ProblemItem, so that findBulletsAndSubmit
                // can find it again. setTips fills it with the placeholder at size 26.
                Shape item = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, itemsLeft, itemsTop[i], itemsWidth, itemsHeight);
                item.Fill.Visible = MsoTriState.msoFalse;
                item.Line.Visible = MsoTriState.msoFalse;
                PPTTagUtils.SetShapeTag(item, PPTTagUtils.PROBLEM_TAG, "ProblemItem", IsRainCourseware);
                PPTProblem.setTips(item, DefaultItemTips, 26);
            }


            // If a bullet plus a 20% margin does not fit in the gap between body and options, diam
            // shrinks to 80%. For example, gap 45 with diam 40 gives 48 > 45, so diam becomes 32.
            // diam is a field, so each call that takes this branch shrinks it again.
            if (diam * 1.2f > itemsLeft - bodyLeft)
            {
                diam *= 0.8f;
            }

            // Bullet left edge. When the gap exceeds 1.2·diam, the bullet is centred in the gap:
            // bodyLeft 20, itemsLeft 80 and diam 32 give (100 − 32) / 2 = 34, so it spans 34 to 66
            // around the midpoint 50. Otherwise its right edge sits 0.1·diam before itemsLeft.
            float diam1 = itemsLeft - bodyLeft > diam * 1.2f ? (itemsLeft + bodyLeft - diam) / 2 : itemsLeft - diam * 1.1f;

            for (int i = 0; i < itemCount; i++)
            {
                // Row index turned into a letter: i = 0 gives "A", and i = 2 gives "C".
                string bulletLabel = ((char)('A' + i)).ToString();
                // Vertically centres the bullet in its option row. With itemsHeight 50 and diam 32
                // it sits 9 points below itemsTop[i].
                Bullet bullet = new Bullet(NewBulletShape(problemSlide, bulletLabel, AnswerShape,
                    diam1,
                    itemsTop[i] + (itemsHeight - diam) / 2,
                    diam, diam, TypeTag, IsRainCourseware),
                    IsRainCourseware);
                bullet.Checked = false;
                Bullets.Add(bullet);
            }

            if (ShowSubmit)
            {
                AddSubmitButton();
            }
        }

        /// <summary>
        /// Adds a filled, outlined autoshape carrying a single centred label in 16-point Microsoft
        /// Yahei with a locked aspect ratio. Two tags are set: one so the bullet is recognised as
        /// ProblemBullet, and one with the problem type.
        /// </summary>
        protected static Shape NewBulletShape(Slide slide, string label, MsoAutoShapeType type, float left, float top, float width, float height, string problemType, bool isRainCourseware)
        {
            Shape shape = slide.Shapes.AddShape(type, left, top, width, height);
            try
            {
                // Under WPP the new shape is re-read as the last shape in the slide's collection.
                // If that lookup throws, the object returned by AddShape is kept.
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                {
                    shape = slide.Shapes[slide.Shapes.Count];
                }
            }
            catch { }
            shape.Fill.Visible = MsoTriState.msoTrue;
            shape.Fill.Solid();
            shape.Line.Visible = MsoTriState.msoTrue;
            shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.TextRange.Text = label;
            shape.TextFrame.TextRange.Font.Size = 16;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            shape.LockAspectRatio = MsoTriState.msoTrue;
            shape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            // The outline type is assigned again after the text settings, so it ends up as the
            // requested type.
            shape.AutoShapeType = type;
            PPTTagUtils.SetShapeTag(shape, PPTTagUtils.PROBLEM_TAG, "ProblemBullet", isRainCourseware);
            PPTTagUtils.SetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG, problemType, isRainCourseware);
            return shape;
        }

        /// <summary>
        /// Import from a Question whose formulas and bookmarked objects are shapes on shapeSlide.
        /// The question text goes into the body area, then each option gets a content box, shifted
        /// 8 points right of itemsLeft, and a bullet labelled with the option's title.
        /// </summary>
        public override void NewProblemSlide(Question question, Slide shapeSlide)//导入的选择题
        {
            base.NewProblemSlide(question, shapeSlide);
            AddItem(shapeSlide, question.Title, bodyLeft, bodyTop, bodyWidth, bodyHeight);

            if (diam * 1.2f > itemsLeft - bodyLeft)
            {
                diam *= 0.8f;
            }

            float diam1 = itemsLeft - bodyLeft > diam * 1.2f ? (itemsLeft + bodyLeft - diam) / 2 : itemsLeft - diam * 1.1f;
            // itemCount is clamped to at least 2, but the loop below runs over Options.Count. A
            // one-option question therefore gets a single row, and zero options give no bullets.
            itemCount = question.Options.Count;
            if (itemCount < 2)
                itemCount = 2;//选项个数不低于2
            // Called after itemCount is final and before itemsTop is indexed in the loop.
            InitRainProblemData();
            for (int i = 0; i < question.Options.Count; i++)
            {
                AddItem(shapeSlide, question.Options[i].content, itemsLeft + 8, itemsTop[i], itemsWidth, itemsHeight);           //选项
                Bullet bullet = new Bullet(NewBulletShape(problemSlide, question.Options[i].title, AnswerShape,
                 diam1, itemsTop[i] + (itemsHeight - diam) / 2, diam, diam, TypeTag, IsRainCourseware), IsRainCourseware);
                bullet.Text = question.Options[i].title;    //键
                // Correctness is a substring test on the answer string. Answer "AC" checks the
                // options titled "A" and "C".
                bullet.Checked = question.Answer.Contains(question.Options[i].title); //是否此选项是正确答案
                Bullets.Add(bullet);
            }
            if (!string.IsNullOrEmpty(question.Explain))
            {
                HasRemark = true;
                Remark = question.Explain;
            }
            _answer = question.Answer;
            // The imported score always replaces the current one here, even when it is zero.
            this.Score = (float)question.Score;
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
        }

        /// <summary>
        /// Import from an HTML parse result. Unlike the shapeSlide overload, itemCount is clamped
        /// before the base call, so the base sees at least two rows.
        /// </summary>
        public override void NewProblemSlide(Question question, HtmlParseResult htmlRes)
        {
            itemCount = question.Options.Count;
            if (itemCount < 2)
                itemCount = 2;//选项个数不低于2
            base.NewProblemSlide(question, htmlRes);
            // Records diam before the possible shrink below, so DefaultHeight keeps the unshrunk
            // size.
            this.DefaultHeight = diam;
            // The body text is prefixed with the question number unless ID is −1. ID 3 with title
            // "x" gives "3.x".
            AddItem(question.ID == -1 ? question.Title : question.ID + "." + question.Title, htmlRes, bodyLeft, bodyTop, bodyWidth, bodyHeight, "ProblemBody", Color.Black);
            if (diam * 1.2f > itemsLeft - bodyLeft)
            {
                diam *= 0.8f;
            }

            float diam1 = itemsLeft - bodyLeft > diam * 1.2f ? (itemsLeft + bodyLeft - diam) / 2 : itemsLeft - diam * 1.1f;
            for (int i = 0; i < question.Options.Count; i++)
            {
                AddItem(question.Options[i].content, htmlRes, itemsLeft, itemsTop[i], itemsWidth, itemsHeight, "ProblemItem", Color.Black);           //选项
                Bullet bullet = new Bullet(NewBulletShape(problemSlide, question.Options[i].title, AnswerShape,
                 diam1, itemsTop[i] + (itemsHeight - diam) / 2, diam, diam, TypeTag, IsRainCourseware), IsRainCourseware);
                bullet.Text = question.Options[i].title;    //键
                bullet.Checked = question.Answer.Contains(question.Options[i].title); //是否此选项是正确答案
                Bullets.Add(bullet);
            }
            //导入题型预警处理
            if (Bullets.Count == 1)
            {
                // A one-option import gets a red placeholder option and a second bullet in row 1.
                // Row 1 exists because itemCount was clamped to 2. The question is flagged for a
                // prompt and an export-exception shape is added.
                question.ShowPrompt = true;
                AddItem(Resources.String_RAINPROBLEM_IMPORT_MISSEDITEM_TEXT, htmlRes, itemsLeft, itemsTop[1], itemsWidth, itemsHeight, "ProblemItem", Color.Red);//选项
                int key;
                if (!string.IsNullOrEmpty(Bullets[0].Label))
                {
                    // The next letter after the first bullet's label: label "A" gives 65 + 1 = 66,
                    // which is "B". With no label, 65 gives "A".
                    key = Bullets[0].Label[0] + 1;
                }
                else
                {
                    key = 65;
                }
                Bullet bullet = new Bullet(NewBulletShape(problemSlide, ((char)(key)).ToString(), AnswerShape,
                    diam1, itemsTop[1] + (itemsHeight - diam) / 2, diam, diam, TypeTag, IsRainCourseware), IsRainCourseware);
                bullet.Text = ((char)(key)).ToString();    //键
                bullet.Checked = false; //是否此选项是正确答案
                Bullets.Add(bullet);
                AddExportExceptionShape(problemSlide);
            }
            //导入题型预警处理 end
            if (!string.IsNullOrEmpty(question.Explain))
            {
                HasRemark = true;
                Remark = question.Explain;
            }
            _answer = question.Answer;
            // A zero or negative imported score leaves the existing Score untouched.
            if (question.Score > 0)
                this.Score = (float)question.Score;

            ResetTipShape();
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
        }

        //选项内容
        public void AddItem(Slide shapeSlide, string tagText, float left, float top, float width, float height)
        {

            // Splits tagText into formula and bookmark references. Plain text and formulas go into
            // one box, while bookmarks are placed as copied shapes inline, flowing left to right.
            Utils.GetShapeTagTexts(tagText, out _, out string[] maths, out string[] bookmarks);
            if (bookmarks.Length == 0)
            {
                AddTextAndOMath(shapeSlide, tagText, maths, left, top, width, height);
            }
            else
            {
                //分割得到文本与书签，文本、书签间隔排序
                var codes = Utils.ArraySplit(tagText, bookmarks);

                // Running x position where the next piece starts.
                float lastWidth = left;//此条文本右侧
                int i = 0;
                for (; i < bookmarks.Length; i++)
                {
                    if (!string.IsNullOrEmpty(codes[i]))
                    {
                        Shape shape = AddTextAndOMath(shapeSlide, codes[i], maths, lastWidth, top, width, height);
                        //以上生成的形状可能会超出PPT的范围，因此它们的长度需要减小
                        shape.Width = shape.TextFrame.TextRange.BoundWidth + shape.TextFrame.MarginLeft + shape.TextFrame.MarginRight;
                        // Advances the cursor past the shrunk text box.
                        lastWidth = shape.Left + shape.Width;
                        if (lastWidth >= Pres.PageSetup.SlideWidth)
                        {
                            lastWidth = left;
                            top += 30;
                        }
                    }
                    // CopyShape returns null when no shape on shapeSlide carries the bookmark's
                    // SHAPE_ID, and that bookmark is then skipped.
                    Microsoft.Office.Interop.PowerPoint.ShapeRange newShape = CopyShape(shapeSlide, bookmarks[i], lastWidth, top, height);
                    if (newShape == null) continue;
                    // Advances the cursor past the pasted bookmark shape, and wraps in the same
                    // way.
                    lastWidth = newShape.Left + newShape.Width;
                    if (lastWidth >= Pres.PageSetup.SlideWidth)
                    {
                        lastWidth = left;
                        top += 30;
                    }
                }

                // Trailing text after the last bookmark. If it overflows and more than half of it
                // still fits, it is clipped to the slide edge; otherwise it moves to the next
                // line. On a 960-wide slide, Left 700 with Width 400 leaves 260 > 200, so Width
                // becomes 260. Left 900 with Width 400 leaves 60, so the box moves to left, top +
                // 30.
                if (!string.IsNullOrEmpty(codes[i]))
                {
                    Shape shape = AddTextAndOMath(shapeSlide, codes[i], maths, lastWidth, top, width, height);
                    shape.Width = shape.TextFrame.TextRange.BoundWidth + shape.TextFrame.MarginLeft + shape.TextFrame.MarginRight;
                    lastWidth = shape.Left + shape.Width;
                    if (shape.Left + shape.Width >= Pres.PageSetup.SlideWidth)
                    {
                        if (Pres.PageSetup.SlideWidth - shape.Left > (shape.Width / 2))
                        {
                            shape.Width = Pres.PageSetup.SlideWidth - shape.Left;
                        }
                        else
                        {
                            shape.Left = left;
                            shape.Top = top + 30;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加文字和公式
        /// </summary>
        /// <param name="tagText"></param>
        /// <param name="math">当前shape包含的公式数组</param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private Shape AddTextAndOMath(Microsoft.Office.Interop.PowerPoint.Slide shapeSlide, string tagText, string[] math, float left, float top, float width, float height)
        {
            // Creates the option box with the raw text. Then, for each formula reference, it finds
            // the source shape on shapeSlide with the same SHAPE_ID and pastes that shape's text
            // over the placeholder Spliter + formula + Spliter + "_". Finally the font shrinks
            // until the text fits the height.
            Clipboard.Clear();
            Shape shape = AddRect(left, top, width, height, tagText);

            for (int i = 0; i < math.Length; i++)   //遍历每个公式
            {
                for (int j = 1; j <= shapeSlide.Shapes.Count; j++)
                {
                    Shape item = shapeSlide.Shapes[j];
                    string shape_id = PPTTagUtils.GetShapeTag(item, "SHAPE_ID");
                    if (!string.IsNullOrEmpty(shape_id))
                    {
                        Utils.GetShapeIDAndType(math[i], out string id, out _);
                        if (!string.IsNullOrEmpty(id) && shape_id == id)
                        {
                            Clipboard.Clear();
                            if (item.TextFrame.HasText == MsoTriState.msoTrue)
                            {
                                item.TextFrame.TextRange.Copy();//公式文本复制到剪贴板，粘贴成新图形
                                TextRange relink = shape.TextFrame.TextRange.Find(Utils.Spliter + math[i] + Utils.Spliter + "_", 0, MsoTriState.msoFalse, MsoTriState.msoFalse);
                                // If the placeholder is not in the text, this formula is abandoned
                                // and its source shape is kept.
                                if (relink == null)
                                    break;
                                relink.Paste();
                                //删除选项中多余的换行符，不然OMath会因为换行符位于其下而位于选项下面
                                relink.Find("\r", 0, MsoTriState.msoFalse, MsoTriState.msoFalse).Delete();
                                // The source shape is deleted only after its text has been pasted.
                                // The break right after it keeps the deletion from shifting the
                                // indexes being walked.
                                item.Delete();
                                break;//此公式已经处理，处理下个公式
                            }
                        }
                    }
                }
            }
            // Shrinks one point at a time. A box of height 40 whose text measures 48 at size 26
            // drops size by size until the bound height is at most 40.
            while (shape.TextFrame.TextRange.BoundHeight > height)
            {
                shape.TextFrame.TextRange.Font.Size--;
            }
            return shape;
        }

        /// <summary>
        /// Same one-point-at-a-time shrink as in AddTextAndOMath, applied to any given shape until
        /// its text's bound height is at most the limit.
        /// </summary>
        private void Shrink(Microsoft.Office.Interop.PowerPoint.Shape item, float height)
        {
            while (item.TextFrame.TextRange.BoundHeight > height)
            {
                item.TextFrame.TextRange.Font.Size--;
            }
        }

        //将于别的地方的一个数学公式Copy到该选项位置！
        private Microsoft.Office.Interop.PowerPoint.ShapeRange CopyShape(Microsoft.Office.Interop.PowerPoint.Slide shapeSlide, string tagText, float left, float top, float dHeight)
        {
            // Copies the first shapeSlide shape whose SHAPE_ID matches the bookmark onto
            // problemSlide and deletes the original, returning the pasted range or null. Because
            // the source is gone, a second call for the same bookmark returns null.
            Microsoft.Office.Interop.PowerPoint.ShapeRange newShape = null;
            for (int j = 1; j <= shapeSlide.Shapes.Count; j++)
            {
                Microsoft.Office.Interop.PowerPoint.Shape item = shapeSlide.Shapes[j];
                string shape_id = PPTTagUtils.GetShapeTag(item, "SHAPE_ID");
                if (!string.IsNullOrEmpty(shape_id))
                {
                    Utils.GetShapeIDAndType(tagText, out string id, out _);
                    if (!string.IsNullOrEmpty(id) && shape_id == id)
                    {
                        Clipboard.Clear();
                        item.Copy();
                        newShape = problemSlide.Shapes.Paste();
                        newShape.Left = left;
                        // Centres the pasted shape in the row band: top 100, band 50 and pasted
                        // height 30 give a top of 110.
                        newShape.Top = top + (dHeight - newShape.Height) / 2;
                        item.Delete();
                        break;
                    }
                }
            }
            return newShape;
        }

        /// <summary>
        /// Styles shape as transparent, left-aligned text. Then every shapeSlide shape whose
        /// SHAPE_ID matches the id in tagText is moved over and deleted from the source. Text
        /// shapes are pasted in place of the first occurrence of tagText; other shapes are pasted
        /// whole onto problemSlide.
        /// </summary>
        public void SetShapes(Microsoft.Office.Interop.PowerPoint.Shape shape, string tips, int fontSize, Microsoft.Office.Interop.PowerPoint.Slide shapeSlide, string tagText)
        {
            shape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.TextRange.Text = tips;
            shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type
                = Microsoft.Office.Interop.PowerPoint.PpBulletType.ppBulletNone;
            //记得字号设置一定要在后面
            shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;
            shape.Fill.ForeColor.RGB = System.Drawing.Color.Transparent.ToArgb();
            shape.Line.ForeColor.RGB = System.Drawing.Color.Transparent.ToArgb();
            shape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            shape.Line.Weight = 1.0f;
            shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            // RGB 0 sets the text colour to black.
            shape.TextFrame.TextRange.Font.Color.RGB = 0;
            shape.TextFrame.TextRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignLeft;
            shape.TextFrame.TextRange.IndentLevel = 1;
            shape.TextFrame.TextRange.Font.Size = fontSize;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";

            for (int j = 1; j <= shapeSlide.Shapes.Count; j++)
            {
                Microsoft.Office.Interop.PowerPoint.Shape item = shapeSlide.Shapes[j];
                string shape_id = PPTTagUtils.GetShapeTag(item, "SHAPE_ID");
                if (!string.IsNullOrEmpty(shape_id))
                {
                    if (shape_id == Utils.GetTagID(tagText))
                    {
                        Clipboard.Clear();
                        if (item.TextFrame.HasText == MsoTriState.msoTrue)
                        {
                            item.TextFrame.TextRange.Copy();
                            shape.TextFrame.TextRange.Find(tagText, 0, MsoTriState.msoFalse, MsoTriState.msoFalse).Paste();
                            item.Delete();
                            // The deletion shifts later shapes down one index, so j steps back to
                            // revisit the shape now at this position.
                            j--;
                        }
                        else
                        {
                            item.Copy();
                            problemSlide.Shapes.Paste();
                            item.Delete();
                            j--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reorders Bullets alphabetically by Text through a SortedList, which uses the default
        /// string comparer. Texts C, A, B become A, B, C. Two bullets with the same Text, or a null
        /// Text, make Add throw.
        /// </summary>
        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            if (Bullets.Count > 0)
            {
                SortedList<string, Bullet> list = new SortedList<string, Bullet>(Bullets.Count);

                foreach (var item in Bullets)
                {
                    list.Add(item.Text, item);
                }

                int i = 0;
                foreach (KeyValuePair<string, Bullet> item in list)
                {
                    if (i >= Bullets.Count) break;
                    Bullets[i] = item.Value;
                    i++;
                }
            }
        }

        protected void AddWarningTip(string text, float left, float top, float width, float height, float fontSize)
        {
            // The text box is created and tagged ProblemWarning only once, so a later parse of the
            // slide finds it again. Every call then re-applies the text, bounds and style.
            if (WarningTipShape == null)
            {
                WarningTipShape = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
                try
                {
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                        WarningTipShape = problemSlide.Shapes[problemSlide.Shapes.Count];
                    }
                }
                catch { }
                PPTTagUtils.SetShapeTag(WarningTipShape, PPTTagUtils.PROBLEM_TAG, "ProblemWarning", IsRainCourseware);
            }

            WarningTipShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
            WarningTipShape.TextFrame.TextRange.Font.Size = fontSize;
            WarningTipShape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Text = text;
            WarningTipShape.TextFrame.TextRange.ParagraphFormat.Bullet.Type
                = PpBulletType.ppBulletNone;
            WarningTipShape.Left = left;
            WarningTipShape.Top = top;
            WarningTipShape.Width = width;
            WarningTipShape.Height = height;
            WarningTipShape.TextFrame.WordWrap = MsoTriState.msoFalse;
            WarningTipShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            WarningTipShape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
            WarningTipShape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
            WarningTipShape.Fill.Visible = MsoTriState.msoFalse;
            WarningTipShape.Line.Visible = MsoTriState.msoFalse;
            // The text colour comes from an HTML hex string converted to an ARGB integer.
            WarningTipShape.TextFrame.TextRange.Font.Color.RGB = ColorTranslator.FromHtml("#E04700").ToArgb();
            WarningTipShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
            WarningTipShape.TextFrame.TextRange.IndentLevel = 1;
        }

        /// <summary>
        /// Shows the warning tip while there is no answer, creating it on first need or making a
        /// hidden one visible. Once an answer exists the tip is deleted. If Delete throws, the
        /// field keeps its old reference.
        /// </summary>
        protected virtual void ResetWarningTipShape()
        {
            if (string.IsNullOrEmpty(_answer))
            {
                if (WarningTipShape == null)
                {
                    ComputeWarningBorder(out float left, out float width, out float height, out float fontSize, out float top);
                    AddWarningTip(Resources.String_RAINPROBLEM_WARNINGTIPTEXT_MULTIPLECHOICE, left, top, width, height, fontSize);
                    // The top from ComputeWarningBorder is replaced by a fixed 50 when the tip is
                    // first created.
                    this.WarningTipShape.Top = 50;
                }
                else
                {
                    if (WarningTipShape.Visible == MsoTriState.msoFalse)
                        WarningTipShape.Visible = MsoTriState.msoTrue;
                }
            }
            else
            {
                if (WarningTipShape != null)
                {
                    try
                    {
                        WarningTipShape.Delete();
                        WarningTipShape = null;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Appends one option to an existing slide. It re-collects tagged shapes, lays out one
        /// extra row, moves the existing option boxes, bullets and submit button onto the new rows,
        /// and adds a placeholder box and a bullet for the new row.
        /// </summary>
        public virtual void AddOptions()
        {
            //处理右边选项部分
            List<Shape> submitShapes = new List<Shape>();
            List<Shape> itemShapes = new List<Shape>();
            List<Shape> bulletShapes = new List<Shape>();
            List<Shape> bodyShapes = new List<Shape>();
            foreach (Shape item in problemSlide.Shapes)
            {
                findBulletsAndSubmit(item, ref bodyShapes, ref bulletShapes, ref submitShapes, ref itemShapes);
            }
            // One row more than the larger of the box count and the bullet count, so mismatched
            // counts still leave room. Four boxes and four bullets give itemCount 5.
            itemCount = (itemShapes.Count > bulletShapes.Count ? itemShapes.Count : bulletShapes.Count) + 1;//选项设计者修改不同步问题
            InitRainProblemData();
            for (int j = 0; j < itemShapes.Count; j++)
            {
                itemShapes[j].Top = itemsTop[j];
            }

            for (int j = 0; j < bulletShapes.Count; j++)
            {
                bulletShapes[j].Top = itemsTop[j] + (itemsHeight - diam) / 2;
            }
            if (submitShapes.Count > 0)
            {
                // The submit button sits below the last row by pageHeight / (2·itemCount). A
                // pageHeight of 400 with 5 rows gives 40.
                submitShapes[0].Top = itemsTop[itemCount - 1] + pageHeight / (itemCount * 2);
            }

            // The new box is placed at the row after the existing boxes. That is the last row only
            // when there are at least as many boxes as bullets.
            var newTextbox = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, itemsLeft, itemsTop[itemShapes.Count], itemsWidth, itemsHeight);
            PPTTagUtils.SetShapeTag(newTextbox, PPTTagUtils.PROBLEM_TAG, "ProblemItem", IsRainCourseware);
            PPTProblem.setTips(newTextbox, DefaultItemTips, 26);
            itemShapes.Add(newTextbox);


            //处理最后一个选项的圈圈添加
            float left = bulletShapes.Count > 0 ? bulletShapes[0].Left : (itemsLeft - bodyLeft > diam * 1.2f ? (itemsLeft + bodyLeft - diam) / 2 : itemsLeft - diam * 1.1f);
            float top = itemsTop[(itemCount - 1)] + (itemsHeight - diam) / 2;
            float width = bulletShapes.Count > 0 ? bulletShapes[0].Width : diam;
            float height = bulletShapes.Count > 0 ? bulletShapes[0].Height : diam;

            string _msg = null;
            // The label is the character after AdjustBullets' return value. The base returns 64,
            // so the label is "A".
            string bulletLabel = ((char)(AdjustBullets(false, bulletShapes, ref _msg) + 1)).ToString();
            var shape3 = NewBulletShape(problemSlide, bulletLabel, AnswerShape, left, top, width, height, TypeTag, IsRainCourseware);
            //是投票题
            if (TypeTag == "Polling")
            {
                if (_answer == "1")
                {

                    shape3.AutoShapeType = MsoAutoShapeType.msoShapeOval;

                }
                else
                {
                    shape3.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
                }
            }
            Bullet bullet = new Bullet(shape3, IsRainCourseware);
            bullet.Text = bulletLabel;
            bullet.Checked = false;
            Bullets.Add(bullet);
        }

        /// <summary>
        /// Base hook returning the code of the character before "A". It ignores its arguments and
        /// touches no shapes.
        /// </summary>
        public virtual int AdjustBullets(bool strict, List<Shape> bulletShapes, ref string warningMsg)
        {
            return 64;
        }

        /// <summary>
        /// After the base call, each bullet hides its answer and sets its serialization flag to
        /// false. A failure on one bullet is swallowed, so the remaining bullets are still
        /// processed.
        /// </summary>
        public override void HideCorrectAnswer()
        {
            base.HideCorrectAnswer();
            foreach (Bullet b in this.Bullets)
            {
                try
                {
                    b.HideCorrectAnswer();
                    b.SetPropertiesForJsonSerialize(false);
                }
                catch { }
            }
        }
        public override void ShowCorrectAnswer()
        {
            // Mirror of HideCorrectAnswer: each bullet shows its answer and sets its serialization
            // flag to true, and per-bullet failures are swallowed.
            base.ShowCorrectAnswer();
            foreach (Bullet b in Bullets)
            {
                try
                {
                    b.ShowCorrectAnswer();
                    b.SetPropertiesForJsonSerialize(true);
                }
                catch { }
            }
        }
    }
}
