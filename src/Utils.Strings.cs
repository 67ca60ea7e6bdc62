/*
 * Converts PowerPoint chart and Office drawing format objects (fills, lines, shadows, glow, soft
 * edges, 3-D, text frames, fonts, colors) into brace-delimited key:value strings, and also holds
 * general string helpers: dotted version comparison, server time and epoch seconds, leading-number
 * extraction, width-limited truncation with an ellipsis, app and user settings access, and
 * splitting shape tag text on '#'. The format helpers nest: GetFormatString calls the fill, glow,
 * line, shadow, soft-edge, text-frame and 3-D helpers, and these call the color, font and shadow
 * helpers in turn. Helpers that catch exceptions return null, and C# concatenation turns a null
 * part into an empty value. VersionCompare relies on EscapeCharacter, ComplementElements and
 * CompareStr, GetString_CharacterEllipsis relies on CountChars, and GetUserSettingsValue falls
 * back to GetAppSettingsValue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media.Animation;
using System.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    partial class Utils
    {
        /// <summary>
        /// Puts the border through GetBorderString and the format through GetFormatString; this
        /// method has no catch, so a failing border read propagates to the caller, while a failing
        /// format read only leaves the format value empty because GetFormatString returns null.
        /// </summary>
        private static string GetHiloLinesString(HiLoLines hll)
        {
            return "{border:" + GetBorderString(hll.Border)+",format:" + GetFormatString(hll.Format)+",name:"+hll.Name + "}";
        }
        /// <summary>
        /// Uses the same key order as the hi-lo string (border, format, name), and Name is inserted
        /// as-is without quoting; exceptions from the border read are not caught here.
        /// </summary>
        private static string GetDropLinesString(DropLines dl)
        {
            return
                "{border:" + GetBorderString(dl.Border) +
                ",format:" + GetFormatString(dl.Format) +
                ",name:" + dl.Name +
                "}";
        }
        /// <summary>
        /// Any exception from a nested read ends the whole string and returns null, including one
        /// from helpers that have no catch of their own such as GetLineString or Get3DString, so
        /// one unreadable sub-format discards all the others.
        /// </summary>
        private static string GetFormatString(ChartFormat cf)
        {
            try
            {
                // Enum-typed properties print by name through ToString, and a nested helper that
                // returns null adds nothing, giving text such as ",glow:,line:".
                return
                    "{autoshapetype:" + cf.AutoShapeType +
                    ",fill:" + GetFillString(cf.Fill) +
                    ",glow:" + GetGlowString(cf.Glow) +
                    ",line:" + GetLineString(cf.Line) +
                    ",shadow:" + GetShadowString(cf.Shadow) +
                    ",softedge:" + GetSoftEdgeString(cf.SoftEdge) +
                    ",textframe2:" + GetTextFrame2String(cf.TextFrame2) +
                    ",3d:" + Get3DString(cf.ThreeD) +
                    "}";
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Chart fill overload with no catch, so an exception from any property read, for example
        /// BackColor, reaches the caller; colors print as the raw RGB integer.
        /// </summary>
        private static string GetFillString(ChartFillFormat fill)
        {
            string strfill = "";
            strfill =
                "{backcolor:" + fill.BackColor.RGB +
                ",forecolor:" + fill.ForeColor.RGB +
                ",gradientcolortype:" + fill.GradientColorType +
                ",gradientstyle:" + fill.GradientStyle +
                ",gradientvariant:" + fill.GradientVariant +
                ",pattern:" + fill.Pattern +
                ",presetgradienttype:" + fill.PresetGradientType +
                ",presettexture:" + fill.PresetTexture +
                ",texturetype:" + fill.TextureType +
                ",type:" + fill.Type +
                ",visible:" + fill.Visible +
               "}";
            return strfill;
        }
        /// <summary>
        /// Same keys and order as the other two fill overloads, but any exception returns null, so
        /// a caller sees an unreadable fill as an empty value.
        /// </summary>
        private static string GetFillString(Microsoft.Office.Core.FillFormat fill)
        {
            try
            {
                string strfill = "";
                strfill =
                    "{backcolor:" + fill.BackColor.RGB +
                    ",forecolor:" + fill.ForeColor.RGB +
                    ",gradientcolortype:" + fill.GradientColorType +
                    ",gradientstyle:" + fill.GradientStyle +
                    ",gradientvariant:" + fill.GradientVariant +
                    ",pattern:" + fill.Pattern +
                    ",presetgradienttype:" + fill.PresetGradientType +
                    ",presettexture:" + fill.PresetTexture +
                    ",texturetype:" + fill.TextureType +
                    ",type:" + fill.Type +
                    ",visible:" + fill.Visible +
                   "}";
                return strfill;
            }
            catch (Exception)
            {
                
                return null;
            }
        }
        /// <summary>
        /// PowerPoint fill overload with the same keys as the other two; exceptions are not caught
        /// here.
        /// </summary>
        private static string GetFillString(FillFormat fill)
        {
            string strfill = "";
            strfill =
                "{backcolor:" + fill.BackColor.RGB +
                ",forecolor:" + fill.ForeColor.RGB +
                ",gradientcolortype:" + fill.GradientColorType +
                ",gradientstyle:" + fill.GradientStyle +
                ",gradientvariant:" + fill.GradientVariant +
                ",pattern:" + fill.Pattern +
                ",presetgradienttype:" + fill.PresetGradientType +
                ",presettexture:" + fill.PresetTexture +
                ",texturetype:" + fill.TextureType +
                ",type:" + fill.Type +
                ",visible:" + fill.Visible +
               "}";
            return strfill;
        }
        /// <summary>
        /// The glow color goes through the Office color overload, which adds a tintandshade key; a
        /// failure in that nested call leaves only the color empty, while a failure on Radius or
        /// Transparency nulls the whole glow string.
        /// </summary>
        private static string GetGlowString(Microsoft.Office.Core.GlowFormat glow)
        {
            try
            {
                return
                "{color:" + GetColorString(glow.Color) +
                ",radius:" + glow.Radius+
                ",transparency:" + glow.Transparency +
                "}";
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Both colors go through the PowerPoint color overload (brightness and rgb only); there is
        /// no catch, so when GetFormatString calls this, a failure here makes the whole format
        /// string null.
        /// </summary>
        private static string GetLineString(LineFormat line)
        {
            return "{"+
                "backcolor:" + GetColorString(line.BackColor) +
                ",beginarrowheadlength:" + line.BeginArrowheadLength +
                ",beginarrowheadstyle:" + line.BeginArrowheadStyle +
                ",beginarrowheadwidth:" + line.BeginArrowheadWidth +
                ",dashstyle:" + line.DashStyle +
                ",endarrowheadlength:" + line.EndArrowheadLength +
                ",endarrowheadstyle:" + line.EndArrowheadStyle +
                ",endarrowheadwidth:" + line.EndArrowheadWidth +
                ",forecolor:" + GetColorString(line.ForeColor) +
                ",insetpen:" + line.InsetPen +
                ",pattern:" + line.Pattern +
                ",style:" + line.Style +
                ",transparency:" + line.Transparency +
                ",visible:" + line.Visible +
                ",weight:" + line.Weight +
                "}";
        }
        /// <summary>
        /// Five flat keys with no nested helpers; any exception returns null.
        /// </summary>
        private static string GetReflectionString(Microsoft.Office.Core.ReflectionFormat reflection)
        {
            try
            {
                return
                "{blur:" + reflection.Blur +
                 ",offset:" + reflection.Offset +
                 ",size:" + reflection.Size +
                 ",transparency:" + reflection.Transparency +
                 ",type:" + reflection.Type +
                 "}";
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// PowerPoint shadow overload with no catch; the fore color is nested through the
        /// PowerPoint color overload.
        /// </summary>
        private static string GetShadowString(ShadowFormat shadow)
        {
            return "{blur:" + shadow.Blur +
                ",forecolor:" + GetColorString(shadow.ForeColor) +
                ",obscured:" + shadow.Obscured +
                ",offsetx:" + shadow.OffsetX +
                ",offsety:" + shadow.OffsetY +
                ",rotatewithshape:" + shadow.RotateWithShape +
                ",size:" + shadow.Size +
                ",style:" + shadow.Style +
                ",transparency:" + shadow.Transparency +
                ",type:" + shadow.Type +
                ",visible:" + shadow.Visible +
                "}";
        }
        /// <summary>
        /// Office shadow overload, which GetFont2String uses; on an exception it returns null, so
        /// the font string then shows an empty shadow value instead of failing.
        /// </summary>
        private static string GetShadowString(Microsoft.Office.Core.ShadowFormat shadow)
        {
            try
            {
                return "{blur:" + shadow.Blur +
                ",forecolor:" + GetColorString(shadow.ForeColor) +
                ",obscured:" + shadow.Obscured +
                ",offsetx:" + shadow.OffsetX +
                ",offsety:" + shadow.OffsetY +
                ",rotatewithshape:" + shadow.RotateWithShape +
                ",size:" + shadow.Size +
                ",style:" + shadow.Style +
                ",transparency:" + shadow.Transparency +
                ",type:" + shadow.Type +
                ",visible:" + shadow.Visible +
                "}";
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Two flat keys, with null on any exception.
        /// </summary>
        private static string GetSoftEdgeString(Microsoft.Office.Core.SoftEdgeFormat se)
        {
            try
            {
                return
                "{radius:" + se.Radius+
                ",type:" + se.Type+
                "}";
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Contour and extrusion colors are nested through GetColorString, and the other 23
        /// properties print directly; there is no catch, so an exception propagates to the caller.
        /// </summary>
        private static string Get3DString(ThreeDFormat d3)
        {
            return "{bevelbottomdepth:" + d3.BevelBottomDepth +
                ",bevelbottominset:" + d3.BevelBottomInset +
                ",bevelbottomtype:" + d3.BevelBottomType +
                ",beveltopdepth:" + d3.BevelTopDepth +
                ",beveltopinset:" + d3.BevelTopInset +
                ",beveltoptype:" + d3.BevelTopType +
                ",contourcolor:" + GetColorString(d3.ContourColor) +
                ",contourwidth:" + d3.ContourWidth +
                ",depth:" + d3.Depth +
                ",extrusioncolor:" + GetColorString(d3.ExtrusionColor) +
                ",extrusioncolortype:" + d3.ExtrusionColorType +
                ",lightangle:" + d3.LightAngle +
                ",perspective:" + d3.Perspective +
                ",presetcamera:" + d3.PresetCamera +
                ",presetextrusiondirection:" + d3.PresetExtrusionDirection +
                ",presetlighting:" + d3.PresetLighting +
                ",presetlightingdirection:" + d3.PresetLightingDirection +
                ",presetmaterial:" + d3.PresetMaterial +
                ",preset3dformat:" + d3.PresetThreeDFormat +
                ",projecttext:" + d3.ProjectText +
                ",rotationx:" + d3.RotationX +
                ",rotationy:" + d3.RotationY +
                ",rotationz:" + d3.RotationZ +
                ",visible:" + d3.Visible +
                ",z:" + d3.Z +
                "}";
        }
        private static string GetTextFrame2String(TextFrame2 tf)
        {
            // Reads the frame, then its text range, the range's font, its paragraph format and
            // that format's bullet, nesting braces three levels deep; the text is inserted raw, so
            // commas or braces in slide text appear unescaped, and any exception reaches the
            // caller.
            return 
                "{ autosize:" + tf.AutoSize +
 ",horizontalanchor:" + tf.HorizontalAnchor +
 ",verticleanchor:" + tf.VerticalAnchor +
                ",marginleft:" + tf.MarginLeft +
                ",margintop:" + tf.MarginTop +
                ",marginright:" + tf.MarginRight +
                ",marginbottom:" + tf.MarginBottom +
                ",orientation:" + tf.Orientation +
                ",wordwrap:" + tf.WordWrap +
                ",textrange:" +
                "{text:" + tf.TextRange.Text +
                ",boundleft:" + tf.TextRange.BoundLeft +
                ",boundtop:" + tf.TextRange.BoundTop +
                ",boundwidth:" + tf.TextRange.BoundWidth +
                ",boundheight:" + tf.TextRange.BoundHeight +
                ",count:" + tf.TextRange.Count +
                ",Font:" + GetFont2String(tf.TextRange.Font) +
                ",length: " + tf.TextRange.Length +
                ",paragraphformat: { alignment: " + tf.TextRange.ParagraphFormat.Alignment +
 ",bullet: { character: " + tf.TextRange.ParagraphFormat.Bullet.Character +
 ",font: " + GetFont2String(tf.TextRange.ParagraphFormat.Bullet.Font) +
 ",number: " + tf.TextRange.ParagraphFormat.Bullet.Number +
 ",relativesize: " + tf.TextRange.ParagraphFormat.Bullet.RelativeSize +
 ",startvalue: " + tf.TextRange.ParagraphFormat.Bullet.StartValue +
 ",style: " + tf.TextRange.ParagraphFormat.Bullet.Style +
 ",type: " + tf.TextRange.ParagraphFormat.Bullet.Type +
 ",usetextcolor: " + tf.TextRange.ParagraphFormat.Bullet.UseTextColor +
 ",usetextfont: " + tf.TextRange.ParagraphFormat.Bullet.UseTextFont +
 ",visible: " + tf.TextRange.ParagraphFormat.Bullet.Visible +
"},,hangingpunctuation: " + tf.TextRange.ParagraphFormat.HangingPunctuation +
 ",lineruleafter: " + tf.TextRange.ParagraphFormat.LineRuleAfter +
 ",linerulebefore: " + tf.TextRange.ParagraphFormat.LineRuleBefore +
 ",linerulewithin: " + tf.TextRange.ParagraphFormat.LineRuleWithin +
 ",spaceafter: " + tf.TextRange.ParagraphFormat.SpaceAfter +
 ",spacebefore: " + tf.TextRange.ParagraphFormat.SpaceBefore +
 ",spacewithin: " + tf.TextRange.ParagraphFormat.SpaceWithin +
 ",textdirection: " + tf.TextRange.ParagraphFormat.TextDirection+
 ",wordwrap: " + tf.TextRange.ParagraphFormat.WordWrap +
 "}}}"
;
        }
        private static string GetTextFrame2String(Microsoft.Office.Core.TextFrame2 tf)
        {
            try
            {
                // Same keys and nesting as the PowerPoint text-frame overload, but any exception
                // returns null; the two font values go through GetFont2String, which can return
                // null by itself and leave just that value empty.
                return
"{ autosize:" + tf.AutoSize +
",horizontalanchor:" + tf.HorizontalAnchor +
",verticleanchor:" + tf.VerticalAnchor +
               ",marginleft:" + tf.MarginLeft +
               ",margintop:" + tf.MarginTop +
               ",marginright:" + tf.MarginRight +
               ",marginbottom:" + tf.MarginBottom +
               ",orientation:" + tf.Orientation +
               ",wordwrap:" + tf.WordWrap +
               ",textrange:" +
               "{text:" + tf.TextRange.Text +
               ",boundleft:" + tf.TextRange.BoundLeft +
               ",boundtop:" + tf.TextRange.BoundTop +
               ",boundwidth:" + tf.TextRange.BoundWidth +
               ",boundheight:" + tf.TextRange.BoundHeight +
               ",count:" + tf.TextRange.Count +
               ",Font:" + GetFont2String(tf.TextRange.Font) +
               ",length: " + tf.TextRange.Length +
               ",paragraphformat: { alignment: " + tf.TextRange.ParagraphFormat.Alignment +
",bullet: { character: " + tf.TextRange.ParagraphFormat.Bullet.Character +
",font: " + GetFont2String(tf.TextRange.ParagraphFormat.Bullet.Font) +
",number: " + tf.TextRange.ParagraphFormat.Bullet.Number +
",relativesize: " + tf.TextRange.ParagraphFormat.Bullet.RelativeSize +
",startvalue: " + tf.TextRange.ParagraphFormat.Bullet.StartValue +
",style: " + tf.TextRange.ParagraphFormat.Bullet.Style +
",type: " + tf.TextRange.ParagraphFormat.Bullet.Type +
",usetextcolor: " + tf.TextRange.ParagraphFormat.Bullet.UseTextColor +
",usetextfont: " + tf.TextRange.ParagraphFormat.Bullet.UseTextFont +
",visible: " + tf.TextRange.ParagraphFormat.Bullet.Visible +
"},,hangingpunctuation: " + tf.TextRange.ParagraphFormat.HangingPunctuation +
",lineruleafter: " + tf.TextRange.ParagraphFormat.LineRuleAfter +
",linerulebefore: " + tf.TextRange.ParagraphFormat.LineRuleBefore +
",linerulewithin: " + tf.TextRange.ParagraphFormat.LineRuleWithin +
",spaceafter: " + tf.TextRange.ParagraphFormat.SpaceAfter +
",spacebefore: " + tf.TextRange.ParagraphFormat.SpaceBefore +
",spacewithin: " + tf.TextRange.ParagraphFormat.SpaceWithin +
",textdirection: " + tf.TextRange.ParagraphFormat.TextDirection +
",wordwrap: " + tf.TextRange.ParagraphFormat.WordWrap +
"}}}"
;
            }
            catch (Exception)
            {
                return null;
            }
            

        }
        private static string GetBorderString(ChartBorder b)
        {
            // Color, LineStyle and Weight are concatenated directly with no nested helper and no
            // catch.
            return "{color:" + b.Color + ",linestyle:" + b.LineStyle + ",weight:" + b.Weight + "}";
        }
        private static string GetFont2String(Microsoft.Office.Core.Font2 font)
        {
            try
            {
                // Shadow and underline color go through their Office helpers, which return null on
                // their own failure and leave an empty value, while a failure on a direct property
                // such as Name makes the whole font string null.
                return 
                "{baselineoffset:" + font.BaselineOffset +
                ",bold:" + font.Bold +
                ",caps:" + font.Caps +
                ",embeddable:" + font.Embeddable +
                ",embedded:" + font.Embedded +
                ",italic:" + font.Italic +
                ",name:" + font.Name +
                ",nameascii:" + font.NameAscii +
                ",namecomplexscript:" + font.NameComplexScript +
                ",namefareast:" + font.NameFarEast +
                ",nameother:" + font.NameOther +
                ",shadow:" + GetShadowString(font.Shadow) +
                ",size:" + font.Size +
                ",subscript:" + font.Subscript +
                ",superscript:" + font.Superscript +
                ",underlinecolor:" + GetColorString(font.UnderlineColor) +
                ",underlinestyle:" + font.UnderlineStyle +
                "}";
            }
            catch (Exception)
            {
                return null;
            }
        }
        private static string GetFontString(Microsoft.Office.Interop.PowerPoint.Font font)
        {
            // Shadow here is printed as the raw property value rather than through
            // GetShadowString, and the color goes through the PowerPoint color overload; there is
            // no catch.
            return 
                "{autorotatenumbers:" + font.AutoRotateNumbers +
                ",baselineoffset:" + font.BaselineOffset +
                ",bold:" + font.Bold +
                ",color:" + GetColorString(font.Color) +
                ",emboss:" + font.Emboss +
                ",italic:" + font.Italic +
                ",name:" + font.Name +
                ",nameascii:" + font.NameAscii +
                ",namecomplexscript:" + font.NameComplexScript +
                ",namefareast:" + font.NameFarEast +
                ",nameother:" + font.NameOther +
                ",shadow:" + font.Shadow +
                ",size:" + font.Size +
                ",subscript:" + font.Subscript +
                ",superscript:" + font.Superscript +
                ",underline:" + font.Underline +
                "}";
        }
        private static string GetColorString(ColorFormat c)
        {
            // PowerPoint color: only brightness and the RGB integer, with no tintandshade, and
            // exceptions propagate.
            return "{brightness:" + c.Brightness + ",rgb:" + c.RGB + "}";
        }
        private static string GetColorString(Microsoft.Office.Core.ColorFormat c)
        {
            try
            {
                // Office color adds tintandshade; an exception returns null, so the enclosing
                // string shows an empty color.
                return "{brightness:" + c.Brightness + ",rgb:" + c.RGB + ",tintandshade:" + c.TintAndShade + "}";
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 做字符串比较
        /// </summary>
        /// <param name="newVersion"></param>
        /// <param name="currentVersion"></param>
        /// <returns>newVersion 比  currentVersion新则返回true</returns>
        public static bool VersionCompare(string newVersion, string currentVersion)
        {
            // EscapeCharacter keeps only the leading run of digits and dots, so "2.1.0-beta"
            // becomes "2.1.0" and a version that starts with a letter, such as "v2.1", becomes
            // empty.
            string curEscape = EscapeCharacter(currentVersion);
            string newEscape = EscapeCharacter(newVersion);
            char[] ch = new char[]{ '.' };
            // RemoveEmptyEntries drops the pieces made by leading, trailing or doubled dots, so
            // "1..2." gives ["1","2"] and an empty string gives no elements at all.
            string[] curElements = curEscape.Split(ch, StringSplitOptions.RemoveEmptyEntries);
            string[] newElements = newEscape.Split(ch, StringSplitOptions.RemoveEmptyEntries);
            int len = 0;
            // The shorter array is padded with "0" entries up to the longer length, so "1.2"
            // against "1.2.0" compares equal and "1.2" against "1.2.1" compares 0 with 1.
            if (curElements.Length == newElements.Length)
            {
                len = curElements.Length;
            }
            else if (curElements.Length < newElements.Length)
            {
                len = ComplementElements(ref curElements, newElements);
            }
            else
            {
                len = ComplementElements(ref newElements, curElements);
            }
            // The first differing element decides the result, numerically and not by text: new
            // "1.10.0" against current "1.9.5" gives 1-1=0, then 10-9>0, so true.
            for (int i = 0; i < len; ++i)
            {
                try
                {
                    int result = CompareStr(newElements[i], curElements[i]);
                    if (result > 0)
                    {
                        return true;
                    }
                    else if (result < 0)
                    {
                        return false;
                    }
                }
                catch
                {
                    // Convert.ToInt32 throws OverflowException for a piece beyond Int32.MaxValue,
                    // and that case is reported as not newer.
                    return false;
                }
            }
            // Reached when every element is equal, including when both versions are empty; an
            // equal version does not count as newer.
            return false;
        }

        private static int ComplementElements(ref string[] less, string[] more)
        {
            // Returns more.Length in every case; when less is not shorter, it is left as it is,
            // and otherwise it is replaced by a new array of that length with the old entries
            // copied and the rest set to "0".
            int len = more.Length;
            int lenless = less.Length;
            if (lenless < len)
            {
                string[] newEls = new string[len];
                for (int i = 0; i < lenless; ++i)
                {
                    newEls[i] = less[i];
                }
                for (int i = lenless; i < len; ++i)
                {
                    newEls[i] = "0";
                }
                less = newEls;
            }
            return len; ;
        }

        private static string EscapeCharacter(string str)
        {
            // Stops at the first character that is neither '0'-'9' nor '.', and returns the whole
            // string when every character qualifies; a null argument throws when Length is read.
            int i = 0;
            for (; i < str.Length; ++i)
            {
                if ((str[i] < '0' || str[i] > '9') && str[i] != '.')
                {
                    break;
                }
            }
            return str.Substring(0, i);
        }

        private static int CompareStr(string aStr, string bStr)
        {
            // Positive when aStr is the larger number; only digit strings reach here, so leading
            // zeros parse away, and "010" against "10" gives 0.
            return Convert.ToInt32(aStr) - Convert.ToInt32(bStr);
        }

        /// <summary>
        /// Seconds since 1970-01-01, counted from the server time. The server time is converted
        /// to UTC before it is measured against the epoch.
        /// </summary>
        public static string GetServerTimeStamp()
        {
            DateTime dt = GetServerDateTime().ToUniversalTime();
            // The cast truncates toward zero, dropping fractional seconds; the epoch value has no
            // time zone kind and subtraction ignores Kind, so dt must already be UTC for this
            // count to start at UTC midnight.
            long timeStamp = (long)(dt - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            return timeStamp.ToString();
        }

        public static DateTime GetServerDateTime()
        {
            // If the call fails, now keeps the local DateTime.Now read on the next line, so the
            // method never throws for a failed request.
            CallRet ret = GetJSON("/api/now", 15 * 1000, 0, 0);
            DateTime now = DateTime.Now;
            if (ret.OK)
            {
                try
                {
                    JObject json = JObject.Parse(ret.Response);
                    // Expects "Now" as two-digit month and day, four-digit year and 24-hour time
                    // in invariant form; AssumeUniversal reads the value as UTC and, without
                    // AdjustToUniversal, hands it back converted to local time, so every path
                    // returns a local time; a missing "Now" casts to null and TryParseExact
                    // returns false.
                    if (!DateTime.TryParseExact((string)json["Now"], "MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out now))
                    {
                        now = DateTime.Now;
                    }
                    
                }
                catch
                {
                    // JObject.Parse throws on text that is not a JSON object, and that also falls
                    // back to the local clock.
                    now = DateTime.Now;
                }
                
            }
            return now;
        }

        public static long GetTimeStemp(DateTime dt)
        {
            // Unlike GetServerTimeStamp, dt is not converted to UTC and is measured as given; one
            // day after the epoch gives 86400, and earlier times give negative values.
            return (long)(dt - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }
        
        public static bool ExtraFirstNum(string str, ref string strNumPre, ref string strNum, ref string strAfter)
        {
            // The three outputs are cleared first, so values passed in never leak into the result.
            strNumPre = string.Empty;
            strNum = string.Empty;
            strAfter = string.Empty;

            bool bNum = false;
            for (int i = 0; i < str.Length; i++)
            {
                // char.IsNumber accepts any Unicode numeric character, such as full-width digits,
                // not only '0'-'9'.
                if (char.IsNumber(str, i))
                {
                    strNum += str.Substring(i, 1);
                    bNum = true;
                }
                else
                {
                    // The first non-numeric character after the digit run ends it: "abc12de3"
                    // gives pre "abc", num "12", after "de3" and returns true, and later digits
                    // stay in strAfter.
                    if( bNum )
                    {
                        strAfter = str.Substring( i, str.Length - i );
                        break;
                    }

                    strNumPre += str.Substring(i, 1);
                }
            }

            // Without any numeric character, strNumPre holds the whole string, strAfter stays
            // empty and the result is false.
            return bNum;
        }

        public static string GetBriefString(string str, int length)
        {
            // Only strings longer than length are cut: "abcdef" with 3 gives "abc...", which is
            // length plus three characters; a negative length makes Substring throw
            // ArgumentOutOfRangeException.
            if (str.Length <= length) return str;
            StringBuilder sb = new StringBuilder();
            sb.Append(str.Substring(0, length));
            sb.Append("...");
            return sb.ToString();
        }

        /// <summary>
        /// 得到指定字节数的字符串，以字符为计算单位 
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="maxByteCount">The max byte count.</param>
        /// <returns></returns>
        public static string GetString_CharacterEllipsis(string source, int maxByteCount)
        {
            // Width is counted as in CountChars, where a character above code 255 counts 2 and any
            // other counts 1; a zero or negative budget returns only EllipsisStr.
            if (maxByteCount <= 0) return EllipsisStr;
            int tempCounter = 0;
            int tempIndex = 0;

            // Afterwards tempIndex is the number of leading characters that fit in the budget and
            // tempCounter is their width.
            CountChars(source, maxByteCount, ref tempIndex, ref tempCounter);

            if (tempIndex < source.Length)//有超出范围
            {
                int tempIndex2 = tempIndex;
                // tempCounter becomes minus the unused slack, for example width 2 of budget 3
                // gives -1, so the second count can spend that slack plus EllipsisStr.Length more
                // units.
                tempCounter -= maxByteCount;
                CountChars(source, EllipsisStr.Length, ref tempIndex2, ref tempCounter);//加上省略号的长度

                // Only cuts when the rest of the text does not fit in that extra room; otherwise
                // the whole source, at most maxByteCount plus EllipsisStr.Length wide, is returned
                // uncut.
                if (tempIndex2 < source.Length)
                {
                    return source.Substring(0, tempIndex) + EllipsisStr;
                }
            }

            return source;
        }

        private static void CountChars(string source, int maxByteCount, ref int index, ref int counter)
        {
            // Continues from the index and counter passed in and stops before a character that
            // would overflow the budget, or right after the budget is hit exactly: "ab中文" with 3
            // counts a and b, then 中 would make 4, so it stops at index 2 with counter 2.
            int incr;
            while (index < source.Length)
            {
                if (source[index] > 255)//汉字
                {
                    incr = 2;
                }
                else
                {
                    incr = 1;
                }

                if (counter + incr > maxByteCount)
                {
                    break;
                }
                counter += incr;

                ++index;
                // Stopping on an exact fit leaves index at the first uncounted character, which
                // GetString_CharacterEllipsis uses as its cut point.
                if (counter == maxByteCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 得到AppSettings中的配置字符串信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetAppSettingsValue(string key)
        {
            // RefreshSection makes the next read come from the file instead of the cached section,
            // so values saved by UpdateAppSettings are visible; a missing key gives an empty
            // string, never null.
            ConfigurationManager.RefreshSection("appSettings");
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        /// <summary>
        /// 写AppSettings
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool UpdateAppSettings(string key, string value)
        {
            // Opens the running executable's own configuration; when that file does not exist an
            // ArgumentException is thrown rather than creating it.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (!config.HasFile)
            {
                throw new ArgumentException("程序配置文件缺失！");
            }
            // Adds the key when it is absent and overwrites it otherwise, so each key appears
            // once.
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }

            // Modified mode writes only changed settings; exceptions from Save propagate, so true
            // is returned on every path that returns at all.
            config.Save(ConfigurationSaveMode.Modified);
            return true;
        }

        /// <summary>
        /// 查找用户配置的key值。
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetUserSettingsValue(string key)
        {
            string value = string.Empty;
            // The settings indexer throws for a key that the settings class does not define; that
            // is swallowed and treated as empty.
            try
            {
                if (Rain.Properties.Settings.Default[key] != null)
                {
                    value = Rain.Properties.Settings.Default[key].ToString();
                }
            }
            catch {}

            // Both null and empty user values fall back to app settings, so a user setting saved
            // as "" is replaced by the app setting of the same key.
            if (string.IsNullOrEmpty(value))
            {
                value = Utils.GetAppSettingsValue(key);
            }
            return value;
        }

        /// <summary>
        /// 更新用户配置。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool UpdateUserSettings(string key, string value)
        {
            try
            {
                // An undefined key or a value the property cannot hold throws and returns false;
                // Save persists every user setting, not only this key.
                Rain.Properties.Settings.Default[key] = value;
                Rain.Properties.Settings.Default.Save();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins every item, each followed by s. For example, ["a","b","c"]
        /// with ',' gives "a,b,c,". An empty list gives an empty builder.
        /// </summary>
        public static StringBuilder ToString(List<string> list, char s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; ++i)
            {
                sb.Append(list[i]);
                sb.Append(s);
            }
            return sb;
        }

        public static string GetShapeTagText(string jstr)
        {
            // Both tags must occur somewhere, in any order; the result runs from the first ForeTag
            // to the end of the string, so it includes RearTag and any text after it.
            if (jstr.Contains(ForeTag) && jstr.Contains(RearTag))
            {
                int foreIndex = jstr.IndexOf(ForeTag);
                string JSon = jstr.Substring(foreIndex, jstr.Length - foreIndex);
                return JSon;
            }
            else
            {
                return null;
            }
        }

        public static bool GetShapeTagTexts(string text, out string[] tagText, out string[] tagMath, out string[] tagShape)
        {
            // A string without '#' gives one piece, and "a##b" gives an empty middle piece that is
            // classified like the others.
            string[] tags = text.Split(new char[] { '#' });
            List<string> list1 = new List<string>();
            List<string> list2 = new List<string>();
            List<string> list3 = new List<string>();
            for (int i = 0; i < tags.Length; ++i)
            {
                string id;
                string type;
                // Pieces with a non-empty id and type "OMath" go to tagMath, other pieces with an
                // id go to tagShape (list1), and pieces without an id go to tagText (list3).
                GetShapeIDAndType(tags[i], out id, out type);
                if (!string.IsNullOrEmpty(id))
                {
                    if (type == "OMath")
                    {
                        list2.Add(tags[i]);
                    }
                    else
                    {
                        list1.Add(tags[i]);
                    }
                }
                else
                {
                    list3.Add(tags[i]);
                }
            }
            tagShape = list1.ToArray();
            tagMath = list2.ToArray();
            tagText = list3.ToArray();

            // The result only says whether the text held at least one '#', whatever the
            // classification; empty text splits into one empty piece and returns false.
            if( tags.Length == 1 ) 
                return false;
            else
                return true;
        }
    }
}
