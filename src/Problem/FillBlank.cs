/*
 * Turns a PowerPoint slide into a fill-in-the-blank problem: body text shapes hold numbered blank
 * markers, and each marker is tied to a BlankInfo that carries its answers and score. BuildProblem
 * reads the saved blank list from the slide tag "ProblemBlank" and renumbers the markers of every
 * body shape through ResetBlankDic, BuildBlankShape and RebuildText. It then writes the resulting
 * Blanks back to that tag, so the next build reads them as its starting list.
 * NewProblemSlide(question, ...) goes the other way: it turns "#Blank:n#" tokens in a question
 * title into marked blanks through SetBlanks. Blanks and the per-shape BlankDic are shared state
 * that these steps clear and refill, and a warning tip is shown or removed depending on whether
 * any blank still lacks an answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;   
using System.Drawing;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using Rain.Projection;
using Rain.PaperGenerateTool;
using RainData.Properties;

namespace Rain.Problem
{
    /// <summary>
    /// A fill-in-the-blank problem slide whose blanks live as marker text inside "ProblemBody"
    /// shapes and as BlankInfo entries in Blanks, kept in step by the rebuild methods below.
    /// </summary>
    public class FillBlank : PPTProblem
    {
        /// <summary>
        /// Found by findBulletsAndSubmit through the PRODUCTVERSIONTIP3 or PRODUCTVERSIONTIP tag;
        /// ShowCorrectAnswer and HideCorrectAnswer toggle its visibility.
        /// </summary>
        [JsonIgnore]
        public Shape VersionTipShape;
        [JsonIgnore]
        public Shape WarningTipShape;
        /// <summary>
        /// Flat list of all blanks on the slide, in BlankDic order after a rebuild; this is the
        /// list serialized into the "ProblemBlank" slide tag and summed into Score.
        /// </summary>
        public List<BlankInfo> Blanks = new List<BlankInfo>();
        /// <summary>
        /// Blanks grouped by the Id of the body shape that holds them; GetStartIndex reads it to
        /// number a shape's first blank, and RebuildAllBlankShapes flattens it back into Blanks.
        /// </summary>
        [JsonIgnore]
        public Dictionary<int, List<BlankInfo>> BlankDic = new Dictionary<int, List<BlankInfo>>();
        /// <summary>
        /// Read from the "ProblemBlankOrder" slide tag in BuildProblem; a value Convert.ToBoolean
        /// cannot parse leaves the field unchanged.
        /// </summary>
        public bool OrderInsensitive;
        /// <summary>
        /// Reentrancy guard for BuildProblem; it is set on entry and cleared in the finally block,
        /// so a nested call during a build returns at once.
        /// </summary>
        private bool _building;
        /// <summary>
        /// Adds nothing to the base constructor; blanks are rebuilt later, when BuildProblem runs.
        /// </summary>
        public FillBlank(Slide slide, bool strict)
            : base(slide, strict)
        {
            ;
        }
        /// <summary>
        /// After the base constructor has built the slide, ResetWarningTipShape shows the warning
        /// tip if any blank still has no answer.
        /// </summary>
        public FillBlank(Slide afterSlide, Question question, HtmlParseResult htmlRes)
            : base(afterSlide, question, htmlRes)
        {
            ResetWarningTipShape();
        }
        public FillBlank(Slide afterSlide, Question question, Slide shapeSlide)
            : base(afterSlide, question, shapeSlide)
        {
            ResetWarningTipShape();
        }
        /// <summary>
        /// Creates a new problem slide with the given score and library ID and no extra fill-blank
        /// setup here.
        /// </summary>
        public FillBlank(Slide afterSlide, float score = 10f, int libraryID = 0)
            : base(afterSlide, score, libraryID)
        {
        }

        /// <summary>
        /// Fill-blank answers are always countable, one per blank.
        /// </summary>
        public override bool? HasCountableAnswers { get { return true; } }
        public override string Type { get { return "FillBlank"; } }
        public override string TypeText { get { return Resources.String_RAINPROBLEM_TYPE_FILLBLANK_TEXT; } }
        /// <summary>
        /// Returns an empty string, since answers are held per blank in Blanks rather than as one
        /// answer string.
        /// </summary>
        public override string Answer { get { return ""; } }
        public override string DefaultBodyText { get { return Resources.String_RAINPROBLEM_BODY_FILLBLANK_TEXT; } }

        /// <summary>
        /// Walks one shape (recursing into groups) and records the problem parts it finds by their
        /// tags: submit shapes and body shapes go into the ref lists, and single parts go into
        /// fields. Every exception is swallowed inside each call, so a failure on one shape only
        /// skips that shape, and siblings inside a group are still visited.
        /// </summary>
        protected virtual void findBulletsAndSubmit(Microsoft.Office.Interop.PowerPoint.Shape shape
            , ref List<Microsoft.Office.Interop.PowerPoint.Shape> bodyShapes, ref List<Microsoft.Office.Interop.PowerPoint.Shape> submitShapes)
        {
            // Rain courseware slides are preprocessed before their tags are read.
            if (SlideIsRainCourseware())
            {
                PreprocessForRainCourseware(shape);
            }
            try
            {
                // A group is not classified itself, except for the type-marker tag; only its items
                // are classified, through the recursive call.
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    try
                    {
                        // The inner try keeps a failing tag read on the group from stopping the
                        // walk into its items.
                        if (PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG) == "ProblemTypeMarker")
                        {
                            TypeGroupShape = shape;
                        }
                    }
                    catch { }
                    foreach (Shape subshape in shape.GroupItems)
                    {
                        findBulletsAndSubmit(subshape, ref bodyShapes, ref submitShapes);
                    }
                }
                else
                {
                    // Shapes are classified by their PROBLEM_TAG value; a tag outside these four
                    // leaves the shape unrecorded here, though it may still match the checks
                    // below.
                    switch (PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TAG))
                    {
                        case "ProblemSubmit":
                            submitShapes.Add(shape);
                            break;
                        case "ProblemSetting":
                            SettingShape = shape;
                            break;
                        case "ProblemBody":
                            bodyShapes.Add(shape);
                            break;
                        case "ProblemWarning":
                            WarningTipShape = shape;
                            break;
                    }
                    // Either version-tip tag is enough; AddVersionTip writes PRODUCTVERSIONTIP3.
                    if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "PRODUCTVERSIONTIP3")) ||
                        !string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, "PRODUCTVERSIONTIP")))
                    {
                        VersionTipShape = shape;
                    }
                    // Shapes that carry the problem-type tag are told apart by their shape name,
                    // matched against the name constants.
                    if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG)))
                    {
                        switch (shape.Name)
                        {
                            case TITLEBACKGROUND_NAME:
                                TitleBackgroundShape = shape;
                                break;
                            case TYPEBLOCK_NAME:
                                TypeBlockShape = shape;
                                break;
                            case TYPETEXT_NAME:
                                TypeTextShape = shape;
                                break;
                            case TIPTEXT_NAME:
                                TipShape = shape;
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the 1-based number of the first blank in shape id, counting the blanks of every
        /// BlankDic entry with a smaller key. For example, with entries {3: two blanks, 7: one
        /// blank}, id 7 gives 2 + 1 = 3. An unknown id gets an empty entry and the number after the
        /// last blank in Blanks.
        /// </summary>
        private int GetStartIndex(int id)
        {
            if (BlankDic.ContainsKey(id))
            {
                int n = 0;
                // Key order, not dictionary order, decides which entries count as coming before
                // id.
                for (int i = 0; i < BlankDic.Count; i++)
                {
                    KeyValuePair<int, List<BlankInfo>> p = BlankDic.ElementAt(i);
                    if (p.Key < id)
                    {
                        n += p.Value.Count;
                    }
                }
                return n + 1;
            }
            else
            {
                BlankDic.Add(id, new List<BlankInfo>());
                return (Blanks.Count + 1);
            }
        }
        /// <summary>
        /// Syncs BlankDic with the slide: every "ProblemBody" shape that has text gets an entry
        /// (empty if new), and entries for shapes no longer present or without text are dropped,
        /// along with their blanks in Blanks. Returns those body shapes keyed by Id, in slide
        /// order, for RebuildAllBlankShapes.
        /// </summary>
        private Dictionary<int, Shape> ResetBlankDic()
        {
            Dictionary<int, Shape> blankShapes = new Dictionary<int, Shape>();
            // Shapes are checked directly on the slide, not inside groups.
            foreach (Shape s in problemSlide.Shapes)
            {
                if (PPTTagUtils.GetShapeTag(s, PPTTagUtils.PROBLEM_TAG) == "ProblemBody" &&
                    s.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    blankShapes.Add(s.Id, s);
                    if (!BlankDic.ContainsKey(s.Id))
                    {
                        BlankDic.Add(s.Id, new List<BlankInfo>());
                    }
                }
            }
            // Removing entries while indexing with ElementAt means the loop must re-check the same
            // position after each removal.
            for (int i = 0; i < BlankDic.Count; i++)
            {
                if (!blankShapes.ContainsKey(BlankDic.ElementAt(i).Key))
                {
                    List<BlankInfo> old = BlankDic.ElementAt(i).Value;
                    for (int j = 0; j < old.Count; j++)
                    {
                        Blanks.Remove(old[j]);
                    }
                    BlankDic.Remove(BlankDic.ElementAt(i).Key);
                    // Steps back so the entry that moved into position i after the removal is not
                    // skipped.
                    i--;
                }
            }
            return blankShapes;
        }
        /// <summary>
        /// Rebuilds each body shape's blanks against origin, the saved blank list, and then
        /// regenerates Blanks and Score from BlankDic. Score becomes the plain sum of the blank
        /// scores, so a slide with no blanks ends with Score 0.
        /// </summary>
        private void RebuildAllBlankShapes(Dictionary<int, Shape> blankShapes, string keyWord, List<BlankInfo> origin)
        {
            for (int i = 0; i < blankShapes.Count; i++)
            {
                KeyValuePair<int, Shape> p = blankShapes.ElementAt(i);
                Shape s = p.Value;
                BuildBlankShape(s, keyWord, origin);
            }
            // Blanks is rebuilt from scratch so that it matches the renumbered BlankDic exactly.
            Blanks.Clear();
            for (int i = 0; i < BlankDic.Count; i++)
            {
                KeyValuePair<int, List<BlankInfo>> p = BlankDic.ElementAt(i);
                Blanks.AddRange(p.Value);
            }
            Score = 0;
            for (int i = 0; i < Blanks.Count; i++)
            {
                Score += Blanks[i].Score;
            }
        }
        /// <summary>
        /// Recovers blanks when the "ProblemBlank" tag exists but parses to no entries. Each
        /// well-formed marker gets a new BlankInfo with one empty answer, and numbering runs on
        /// across shapes from 1 in slide order. Entries are appended to Blanks and BlankDic as they
        /// are found.
        /// </summary>
        private void RebuildBlanksTagMissing(Dictionary<int, Shape> blankShapes, string keyWord)
        {
            int num = 1;
            for (int i = 0; i < blankShapes.Count; i++)
            {
                bool flag = false;
                KeyValuePair<int, Shape> p = blankShapes.ElementAt(i);
                Shape s = p.Value;
                int startNum = num;
                // Splitting on the left marker plus keyword leaves res[0] as the text before the
                // first marker; each later piece begins with a blank number.
                string[] res = s.TextFrame.TextRange.Text.Split(new string[] { Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord }, StringSplitOptions.None);
                if (res.Length > 1)
                {
                    for (int j = 1; j < res.Length; j++)
                    {
                        // A piece with no right marker (length 1) is not a blank, and its text is
                        // put back as it was.
                        string[] numRes = res[j].Split(new string[] { Resources.String_RAINPROBLEM_BLANK_RIGHT }, StringSplitOptions.None);
                        if (numRes.Length >= 2)
                        {
                            try
                            {
                                // A number that does not match the running count marks the shape
                                // for renumbering. A non-numeric number throws, and the catch
                                // puts that text back unchanged.
                                if (Convert.ToInt32(numRes[0]) != num)
                                {
                                    flag = true;
                                }
                                // Only the number is recovered here; answers start as one empty
                                // string, so IsAnswerEmpty will report this blank as unanswered.
                                BlankInfo info = new BlankInfo();
                                info.Num = num;
                                info.Answers.Add("");
                                Blanks.Add(info);
                                if (!BlankDic.ContainsKey(s.Id))
                                {
                                    List<BlankInfo> oneblank = new List<BlankInfo>();
                                    oneblank.Add(info);
                                    BlankDic.Add(s.Id, oneblank);
                                }
                                else
                                {
                                    BlankDic[s.Id].Add(info);
                                }
                                num++;
                                StringBuilder s1 = new StringBuilder();
                                for (int l = 1; l < numRes.Length; l++)
                                {
                                    s1.Append(numRes[l]);
                                    if (l != (numRes.Length - 1))
                                    {
                                        s1.Append(Resources.String_RAINPROBLEM_BLANK_RIGHT);
                                    }
                                }
                                // The "#" prefix tells RebuildText to insert a fresh numbered
                                // marker before the remaining text; right markers after the first
                                // are joined back in.
                                res[j] = "#" + s1;
                            }
                            catch
                            {
                                // Puts back the marker prefix that Split removed, so the text
                                // comes out unchanged.
                                res[j] = Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord + res[j];
                            }
                        }
                        else
                        {
                            res[j] = Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord + res[j];
                        }
                    }
                    // Text is only rewritten when some number was out of sequence, so a shape
                    // numbered correctly keeps its existing formatting.
                    if (flag)
                    {
                        RebuildText(s.TextFrame.TextRange, res, startNum);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every body shape on the slide, with blankList as the saved blanks to match
        /// numbers against, and refreshes Blanks and Score.
        /// </summary>
        public void BuildBlank(Shape shape, List<BlankInfo> blankList, string keyWord)
        {
            Dictionary<int, Shape> blankShapes = ResetBlankDic();
            RebuildAllBlankShapes(blankShapes, keyWord, blankList);
        }
        /// <summary>
        /// Renumbers the blank markers in one body shape so they run on from the blanks of shapes
        /// with smaller Ids, and refills the shape's BlankDic list. Only shapes already in BlankDic
        /// are handled; ResetBlankDic adds every body shape with text beforehand. Example with
        /// start number 1: markers numbered 1 and 3 keep blank 1 as it is, while blank 3 is copied,
        /// renumbered to 2, and the text is rewritten.
        /// </summary>
        public void BuildBlankShape(Shape shape, string keyWord, List<BlankInfo> origin)
        {
            if (BlankDic.ContainsKey(shape.Id))
            {
                // Taken before the Clear below, so this shape's own old blanks do not count; only
                // entries with smaller keys do.
                int num = GetStartIndex(shape.Id);
                int startNumber = num;
                bool flag = false;

                string text = shape.TextFrame.TextRange.Text;
                // The list is refilled from the shape's current text, so blanks whose markers were
                // deleted drop out.
                BlankDic[shape.Id].Clear();
                string[] res = text.Split(new string[] { Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord }, StringSplitOptions.None);
                if (res.Length > 1)
                {
                    for (int i = 1; i < res.Length; i++)
                    {
                        // Only text up to the first right marker is read as the blank number;
                        // pieces with no right marker are kept as plain text.
                        string[] numRes = res[i].Split(new string[] { Resources.String_RAINPROBLEM_BLANK_RIGHT }, StringSplitOptions.None);
                        if (numRes.Length >= 2)
                        {
                            try
                            {
                                // Throws on a non-numeric number, which sends this piece to the
                                // catch before any BlankInfo is added.
                                int index = Convert.ToInt32(numRes[0]);
                                if (index != num)
                                {
                                    flag = true;
                                }
                                BlankInfo info = BlankMarked(origin, index);
                                // Until the first mismatch, the saved BlankInfo objects are reused
                                // as they are. From the first mismatch on, copies are made and
                                // given the new sequential number. A number not found in origin
                                // gets a new BlankInfo with one empty answer.
                                if (info != null && !flag)
                                {
                                    BlankDic[shape.Id].Add(info);
                                    num++;
                                }
                                else if (info != null)
                                {
                                    BlankInfo inf = new BlankInfo(info);
                                    inf.Num = num;
                                    BlankDic[shape.Id].Add(inf);
                                    num++;
                                }
                                else
                                {
                                    BlankInfo inf = new BlankInfo();
                                    inf.Num = num;
                                    inf.Answers.Add("");
                                    BlankDic[shape.Id].Add(inf);
                                    num++;
                                }
                                // Joins the text after the number back together, restoring any
                                // further right markers that Split removed.
                                StringBuilder s = new StringBuilder();
                                for (int j = 1; j < numRes.Length; j++)
                                {
                                    s.Append(numRes[j]);
                                    if (j != (numRes.Length - 1))
                                    {
                                        s.Append(Resources.String_RAINPROBLEM_BLANK_RIGHT);
                                    }
                                }
                                res[i] = "#" + s;
                            }
                            catch
                            {
                                // A marker with a non-numeric number is kept as plain text and
                                // does not become a blank.
                                res[i] = Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord + res[i];
                            }
                        }
                        else
                        {
                            res[i] = Resources.String_RAINPROBLEM_BLANK_LEFT + keyWord + res[i];
                        }
                    }
                    // startNumber, not num, is passed because num has already moved past every
                    // blank in this shape.
                    if (flag)
                    {
                        RebuildText(shape.TextFrame.TextRange, res, startNumber);
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites textRg from the pieces built by BuildBlankShape or RebuildBlanksTagMissing.
        /// Each piece starting with "#" gets a new marker numbered from index upward, followed by
        /// the rest of the piece; other pieces are inserted as they are. Markers get one fixed RGB
        /// value and plain text gets RGB 0.
        /// </summary>
        public void RebuildText(Microsoft.Office.Interop.PowerPoint.TextRange textRg, string[] res, int index)
        {
            // The range is emptied first, since the pieces together hold the whole text.
            textRg.Text = "";
            for (int j = 0; j < res.Length; j++)
            {
                // Example: pieces ["A", "# B", "# C"] with index 4 give "A", marker 4, " B",
                // marker 5, " C".
                if (res[j].StartsWith("#"))
                {
                    int start1 = textRg.Text.Length + 1;
                    Microsoft.Office.Interop.PowerPoint.TextRange block = textRg.InsertAfter(Resources.String_RAINPROBLEM_BLANK_LEFT + Resources.String_RAINPROBLEM_BLANK + index + Resources.String_RAINPROBLEM_BLANK_RIGHT);
                    // On WPP the range to color is taken again by 1-based character position from
                    // the whole text, instead of using what InsertAfter returned.
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                     
                        Globals.ThisAddIn.log("inside RebuildText", Conf.Config.LogLevel.DEBUG);

                        // Marker length is the keyword length plus the digits of index plus 2; for
                        // example, a 2-character keyword with index 12 gives 2 + 2 + 2 = 6.
                        int blockLength = Resources.String_RAINPROBLEM_BLANK.Length + index.ToString().Length + 2;
                        Globals.ThisAddIn.log("blank start = " + start1, Conf.Config.LogLevel.DEBUG);
                        block = textRg.Characters(start1, blockLength);
                        Globals.ThisAddIn.log("blank text = " + block.Text, Conf.Config.LogLevel.DEBUG);
                        block.Font.Color.RGB = 16031331;
                    }
                    else
                    {
                        block.Font.Color.RGB = 16031331;
                    }
                    // Strips the "#" flag so that only the text after the marker is inserted
                    // below.
                    if (res[j].Length > 1)
                    {
                        res[j] = res[j].Substring(1);
                    }
                    else
                    {
                        res[j] = "";
                    }
                    index++;
                }
                // Empty pieces are skipped, for example when a marker ends the text.
                if (!string.IsNullOrEmpty(res[j]))
                {
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                        // Characters is 1-based, so the new text starts one past the current
                        // length.
                        int start2 = 1;
                        if (!string.IsNullOrEmpty(textRg.Text))
                        {
                            start2 += textRg.Text.Length;
                        }
                        Microsoft.Office.Interop.PowerPoint.TextRange newText = textRg.InsertAfter(res[j]);
                        Globals.ThisAddIn.log("text start = " + start2, Conf.Config.LogLevel.DEBUG);
                        Globals.ThisAddIn.log("text length = " + res[j].Length, Conf.Config.LogLevel.DEBUG);
                        newText = textRg.Characters(start2, res[j].Length);
                        Globals.ThisAddIn.log("text = " + newText.Text, Conf.Config.LogLevel.DEBUG);
                        newText.Font.Color.RGB = 0;
                    }
                    else
                    {
                        textRg.InsertAfter(res[j]).Font.Color.RGB = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the saved blank with number n by linear search; returns null for a null list or no
        /// match, which makes BuildBlankShape create a new, empty blank.
        /// </summary>
        private BlankInfo BlankMarked(List<BlankInfo> blankList, int n)
        {
            if (blankList == null)
            {
                return null;
            }
            for (int i = 0; i < blankList.Count; i++)
            {
                BlankInfo info = blankList[i];
                if (info.Num == n)
                {
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// Rewrites each "ProblemBody" shape's text, as built by NewProblemSlide from "#keyword n#"
        /// pieces, into marked and colored blanks. It rebuilds BlankDic from scratch and assigns
        /// Blanks entries to the markers in order across shapes, using one running counter i. A
        /// shape with no markers gets no BlankDic entry.
        /// </summary>
        private void SetBlanks()
        {
            BlankDic.Clear();
            int i = 0;
            List<BlankInfo> blankLst = new List<BlankInfo>();
            for (int proi = 1; proi <= problemSlide.Shapes.Count; proi++)
            {
                if (problemSlide.Shapes[proi].TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    string tag = PPTTagUtils.GetShapeTag(problemSlide.Shapes[proi], PPTTagUtils.PROBLEM_TAG);
                    if (!string.IsNullOrEmpty(tag) && tag == "ProblemBody")
                    {
                        blankLst.Clear();
                        // '#' separates text from blank tokens; a piece that does not start with
                        // the keyword is ordinary text.
                        string[] res = problemSlide.Shapes[proi].TextFrame.TextRange.Text.Split('#');
                        if (res.Length > 1)
                        {
                            // The text is cleared and rebuilt piece by piece, which is why the
                            // insert positions below are measured from the current length.
                            problemSlide.Shapes[proi].TextFrame.TextRange.Text = "";
                            bool blankFlag = false;
                            for (int j = 0; j < res.Length; j++)
                            {
                                // Example: "A#K1#B", with K standing for the keyword, splits into
                                // ["A", "K1", "B"]; "K1" becomes a left marker, "K1" and a right
                                // marker, and "A" and "B" stay as text.
                                if (res[j].StartsWith(Resources.String_RAINPROBLEM_BLANK))
                                {
                                    blankFlag = true;
                                    int start1 = problemSlide.Shapes[proi].TextFrame.TextRange.Text.Length + 1;
                                    Microsoft.Office.Interop.PowerPoint.TextRange block = problemSlide.Shapes[proi].TextFrame.TextRange.InsertAfter(Resources.String_RAINPROBLEM_BLANK_LEFT + res[j] + Resources.String_RAINPROBLEM_BLANK_RIGHT);
                                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                                    {
                                        Globals.ThisAddIn.log("inside setblanks", Conf.Config.LogLevel.DEBUG);

                                        int blockLength = Resources.String_RAINPROBLEM_BLANK.Length + i.ToString().Length + 2;
                                        Globals.ThisAddIn.log("blank start = " + block.Start, Conf.Config.LogLevel.DEBUG);
                                        block = problemSlide.Shapes[proi].TextFrame.TextRange.Characters(start1, blockLength);
                                        Globals.ThisAddIn.log("blank text = " + block.Text, Conf.Config.LogLevel.DEBUG);

                                        block.Font.Color.RGB = 16031331;
                                    }
                                    else
                                    {
                                        block.Font.Color.RGB = 16031331;
                                    }
                                    // The first marker on the slide takes Blanks[0], the next
                                    // Blanks[1], and so on.
                                    blankLst.Add(Blanks[i]);
                                    i++;
                                }
                                else
                                {
                                    string sub = res[j];
                                    // A '#' that was real text is restored: a piece after a
                                    // non-blank piece had a '#' before it. For example, "C#D"
                                    // splits into ["C", "D"], and "D" is written back as "#D".
                                    if (!blankFlag && j > 0)
                                    {
                                        sub = "#" + sub;
                                    }
                                    blankFlag = false;
                                    if (!string.IsNullOrEmpty(sub))
                                    {
                                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                                        {
                                            int start2 = 1;
                                            if (!string.IsNullOrEmpty(problemSlide.Shapes[proi].TextFrame.TextRange.Text))
                                            {
                                                start2 += problemSlide.Shapes[proi].TextFrame.TextRange.Text.Length;
                                            }
                                            Microsoft.Office.Interop.PowerPoint.TextRange newText = problemSlide.Shapes[proi].TextFrame.TextRange.InsertAfter(sub);
                                            Globals.ThisAddIn.log("text start = " + start2, Conf.Config.LogLevel.DEBUG);
                                            Globals.ThisAddIn.log("text length = " + sub.Length, Conf.Config.LogLevel.DEBUG);
                                            newText = problemSlide.Shapes[proi].TextFrame.TextRange.Characters(start2, sub.Length);
                                            Globals.ThisAddIn.log("text = " + newText.Text, Conf.Config.LogLevel.DEBUG);
                                            newText.Font.Color.RGB = 0;
                                        }
                                        else
                                        {
                                            problemSlide.Shapes[proi].TextFrame.TextRange.InsertAfter(sub).Font.Color.RGB = 0;
                                        }
                                    }
                                }
                            }
                        }
                        // A copy is stored, because blankLst is cleared and reused for the next
                        // shape.
                        if (blankLst.Count > 0)
                        {
                            BlankDic.Add(problemSlide.Shapes[proi].Id, new List<BlankInfo>(blankLst));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a new empty fill-blank slide: submit button if enabled, type marker, and the
        /// version tip with the fill-blank warning text.
        /// </summary>
        public override void NewProblemSlide()
        {
            base.NewProblemSlide();
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
            SetTypeMarker();
            float left, width, top, height, fontsize;
            ComputeWarningBorder(out left, out width, out height, out fontsize, out top);
            AddVersionTip(problemSlide, Resources.String_RAINPROBLEM_WARNINGTIPTEXT_FILLBLANK, left, top, width, height, fontsize);
        }
        /// <summary>
        /// Builds a slide from a question: title tokens of the form "Blank:" plus digits become
        /// numbered blanks, question.Blanks become Blanks, and the result is saved in slide tags.
        /// The number written after "Blank:" is ignored; blanks are numbered 1, 2, 3... in the
        /// order they appear.
        /// </summary>
        public override void NewProblemSlide(Question question, HtmlParseResult htmlRes)
        {
            base.NewProblemSlide(question, htmlRes);
            DefaultHeight = diam;

            // For example, "A#Blank:7#B" splits into ["A", "Blank:7", "B"] and becomes "A#K1#B",
            // with K standing for the blank keyword.
            string[] parts = question.Title.Split('#');
            var sb = new StringBuilder();
            var first = true;

            int blankCnt = 1;
            for (var i = 0; i < parts.Length; i++)
            {
                // A token is only a blank if "Blank:" is followed by at least one character and
                // every following character is a digit; "Blank:" alone or "Blank:2x" stays as
                // text.
                if (parts[i].StartsWith("Blank:"))
                {
                    int k = "Blank:".Length;
                    if (parts[i].Length > k)
                    {
                        // Advances k past the digits; the loop stops at the first non-digit
                        // character.
                        for (; parts[i].Length > k; k++)
                        {
                            if (parts[i][k] < '0' || parts[i][k] > '9')
                                break;
                        }
                        // k reaching the end means the rest was all digits.
                        if (parts[i].Length <= k)
                        {
                            var blank = "#" + Resources.String_RAINPROBLEM_BLANK + blankCnt + "#";
                            blankCnt++;
                            sb.Append(blank);
                            first = true;
                            continue;
                        }
                    }
                }
                // Restores the '#' that Split removed between two text pieces; after a blank,
                // first is true and no '#' is added, because the blank already closed with one.
                if (!first && i > 0)
                {
                    sb.Append("#");
                }
                first = false;
                sb.Append(parts[i]);
            }

            // A question ID other than -1 is put before the text as "ID.".
            AddItem(question.ID == -1 ? sb.ToString() : (question.ID + "." + sb.ToString()), htmlRes, bodyLeft, bodyTop, bodyWidth, bodyHeight, "ProblemBody", Color.Black);
            Blanks.Clear();
            Score = 0;
            // Blanks are numbered from 1 in question order; Score sums only positive blank scores,
            // so a zero or negative score adds nothing.
            for (var i = 0; i < question.Blanks.Count; i++)
            {
                Blanks.Add(new BlankInfo(question.Blanks[i], i + 1));
                if (question.Blanks[i].Score > 0)
                {
                    Score += question.Blanks[i].Score;
                }
            }
            // Must come after AddItem and after Blanks is filled, since it rewrites the body text
            // and assigns Blanks to its markers.
            SetBlanks();
            // These tags are what BuildProblem later reads back as the saved blank list and
            // keyword.
            PPTTagUtils.SetSlideTag(ProblemSlide as Slide, "ProblemBlank", JsonConvert.SerializeObject(Blanks));
            PPTTagUtils.SetSlideTag(ProblemSlide as Slide, "ProblemBlankKeyWord", Resources.String_RAINPROBLEM_BLANK);
            if (!string.IsNullOrEmpty(question.Explain))
            {
                HasRemark = true;
                Remark = question.Explain;
            }
            ResetTipShape();
            if (ShowSubmit)
            {
                AddSubmitButton();
            }
            float left, width, top, height, fontsize;
            ComputeWarningBorder(out left, out width, out height, out fontsize, out top);
            AddVersionTip(problemSlide, Resources.String_RAINPROBLEM_WARNINGTIPTEXT_FILLBLANK, left, top, width, height, fontsize);
        }
        /// <summary>
        /// Adds a fixed-style rectangle tip to the slide. It is tagged PRODUCTVERSIONTIP3 so that
        /// findBulletsAndSubmit can find it again as VersionTipShape on the next build.
        /// </summary>
        private static void AddVersionTip(Slide slide, string text, float left, float top, float width, float height, float fontSize)
        {
            Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            // With AutoSize off, the size applied after the text is set is kept as given.
            shape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
            shape.TextFrame.TextRange.Font.Size = fontSize;
            shape.TextFrame.TextRange.Text = text;
            shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type = Microsoft.Office.Interop.PowerPoint.PpBulletType.ppBulletNone;
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = height;
            shape.TextFrame.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
            shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
            shape.TextFrame.HorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter;
            shape.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;
            shape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            shape.Fill.Solid();
            shape.Fill.ForeColor.RGB = 15727355;
            shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            shape.TextFrame.TextRange.Font.Color.RGB = 4280312;
            shape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            shape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            shape.TextFrame.TextRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignLeft;
            shape.TextFrame.TextRange.IndentLevel = 1;

            PPTTagUtils.SetShapeTag(shape, "PRODUCTVERSIONTIP3", "PRODUCTVERSIONTIP3");
        }

        /// <summary>
        /// Re-reads the slide into this problem: it loads the order flag, keyword and saved blanks
        /// from slide tags, renumbers the blank markers, finds the problem parts, and saves Blanks
        /// back to the "ProblemBlank" tag. After settings and markers are reset, the base build
        /// runs, and then question.Title is refreshed from the body text.
        /// </summary>
        public override void BuildProblem(bool strict, ref string warningMsg)
        {
            if (_building)
            {
                return; // prevents infinite recursion
            }
            _building = true;

            try
            {
                List<Microsoft.Office.Interop.PowerPoint.Shape> bodyShapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                List<Microsoft.Office.Interop.PowerPoint.Shape> addSubmits = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                // Part references are cleared so that only shapes still on the slide are picked up
                // again by findBulletsAndSubmit.
                TypeGroupShape = null;
                TitleBackgroundShape = null;
                TypeBlockShape = null;
                TypeTextShape = null;
                TipShape = null;
                SettingShape = null;
                WarningTipShape = null;
                // Convert.ToBoolean accepts "True" or "False" in any case; other text throws and
                // is ignored.
                string orderInsensitive = PPTTagUtils.GetSlideTag(problemSlide, "ProblemBlankOrder");
                if (!string.IsNullOrEmpty(orderInsensitive))
                {
                    try
                    {
                        OrderInsensitive = Convert.ToBoolean(orderInsensitive);
                    }
                    catch { }
                }

                // Without a stored keyword, the default blank keyword from resources is used.
                string keyWord = PPTTagUtils.GetSlideTag(problemSlide, "ProblemBlankKeyWord");
                if (string.IsNullOrEmpty(keyWord))
                {
                    keyWord = Resources.String_RAINPROBLEM_BLANK;
                }
                // The saved blanks hold the answers and scores that BuildBlankShape matches
                // against the marker numbers found in the text.
                string blankText = PPTTagUtils.GetSlideTag(problemSlide, "ProblemBlank");
                List<BlankInfo> origin = new List<BlankInfo>();
                if (!string.IsNullOrEmpty(blankText))
                {
                    JsonConvert.PopulateObject(blankText, origin);
                }
                // Blanks must be rebuilt before IsAnswerEmpty and the tag write below, since both
                // read Blanks.
                Dictionary<int, Shape> blankShapes = ResetBlankDic();
                RebuildAllBlankShapes(blankShapes, keyWord, origin);
                // A tag that is present but yields no blanks falls back to recovering blanks from
                // the marker text alone.
                if (!string.IsNullOrEmpty(blankText) && origin.Count == 0)
                {
                    RebuildBlanksTagMissing(blankShapes, keyWord);
                }

                // Only top-level slide shapes are passed in; groups are walked by
                // findBulletsAndSubmit itself.
                foreach (Shape shape in problemSlide.Shapes)
                {
                    findBulletsAndSubmit(shape, ref bodyShapes, ref addSubmits);
                }
                // A slide with no body shape gets a default one.
                if (bodyShapes.Count == 0)
                {
                    AddProblemBody();
                }
                // Saving the renumbered list here makes the next BuildProblem start from the
                // current state.
                PPTTagUtils.SetSlideTag(ProblemSlide as Slide, "ProblemBlank", JsonConvert.SerializeObject(Blanks));
                // In strict mode, a slide whose blanks are missing or unanswered stops the build
                // before settings are applied.
                if (strict && IsAnswerEmpty())
                {
                    throw new ProblemException(102, this);  // no problem inputted
                }
                AdjustSubmit(strict, addSubmits);
                ReadProblemSettings(strict);
                ResetSettingShape();
                ResetWarningTipShape();
                SetTypeMarker();
                // Runs after this class has reset its own shapes.
                base.BuildProblem(strict, ref warningMsg);
                // build question
                try
                {
                    // An existing question is reused; its options are cleared because a fill-blank
                    // question keeps its answers in Blanks.
                    if (question == null)
                    {
                        question = new Rain.PaperGenerateTool.Question(-1, "", -1, null);
                    }
                    else
                    {
                        question.Options.Clear();
                        question.Title = "";
                    }
                    // Each body shape with a text frame overwrites the title, so the last such
                    // shape wins.
                    for (var i = 0; i < bodyShapes.Count; i++)
                    {
                        if (bodyShapes[i].HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            question.Title = bodyShapes[i].TextFrame.TextRange.Text;
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                _building = false;
            }
        }

        protected override void ReadProblemSettings(bool strict)
        {
            base.ReadProblemSettings(strict);
        }
        protected override void AddSubmitButton()
        {
            base.AddSubmitButton();
            (Submit as Submit).Shape.TextFrame.TextRange.Text = Resources.String_RAINPROBLEM_SUBMIT_SUBJECTIVEQUESTION_TEXT;
        }
        /// <summary>
        /// Shows the version tip along with the correct answer; a failing COM call is ignored.
        /// </summary>
        public override void ShowCorrectAnswer()
        {
            base.ShowCorrectAnswer();
            try
            {
                if (VersionTipShape != null && VersionTipShape.Visible == Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    VersionTipShape.Visible = MsoTriState.msoTrue;
                }
            }
            catch { }
        }
        /// <summary>
        /// Hides the version tip along with the answer; errors are ignored as in ShowCorrectAnswer.
        /// </summary>
        public override void HideCorrectAnswer()
        {
            base.HideCorrectAnswer();
            try
            {
                if (VersionTipShape != null && VersionTipShape.Visible == MsoTriState.msoTrue)
                {
                    VersionTipShape.Visible = MsoTriState.msoFalse;
                }
            }
            catch { }
        }
        /// <summary>
        /// Returns true when there are no blanks, or when any blank's only answer is empty or
        /// whitespace. As a side effect it drops empty answers while more than one remains, so ["",
        /// "a", " "] becomes ["a"], and ["", ""] becomes [""], which counts as empty. A blank with
        /// zero answers is not counted as empty.
        /// </summary>
        private bool IsAnswerEmpty()
        {
            if (Blanks.Count > 0)
            {
                int i = 0;
                for (; i < Blanks.Count; i++)
                {
                    for (int j = 0; j < Blanks[i].Answers.Count; j++)
                    {
                        // The Count > 1 check keeps one answer in the list, so an all-empty list
                        // ends up as a single empty answer.
                        if (string.IsNullOrEmpty(Blanks[i].Answers[j].Trim()) && Blanks[i].Answers.Count > 1)
                        {
                            Blanks[i].Answers.RemoveAt(j);
                            j--;
                        }
                    }
                    // One unanswered blank is enough; the loop stops early, leaving i below
                    // Blanks.Count.
                    if (Blanks[i].Answers.Count == 1 && string.IsNullOrEmpty(Blanks[i].Answers[0].Trim()))
                    {
                        break;
                    }
                }
                // Only a loop that ran past every blank means all of them are answered.
                if (i == Blanks.Count)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Creates the warning textbox once and then (re)applies text, font, geometry and fill on
        /// every call.
        /// </summary>
        protected void AddWarningTip(string text, float left, float top, float width, float height, float fontSize)
        {
            if (WarningTipShape == null)
            {
                WarningTipShape = problemSlide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
                try
                {
                    // On WPP the shape is taken again as the last one in the slide's collection
                    // rather than from AddTextbox's return value.
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
                    {
                        WarningTipShape = problemSlide.Shapes[problemSlide.Shapes.Count];
                    }
                }
                catch { }
                // The tag lets findBulletsAndSubmit rediscover this shape as WarningTipShape on a
                // later build.
                PPTTagUtils.SetShapeTag(WarningTipShape, PPTTagUtils.PROBLEM_TAG, "ProblemWarning", base.IsRainCourseware);
            }
            WarningTipShape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
            WarningTipShape.TextFrame.TextRange.Font.Size = fontSize;
            WarningTipShape.TextFrame.TextRange.Font.Name = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameAscii = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameOther = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Font.NameFarEast = "Microsoft Yahei";
            WarningTipShape.TextFrame.TextRange.Text = text;
            WarningTipShape.TextFrame.TextRange.ParagraphFormat.Bullet.Type = Microsoft.Office.Interop.PowerPoint.PpBulletType.ppBulletNone;
            WarningTipShape.Left = left;
            WarningTipShape.Top = top;
            WarningTipShape.Width = width;
            WarningTipShape.Height = height;
            WarningTipShape.TextFrame.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
            WarningTipShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
            WarningTipShape.TextFrame.HorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter;
            WarningTipShape.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;
            WarningTipShape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            WarningTipShape.Fill.Solid();
            WarningTipShape.Fill.ForeColor.RGB = 15727355;
            WarningTipShape.Fill.Transparency = 0.1f;
            WarningTipShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            WarningTipShape.TextFrame.TextRange.Font.Color.RGB = 4280312;
            WarningTipShape.TextFrame.TextRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignLeft;
            WarningTipShape.TextFrame.TextRange.IndentLevel = 1;
        }
        /// <summary>
        /// Keeps the warning tip in step with IsAnswerEmpty, which may also trim empty answers in
        /// Blanks: shown (created if needed) while any blank is unanswered, deleted once all are
        /// answered.
        /// </summary>
        protected virtual void ResetWarningTipShape()
        {
            if (IsAnswerEmpty())
            {
                if (WarningTipShape == null)
                {
                    float left, width, top, height, fontsize;
                    ComputeWarningBorder(out left, out width, out height, out fontsize, out top);
                    // After the standard setup, the tip is moved to top 50 and narrowed to 80% of
                    // the computed width, starting at 10%; for example, a width of 600 gives left
                    // 60 and width 480.
                    AddWarningTip(Resources.String_RAINPROBLEM_WARNINGTIPTEXT_MULTIPLECHOICE, left, top, width, height, fontsize);
                    
                    WarningTipShape.Top = 50;
                    left = width * 0.1f;
                    width *= 0.8f;
                    WarningTipShape.Width = width;
                    WarningTipShape.Left = left;
                }
                else if (WarningTipShape.Visible == MsoTriState.msoFalse)
                {
                    WarningTipShape.Visible = MsoTriState.msoTrue;
                }
            }
            else
            {
                // If Delete throws, the field is not cleared and keeps the old reference.
                if (WarningTipShape != null)
                {
                    try
                    {
                        WarningTipShape.Delete();
                        WarningTipShape = null;
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Public entry point for refreshing the answer warning from outside the class.
        /// </summary>
        public void ResetAnswerWarning()
        {
            this.ResetWarningTipShape();
        }

    }
}
