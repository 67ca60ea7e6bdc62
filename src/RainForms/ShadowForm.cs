using System;
using System.Drawing;
using System.Windows.Forms;

namespace RainForms
{
    /// <summary>
    /// Borderless dialog with a drop shadow. With SkinMobile set, the window is dragged by its
    /// body, since it has no title bar.
    /// </summary>
    public partial class ShadowForm : Form
    {
        private const int CS_DROPSHADOW = 0x20000;
        private Point _dragStart;

        public bool SkinMobile { get; set; }

        public ShadowForm()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }
        }

        private void ShadowForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _dragStart = e.Location;
        }

        private void ShadowForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (SkinMobile && e.Button == MouseButtons.Left)
                this.Location = new Point(this.Left + e.X - _dragStart.X, this.Top + e.Y - _dragStart.Y);
        }
    }
}
