using System;
using System.Windows.Forms;

namespace Rain
{
    public static class WinFormUtils
    {
        /// <summary>
        /// A multi-line TextBox ignores Ctrl+A; this selects all its text instead.
        /// </summary>
        public static void MultilineTextBoxKeyPress(TextBox textBox, ref KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x01')
            {
                textBox.SelectAll();
                e.Handled = true;
            }
        }
    }
}
