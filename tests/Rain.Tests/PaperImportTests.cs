using System.Collections.Generic;
using System.Linq;
using Rain.PaperGenerateTool;
using Xunit;

namespace Rain.Tests
{
    public class PaperImportTests
    {
        [Fact]
        public void TextWithTwoNumberedQuestionsBecomesTwoQuestions()
        {
            var ptq = new PaperToQuestion();
            string text = "1. 二加二等于几？\nA. 3\nB. 4\nC. 5\nD. 6\n答案：B\n\n2. 简答题：天空为什么是蓝色的？\n";
            var notParsed = new List<string>();
            List<Question> qs = ptq.ParseContextToQuestion(ptq.ParseContextToSingleLine(text), ref notParsed)
                .Where(q => q.ID > 0).ToList();

            Assert.Equal(new[] { 1, 2 }, qs.Select(q => q.ID));
            Assert.Equal(QUESTION_TYPE.SINGLE_CHOICE, qs[0].Type);
            Assert.Equal(new[] { "A", "B", "C", "D" }, qs[0].Options.Select(o => o.title.Trim('.', ' ')));
            Assert.Equal("B", qs[0].Answer);
            Assert.Empty(qs[1].Options);
        }
    }
}
