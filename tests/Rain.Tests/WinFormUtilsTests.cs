using System.Windows.Forms;
using Xunit;

namespace Rain.Tests
{
    public class WinFormUtilsTests
    {
        [Fact]
        public void CtrlAInMultilineTextBoxSelectsAllText()
        {
            var box = new TextBox { Multiline = true, Text = "first answer" };
            var ctrlA = new KeyPressEventArgs('\x01');
            var letter = new KeyPressEventArgs('a');

            WinFormUtils.MultilineTextBoxKeyPress(box, ref ctrlA);
            WinFormUtils.MultilineTextBoxKeyPress(box, ref letter);

            Assert.True(ctrlA.Handled);
            Assert.Equal(box.Text.Length, box.SelectionLength);
            Assert.False(letter.Handled);
        }
    }
}
