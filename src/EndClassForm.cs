using System;
using System.Windows.Forms;

namespace Rain
{
    /// <summary>
    /// Asked when the last presentation closes during a lesson: Yes ends the lesson and closes,
    /// No closes and leaves the lesson running, Cancel keeps the presentation open.
    /// </summary>
    public partial class EndClassForm : Form
    {
        public EndClassForm()
        {
            InitializeComponent();
        }
    }
}
