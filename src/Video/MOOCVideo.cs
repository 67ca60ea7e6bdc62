using System;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain.Video
{
    /// <summary>
    /// A MOOC video that a slide shape stands for; the shape keeps the video's ID in a tag.
    /// </summary>
    public class MOOCVideo
    {
        /// <summary>
        /// Placeholder shown in the preview while a video is loading.
        /// </summary>
        public static readonly MOOCVideo LoadingMOOCVideo = new MOOCVideo { ID = 0 };

        public int ID { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Returns the video ID stored in the shape's tag, or -1 when the shape has no tags, the
        /// tag is empty, or it does not parse as an integer.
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
    }
}
