/*
 * Turns PowerPoint chart-formatting objects (chart groups, floors, up and down bars, walls) into
 * brace-wrapped text of unquoted key:value pairs. Scalar properties are appended directly. Nested
 * objects come from the sibling Get...String helpers, so a chart group's text embeds the bar, line
 * and tick-label texts inside its own braces.
 */
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System;
using System.Deployment.Internal;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json.Linq;

namespace Rain
{
    internal partial class Utils
    {
        /// <summary>
        /// Nothing here catches exceptions, so a failure while reading any property or nested
        /// object propagates to the caller instead of yielding partial text.
        /// </summary>
        private static string GetChartGroupString(ChartGroup cg)
        {
            // Each value goes through string concatenation. Booleans print as True or False and
            // enums by member name, so a true HasDropLines gives "hasdroplines:True". A null
            // string adds nothing, leaving an empty value after the colon.
            return "{" + "axisgroup:" + cg.AxisGroup + ",bubblescale:" + cg.BubbleScale + ",doughnutholesize:" + cg.DoughnutHoleSize + ",downbars:" + GetDownBarsString(cg.DownBars) + ",firstsliceangle:" + cg.FirstSliceAngle + ",gapwidth:" + cg.GapWidth + ",droplines:" + GetDropLinesString(cg.DropLines) +  ",has3dshading:" + cg.Has3DShading + ",hasdroplines:" + cg.HasDropLines + ",hashilolines:" + cg.HasHiLoLines + ",hasradaraxislabels:" + cg.HasRadarAxisLabels + ",hasserieslines:" + cg.HasSeriesLines + ",hasupdownbars:" + cg.HasUpDownBars + ",hilolines:" + GetHiloLinesString(cg.HiLoLines) + ",index:" + cg.Index + ",overlap:" + cg.Overlap + ",radaraxislabels:" + GetTickLabelsString(cg.RadarAxisLabels) + ",secondplotsize:" + cg.SecondPlotSize + ",serieslines:" + GetSeriesLinesString(cg.SeriesLines) + ",shownegativebubbles:" + cg.ShowNegativeBubbles + ",sizeprepresents:" + cg.SizeRepresents + ",splittype:" + cg.SplitType + ",splitvalue:" + cg.SplitValue + ",subtype:" + cg.Subtype + ",type:" + cg.Type + ",upbars:" + GetUpBarsString(cg.UpBars) + ",varybycategories:" + cg.VaryByCategories +"}";
        }

        private static string GetFloorString(Floor f)
        {
            // Any exception, including one raised inside a nested helper, is swallowed here and
            // the whole floor yields null instead of partial text.
            try
            {
                return "{border:" + GetBorderString(f.Border) + ",fill:" + GetFillString(f.Fill) + ",format:" + GetFormatString(f.Format) + ",interior:" + GetInteriorString(f.Interior) + ",name:" + f.Name + "}";
            } catch(Exception)
            {
                return null;
            }
        }

        private static string GetDownBarsString(DownBars db)
        {
            return "{border:" + GetBorderString(db.Border) + ",fill:" + GetFillString(db.Fill) + ",format:" + GetFormatString(db.Format) + ",interior:" + GetInteriorString(db.Interior) + ",name:" + db.Name + "}";
        }

        /// <summary>
        /// Same shape as the down-bars text, so both bar kinds serialize identically.
        /// </summary>
        private static string GetUpBarsString(UpBars ub)
        {
            return "{border:" + GetBorderString(ub.Border) + ",fill:" + GetFillString(ub.Fill) + ",format:" + GetFormatString(ub.Format) + ",interior:" + GetInteriorString(ub.Interior) + ",name:" + ub.Name + "}";
        }

        private static string GetWallsString(Walls w)
        {
            // Extends the shared border, fill, format, interior and name layout with the picture
            // type, picture unit and thickness.
            return "{border:" + GetBorderString(w.Border) + ",fill:" + GetFillString(w.Fill) + ",format:" + GetFormatString(w.Format) + ",interior:" + GetInteriorString(w.Interior) + ",name:" + w.Name + ",picturetype:" + w.PictureType + ",pictureunit:" + w.PictureUnit + ",thickness:" + w.Thickness + "}";
        }
    }
}
