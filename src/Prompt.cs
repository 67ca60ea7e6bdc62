using System;
using System.Windows.Forms;

namespace Rain
{
    /// <summary>
    /// The notice behind the ribbon's prompt button, shown when the ribbon is reduced to the
    /// system prompt group.
    /// </summary>
    public partial class Prompt : Form
    {
        public Prompt()
        {
            InitializeComponent();
        }
    }
}
