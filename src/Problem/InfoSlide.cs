/*
 * Builds a PowerPoint slide that only shows a question's title and has no answer to grade.
 * NewSlide, reached through both NewProblemSlide overloads, inserts a blank slide into the
 * presentation. Each constructor then takes that slide and places the title in a box sized from
 * the slide layout. With a source slide, AddItem splits the title into text runs and formula tags
 * and flows them left to right, wrapping by 30 points. Matching tagged shapes are pasted either
 * into placeholders inside the text boxes or as standalone shapes. Each source shape is deleted
 * after it is used. Every copy goes through the system clipboard, which is cleared first.
 */
using Microsoft.Office.Interop.PowerPoint;
using Rain.PaperGenerateTool;
using System.Collections.Generic;
using System.Drawing;
using Office = Microsoft.Office.Interop.PowerPoint;

namespace Rain.Problem
{
    public class InfoSlide : PPTProblem
    {
        /// <summary>
        /// The slide the constructors fill. AddItem and CopyShape use its layout width as the right
        /// margin for wrapping and paste formula shapes into its Shapes collection.
        /// </summary>
        public Office.Slide InfomationSlide;

        #region public method
        /// <summary>
        /// An information slide has no question type, type text, answer or countable answers, so
        /// these members return null or empty values.
        /// </summary>
        public override string Type => null;
        public override string TypeText => string.Empty;

        public override string Answer
        {
            get { return ""; }
        }
        public override bool? HasCountableAnswers
        {
            get { return null; }
        }
        #endregion

        #region construction
        protected override void NewSlide()
        {
            // With afterSlide, the new slide goes right after it and reuses its layout. Otherwise
            // it becomes slide 1 and uses the master's first custom layout, or a newly added one
            // if the master has none.
            int i = 1;
            CustomLayout customLayout = null;
            if (afterSlide != null)
            {
                i = afterSlide.SlideIndex + 1;
                customLayout = afterSlide.CustomLayout;
            }
            else
            {
                i = 1;
                if (pres.SlideMaster.CustomLayouts.Count > 0)
                {
                    customLayout = pres.SlideMaster.CustomLayouts[1];
                }
                else
                {
                    customLayout = pres.SlideMaster.CustomLayouts.Add(1);
                }
            }
            problemSlide = pres.Slides.AddSlide(i, customLayout);

            try
            {
                // For WPP the slide is fetched again by index. Any failure here is swallowed, so
                // the slide returned by AddSlide stays in use.
                if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    problemSlide = pres.Slides[problemSlide.SlideIndex];
            }
            catch { };

            // The layout is forced to blank whichever layout the slide was created with.
            problemSlide.Layout = Office.PpSlideLayout.ppLayoutBlank;
        }

        public override void NewProblemSlide(Question question, Office.Slide shapeSlide)
        {
            NewSlide();
        }

        public override void NewProblemSlide(Question question, HtmlParseResult htmlRes)
        {
            NewSlide();
        }

        public InfoSlide(Office.Slide afterSlide, Question question, Office.Slide shapeSlide) : base(afterSlide, question, shapeSlide)
        {
            InfomationSlide = problemSlide;

            float InfomationSlidewidth = InfomationSlide.CustomLayout.Width;
            float InfomationSlideheight = InfomationSlide.CustomLayout.Height;

            // The box is a margin ratio of the layout. For a 960×540 layout: left 96, top 33.75,
            // width 768, height 168.75.
            float ansItemleft = InfomationSlidewidth / 10;
            float ansItemtop = InfomationSlideheight / 16;
            float ansItemwidth = InfomationSlidewidth / 10f * 8;
            float ansItemheight = InfomationSlideheight / 16 * 5;

            AddItem(shapeSlide, question.Title.Trim(), ansItemleft, ansItemtop, ansItemwidth, ansItemheight);
        }

        public InfoSlide(Office.Slide afterSlide, Question question, HtmlParseResult htmlRes) : base(afterSlide, question, htmlRes)
        {
            InfomationSlide = problemSlide;

            float InfomationSlidewidth = InfomationSlide.CustomLayout.Width;
            float InfomationSlideheight = InfomationSlide.CustomLayout.Height;
            // The title box fills the whole slide, so the full layout height becomes the default
            // height.
            DefaultHeight = InfomationSlideheight;

            AddItem(question.Title.Trim(), htmlRes, 0, 0, InfomationSlidewidth, InfomationSlideheight, "", Color.Black);
            question.ShowPrompt = true;
        }
        #endregion

        #region relocate
        public override void RelocateShapes(List<Shape> shapeList, float defaultH, float designH, float designW, float left, float top)
        {
        }
        #endregion

        #region 

        public void AddItem(Office.Slide shapeSlide, string tagText, float left, float top, float width, float height)
        {
            //获取tag下的
            string[] texts, formulas, pictures;
            // Splits the tagged title into plain text, picture tags and formula tags. Picture tags
            // are pasted into text boxes later, and formula tags become separate shapes.
            Utils.GetShapeTagTexts(tagText, out texts, out pictures, out formulas);

            // 没有公式则返回
            if (formulas.Length == 0)
            {
                // With no formulas, the whole title goes into one text box of the given size, and
                // its pictures are pasted into it.
                AddTextAndOMath(shapeSlide, tagText, pictures, left, top, width, height);
                return;
            }
            // 获取分割线中的纯文本
            string[] splitStrings = Utils.ArraySplit(tagText, formulas);
            
            // idx is declared outside the loop because, once the loop ends, it equals
            // formulas.Length and points at the trailing text piece. splitStrings therefore needs
            // at least formulas.Length + 1 entries.
            int idx = 0;
            float shapeLeft = left;
            for (; idx < formulas.Length; idx++)
            {
                // Empty pieces, such as text before a formula that opens the title, get no text
                // box.
                if (!string.IsNullOrEmpty(splitStrings[idx]))
                {
                    Office.Shape textShape = AddTextAndOMath(shapeSlide, splitStrings[idx], pictures, shapeLeft, top, width, height);
                    // Shrinks the box to the text's bound width plus margins, so the next formula
                    // follows the text directly instead of the full box width.
                    textShape.Width = textShape.TextFrame.TextRange.BoundWidth + textShape.TextFrame.MarginLeft + textShape.TextFrame.MarginRight;
                    shapeLeft = textShape.Left + textShape.Width;
                    //换行
                    if (shapeLeft >= InfomationSlide.CustomLayout.Width)
                    {
                        // Wraps once the next position reaches the layout's right edge. With left
                        // 96 and a 960 layout, a run ending at 980 sends the next item back to 96
                        // and 30 points lower.
                        shapeLeft = left;
                        top += 30;
                    }
                }

                //1.添加当前数学公式
                ShapeRange mathShapeRange = CopyShape(shapeSlide, formulas[idx], shapeLeft, top + height);
                // The formula's bottom is aligned to top + height. If no source shape matched,
                // shapeLeft is left unchanged.
                if (mathShapeRange != null)
                    shapeLeft = mathShapeRange.Left + mathShapeRange.Width;
                //换行
                if (shapeLeft >= InfomationSlide.CustomLayout.Width)
                {
                    shapeLeft = left;
                    top += 30;
                }
            }

            //3.添加最后的文本及原始的latex公式
            if (!string.IsNullOrEmpty(splitStrings[idx]))
            {
                Office.Shape textShape = AddTextAndOMath(shapeSlide, splitStrings[idx], pictures, shapeLeft, top, width, height);
                textShape.Width = textShape.TextFrame.TextRange.BoundWidth + textShape.TextFrame.MarginLeft + textShape.TextFrame.MarginRight;
                shapeLeft = textShape.Left + textShape.Width;
                // The trailing text is not wrapped. Its width is clipped so it ends at the
                // layout's right edge.
                if (textShape.Left + textShape.Width >= InfomationSlide.CustomLayout.Width)
                    textShape.Width = InfomationSlide.CustomLayout.Width - textShape.Left;

            }
        }

        /// <summary>
        /// 添加文本框及联动内容
        /// </summary>
        /// <param name="shapeSlide"></param>
        /// <param name="tagText"></param>
        /// <param name="math"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private Shape AddTextAndOMath(Office.Slide shapeSlide, string tagText, string[] math, float left, float top, float width, float height)
        {
            // AddRect creates the text box first. Each picture tag is then matched to a source
            // shape by its SHAPE_ID tag, and that shape's text replaces the tag's placeholder.
            Shape returnShape = AddRect(left, top, width, height, tagText);
            for (int j = 0; j < math.Length; j++)
            {
                for (int i = 1; i <= shapeSlide.Shapes.Count; i++)
                {
                    Shape mathShape = shapeSlide.Shapes[i];
                    string mathShapeShapeId = PPTTagUtils.GetShapeTag(mathShape, "SHAPE_ID");
                    if (!string.IsNullOrEmpty(mathShapeShapeId))
                    {
                        Utils.GetShapeIDAndType(math[j], out string id, out string type);
                        if (!string.IsNullOrEmpty(id) && mathShapeShapeId == id)
                        {
                            System.Windows.Forms.Clipboard.Clear();
                            if (mathShape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                mathShape.TextFrame.TextRange.Copy();
                                // The placeholder is the tag wrapped in Utils.Spliter and followed
                                // by "_". If it is missing, the search stops and the source shape
                                // is kept.
                                TextRange textRange = returnShape.TextFrame.TextRange.Find(Utils.Spliter + math[j] + Utils.Spliter + "_", 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                                if (textRange == null)
                                    break;
                                textRange.Paste();
                                // After pasting, the first carriage return in the found range is
                                // removed. The source shape is then deleted, so each picture is
                                // used once.
                                textRange.Find("\r", 0, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse).Delete();
                                mathShape.Delete();
                                break;
                            }
                        }
                    }
                }
            }
            return returnShape;
        }

        /// <summary>
        /// 复制形状
        /// </summary>
        private ShapeRange CopyShape(Office.Slide shapeSlide, string tagText, float left, float bottom)
        {
            // Scans the source slide for the first shape whose SHAPE_ID tag equals the id parsed
            // from tagText. That shape is copied through the clipboard, pasted onto
            // InfomationSlide, and then deleted from the source.
            ShapeRange container = null;
            for (int i = 1; i <= shapeSlide.Shapes.Count; i++)
            {
                Shape shape = shapeSlide.Shapes[i];
                string shapeShapeId = PPTTagUtils.GetShapeTag(shape, "SHAPE_ID");
                if (!string.IsNullOrEmpty(shapeShapeId))
                {
                    Utils.GetShapeIDAndType(tagText, out string id, out string type);
                    if (!string.IsNullOrEmpty(id) && shapeShapeId == id)
                    {
                        System.Windows.Forms.Clipboard.Clear();
                        shape.Copy();
                        // Returns null when no shape matches; the caller then keeps its current left
                        // position.
                        container = InfomationSlide.Shapes.Paste();
                        container.Left = left;
                        // The pasted shape is placed by its bottom edge. With bottom 202.5 and
                        // height 20, its top becomes 182.5.
                        container.Top = bottom - container.Height;
                        shape.Delete();
                        break;
                    }
                }
            }
            return container;
        }
        #endregion

        public override void BuildProblem(bool strict, ref string warningMsg) { }
        public override void InitRainProblemData(){ }
    }
}
