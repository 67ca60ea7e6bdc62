/*
 * Builds brace-wrapped, comma-separated text dumps of a chart's interior fill, series lines and
 * tick labels from PowerPoint interop objects. Nested border, format and font objects are handed
 * to the other string helpers, so their output sits inside these braces.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    internal partial class Utils
    {
        #region chart

        private static String GetInteriorString(Interior interior)
        {
            // Each property value is joined in by its ToString result, with no escaping of commas
            // or braces.
            return "{color:" + interior.Color + ",invertifnegative:" + interior.InvertIfNegative
                + ",pattern:" + interior.Pattern + ",patterncolor:" + interior.PatternColor + "}";
        }

        private static String GetSeriesLinesString(SeriesLines sl)
        {
            // Name is the only value here written directly.
            return "{border:" + GetBorderString(sl.Border) + ",format:" + GetFormatString(sl.Format)
                + ",name:" + sl.Name + "}";
        }

        private static String GetTickLabelsString(TickLabels tl)
        {
            // Keys are written in lowercase, one per tick-label property.
            return "{alignment:" + tl.Alignment + ",depth:" + tl.Depth + ",font:" + GetFontString(tl.Font)
                + ",format:" + GetFormatString(tl.Format) + ",multilevel:" + tl.MultiLevel
                + ",name:" + tl.Name + ",numberformat:" + tl.NumberFormat + ",numberformatlinked:"
                + tl.NumberFormatLinked + ",numberformatlocal:" + tl.NumberFormatLocal
                + ",offset:" + tl.Offset + ",orientation:" + tl.Orientation + ",readingorder:"
                + tl.ReadingOrder + "}";
        }
        #endregion
    }
}
