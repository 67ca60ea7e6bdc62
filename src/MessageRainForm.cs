using System;
using System.Windows.Forms;

namespace Rain
{
    /// <summary>
    /// Confirmation box of the problem option panes: a message, a smaller tip under it, OK and,
    /// when asked for, Cancel.
    /// </summary>
    public partial class MessageRainForm : Form
    {
        public MessageRainForm()
        {
            InitializeComponent();
        }

        public static DialogResult ShowDialog(string message, string tips, bool showCancel)
        {
            using (MessageRainForm form = new MessageRainForm())
            {
                form.MessageLabel.Text = message;
                form.TipsLabel.Text = tips;
                form.TipsLabel.Visible = !string.IsNullOrEmpty(tips);
                form.CancelBtn.Visible = showCancel;
                if (!showCancel)
                    form.OKBtn.Left = form.CancelBtn.Left;
                return form.ShowDialog();
            }
        }
    }
}
