/*
 * Creates and recognizes the preview presentation. PreparePreview builds a new presentation with a
 * vertical 16:10 page. It strips every placeholder and layout from the master and adds one
 * fixed-name layout with a centered title. It then adds a first slide tagged as the preview title.
 * IsPreview detects such a presentation by checking that tag on slide 1.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;

namespace Rain.PPTalk
{
    public class Preview
    {
        /// <summary>
        /// Any COM error, or a presentation without slides, yields false.
        /// </summary>
        public static bool IsPreview(Presentation Pres)
        {
            bool isPreview = false;
            try
            {
                if (Pres.Slides.Count > 0)
                {
                    isPreview = PPTTagUtils.IsPreviewTitle(Pres.Slides[1]);
                }
            }
            catch
            {
            }
            return isPreview;
        }
        public static Presentation PreparePreview()
        {
            List<Microsoft.Office.Interop.PowerPoint.Shape> shapeList = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
            Presentation newPres = Globals.ThisAddIn.Application.Presentations.Add(MsoTriState.msoTrue);
            // Placeholders are copied to a list first so deleting them does not alter the
            // collection being enumerated.
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in newPres.SlideMaster.Shapes.Placeholders)
            {
                shapeList.Add(shape);
            }
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapeList)
            {
                shape.Delete();
            }
            List<CustomLayout> layoutList = new List<CustomLayout>();
            // Layouts are collected before deletion for the same reason.
            foreach (CustomLayout layout in newPres.SlideMaster.CustomLayouts)
            {
                layoutList.Add(layout);
            }
            foreach (CustomLayout layout in layoutList)
            {
                layout.Delete();
            }
            newPres.PageSetup.SlideOrientation = MsoOrientation.msoOrientationVertical;
            newPres.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeOnScreen16x10;
            // Adds the single remaining layout at position 1 of the now empty master.
            CustomLayout newLayout = newPres.SlideMaster.CustomLayouts.Add(1);
            newLayout.Name = "雨课堂课前预习";
            if (newLayout.Shapes.HasTitle == MsoTriState.msoTrue)
            {
                Microsoft.Office.Interop.PowerPoint.Shape titleShape = newLayout.Shapes.Title;
                titleShape.TextFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;
                titleShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                titleShape.TextFrame.Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
                titleShape.TextFrame.TextRange.Font.Size = 26;
                titleShape.TextFrame.TextRange.Text = "请填写课件标题";
                // Centers the title vertically. For example, a layout height of 500 and a title
                // height of 100 give Top = 200.
                titleShape.Top = (newLayout.Height - titleShape.Height) / 2;
            }
            // Tagging slide 1 as the preview title is what IsPreview later checks.
            PPTTagUtils.SetSlideTag(newPres.Slides.AddSlide(1, newLayout), PPTTagUtils.PREVIEW_TAG, "PreviewTitle", false);
            return newPres;
        }
    }
}
