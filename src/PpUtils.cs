/*
 * Walks the Parent chain of PowerPoint interop objects upward, from a shape to its slide and from
 * a slide to its presentation, returning null when the chain ends, breaks or throws.
 */
using Microsoft.Office.Interop.PowerPoint;
namespace Rain
{
    class PpUtils
    {
        /// <summary>
        /// 获取形状所在的幻灯片
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public static Microsoft.Office.Interop.PowerPoint.Slide FindParentSlide(Shape shape)
        {
            // Exceptions from reading Parent are swallowed, so callers get null.
            try
            {
                if (shape != null && shape.Parent != null)
                {
                    // A parent that is not a slide is cast to a shape and searched again; any
                    // other parent casts to null, which ends the search with null.
                    if (shape.Parent is Microsoft.Office.Interop.PowerPoint.Slide)
                        return shape.Parent as Microsoft.Office.Interop.PowerPoint.Slide;
                    else
                        return FindParentSlide(shape.Parent as Microsoft.Office.Interop.PowerPoint.Shape);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 寻找父PPT文档
        /// </summary>
        /// <param name="slide"></param>
        /// <returns></returns>
        public static Presentation FindParentPres(Slide slide)
        {
            try
            {
                if (slide != null && slide.Parent != null)
                {
                    // Only a parent that is itself a slide continues the search.
                    if (slide.Parent is Presentation)
                        return slide.Parent as Presentation;
                    else
                        return FindParentPres(slide.Parent as Microsoft.Office.Interop.PowerPoint.Slide);
                }
            }
            catch
            {

            }
            return null;
        }

    }
}
