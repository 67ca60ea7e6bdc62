/*
 * Produces a brace-wrapped, comma-separated key:value text dump of a PowerPoint chart title's
 * properties, passing nested objects to sibling helpers in the partial Utils class.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows.Threading;
using System.Windows;

namespace Rain
{
	partial class Utils
	{
		/// <summary>
		/// Keys are the lowercased property names in a fixed order, so dumps of two titles can be
		/// compared text-wise.
		/// </summary>
		private static string GetChartTitleString(ChartTitle ct)
		{
			// Numbers and enums become their default string forms; for example, Left 10 and Top 5
			// yield ",left:10" and ",top:5".
			return "{autoscalefont:" + ct.AutoScaleFont + ",border:" + GetBorderString(ct.Border) + ",caption:" + ct.Caption + ",characters:" + ct.Characters + ",fill:" + GetFillString(ct.Fill) + ",font:" + GetFontString(ct.Font) + ",format:" + GetFormatString(ct.Format) + ",formula:" + ct.Formula + ",formulalocal:" + ct.FormulaLocal + ",formular1c1:" + ct.FormulaR1C1 + ",formular1c1local:" + ct.FormulaR1C1Local + ",height:" + ct.Height + ",horizontalalignment:" + ct.HorizontalAlignment + ",includeinlayout:" + ct.IncludeInLayout + ",interior:" + GetInteriorString(ct.Interior) + ",left:" + ct.Left + ",name:" + ct.Name + ",orientation:" + ct.Orientation + ",position:" + ct.Position + ",readingorder:" + ct.ReadingOrder + ",shadow:" + ct.Shadow + ",text:" + ct.Text + ",top:" + ct.Top + ",verticalalignment:" + ct.VerticalAlignment + ",width:" + ct.Width + "}";
		}
	}
}
