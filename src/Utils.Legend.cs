/*
 * Turns a PowerPoint chart legend into one brace-wrapped "key:value" string, handing its border,
 * fill, font, format and interior objects to sibling string helpers.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Properties;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Font = System.Drawing.Font;
using Window = System.Windows.Window;

namespace Rain
{
	internal partial class Utils
	{
		private static string GetLegendString(Microsoft.Office.Interop.PowerPoint.Legend l)
		{
			string result;
			try
			{
				// Values are joined through their default string forms, so an exception from any
				// property read or helper call abandons the whole string.
				result = "{autoscalefont:" + l.AutoScaleFont + ",border:" + GetBorderString(l.Border) + ",fill:" + GetFillString(l.Fill) + ",font:" + GetFontString(l.Font) + ",format:" + GetFormatString(l.Format) + ",height:" + l.Height + ",includeinlayout:" + l.IncludeInLayout + ",interior:" + GetInteriorString(l.Interior) + ",left:" + l.Left + ",name:" + l.Name + ",position:" + l.Position + ",shadow:" + l.Shadow + ",top:" + l.Top + ",width:" + l.Width + "}";
			}
			catch (Exception)
			{
				// On failure the result is null, never a partial string.
				result = null;
			}
			return result;
		}
	}
}
