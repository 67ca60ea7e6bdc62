using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    /// <summary>
    /// Names of the tags that mark problem, paper, preview and video slides and shapes, and the
    /// helpers that read and write them. Each name pair holds the tag name used in an ordinary
    /// deck at index 0 and the one used in a Rain courseware deck at index 1.
    /// </summary>
    public static class PPTTagUtils
    {
        public static readonly string[] PROBLEM_TAG = Names("RAINPROBLEM");
        public static readonly string[] PROBLEM_TYPE_TAG = Names("RAINPROBLEMTYPE");
        public static readonly string[] PROBLEM_SCORE = Names("RAINPROBLEMSCORE");
        public static readonly string[] PROBLEM_HALFSCORE = Names("RAINPROBLEMHALFSCORE");
        public static readonly string[] PROBLEM_ANONYMOUSPOLLING = Names("RAINPROBLEMANONYMOUSPOLLING");
        public static readonly string[] PROBLEM_REMARK = Names("RAINPROBLEMREMARK");
        public static readonly string[] PROBLEM_HAS_REMARK = Names("RAINPROBLEMHASREMARK");
        public static readonly string[] PROBLEM_VOICEALLOWED = Names("RAINPROBLEMVOICEALLOWED");
        public static readonly string[] BULLET_TAG = Names("RAINBULLET");
        public static readonly string[] MOOC_VIDEO_TAG = Names("RAINMOOCVIDEO");
        public static readonly string[] WEB_VIDEO_TAG = Names("RAINWEBVIDEO");
        public static readonly string[] PAPER_TAG = Names("RAINPAPER");
        public static readonly string[] PREVIEW_TAG = Names("RAINPREVIEW");

        private const string RAIN_SHAPE_URL = "RAINSHAPEURL";

        private static string[] Names(string name)
        {
            return new string[] { name, "RC" + name };
        }

        /// <summary>
        /// The tag's value, or null when the tag is missing or empty.
        /// </summary>
        private static string Get(Tags tags, string key)
        {
            string value = tags[key];
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// A courseware deck's name wins over the ordinary one when both are set.
        /// </summary>
        private static string Get(Tags tags, string[] keys)
        {
            return Get(tags, keys[1]) ?? Get(tags, keys[0]);
        }

        public static string GetShapeTag(Shape shape, string key)
        {
            return Get(shape.Tags, key);
        }

        public static string GetShapeTag(Shape shape, string[] keys)
        {
            return Get(shape.Tags, keys);
        }

        public static string GetSlideTag(Slide slide, string key)
        {
            return Get(slide.Tags, key);
        }

        public static string GetSlideTag(Slide slide, string[] keys)
        {
            return Get(slide.Tags, keys);
        }

        public static void SetShapeTag(Shape shape, string key, string value)
        {
            shape.Tags.Add(key, value);
        }

        public static void SetShapeTag(Shape shape, string[] keys, string value, bool isRainCourseware)
        {
            shape.Tags.Add(keys[isRainCourseware ? 1 : 0], value);
        }

        public static void SetSlideTag(Slide slide, string[] keys, string value, bool isRainCourseware)
        {
            slide.Tags.Add(keys[isRainCourseware ? 1 : 0], value);
        }

        /// <summary>
        /// The address of the image that a courseware shape was already uploaded as, or null.
        /// </summary>
        public static string GetRainShapeURL(Shape shape)
        {
            return Get(shape.Tags, RAIN_SHAPE_URL);
        }

        public static bool IsPaperTitle(Slide slide)
        {
            return GetSlideTag(slide, PAPER_TAG) == "PaperTitle";
        }

        public static bool IsPreviewTitle(Slide slide)
        {
            return GetSlideTag(slide, PREVIEW_TAG) == "PreviewTitle";
        }

        /// <summary>
        /// Adds the web and MOOC video shapes among the shapes to the list.
        /// </summary>
        public static void GetVedioShapes(Shapes shapes, ref List<Shape> videoShapes)
        {
            foreach (Shape shape in shapes)
            {
                if (GetShapeTag(shape, WEB_VIDEO_TAG) != null || GetShapeTag(shape, MOOC_VIDEO_TAG) != null)
                {
                    videoShapes.Add(shape);
                }
            }
        }
    }
}
