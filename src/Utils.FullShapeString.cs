/*
 * Builds one text description of a PowerPoint shape as nested key:value pairs in braces and
 * brackets, such as {id:5,name:...,fill:...}. GetShapeString writes the common geometry and format
 * properties first. It then appends a chart, smart-art, table and text-frame section, in that
 * fixed order, each only when its Has flag is msoTrue, and closes the outer brace last. Nested
 * format objects are passed to other Get...String helpers of this partial class. Shapes found
 * inside charts and smart-art nodes go back through GetShapeString, so the output nests as deep as
 * the shapes do.
 */
namespace Rain
{

    using System;
    using System.Text;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;

    /// <summary>
    /// 工具类
    /// </summary>
    internal partial class Utils
    {
        /// <summary>
        /// 获取Shape属性
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private static string GetShapeString(Shape shape)
        {
            // Each call, including each recursive call for a child shape, has its own builder and
            // returns a finished string that the caller appends.
            StringBuilder sb = new StringBuilder();
            // Values are joined by string concatenation, so enum and tri-state values appear as
            // their ToString text. Names are written as they are, without quoting. Parent and
            // Child also go in through ToString. The brace opened here stays open until the very
            // end of the method, after every optional section.
            sb.Append("{id:" + shape.Id + ",name:" + shape.Name + ",type:" + shape.Type + ",visible:" + shape.Visible + ",haschart:" + shape.HasChart + ",hassmartart:" + shape.HasSmartArt + ",hastable:" + shape.HasTable + ",hastextframe:" + shape.HasTextFrame + ",parent:" + shape.Parent + ",child:" + shape.Child + ",left:" + shape.Left + ",top:" + shape.Top + ",width:" + shape.Width + ",height:" + shape.Height + ",zorderpostion:" + shape.ZOrderPosition + ",fill:" + GetFillString(shape.Fill) + ",glow:" + GetGlowString(shape.Glow) + ",reflection:" + GetReflectionString(shape.Reflection) + ",rotation:" + shape.Rotation + ",shadow:" + GetShadowString(shape.Shadow));
            // The Has flags are MsoTriState, not bool, so each one is compared against msoTrue;
            // any other state skips the section.
            if (shape.HasChart == MsoTriState.msoTrue)
            {
                sb.Append(",chart:{alternativetext:" + shape.Chart.AlternativeText);
                // When reading a guarded property throws, its key is written with null so the rest
                // of the description still gets built. The unguarded reads between these blocks
                // let their exceptions propagate to the caller.
                try
                {
                    sb.Append(",area3dgroup:" + GetChartGroupString(shape.Chart.Area3DGroup));
                }
                catch (Exception)
                {
                    sb.Append(",area3dgroup:null");
                }
                sb.Append(",autoscaling:" + shape.Chart.AutoScaling);
                try
                {
                    sb.Append(",backwall:" + GetWallsString(shape.Chart.BackWall));
                }
                catch (Exception)
                {
                    sb.Append(",backwall:null");
                }
                try
                {
                    sb.Append(",bar3dgroup:" + GetChartGroupString(shape.Chart.Bar3DGroup));
                }
                catch (Exception)
                {
                    sb.Append(",bar3dgroup:null");
                }
                // ChartData is recorded only by its hash code, so this entry holds no cell
                // contents of the chart data.
                sb.Append(",barshape:" + shape.Chart.BarShape + ",categorylabellevel:" + shape.Chart.CategoryLabelLevel + ",chartarea:" + GetChartAreaString(shape.Chart.ChartArea) + ",chartcolor:" + shape.Chart.ChartColor + ",chartdatahash:" + shape.Chart.ChartData.GetHashCode() + ",chartstyle:" + shape.Chart.ChartStyle + ",charttitle:" + GetChartTitleString(shape.Chart.ChartTitle) + ",charttype:" + shape.Chart.ChartType);
                try
                {
                    sb.Append(",column3dgroup:" + GetChartGroupString(shape.Chart.Column3DGroup));
                }
                catch (Exception)
                {
                    sb.Append(",column3dgroup:null");
                }
                // Only the Name of the corners object is written, not its format.
                sb.Append(",corners:" + shape.Chart.Corners.Name);
                try
                {
                    sb.Append(",datatable:" + shape.Chart.DataTable);
                }
                catch (Exception)
                {
                    sb.Append(",datatable:null");
                }
                shape.Chart.ChartData.GetHashCode();
                sb.Append(",depthpercent:" + shape.Chart.DepthPercent + ",displayblanksas:" + shape.Chart.DisplayBlanksAs + ",elevation:" + shape.Chart.Elevation + ",floor:" + GetFloorString(shape.Chart.Floor) + ",format:" + GetFormatString(shape.Chart.Format) + ",gapdepth:" + shape.Chart.GapDepth + ",hasdatatable:" + shape.Chart.HasDataTable + ",hashiddencontent:" + shape.Chart.HasHiddenContent + ",haslegend:" + shape.Chart.HasLegend + ",haspivotfields:" + shape.Chart.HasPivotFields + ",hastitle:" + shape.Chart.HasTitle + ",heightpercent:" + shape.Chart.HeightPercent);
                try
                {
                    sb.Append(",legend:" + GetLegendString(shape.Chart.Legend));
                }
                catch (Exception)
                {
                    sb.Append(",legend:null");
                }
                try
                {
                    sb.Append(",line3dgroup:" + GetChartGroupString(shape.Chart.Line3DGroup));
                }
                catch (Exception)
                {
                    sb.Append(",line3dgroup:null");
                }
                sb.Append(",name:" + shape.Chart.Name + ",perspective:" + shape.Chart.Perspective);
                try
                {
                    sb.Append(",pie3dgroup:" + GetChartGroupString(shape.Chart.Pie3DGroup));
                }
                catch (Exception)
                {
                    sb.Append(",pie3dgroup:null");
                }
                // The shapes list is opened at the end of this append and closed after the loop
                // below.
                sb.Append(",plotarea:" + GetPlotAreaString(shape.Chart.PlotArea) + ",plotby:" + shape.Chart.PlotBy + ",plotvisibleonly:" + shape.Chart.PlotVisibleOnly + ",rightangleaxes:" + shape.Chart.RightAngleAxes + ",rotation:" + shape.Chart.Rotation + ",seriesnamelevel:" + shape.Chart.SeriesNameLevel + ",shapes:[");
                // Each chart shape is described through a recursive call and followed by a comma,
                // so the list always ends in a comma when it has any items.
                foreach (Shape s in shape.Chart.Shapes)
                {
                    sb.Append(GetShapeString(s) + ",");
                }
                // Trims the trailing comma left by the loop. With shapes a and b the text ends in
                // [a,b, and becomes [a,b]. An empty collection leaves [ as the last character, so
                // nothing is removed and the result is [].
                if (sb[sb.Length - 1] == ',')
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                sb.Append("]");
                // Each field-button property gets its own guard, so one of them failing does not
                // drop the others.
                try
                {
                    sb.Append(",showallfiedlbuttons:" + shape.Chart.ShowAllFieldButtons);
                }
                catch (Exception)
                {
                    sb.Append(",showallfiedlbuttons:null");
                }
                try
                {
                    sb.Append(",showaxisfieldbuttons:" + shape.Chart.ShowAxisFieldButtons);
                }
                catch (Exception)
                {
                    sb.Append(",showaxisfieldbuttons:null");
                }
                try
                {
                    sb.Append(",showdatalavelsovermaximum:" + shape.Chart.ShowDataLabelsOverMaximum);
                }
                catch (Exception)
                {
                    sb.Append(",showdatalavelsovermaximum:null");
                }
                try
                {
                    sb.Append(",showlegendfieldbuttons:" + shape.Chart.ShowLegendFieldButtons);
                }
                catch (Exception)
                {
                    sb.Append(",showlegendfieldbuttons:null");
                }
                try
                {
                    sb.Append(",showreportfilterfieldbuttons:" + shape.Chart.ShowReportFilterFieldButtons);
                }
                catch (Exception)
                {
                    sb.Append(",showreportfilterfieldbuttons:null");
                }
                try
                {
                    sb.Append(",showvaluefieldbuttons:" + shape.Chart.ShowValueFieldButtons);
                }
                catch (Exception)
                {
                    sb.Append(",showvaluefieldbuttons:null");
                }
                try
                {
                    sb.Append(",sidewall:" + GetWallsString(shape.Chart.SideWall));
                }
                catch (Exception)
                {
                    sb.Append(",sidewall:null");
                }
                sb.Append(",subtype:" + shape.Chart.Subtype);
                try
                {
                    sb.Append(",surfacegroup:" + GetChartGroupString(shape.Chart.SurfaceGroup));
                }
                catch (Exception)
                {
                    sb.Append(",surfacegroup:null");
                }
                sb.Append(",title:" + shape.Chart.Title + ",type:" + shape.Chart.Type);
                try
                {
                    // Both branches write the closing brace of the chart section, so the section
                    // is closed whether or not Walls can be read.
                    sb.Append(",walls:" + GetWallsString(shape.Chart.Walls) + "}");
                }
                catch (Exception)
                {
                    sb.Append(",walls:null}");
                }
            }
            if (shape.HasSmartArt == MsoTriState.msoTrue)
            {
                // AllNodes is used, so nodes of every level appear in one list, and each entry
                // records its Level so the hierarchy can still be told apart.
                sb.Append(",smartart:{nodes:[");
                foreach (SmartArtNode node in shape.SmartArt.AllNodes)
                {
                    sb.Append("level:" + node.Level + ",textframe2:" + GetTextFrame2String(node.TextFrame2) + ",type:" + node.Type);
                    sb.Append(",shapes:[");
                    // The shapes of each node go through GetShapeString and get the same
                    // trailing-comma trim as the chart shapes.
                    foreach (Microsoft.Office.Core.Shape s in node.Shapes)
                    {
                        sb.Append(GetShapeString(s) + ",");
                    }
                    if (sb[sb.Length - 1] == ',')
                    {
                        sb.Remove(sb.Length - 1, 1);
                    }
                    sb.Append("]");
                }
                sb.Append("]}");
            }
            if (shape.HasTable == MsoTriState.msoTrue)
            {
                sb.Append(",table:{");
                // Office collections are 1-based, so both loops run from 1 to Count inclusive. A
                // table with 2 rows and 3 columns gives 6 cell entries.
                for (int r = 1; r <= shape.Table.Rows.Count; r++)
                {
                    for (int c = 1; c <= shape.Table.Columns.Count; c++)
                    {
                        // Each cell entry repeats the table-wide background, banding, style and
                        // title values alongside its own row height and column width. The table
                        // properties are therefore written once per cell, not once per table.
                        sb.Append("background:{fill:" + GetFillString(shape.Table.Background.Fill) + ",reflection:" + GetReflectionString(shape.Table.Background.Reflection) + ",shadow:" + GetShadowString(shape.Table.Background.Shadow) + "},firstcol:" + shape.Table.FirstCol + ",firstrow:" + shape.Table.FirstRow + ",horizbanding:" + shape.Table.HorizBanding + ",lastcol:" + shape.Table.LastCol + ",lastrow:" + shape.Table.LastRow + ",style:{id:" + shape.Table.Style.Id + ",name:" + shape.Table.Style.Name + "},tabledirection:" + shape.Table.TableDirection + ",title:" + shape.Table.Title + ",vertbanding:" + shape.Table.VertBanding + ",height:" + shape.Table.Rows[r].Height + ",width:" + shape.Table.Columns[c].Width + shape.Table.Rows[r].Cells[c].Shape + ",borders:[");
                        // Each border of the cell is written with a trailing comma, and the comma
                        // after the last one is removed after the loop.
                        foreach (LineFormat l in shape.Table.Rows[r].Cells[c].Borders)
                        {
                            sb.Append("border:" + GetLineString(l) + ",");
                        }
                        sb.Remove(sb.Length - 1, 1);
                        sb.Append("]");
                    }
                }
                // Closes the table section opened before the row loop.
                sb.Append("}");
            }
            // All values here are read from the whole TextRange, so the font and paragraph format
            // describe the text frame as one range, not paragraph by paragraph. The text itself
            // goes in as it is.
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                shape.TextFrame.GetHashCode();
                // The nested braces close in order: bullet after visible, then paragraphformat,
                // textrange and textframe together in the final three braces.
                sb.Append(
                    ",textframe:{autosize:" + shape.TextFrame.AutoSize +
                    ",horizontalanchor:" + shape.TextFrame.HorizontalAnchor +
                    ",verticleanchor:" + shape.TextFrame.VerticalAnchor +
                    ",marginleft:" + shape.TextFrame.MarginLeft +
                    ",margintop:" + shape.TextFrame.MarginTop +
                    ",marginright:" + shape.TextFrame.MarginRight +
                    ",marginbottom:" + shape.TextFrame.MarginBottom +
                    ",orientation:" + shape.TextFrame.Orientation +
                    ",wordwrap:" + shape.TextFrame.WordWrap +
                    ",textrange:{text:" + shape.TextFrame.TextRange.Text +
                    ",boundleft:" + shape.TextFrame.TextRange.BoundLeft +
                    ",boundtop:" + shape.TextFrame.TextRange.BoundTop +
                    ",boundwidth:" + shape.TextFrame.TextRange.BoundWidth +
                    ",boundheight:" + shape.TextFrame.TextRange.BoundHeight +
                    ",count:" + shape.TextFrame.TextRange.Count +
                    ",Font:" + GetFontString(shape.TextFrame.TextRange.Font) +
                    ",indentlevel:" + shape.TextFrame.TextRange.IndentLevel +
                    ",length:" + shape.TextFrame.TextRange.Length +
                    ",paragraphformat:{alignment:" + shape.TextFrame.TextRange.ParagraphFormat.Alignment +
                    ",baselinealignment:" + shape.TextFrame.TextRange.ParagraphFormat.BaseLineAlignment +
                    ",bullet:{character:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.Character +
                    ",font:" + GetFontString(shape.TextFrame.TextRange.ParagraphFormat.Bullet.Font) +
                    ",number:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.Number +
                    ",relativesize:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.RelativeSize +
                    ",startvalue:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.StartValue +
                    ",style:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.Style +
                    ",type:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type +
                    ",usetextcolor:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.UseTextColor +
                    ",usetextfont:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.UseTextFont +
                    ",visible:" + shape.TextFrame.TextRange.ParagraphFormat.Bullet.Visible +
                    "},fareastlinebreakcontrol:" + shape.TextFrame.TextRange.ParagraphFormat.FarEastLineBreakControl +
                    ",hangingpunctuation:" + shape.TextFrame.TextRange.ParagraphFormat.HangingPunctuation +
                    ",lineruleafter:" + shape.TextFrame.TextRange.ParagraphFormat.LineRuleAfter +
                    ",linerulebefore:" + shape.TextFrame.TextRange.ParagraphFormat.LineRuleBefore +
                    ",linerulewithin:" + shape.TextFrame.TextRange.ParagraphFormat.LineRuleWithin +
                    ",spaceafter:" + shape.TextFrame.TextRange.ParagraphFormat.SpaceAfter +
                    ",spacebefore:" + shape.TextFrame.TextRange.ParagraphFormat.SpaceBefore +
                    ",spacewithin:" + shape.TextFrame.TextRange.ParagraphFormat.SpaceWithin +
                    ",textdirection:" + shape.TextFrame.TextRange.ParagraphFormat.TextDirection +
                    ",wordwrap:" + shape.TextFrame.TextRange.ParagraphFormat.WordWrap +
                    "}}}");
            }
            // Closes the brace opened before id at the top, after whichever optional sections were
            // written.
            sb.Append("}");
            return sb.ToString();
        }
    }
}
