using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    /// <summary>
    /// Debug tool: marks every slide of the active presentation as a slide of the Rain courseware
    /// whose ID is entered, through the METADATA slide tag that the lesson start reads.
    /// </summary>
    public partial class RainCourseConvertorForm : Form
    {
        private const string METADATA_TAG = "METADATA";

        public RainCourseConvertorForm()
        {
            InitializeComponent();
        }

        private void ConvertBtn_Click(object sender, EventArgs e)
        {
            string id = CoursewareIDTextBox.Text.Trim();
            Presentation pres = Globals.ThisAddIn.CheckActivePresentation();
            if (string.IsNullOrEmpty(id) || pres == null) return;
            int count = 0;
            foreach (Slide slide in pres.Slides)
            {
                slide.Tags.Add(METADATA_TAG, id);
                count++;
            }
            ResultLabel.Text = string.Format("{0} slides converted.", count);
        }
    }
}
