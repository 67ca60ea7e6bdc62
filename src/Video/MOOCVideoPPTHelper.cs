/*
 * Stores and reads a MOOC video id in a PowerPoint shape tag and inserts placeholder shapes that
 * carry it. AddMOOCVideoShape collects the slide's existing video shapes, adds, tags and selects a
 * new placeholder, then reports through intersectant whether it overlaps any earlier one.
 * GetMOOCVideoID reads the tag back as an int.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

using RainData;

namespace Rain.Video
{
    public class MOOCVideoPPTHelper
    {
        /// <summary>
        /// Returns -1 when the shape has no tags, the tag is empty, or parsing fails, because the
        /// exception is swallowed.
        /// </summary>
        public static int GetMOOCVideoID(Shape shape)
        {
            int ret = -1;
            if (shape.Tags.Count > 0)
            {
                try
                {
                    string id_str = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.MOOC_VIDEO_TAG);
                    if (!String.IsNullOrEmpty(id_str))
                    {
                        ret = int.Parse(id_str);
                    }
                }
                catch
                {

                }
            }
            return ret;
        }



        public static void AddMOOCVideoShape(Slide slide, MOOCVideo videoInfo, out bool intersectant)
        {
            intersectant = false;
            List<Shape> existingShapes = new List<Shape>();
            // The shapes are collected before the new one is added, so the overlap test never
            // compares the new shape with itself.
            PPTTagUtils.GetVedioShapes(slide.Shapes, ref existingShapes);

            Shape videoShape = Rain.Utils.AddFakeVideoShape(slide, RainData.Properties.Resources.String_VIDEO_MOOC_RECTANGLE_TITLE,
                String.Format(RainData.Properties.Resources.String_VIDEO_MOOC_RECTANGLE_TEXTFORMAT, videoInfo.Title),
                RainData.Properties.Resources.String_VIDEO_GENERAL_RECTANGLE_TIPS);
            if (videoShape != null)
            {
                // The id is stored as a decimal string, which GetMOOCVideoID parses back.
                PPTTagUtils.SetShapeTag(videoShape, PPTTagUtils.MOOC_VIDEO_TAG, videoInfo.ID.ToString());
                // 设置完成就选中
                videoShape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            }

            if (existingShapes.Count > 0)
            {
                try
                {
                    // Strict comparisons mean shapes that only touch do not count as overlapping:
                    // an existing shape at Left 0 with Width 100 and a new one at Left 100 fail
                    // the test 100 > 100.
                    foreach (Shape shape in existingShapes)
                    {
                        // 包含在shape的矩形区域内就算相交
                        if ((shape.Left < (videoShape.Left + videoShape.Width)) &&
                             ((shape.Left + shape.Width) > videoShape.Left) &&
                            (shape.Top < (videoShape.Top + videoShape.Height)) &&
                            ((shape.Top + shape.Height) > videoShape.Top))
                        {
                            intersectant = true;
                            break;
                        }
                    }
                }
                catch
                {

                }
            }
        }
    }
}
