/*
 * Builds a text summary of a PowerPoint chart font by reading its thirteen properties into
 * brace-wrapped, comma-separated key:value pairs.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using PPT = Microsoft.Office.Interop.PowerPoint;
using System.Windows.Forms;
using System.Drawing;
using System.Windows;
using Microsoft.Win32;

namespace Rain
{
    partial class Utils
    {
        /// <summary>
        /// The properties are read in a fixed order, and a null cf throws on the first one.
        /// </summary>
        private static string GetFontString(PPT.ChartFont cf)
        {
            // String concatenation turns each value into text, so a property that returns null
            // leaves its key with nothing after it, for example "bold:,".
            return "{background:" + cf.Background + ",bold:" + cf.Bold + ",color:" + cf.Color + ",fontstyle:" + cf.FontStyle + ",italic:" + cf.Italic + ",name:" + cf.Name + 
                ",outlinefont:" + cf.OutlineFont + ",shadow:" + cf.Shadow + ",size:" + cf.Size + ",strikethrough:" + cf.Strikethrough + ",subscript:" + cf.Subscript +
                ",superscript:" + cf.Superscript + ",underline:" + cf.Underline + "}";
        }
    }
}
