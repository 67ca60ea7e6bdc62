/*
 * Turns PowerPoint text ranges into HTML fragments and layout records. GetParagraph uses
 * GetParagraphLineHash to split a shape's text into paragraphs and lines. For each paragraph it
 * records spacing, bullet and bound data measured from the shape, then asks GetParagraphHtml for
 * each line's markup; GetHtml builds markup for a whole range grouped by line. Both HTML builders
 * scan one character at a time, close a styled run when the FontEx built for the current character
 * differs from the last one, and pass the run to GenerateHtml or GenerateParagraphHtml. Font sizes
 * become em values relative to a standard size passed by ref; when it arrives as zero the first
 * emitted run sets it, and the caller's variable keeps that value for later calls.
 */
using Microsoft.Office.Interop.PowerPoint;
using Rain.PPTalk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using Microsoft.Office.Core;
using RainUtils;
using Rain.Remote.Net;

namespace Rain
{
    /// <summary>
    /// Every member is static; the only state shared between calls is the by-ref font size and the
    /// shape objects the caller passes in.
    /// </summary>
    public class HtmlUtils
    {
        /// <summary>
        /// Convert to Html
        /// </summary>
        /// <param name="textRange"></param>
        /// <param name="standardFontSize"></param>
        /// <returns></returns>
        internal static string GetHtml(TextRange textRange, ref float standardFontSize)
        {
            // Maps a line number to the HTML for that line; each builder starts with the <p> that
            // GenerateHtml opens when it finds the builder empty.
            var lineTexts = new Dictionary<int, StringBuilder>();
            // Whitespace-only text yields an empty string, so the caller gets no <p> at all.
            if (string.IsNullOrEmpty(textRange.Text) || string.IsNullOrEmpty(textRange.Text.Trim()))
            {
                return string.Empty;
            }
            // indexFrom is the first character of the pending run and end is one past its last
            // character; startLine and endLine are the first and last lines the run touches, with
            // -1 meaning not found yet.
            var indexFrom = 1;
            var end = 0;
            var startLine = -1;
            var endLine = -1;

            // tmp is the line whose builder is being filled, -1 before the first run.
            var indexLine = 1;
            var tmp = -1;
            var fontList = new List<FontEx>();

            while (textRange.Lines(1, indexLine).Length != textRange.Length)
            {
                indexLine++;
            }

            // Runs one step past the last character so that the extra pass at Length + 1 flushes
            // the final run.
            for (int i = 1; i <= textRange.Length + 1; i++)
            {
                var t = textRange.Characters(i, 1);
                var cur = new FontEx
                {
                    Name = t.Font.NameFarEast,
                    Size = t.Font.Size,
                    RGB = t.Font.Color.RGB,
                    Bold = t.Font.Bold == MsoTriState.msoTrue,
                    Underline = t.Font.Underline == MsoTriState.msoTrue,
                    Subscript = t.Font.Subscript == MsoTriState.msoTrue,
                    Superscript = t.Font.Superscript == MsoTriState.msoTrue
                };
                // The first character only seeds the run list; nothing is written until the style
                // changes or the final pass arrives.
                if (fontList.Count == 0)
                {
                    fontList.Add(cur);
                }
                else if (!fontList[fontList.Count - 1].Equals(cur) || i == textRange.Length + 1)
                {
                    // Flushes the run [indexFrom, i) with the previous run's font, which is still
                    // last in fontList because cur is only added after this block.
                    end = i;
                    for (var j = 1; j <= indexLine; j++)
                    {
                        t = textRange.Lines(1, j);
                        var length = t.Length;
                        if (length >= indexFrom && startLine == -1)
                        {
                            startLine = j;
                        }
                        if (length >= end - 1 && endLine == -1)
                        {
                            endLine = j;
                        }
                        if (startLine != -1 && endLine != -1)
                        {
                            break;
                        }
                    }
                    // The whole run lies within one line.
                    if (startLine == endLine)
                    {
                        // Entering a new line closes the previous line's paragraph and starts a
                        // fresh builder for this one.
                        if (tmp != startLine)
                        {
                            lineTexts[startLine] = new StringBuilder();
                            if (lineTexts.ContainsKey(tmp))
                            {
                                lineTexts[tmp].AppendLine("</p>");
                            }
                            tmp = startLine;
                        }
                        var sbHtml = lineTexts[tmp];
                        // The start within the line is indexFrom minus the length of the lines
                        // before it; in the example above that is 12 - 10 = 2, with length 15 - 12
                        // = 3.
                        t = textRange.Lines(tmp, 1).Characters(indexFrom - textRange.Lines(1, tmp - 1).Length, end - indexFrom);
                        GenerateHtml(ref sbHtml, t, fontList[fontList.Count - 1], ref standardFontSize);
                    }
                    else
                    {
                        // A run spanning several lines is cut into one piece per line, and each
                        // piece goes into that line's builder.
                        for (var j = startLine; j <= endLine; j++)
                        {
                            if (tmp != j)
                            {
                                lineTexts[j] = new StringBuilder();
                                if (lineTexts.ContainsKey(tmp))
                                {
                                    lineTexts[tmp].AppendLine("</p>");
                                }
                                tmp = j;
                            }
                            if (j == startLine)
                            {
                                // First line: from the run's offset in the line through the line's
                                // last character.
                                t = textRange.Lines(j, 1).Characters(indexFrom - textRange.Lines(1, j - 1).Length, textRange.Lines(1, j).Length - indexFrom + 1);
                            }
                            else if (j == endLine)
                            {
                                // Last line: from the line's start through the character at end -
                                // 1.
                                t = textRange.Lines(j, 1).Characters(1, end - textRange.Lines(1, j - 1).Length - 1);
                            }
                            else
                            {
                                // Lines wholly inside the run are taken whole.
                                t = textRange.Lines(j, 1);
                            }
                            var sbHtml = lineTexts[tmp];
                            GenerateHtml(ref sbHtml, t, fontList[fontList.Count - 1], ref standardFontSize);
                        }
                    }
                    // Reset so that the next flush searches for its own lines.
                    startLine = endLine = -1;
                }
                // A new style starts a new run at the current character; an unchanged style just
                // extends the pending run.
                if (fontList != null && !fontList[fontList.Count - 1].Equals(cur))
                {
                    fontList.Add(cur);
                    indexFrom = i;
                }
            }
            // Joins the lines in the dictionary's enumeration order. Every line except the last
            // already ends with "</p>", so one more is added for the last.
            var html = new StringBuilder();
            foreach (var textRangeline in lineTexts.Values)
            {
                html.Append(textRangeline.ToString());
            }
            if (html.Length > 0) html.AppendLine("</p>");
            return html.ToString();
        }

        /// <summary>
        /// Returns null instead of throwing when the shape's TextFrame2 or its range can't be read.
        /// </summary>
        private static TextRange2 GetTextRange2(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            TextRange2 res = null;
            try
            {
                res = shape.TextFrame2.TextRange;
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Returns the single line at the given 1-based index, or null when the range is null or
        /// the lookup throws.
        /// </summary>
        private static TextRange2 GetLineTextRange2(TextRange2 textRange, int line)
        {
            if (textRange == null) return null;
            TextRange2 res = null;
            try
            {
                res = textRange.Lines[line, 1];
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Same pattern as GetLineTextRange2, but for one paragraph.
        /// </summary>
        private static TextRange2 GetParagraphTextRange2(TextRange2 textRange, int paragraph)
        {
            if (textRange == null) return null;
            TextRange2 res = null;
            try
            {
                res = textRange.Paragraphs[paragraph, 1];
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Returns the single character at position num, or null. GetParagraphHtml passes the
        /// result straight to HasStrike and GetShadow, which treat null as no strike and no shadow.
        /// </summary>
        private static TextRange2 GetCharTextRange2(TextRange2 textRange, int num)
        {
            if (textRange == null) return null;
            TextRange2 res = null;
            try
            {
                res = textRange.Characters[num, 1];
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Expands a (first line, line count) pair from GetParagraphLineHash into one range per
        /// line; a count of 0 gives an empty list.
        /// </summary>
        internal static List<TextRange> GetTextRangeLines(TextRange textRange, KeyValuePair<int ,int> kv)
        {
            var res = new List<TextRange>();
            var start = kv.Key;
            var count = kv.Value;
            for (var line = start; line < start + kv.Value; line++)
            {
                res.Add(textRange.Lines(line, 1));
            }
            return res;
        }

        /// <summary>
        /// Maps each TextRange to the TextRange2 characters with the same Start and Length, pairing
        /// the two object models line by line for GetParagraphHtml. textRange2 must not be null,
        /// since indexing it would throw.
        /// </summary>
        internal static List<TextRange2> GetTextRangeLines2(TextRange2 textRange2, List<TextRange> textRanges)
        {
            var res = new List<TextRange2>();
            foreach (var textRange in textRanges)
            {
                var start = textRange.Start;
                var length = textRange.Length;
                res.Add(textRange2.Characters[start, length]);
            }
            return res;
        }

        /// <summary>
        /// Builds one Paragraph record per non-empty paragraph, in the order given by
        /// GetParagraphLineHash. It returns an empty list when the shape has no fill. It returns
        /// null when the line map can't be built, when a paragraph uses a picture bullet, or when
        /// any line's HTML comes back null.
        /// </summary>
        internal static List<Rain.PPTalk.Paragraph> GetParagraph(TextRange textRange, Rain.PPTalk.Shape shape, ref float fontSize)
        {
            var version = Globals.ThisAddIn.AppVersion;
            var textRange2 = GetTextRange2(shape.PPTShape);
            var paragraphs = new List<Rain.PPTalk.Paragraph>();
            if (shape.Fill == null) return paragraphs;
            int count;
            for (count = 1; textRange.Paragraphs(1, count).Text.TrimEnd('\r').Length != textRange.Text.TrimEnd('\r').Length; count++)
            {
            }
            // The key is the paragraph number and the value is that paragraph's first line and
            // line count.
            var pspd = GetParagraphLineHash(textRange);
            if (pspd == null) return null;
            // nextIndex is the number the next numbered paragraph receives; curValue is the
            // numbering style in force, and -1 means numbering must restart.
            int nextIndex = -1;
            int curValue = -1;
            var lineLen = 0f;
            foreach (var pspdItem in pspd)
            {
                var paragraph = pspdItem.Key;
                var paraRng = textRange.Paragraphs(paragraph, 1);
                // Empty paragraphs produce no record, and the else branch resets numbering for
                // them.
                if (!string.IsNullOrEmpty(paraRng.Text.TrimEnd('\r')))
                {
                    var trs = GetTextRangeLines(textRange, pspdItem.Value);
                    var bullet = paraRng.ParagraphFormat.Bullet;
                    var bulletFont = paraRng.ParagraphFormat.Bullet.Font;
                    var format = paraRng.ParagraphFormat;
                    var p = new Rain.PPTalk.Paragraph
                    {
                        SpaceWithin = format.SpaceWithin,
                        SpaceLine = format.LineRuleWithin == MsoTriState.msoTrue
                    };
                    // The first paragraph keeps only space after, the last (its number equals the
                    // paragraph count) keeps only space before, and the others keep both. A lone
                    // paragraph takes the first branch.
                    if (paragraph == 1)
                    {
                        p.SpaceAfter = format.SpaceAfter;
                    }
                    else if (paragraph == pspd.Count)
                    {
                        p.SpaceBefore = format.SpaceBefore;
                    }
                    else
                    {
                        p.SpaceAfter = format.SpaceAfter;
                        p.SpaceBefore = format.SpaceBefore;
                    }
                    p.ParagraphNumber = paragraph;
                    var hasBullet = false;
                    // Only visible bullets are recorded; a picture bullet aborts the whole
                    // conversion with null.
                    if (bullet.Visible == MsoTriState.msoTrue)
                    {
                        if (bullet.Type == PpBulletType.ppBulletPicture)
                        {
                            return null;
                        }
                        else if (bullet.Type != PpBulletType.ppBulletNone)
                        {
                            hasBullet = true;
                            var bf = new FontEx { Name = bulletFont.Name, Size = bulletFont.Size };
                            try
                            {
                                // If reading the bullet color throws, bf.RGB keeps its default
                                // value.
                                bf.RGB = bulletFont.Color.RGB;
                            }
                            catch { }
                            p.BulletFont = bf;
                            p.IsNumber = bullet.Type == PpBulletType.ppBulletNumbered;
                            if (p.IsNumber.HasValue && p.IsNumber.Value)
                            {
                                // Numbering restarts at the bullet's StartValue when the style
                                // changes or after an empty paragraph. Example: three numbered
                                // paragraphs of one style with StartValue 1 get 1, 2 and 3; an
                                // empty paragraph before the third makes it 1 again.
                                if (curValue == -1 || curValue != (int)bullet.Style)
                                {
                                    nextIndex = bullet.StartValue;
                                    curValue = (int)bullet.Style;
                                }
                                p.Style = bullet.Style.ToString();
                                p.Number = nextIndex++;
                            }
                            else
                            {
                                p.Character = bullet.Character;
                            }
                            // Outside WPP the bullet box sits just left of the first line. With
                            // the line at 120, the shape at 100 and an 18 pt bullet, lineLen = 2,
                            // so Left = 2 and Width = 120 - 100 - 2 = 18, the bullet size. Under
                            // WPP, Left is 20 and Width is the first character's width minus 18.
                            lineLen = trs[0].BoundLeft - shape.Left - bf.Size;
                            var pb = new Rain.PPTalk.Bound
                            {
                                FontSize = bf.Size,
                                Left = version == ThisAddIn.ApplicationVersion.WPP ? trs[0].BoundLeft - shape.Left : lineLen,
                                Top = trs[0].BoundTop - shape.Top,
                                Width = version == ThisAddIn.ApplicationVersion.WPP ? trs[0].Characters(1, 1).BoundWidth - bf.Size : trs[0].BoundLeft - shape.Left - lineLen,
                                Height = trs[0].BoundHeight
                            };
                            p.BulletBound = pb;
                        }
                    }
                    // xPlus is an extra horizontal offset, used only under WPP for bulleted
                    // paragraphs.
                    var xPlus = 0f;
                    if (version == ThisAddIn.ApplicationVersion.WPP & hasBullet)
                    {
                        // Inserts a copy of the first character at the line start and measures how
                        // much wider the new first character is than the original, now at position
                        // 2. It then deletes the copy, so the document text is edited only for the
                        // measurement.
                        var tr = trs[0].Characters(1, 1);
                        var tmptr = trs[0].InsertBefore(tr.Text);
                        tr = trs[0].Characters(2, 1);
                        xPlus = trs[0].Characters(1, 1).BoundWidth - tr.BoundWidth;
                        tmptr.Characters(1, 1).Delete();
                    }
                    // The paragraph bound is taken relative to the shape's top-left; under WPP it
                    // is moved right and narrowed by xPlus.
                    var pb2 = new Rain.PPTalk.Bound
                    {
                        Left = version == ThisAddIn.ApplicationVersion.WPP ? paraRng.BoundLeft - shape.Left + xPlus : paraRng.BoundLeft - shape.Left,
                        Top = paraRng.BoundTop - shape.Top,
                        Width = version == ThisAddIn.ApplicationVersion.WPP ? paraRng.BoundWidth - xPlus : paraRng.BoundWidth,
                        Height = paraRng.BoundHeight
                    };
                    // A width under 1 falls back to the shape's full width.
                    if (pb2.Width < 1)
                    {
                        pb2.Width = shape.Width;
                    }
                    p.Bound = pb2;

                    // Stores fontSize as it stands before this paragraph's lines are generated.
                    // When it enters as 0, the first paragraph stores 0 and later paragraphs store
                    // the size set by the first emitted run.
                    shape.FontSize = fontSize;

                    var lines = new List<Rain.PPTalk.Line>();
                    var trs2 = GetTextRangeLines2(textRange2, trs);
                    // Iterates over the paragraph's line count, which matches trs and trs2 because
                    // both were built from the same pair.
                    for (var i = 0; i < pspdItem.Value.Value; i++)
                    {
                        var line = trs[i];
                        var line2 = trs2[i];
                        // A null line, meaning a "Cambria Math" character was found, makes the
                        // whole result null.
                        var lineHtml = GetParagraphHtml(line, line2, ref fontSize, shape);
                        if (lineHtml == null) return null;
                        var l = new Rain.PPTalk.Line();
                        // The line bound is relative to the paragraph's bound. Under WPP the width
                        // drops by the first character's width minus the bullet font size.
                        l.Bound = new Rain.PPTalk.Bound
                            {
                                Left = line.BoundLeft - paraRng.BoundLeft,
                                Top = line.BoundTop - paraRng.BoundTop,
                                Width = version == ThisAddIn.ApplicationVersion.WPP ? line.BoundWidth - (line.Characters(1, 1).BoundWidth - bulletFont.Size) : line.BoundWidth,
                                Height = line.BoundHeight
                            };
                        // A width under 1 falls back to the paragraph width.
                        if (l.Bound.Width < 1)
                        {
                            l.Bound.Width = p.Bound.Width;
                        }
                        l.Html = lineHtml;
                        lines.Add(l);
                    }
                    if (lines.Count > 0)
                    {
                        p.Lines = lines;
                    }
                    // Only character bullets get ready-made markup: a span in the bullet font at
                    // 1em and the bullet color, holding a numeric character reference built from
                    // the bullet's character code.
                    if (p.Character != null)
                    {
                        p.BulletHtml = string.Format("<span style='font-family:\"{0}\";font-size:{1}em;color:{3}'>&#{2};</span>", p.BulletFont.Name, 1, p.Character, ColorTranslator.ToHtml(Translate(p.BulletFont.RGB)));
                    }

                    paragraphs.Add(p);
                }
                else
                {
                    nextIndex = -1;
                    curValue = -1;
                }
            }
            return paragraphs;
        }

        /// <summary>
        /// Does the same steps as the Rain.PPTalk.Shape overload for a Rain.Lesson.Shape; the two
        /// bodies match apart from the shape type, so they change together.
        /// </summary>
        internal static List<Rain.PPTalk.Paragraph> GetParagraph(TextRange textRange, Rain.Lesson.Shape shape, ref float fontSize)
        {
            var version = Globals.ThisAddIn.AppVersion;
            var textRange2 = GetTextRange2(shape.PPTShape);
            var paragraphs = new List<Rain.PPTalk.Paragraph>();
            if (shape.Fill == null) return paragraphs;
            int count;
            for (count = 1; textRange.Paragraphs(1, count).Text.TrimEnd('\r').Length != textRange.Text.TrimEnd('\r').Length; count++)
            {
            }
            var pspd = GetParagraphLineHash(textRange);
            if (pspd == null) return null;
            int nextIndex = -1;
            int curValue = -1;
            var lineLen = 0f;
            // Same numbering, spacing and bound rules as in the other overload.
            foreach (var pspdItem in pspd)
            {
                var paragraph = pspdItem.Key;
                var paraRng = textRange.Paragraphs(paragraph, 1);
                if (!string.IsNullOrEmpty(paraRng.Text.TrimEnd('\r')))
                {
                    var trs = GetTextRangeLines(textRange, pspdItem.Value);
                    var bullet = paraRng.ParagraphFormat.Bullet;
                    var bulletFont = paraRng.ParagraphFormat.Bullet.Font;
                    var format = paraRng.ParagraphFormat;
                    var p = new Rain.PPTalk.Paragraph
                    {
                        SpaceWithin = format.SpaceWithin,
                        SpaceLine = format.LineRuleWithin == MsoTriState.msoTrue
                    };
                    if (paragraph == 1)
                    {
                        p.SpaceAfter = format.SpaceAfter;
                    }
                    else if (paragraph == pspd.Count)
                    {
                        p.SpaceBefore = format.SpaceBefore;
                    }
                    else
                    {
                        p.SpaceAfter = format.SpaceAfter;
                        p.SpaceBefore = format.SpaceBefore;
                    }
                    p.ParagraphNumber = paragraph;
                    var hasBullet = false;
                    if (bullet.Visible == MsoTriState.msoTrue)
                    {
                        if (bullet.Type == PpBulletType.ppBulletPicture)
                        {
                            return null;
                        }
                        else if (bullet.Type != PpBulletType.ppBulletNone)
                        {
                            hasBullet = true;
                            var bf = new FontEx { Name = bulletFont.Name, Size = bulletFont.Size };
                            try
                            {
                                bf.RGB = bulletFont.Color.RGB;
                            }
                            catch { }
                            p.BulletFont = bf;
                            p.IsNumber = bullet.Type == PpBulletType.ppBulletNumbered;
                            if (p.IsNumber.HasValue && p.IsNumber.Value)
                            {
                                if (curValue == -1 || curValue != (int)bullet.Style)
                                {
                                    nextIndex = bullet.StartValue;
                                    curValue = (int)bullet.Style;
                                }
                                p.Style = bullet.Style.ToString();
                                p.Number = nextIndex++;
                            }
                            else
                            {
                                p.Character = bullet.Character;
                            }
                            lineLen = trs[0].BoundLeft - shape.Left - bf.Size;
                            var pb = new Rain.PPTalk.Bound
                            {
                                FontSize = bf.Size,
                                Left = version == ThisAddIn.ApplicationVersion.WPP ? trs[0].BoundLeft - shape.Left : lineLen,
                                Top = trs[0].BoundTop - shape.Top,
                                Width = version == ThisAddIn.ApplicationVersion.WPP ? trs[0].Characters(1, 1).BoundWidth - bf.Size : trs[0].BoundLeft - shape.Left - lineLen,
                                Height = trs[0].BoundHeight
                            };
                            p.BulletBound = pb;
                        }
                    }
                    var xPlus = 0f;
                    // Same temporary insert-measure-delete of the first character under WPP as in
                    // the other overload.
                    if (version == ThisAddIn.ApplicationVersion.WPP & hasBullet)
                    {
                        TextRange tr = trs[0].Characters(1, 1);
                        TextRange tmptr = trs[0].InsertBefore(tr.Text);
                        tr = trs[0].Characters(2, 1);
                        xPlus = trs[0].Characters(1, 1).BoundWidth - tr.BoundWidth;
                        tmptr.Characters(1, 1).Delete();
                    }
                    var pb2 = new Rain.PPTalk.Bound
                    {
                        Left = version == ThisAddIn.ApplicationVersion.WPP ? paraRng.BoundLeft - shape.Left + xPlus : paraRng.BoundLeft - shape.Left,
                        Top = paraRng.BoundTop - shape.Top,
                        Width = version == ThisAddIn.ApplicationVersion.WPP ? paraRng.BoundWidth - xPlus : paraRng.BoundWidth,
                        Height = paraRng.BoundHeight
                    };
                    if (pb2.Width < 1)
                    {
                        pb2.Width = shape.Width;
                    }
                    p.Bound = pb2;

                    shape.FontSize = fontSize;

                    var lines = new List<Rain.PPTalk.Line>();
                    var trs2 = GetTextRangeLines2(textRange2, trs);
                    // Each line's HTML comes from the Rain.Lesson.Shape overload of
                    // GetParagraphHtml.
                    for (var i = 0; i < pspdItem.Value.Value; i++)
                    {
                        var line = trs[i];
                        var line2 = trs2[i];
                        var lineHtml = GetParagraphHtml(line, line2, ref fontSize, shape);
                        if (lineHtml == null) return null;
                        var l = new Rain.PPTalk.Line();
                        l.Bound = new Rain.PPTalk.Bound
                        {
                            Left = line.BoundLeft - paraRng.BoundLeft,
                            Top = line.BoundTop - paraRng.BoundTop,
                            Width = version == ThisAddIn.ApplicationVersion.WPP ? line.BoundWidth - (line.Characters(1, 1).BoundWidth - bulletFont.Size) : line.BoundWidth,
                            Height = line.BoundHeight
                        };
                        if (l.Bound.Width < 1)
                        {
                            l.Bound.Width = p.Bound.Width;
                        }
                        l.Html = lineHtml;
                        lines.Add(l);
                    }
                    if (lines.Count > 0)
                    {
                        p.Lines = lines;
                    }
                    if (p.Character != null)
                    {
                        p.BulletHtml = string.Format("<span style='font-family:\"{0}\";font-size:{1}em;color:{3}'>&#{2};</span>", p.BulletFont.Name, 1, p.Character, ColorTranslator.ToHtml(Translate(p.BulletFont.RGB)));
                    }

                    paragraphs.Add(p);
                }
                else
                {
                    nextIndex = -1;
                    curValue = -1;
                }
            }
            return paragraphs;
        }

        /// <summary>
        /// Maps each paragraph number to (first line, line count) by matching text lengths; which
        /// of the two variants runs depends on the host application.
        /// </summary>
        internal static Dictionary<int, KeyValuePair<int, int>> GetParagraphLineHash(TextRange textRange)
        {
            if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
            {
                var res = new Dictionary<int, KeyValuePair<int, int>>();
                int count;
                //得到段落数
                for (count = 1; textRange.Paragraphs(1, count).Text.TrimEnd('\r').Length != textRange.Text.TrimEnd('\r').Length; count++)
                {
                }
                // Lines are numbered across the whole range, so each paragraph's first line is the
                // previous paragraph's first line plus its line count. Example: "Hello world"
                // wrapped onto two lines, then "Bye" on one line, gives {1: (1, 2), 2: (3, 1)}.
                int line = 1;
                for (int paragraph = 1; paragraph <= count; paragraph++)
                {
                    var p = textRange.Paragraphs(paragraph, 1);
                    int lineCount = 1;
                    // Grows the line window until its text, with '\r' trimmed at both ends, is as
                    // long as the paragraph's. Needing more than 100 lines makes the whole map
                    // null, which GetParagraph passes on as null.
                    while (p.Text.Trim('\r').Length != textRange.Lines(line, lineCount).Text.Trim('\r').Length)
                    {
                        lineCount++;
                        if (lineCount > 100)
                        {
                            return null;
                        }
                    }
                    var l = new KeyValuePair<int, int>(line, lineCount);
                    res[paragraph] = l;
                    line += lineCount;
                }
                return res;
            }
            else
            {
                var res = new Dictionary<int, KeyValuePair<int, int>>();
                int count = 1;
                // Outside WPP, paragraph and line texts are compared untrimmed, and the line
                // search has no upper limit.
                for (; textRange.Paragraphs(1, count).Text.Length != textRange.Text.Length; count++)
                {

                }
                int line = 1;
                for (int paragraph = 1; paragraph <= count; paragraph++)
                {
                    var p = textRange.Paragraphs(paragraph, 1);
                    int lineCount = 1;
                    while (p.Text.Length != textRange.Lines(line, lineCount).Text.Length)
                    {
                        lineCount++;
                    }
                    var l = new KeyValuePair<int, int>(line, lineCount);
                    res[paragraph] = l;
                    line += lineCount;
                }
                return res;
            }
        }

        /// <summary>
        /// True when the range has single or double strikethrough; a null range or a COM error
        /// gives false.
        /// </summary>
        private static bool HasStrike(TextRange2 textRange)
        {
            bool res = false;
            try
            {
                res = textRange.Font.StrikeThrough == MsoTriState.msoTrue || textRange.Font.DoubleStrikeThrough == MsoTriState.msoTrue;
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Builds a Shadow record only when the font's shadow has a positive size and a single
        /// style; its color goes through Translate to HTML hex. Returns null otherwise, or on any
        /// exception.
        /// </summary>
        private static Rain.PPTalk.Shadow GetShadow(TextRange2 textRange)
        {
            Rain.PPTalk.Shadow res = null;
            try
            {
                var shadow = textRange.Font.Shadow;
                if (shadow.Size > 0 && shadow.Style != MsoShadowStyle.msoShadowStyleMixed)
                {
                    res = new Rain.PPTalk.Shadow
                    {
                        Style = shadow.Style.ToString(),
                        Blur = shadow.Blur,
                        ForeColor = ColorTranslator.ToHtml(Translate(shadow.ForeColor.RGB)),
                        OffsetX = shadow.OffsetX,
                        OffsetY = shadow.OffsetY,
                    };
                }
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Convert to Html
        /// </summary>
        /// <param name="textRange"></param>
        /// <param name="standardFontSize"></param>
        /// <returns></returns>
        private static string GetParagraphHtml(TextRange textRange, TextRange2 textRange2, ref float standardFontSize, Rain.PPTalk.Shape shape)
        {
            // Renders one line of a paragraph. Whitespace-only text returns an empty string, not
            // null; null is reserved for a "Cambria Math" character.
            if (string.IsNullOrEmpty(textRange.Text) || string.IsNullOrEmpty(textRange.Text.TrimEnd()))
            {
                return string.Empty;
            }
            int indexFrom = 1;
            int end = 0;
            List<FontEx> fontList = new List<FontEx>();
            var html = new StringBuilder();
            // Loops one past the text length so the extra pass flushes the last run; i indexes
            // both the TextRange and the TextRange2 of the line.
            for (int i = 1; i <= textRange.Text.Length + 1; i++)
            {
                var tr = textRange.Characters(i, 1);
                var tr2 = GetCharTextRange2(textRange2, i);
                // The <p> with the line's alignment is opened on the first pass.
                // GenerateParagraphHtml then finds html non-empty and adds no second one.
                if (html.Length == 0)
                {
                    string textAlign;
                    switch (tr.ParagraphFormat.Alignment)
                    {
                        case PpParagraphAlignment.ppAlignCenter:
                            textAlign = "center";
                            break;
                        case PpParagraphAlignment.ppAlignRight:
                            textAlign = "right";
                            break;
                        case PpParagraphAlignment.ppAlignJustify:
                        case PpParagraphAlignment.ppAlignJustifyLow:
                            textAlign = "justify";
                            break;
                        default:
                            textAlign = "left";
                            break;
                    }
                    html.AppendLine(string.Format("<p style='text-align:{0};'>", textAlign));
                }
                var cur = new FontEx
                {
                    Size = tr.Font.Size,
                    RGB = tr.Font.Color.RGB,
                    Bold = tr.Font.Bold == MsoTriState.msoTrue,
                    Underline = tr.Font.Underline == MsoTriState.msoTrue,
                    Subscript = tr.Font.Subscript == MsoTriState.msoTrue,
                    Superscript = tr.Font.Superscript == MsoTriState.msoTrue,
                    Italic = tr.Font.Italic == MsoTriState.msoTrue,
                    Strike = HasStrike(tr2),
                    Shadow = GetShadow(tr2)
                };
                var tmp = GetHtmlText(tr.Text);
                // Symbol marks characters that encode to a numeric reference;
                // GenerateParagraphHtml later drops the font-family declaration from their span.
                cur.Symbol = tmp.StartsWith("&#");
                // Characters whose UTF-8 form takes three bytes (U+0800 to U+FFFF) use the East
                // Asian font name; others use the Latin one.
                if (Encoding.UTF8.GetBytes(tr.Text).Length == 3)
                {
                    cur.Name = tr.Font.NameFarEast;
                }
                else
                {
                    cur.Name = tr.Font.Name;
                }
                // Any character in "Cambria Math" makes the line's HTML null, which in turn makes
                // GetParagraph return null.
                if (tr.Font.Name == "Cambria Math")
                {
                    return null;
                }
                var hasHyperlinkStart = false;
                var hasHyperlinkEnd = false;
                // Positions are absolute in the shape text. A range with Start 5 and Length 3
                // covers 5..7, so the character at 5 sets hasHyperlinkStart and the one at 8 sets
                // hasHyperlinkEnd. The loop stops at the first range that contains the character.
                if (shape.TextRanges != null)
                {
                    foreach (var textRange3 in shape.TextRanges)
                    {
                        if (tr.Start == textRange3.Start)
                        {
                            hasHyperlinkStart = true;
                        }
                        if (tr.Start - 1 == textRange3.Start + textRange3.Length - 1)
                        {
                            hasHyperlinkEnd = true;
                        }
                        if (tr.Start >= textRange3.Start && tr.Start <= textRange3.Start + textRange3.Length - 1)
                        {
                            // LinkStart and LinkEnd are stored in the FontEx that the run
                            // comparison below receives.
                            cur.LinkStart = textRange3.Start;
                            cur.LinkEnd = textRange3.Start + textRange3.Length - 1;
                            break;
                        }
                    }
                }
                if (fontList.Count == 0)
                {
                    fontList.Add(cur);
                }
                else if (!fontList[fontList.Count - 1].Equals(cur) || i == textRange.Text.Length + 1)
                {
                    // Flushes [indexFrom, i) with the previous run's font before cur is appended,
                    // as GetHtml does.
                    end = i;
                    tr = textRange.Characters(indexFrom, end - indexFrom);
                    GenerateParagraphHtml(ref html, tr, fontList[fontList.Count - 1], ref standardFontSize);
                }
                if (fontList.Count > 0 && !fontList[fontList.Count - 1].Equals(cur))
                {
                    fontList.Add(cur);
                    indexFrom = i;
                }
                // The link markers are appended after any flush at this position, so they land
                // before any text of the pending run from indexFrom onward. The end marker is
                // written before the start marker, so a link that ends here closes before the next
                // one opens.
                if (hasHyperlinkEnd)
                {
                    html.Append("</span>");
                }
                if (hasHyperlinkStart)
                {
                    html.Append("<span class='hyperlink'>");
                }
            }
            if (html.Length > 0)
                html.AppendLine("</p>");
            return html.ToString();
        }

        /// <summary>
        /// Convert to Html
        /// </summary>
        /// <param name="textRange"></param>
        /// <param name="standardFontSize"></param>
        /// <returns></returns>
        private static string GetParagraphHtml(TextRange textRange, TextRange2 textRange2, ref float standardFontSize, Rain.Lesson.Shape shape)
        {
            // Same as the Rain.PPTalk.Shape overload, except that hyperlink ranges are read from a
            // Rain.Lesson.Shape.
            if (string.IsNullOrEmpty(textRange.Text) || string.IsNullOrEmpty(textRange.Text.TrimEnd()))
            {
                return string.Empty;
            }
            int indexFrom = 1;
            int end = 0;
            List<FontEx> fontList = new List<FontEx>();
            var html = new StringBuilder();
            for (int i = 1; i <= textRange.Text.Length + 1; i++)
            {
                var tr = textRange.Characters(i, 1);
                var tr2 = GetCharTextRange2(textRange2, i);
                if (html.Length == 0)
                {
                    string textAlign;
                    switch (tr.ParagraphFormat.Alignment)
                    {
                        case PpParagraphAlignment.ppAlignCenter:
                            textAlign = "center";
                            break;
                        case PpParagraphAlignment.ppAlignRight:
                            textAlign = "right";
                            break;
                        case PpParagraphAlignment.ppAlignJustify:
                        case PpParagraphAlignment.ppAlignJustifyLow:
                            textAlign = "justify";
                            break;
                        default:
                            textAlign = "left";
                            break;
                    }
                    html.AppendLine(string.Format("<p style='text-align:{0};'>", textAlign));
                }
                var cur = new FontEx
                {
                    Size = tr.Font.Size,
                    RGB = tr.Font.Color.RGB,
                    Bold = tr.Font.Bold == MsoTriState.msoTrue,
                    Underline = tr.Font.Underline == MsoTriState.msoTrue,
                    Subscript = tr.Font.Subscript == MsoTriState.msoTrue,
                    Superscript = tr.Font.Superscript == MsoTriState.msoTrue,
                    Italic = tr.Font.Italic == MsoTriState.msoTrue,
                    Strike = HasStrike(tr2),
                    Shadow = GetShadow(tr2)
                };
                var tmp = GetHtmlText(tr.Text);
                cur.Symbol = tmp.StartsWith("&#");
                if (Encoding.UTF8.GetBytes(tr.Text).Length == 3)
                {
                    cur.Name = tr.Font.NameFarEast;
                }
                else
                {
                    cur.Name = tr.Font.Name;
                }
                if (tr.Font.Name == "Cambria Math")
                {
                    return null;
                }
                var hasHyperlinkStart = false;
                var hasHyperlinkEnd = false;
                if (shape.TextRanges != null)
                {
                    foreach (var textRange3 in shape.TextRanges)
                    {
                        if (tr.Start == textRange3.Start)
                        {
                            hasHyperlinkStart = true;
                        }
                        if (tr.Start - 1 == textRange3.Start + textRange3.Length - 1)
                        {
                            hasHyperlinkEnd = true;
                        }
                        if (tr.Start >= textRange3.Start && tr.Start <= textRange3.Start + textRange3.Length - 1)
                        {
                            cur.LinkStart = textRange3.Start;
                            cur.LinkEnd = textRange3.Start + textRange3.Length - 1;
                            break;
                        }
                    }
                }
                if (fontList.Count == 0)
                {
                    fontList.Add(cur);
                }
                else if (!fontList[fontList.Count - 1].Equals(cur) || i == textRange.Text.Length + 1)
                {
                    end = i;
                    tr = textRange.Characters(indexFrom, end - indexFrom);
                    GenerateParagraphHtml(ref html, tr, fontList[fontList.Count - 1], ref standardFontSize);
                }
                if (fontList.Count > 0 && !fontList[fontList.Count - 1].Equals(cur))
                {
                    fontList.Add(cur);
                    indexFrom = i;
                }
                if (hasHyperlinkEnd)
                {
                    html.Append("</span>");
                }
                if (hasHyperlinkStart)
                {
                    html.Append("<span class='hyperlink'>");
                }
            }
            if (html.Length > 0)
                html.AppendLine("</p>");
            return html.ToString();
        }

        /// <summary>
        /// RGB = R + G * 256 + B * 256^2
        /// 
        /// HTML = "#" + HexValue(B) + HexValue(G) + HexValue(R),
        ///        between each "HexValue" there is a "+">
        /// which means that will be like the loop.
        /// 
        /// </summary>
        /// <param name="rgb"></param>
        /// <returns></returns>
        public static Color Translate(int rgb)
        {
            // Office packs red as 255, with R in the low byte; FromArgb(255) reads that byte as
            // blue, so swapping B and R gives (255, 0, 0), which ColorTranslator.ToHtml renders as
            // "#FF0000". The three-argument overload also sets alpha to 255.
            var c = Color.FromArgb(rgb);
            return Color.FromArgb(c.B, c.G, c.R);
        }

        /// <summary>
        /// Convert <see cref="FontEx"/> to html, and insert the html from <see cref="TextRange"/> into StringBuilder.
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="font"></param>
        private static void GenerateHtml(ref StringBuilder sbHtml, TextRange tr, FontEx font, ref float standardFontSize)
        {
            // A zero standard size adopts this run's size, so the first run renders at 1.00em and
            // later runs are relative to it; the by-ref value carries over to later calls.
            if (standardFontSize == 0)
            {
                standardFontSize = font.Size;
            }
            var sbTemp = new StringBuilder();
            // Opens the <p> when the line's builder is still empty, using this run's alignment;
            // GetHtml appends the matching "</p>".
            if (sbHtml.Length == 0)
            {
                string textAlign;
                switch (tr.ParagraphFormat.Alignment)
                {
                    case PpParagraphAlignment.ppAlignCenter:
                        textAlign = "center";
                        break;
                    case PpParagraphAlignment.ppAlignRight:
                        textAlign = "right";
                        break;
                    case PpParagraphAlignment.ppAlignJustify:
                    case PpParagraphAlignment.ppAlignJustifyLow:
                        textAlign = "justify";
                        break;
                    default:
                        textAlign = "left";
                        break;
                }
                sbHtml.AppendLine(string.Format("<p style='text-align:{0};'>", textAlign));
            }

            // An empty run adds nothing beyond the possible <p>.
            if (string.IsNullOrEmpty(tr.Text))
            {
                return;
            }

            if (font.Underline)
            {
                sbTemp.Append("<u>");
            }

            // Size is the ratio to the standard size with two decimals: 30 pt against a 20 pt
            // standard gives "1.50" em.
            sbTemp.AppendFormat("<span style='font-size:{0}em;color:{1};", (font.Size / standardFontSize).ToString("f2"), ColorTranslator.ToHtml(Translate(font.RGB)));
            if (font.Bold)
            {
                sbTemp.Append("font-weight:bold;");
            }
            if (font.Superscript)
            {
                sbTemp.Append("vertical-align:super;");
            }
            if (font.Subscript)
            {
                sbTemp.Append("vertical-align:sub;");
            }
            sbTemp.Append("'>");
            sbTemp.Append(HttpUtility.HtmlEncode(tr.Text));
            sbTemp.Append("</span>");

            if (sbTemp.ToString().Contains("<u>"))
            {
                sbTemp.Append("</u>");
            }

            sbHtml.Append(sbTemp.ToString());
        }

        /// <summary>
        /// Convert <see cref="FontEx"/> to html, and insert the html from <see cref="TextRange"/> into StringBuilder.
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="font"></param>
        private static void GenerateParagraphHtml(ref StringBuilder sbHtml, TextRange tr, FontEx font, ref float standardFontSize)
        {
            // Same standard-size rule as in GenerateHtml.
            if (standardFontSize == 0)
            {
                standardFontSize = font.Size;
            }
            var sbTemp = new StringBuilder();
            // When called from GetParagraphHtml, html already holds the <p>, so this branch runs
            // only for an empty builder.
            if (sbHtml.Length == 0)
            {
                string textAlign;
                switch (tr.ParagraphFormat.Alignment)
                {
                    case PpParagraphAlignment.ppAlignCenter:
                        textAlign = "center";
                        break;
                    case PpParagraphAlignment.ppAlignRight:
                        textAlign = "right";
                        break;
                    case PpParagraphAlignment.ppAlignJustify:
                    case PpParagraphAlignment.ppAlignJustifyLow:
                        textAlign = "justify";
                        break;
                    default:
                        textAlign = "left";
                        break;
                }
                sbHtml.AppendLine(string.Format("<p style='text-align:{0};'>", textAlign));
            }

            if (string.IsNullOrEmpty(tr.Text))
            {
                return;
            }

            if (font.Underline)
            {
                sbTemp.Append("<u>");
            }
            if (font.Strike)
            {
                sbTemp.Append("<s>");
            }

            // Unlike GenerateHtml, the span also names the font family; a shadow adds text-shadow
            // built from the Shadow record's offsets, blur and color.
            sbTemp.AppendFormat("<span style='font-family:\"{2}\";font-size:{0}em;color:{1};", (font.Size / standardFontSize).ToString("f2"), ColorTranslator.ToHtml(Translate(font.RGB)), font.Name);
            if (font.Bold)
            {
                sbTemp.Append("font-weight:bold;");
            }
            if (font.Superscript)
            {
                sbTemp.Append("vertical-align:super;");
            }
            if (font.Subscript)
            {
                sbTemp.Append("vertical-align:sub;");
            }
            if (font.Italic)
            {
                sbTemp.Append("font-style:italic;");
            }
            if (font.Shadow != null)
            {
                sbTemp.AppendFormat("text-shadow:{0}px {1}px {2}px {3};", font.Shadow.OffsetX, font.Shadow.OffsetY, font.Shadow.Blur, font.Shadow.ForeColor);
            }
            sbTemp.Append("'>");
            var tmpText = tr.Text;
            // Trailing '\v' characters are removed and replaced by a single "  </br>" after the
            // encoded text.
            if (tmpText.EndsWith("\v"))
            {
                tmpText = tmpText.TrimEnd('\v');
                tmpText = GetHtmlText(tmpText);
                tmpText = tmpText + "  </br>";
                sbTemp.Append(tmpText);
            }
            else
            {
                tmpText = GetHtmlText(tmpText);
                sbTemp.Append(tmpText);
            }
            sbTemp.Append("</span>");

            if (font.Underline)
            {
                sbTemp.Append("</u>");
            }
            if (font.Strike)
            {
                sbTemp.Append("</s>");
            }

            var result = sbTemp.ToString();
            // For symbol runs, the font-family declaration is cut from the finished markup by
            // matching its exact text.
            if (font.Symbol)
            {
                result = result.Replace(string.Format("font-family:\"{0}\";", font.Name), string.Empty);
            }
            sbHtml.Append(result);
        }

        /// <summary>
        /// Encodes each character separately. When the encoder returns a numeric reference, it is
        /// kept only for the surrogate range (U+D800 to U+DFFF) and the Private Use Area (U+E000 to
        /// U+F8FF); any other such character is emitted raw, and every other encoded form is kept
        /// as returned.
        /// </summary>
        public static string GetHtmlText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                var c = text[i].ToString();
                var c2 = HttpUtility.HtmlEncode(c);
                if (c2.StartsWith("&#"))
                {
                    // HtmlEncode emits a numeric reference only for single chars it escapes this
                    // way; the digits are parsed back to the code point, e.g. "&#57344;" gives
                    // 0xE000.
                    var n = Convert.ToInt32(c2.Replace("&#", "").Replace(";", ""));
                    if ((n >= 0xD800 && n <= 0xDBFF) ||
                        (n >= 0xDC00 && n <= 0xDFFF) ||
                        (n >= 0xE000 && n <= 0xF8FF))
                    {
                        sb.Append(c2);
                        continue;
                    }
                    else
                    {
                        sb.Append(c);
                        continue;
                    }
                }
                sb.Append(c2);
            }
            return sb.ToString();
        }
    }
}
