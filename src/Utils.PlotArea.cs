/*
 * Builds a brace-wrapped text description of a chart plot area by passing its border, fill, format
 * and interior to their own string helpers and appending its size, position and name values
 * directly.
 */
using Microsoft.Office.Tools.Ribbon;
using Office = Microsoft.Office.Core;
using System.Media;
using Microsoft.VisualStudio.Tools.Applications;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using System.Windows.Media;
using MessagingToolkit.QRCode.Codec;
using System.Windows;
using System.Windows.Interop;
using Window = System.Windows.Window;
using Rain;
using Microsoft.Office.Tools;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
namespace Rain
{
    partial class Utils
    {
        /// <summary>
        /// Keys are written bare and values unquoted, so numbers follow the current culture's
        /// formatting and Position appears as its enum member name.
        /// </summary>
        static string GetPlotAreaString(PlotArea pa)
        {
            // Keys are in alphabetical order, so a plot area at left 10 with width 200 yields text
            // ending in ",left:10,...,width:200}".
            return ("{border:" +
                GetBorderString(pa.Border) +
                ",fill:" + GetFillString(pa.Fill) +
                ",format:" + GetFormatString(pa.Format) +
                ",height:" + pa.Height +
                ",insideheight:" + pa.InsideHeight +
                ",insideleft:" + pa.InsideLeft +
                ",insidetop:" + pa.InsideTop +
                ",insidewidth:" + pa.InsideWidth +
                ",interior:" + GetInteriorString(pa.Interior) +
                ",left:" + pa.Left +
                ",name:" + pa.Name +
                ",position:" + pa.Position +
                ",top:" + pa.Top +
                ",width:" + pa.Width + "}");
        }
    }
}
