/*
 * Checks how each problem type reads and rewrites a tagged slide, and how imported text and Word
 * HTML become questions. ProblemSlide builds a slide through StandIn and tags it and its bullet
 * shapes the way the insert handlers do; Bullets lists those shapes back in order. Each problem
 * test constructs a problem on the slide, runs AdjustBullets, then checks the answer, bullets,
 * scores or tags it wrote. The last tests run HtmlParserTool and PaperGenerateHandler with the
 * settings Generate fixes, and TagSpliter on the resulting titles.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPoint;
using Rain.PaperGenerateTool;
using Rain.Problem;
using Xunit;

namespace Rain.Tests
{
    public class ProblemTests
    {
        static ProblemTests()
        {
            MonoLoad.Prime();
        }

        // A problem slide as the insert handlers leave it: bullets A, B, C..., the ones named in correct tagged so.
        private Slide ProblemSlide(string type, string correct, params string[] labels)
        {
            // Each call builds a new Presentation, so every slide starts with no shapes or tags.
            Slide slide = ((Presentation)new StandIn(typeof(Presentation)).Object).Slides.AddSlide(1, null);
            PPTTagUtils.SetSlideTag(slide, PPTTagUtils.PROBLEM_TAG, type, false);
            foreach (string label in labels)
            {
                Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 0, 0, 20, 20);
                shape.TextFrame.TextRange.Text = label;
                PPTTagUtils.SetShapeTag(shape, PPTTagUtils.PROBLEM_TAG, "ProblemBullet", false);
                // Correct is matched by substring, so "AC" marks A and C as Correct and an empty
                // string marks every bullet Wrong.
                PPTTagUtils.SetShapeTag(shape, PPTTagUtils.BULLET_TAG, correct.Contains(label) ? "Correct" : "Wrong", false);
            }
            return slide;
        }

        private static System.Collections.Generic.List<Shape> Bullets(Slide slide)
        {
            // Shapes come back in the order they were added, keeping only those tagged as problem
            // bullets.
            return StandIn.Of(slide.Shapes).Items.Cast<Shape>().Where(s => PPTTagUtils.GetShapeTag(s, PPTTagUtils.PROBLEM_TAG) == "ProblemBullet").ToList();
        }

        [Fact]
        public void SingleChoiceTakesTheCheckedBulletAsAnswerAndKeepsItsScoreOnTheSlide()
        {
            Slide slide = ProblemSlide("MultipleChoice", "B", "A", "B", "C", "D");
            // The second argument is false here; the strict case below passes true both to the
            // constructor and to AdjustBullets.
            var problem = new MultipleChoiceSA(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);
            // A score of 2.46 is stored on the slide rounded to one decimal, as "2.5", and read
            // back as 2.5.
            problem.Score = 2.46f;

            Assert.Equal("B", problem.Answer);
            Assert.Equal(new[] { "A", "B", "C", "D" }, problem.Bullets.Select(b => b.Text));
            Assert.Equal("2.5", PPTTagUtils.GetSlideTag(slide, PPTTagUtils.PROBLEM_SCORE));
            Assert.Equal(2.5f, problem.GetScoreFromSlide());
        }

        [Fact]
        public void SingleChoiceWithTwoCorrectBulletsKeepsTheFirstOrIsRefusedWhenStrict()
        {
            Slide slide = ProblemSlide("MultipleChoice", "AC", "A", "B", "C");
            string msg = null;
            var lenient = new MultipleChoiceSA(slide, false);
            lenient.AdjustBullets(false, Bullets(slide), ref msg);
            Assert.Equal("A", lenient.Answer);
            // Of A and C, both tagged Correct, the lenient run keeps A as the answer and unchecks
            // C at index 2.
            Assert.False(lenient.Bullets[2].Checked);

            // A fresh slide gives the strict run both Correct tags as first written.
            slide = ProblemSlide("MultipleChoice", "AC", "A", "B", "C");
            var strict = new MultipleChoiceSA(slide, true);
            // Strict mode refuses the second Correct bullet with the REDUNDANT_CORRECT_ITEM status
            // instead of choosing one.
            Assert.Equal(ProblemException.REDUNDANT_CORRECT_ITEM,
                Assert.Throws<ProblemException>(() => strict.AdjustBullets(true, Bullets(slide), ref msg)).Status);
        }

        [Fact]
        public void DuplicateBulletLetterIsRenamedPastTheHighest()
        {
            Slide slide = ProblemSlide("MultipleChoice", "B", "A", "B", "B");
            var problem = new MultipleChoiceSA(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);
            // The second B is renamed C, one past the highest letter present, while the first two
            // keep their text.
            Assert.Equal(new[] { "A", "B", "C" }, problem.Bullets.Select(b => b.Text));
        }

        [Fact]
        public void MultipleChoiceJoinsEveryCorrectBulletAndCapsTheHalfScore()
        {
            Slide slide = ProblemSlide("MultipleChoiceMA", "AC", "A", "B", "C", "D");
            var problem = new MultipleChoiceMA(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);
            problem.Score = 2;
            // With a score of 2, a half score of 1.95 is expected to be stored and read back as 1.
            problem.HalfScore = 1.95f;

            Assert.Equal("AC", problem.Answer);
            Assert.Equal(1f, problem.HalfScore);
            // The half score read back from the slide tag matches the capped property value.
            Assert.Equal(1f, problem.GetHalfScoreFromSlide());
        }

        [Fact]
        public void PollClearsAnyBulletMarkedCorrect()
        {
            Slide slide = ProblemSlide("Polling", "B", "A", "B", "C");
            var problem = new Polling(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);

            Assert.DoesNotContain(problem.Bullets, b => b.Checked);
            // A poll has no correct option: bullet B's Correct tag is rewritten to Wrong on the
            // shape itself.
            Assert.Equal("Wrong", PPTTagUtils.GetShapeTag(Bullets(slide)[1], PPTTagUtils.BULLET_TAG));
        }

        [Fact]
        public void SubjectiveQuestionOfACoursewareDeckWritesItsTagsUnderTheCoursewareNames()
        {
            // With no labels the slide carries only its problem tag and no bullets.
            Slide slide = ProblemSlide("ShortAnswer", "");
            slide.Tags.Add(PPTTagUtils.PROBLEM_TYPE_TAG[0], "ShortAnswer");
            // Both type tags named by PROBLEM_TYPE_TAG are added, which the test expects to mark
            // the slide as courseware.
            slide.Tags.Add(PPTTagUtils.PROBLEM_TYPE_TAG[1], "ShortAnswer");
            var problem = new SubjectiveQuestion(slide, false);
            problem.VoiceAllowed = true;

            Assert.True(problem.IsRainCourseware);
            // After construction the tag under the first name reads empty, while VoiceAllowed
            // lands under the second voice tag name as "True".
            Assert.Equal("", slide.Tags[PPTTagUtils.PROBLEM_TYPE_TAG[0]]);
            Assert.Equal("True", slide.Tags[PPTTagUtils.PROBLEM_VOICEALLOWED[1]]);
            Assert.Equal("", problem.Answer);
        }

        private static T Control<T>(object pane, string name)
        {
            // Reads a private instance field of the pane by its name, so the tests depend on the
            // field names staying as they are.
            return (T)pane.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pane);
        }

        [Fact]
        public void PollOptionsPaneSetsTheChoiceLimitWithinTheBullets()
        {
            Slide slide = ProblemSlide("Polling", "", "A", "B", "C");
            var problem = new Polling(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);
            // The tip asks for 5 choices on a poll of only 3 bullets.
            problem.SetAnswerTip(5);
            var pane = new PollingOptions();
            pane.Problem = problem;

            var spin = Control<System.Windows.Forms.NumericUpDown>(pane, "opNumericUpDown");
            // The pane caps the limit at the bullet count, 3, writes that as the answer and draws
            // the bullets as rectangles.
            Assert.Equal(3, spin.Value);
            Assert.Equal("3", problem.Answer);
            Assert.Equal(MsoAutoShapeType.msoShapeRectangle, problem.Bullets[0].Shape.AutoShapeType);

            // Choosing single-select sets the answer to 1 and turns the bullets back into ovals.
            Control<System.Windows.Forms.RadioButton>(pane, "radioButtonS").Checked = true;
            Assert.Equal("1", problem.Answer);
            Assert.Equal(MsoAutoShapeType.msoShapeOval, problem.Bullets[0].Shape.AutoShapeType);
        }

        [Fact]
        public void PollOptionsPaneOfASingleBulletStopsAtTheSpinnerMinimum()
        {
            Slide slide = ProblemSlide("Polling", "", "A");
            var problem = new Polling(slide, false);
            string msg = null;
            problem.AdjustBullets(false, Bullets(slide), ref msg);
            problem.SetAnswerTip(2);
            var pane = new PollingOptions();
            pane.Problem = problem;

            var spin = Control<System.Windows.Forms.NumericUpDown>(pane, "opNumericUpDown");
            // On a one-bullet poll, asking for 3 leaves the spinner at 2, the value the test
            // expects it to stop at.
            spin.Value = 3;
            Assert.Equal(2, spin.Value);
        }

        // The generator settings that the ribbon's Text2Question passes.
        private static System.Collections.Generic.List<Question> Generate(string text)
        {
            var handler = new PaperGenerateHandler();
            var notParsed = new System.Collections.Generic.List<string>();
            // notParsed collects lines the generator could not turn into questions; only questions
            // with a positive ID are kept for the assertions.
            return handler.GeneratePaper(handler.ParseContextToStrList(text), ref notParsed, ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE,
                SCORE_TYPE.AGGRESSION_FRONT, EXPLAIN_TYPE.EVERY_QUESTION, false).Where(q => q.ID > 0).ToList();
        }

        [Fact]
        public void WordHtmlBecomesQuestionsWithImageAndTableTokens()
        {
            // The question paragraph carries the answer in full-width brackets and an image; the
            // table follows the options.
            HtmlParseResult res = new HtmlParserTool().parseWordHtmlStrToResult(
                "<html><body><p class=MsoNormal>1. 图中是什么动物？（A）<img width=20 height=10 src=\"temp.files/image001.png\"></p>" +
                "\r\n<p class=MsoNormal><span>A. 猫</span></p>\r\n<p class=MsoNormal><span>B. 狗</span></p>\r\n" +
                "<table><tr><td width=50><p>甲</p></td><td>乙</td></tr></table></body></html>");

            // The parser keeps the image source as written and the table as rows of cells.
            Assert.Equal("temp.files/image001.png", res.ImagePath[0].src);
            Assert.Equal(new[] { "甲", "乙" }, res.TableRectData[0][0].Select(c => c.content.Trim()));
            Question q = Generate(res.TextContent).Single();
            // The title splits into the pieces that the problem slide places: text, then image 0.
            Assert.Equal(new[] { "Txt", "Img:0" }, TagSpliter.SplitText2MagWPair(q.Title).Select(p => p.Key + (p.Key == "Img" ? ":" + p.Value : "")));
            Assert.Equal("A", q.Answer);
            // The table token is appended to the last option, after a line break, not to the
            // title.
            Assert.Equal(new[] { "猫", "狗\n#Table:0#" }, q.Options.Select(o => o.content.Trim()));
        }

        [Fact]
        public void WordHtmlWithCommentNodesKeepsItsQuestionAndTheTableCellSize()
        {
            // Comment nodes and Word's conditional blocks sit inside the list number, the cell and
            // the table rows.
            HtmlParseResult res = new HtmlParserTool().parseWordHtmlStrToResult(
                "<html><body><!--StartFragment--><p class=MsoListParagraph><!--[if !supportLists]--><span>1.</span><!--[endif]--> 二加二等于几？（B）</p>" +
                "\r\n<p class=MsoNormal><span>A. 3 B. 4</span></p>\r\n" +
                "<table><tr><td width=50 height=20><!--x--><p>甲</p></td></tr><![if !supportMisalignedColumns]><tr height=0><td></td></tr><![endif]></table></body></html>");

            Assert.Equal("甲", res.TableRectData[0][0][0].content.Trim());
            // Width and height come from the cell's own attributes, not from the hidden row of
            // height 0.
            Assert.Equal("50", res.TableRectData[0][0][0].width);
            Assert.Equal("20", res.TableRectData[0][0][0].height);
            // The answer still comes out of the title once the comment nodes are passed over.
            Assert.Equal("B", Generate(res.TextContent).Single().Answer);
        }

        [Fact]
        public void TitleTextThatStartsLikeAnImageOrTableTokenStaysText()
        {
            // "Table" and "Img" count as tokens only inside the # markers, so a title that starts
            // with "Table" stays one text piece.
            Assert.Equal(new[] { "Txt:Table salt is a compound", "Img:0" },
                TagSpliter.SplitText2MagWPair("Table salt is a compound#Img:0#").Select(p => p.Key + ":" + p.Value));
        }

        [Fact]
        public void TextImportTakesTheAnswerOutOfTheTitle()
        {
            // Four options share one line after the title, and the answer sits in full-width
            // brackets.
            Question q = Generate("1. 二加二等于几？（B）\nA. 3 B. 4 C. 5 D. 6\n").Single();
            Assert.Equal(QUESTION_TYPE.SINGLE_CHOICE, q.Type);
            Assert.Equal("B", q.Answer);
            Assert.Equal(4, q.Options.Count);
            // The answer letter is taken out of the title text once read.
            Assert.DoesNotContain("B", q.Title);
        }
    }
}
