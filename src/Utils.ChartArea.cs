/*
 * Renders a PowerPoint chart area as brace-wrapped, comma-separated key:value text, handing nested
 * objects to the class's other Get*String helpers.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    partial class Utils
    {
        private static string GetChartAreaString(ChartArea ca)
        {
            // Keys follow a fixed order, and scalar properties such as Height, Left and Shadow are
            // written with their default string conversion.
            return "{autoscalefont:" + ca.AutoScaleFont +
            ",border:" + GetBorderString(ca.Border) +
            ",fill:" + GetFillString(ca.Fill) +
            ",font:" + GetFontString(ca.Font) +
            ",format:" + GetFormatString(ca.Format) +
            ",height:" + ca.Height +
            ",interior:" + GetInteriorString(ca.Interior) +
            ",left:" + ca.Left +
            ",name:" + ca.Name +
            ",shadow:" + ca.Shadow +
            ",top:" + ca.Top +
            ",width:" + ca.Width +
            "}";
        }
    }
}
