using System;
using System.Windows.Forms;

namespace Rain.Debug
{
    /// <summary>
    /// The debug log window: ThisAddIn.log appends every line here while Config.IS_DEBUG is set.
    /// </summary>
    public partial class LogForm : Form
    {
        public LogForm()
        {
            InitializeComponent();
        }

        public void appendLog(string text)
        {
            LogTextBox.AppendText(string.Format("{0:HH:mm:ss.fff} {1}{2}", DateTime.Now, text, Environment.NewLine));
        }
    }
}
