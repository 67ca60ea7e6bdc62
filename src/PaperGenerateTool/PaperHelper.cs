/*
 * Turns Word-exported HTML into an HtmlParseResult: a body text in which each image becomes a
 * #Img:n# token and each table becomes a #Table:n#{{...}} block, plus dictionaries of image
 * attributes, table HTML and per-cell width, height and text.
 * HtmlParserTool.parseWordHtmlStrToResult parses the string with AngleSharp and passes the body to
 * ParseWordBody. ParseWordBody sends each child to paragraph, table, image or generic handling,
 * and all of these feed the recursive parseTextByElement. Every ID comes from the current size of
 * a dictionary in the single shared result object, so IDs keep counting across calls until Clear
 * is called. PaperGenerateHandler separately forwards text to PaperToQuestion to build and print
 * questions.
 */
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using AngleSharp.Html.Dom;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.PowerPoint;
using MessagingToolkit.QRCode.Codec;

namespace Rain.PaperGenerateTool
{
    /// <summary>
    /// Image attributes copied as raw strings from an img element by ParseImage. Width and height
    /// are null when the attribute is missing, because GetAttribute then returns null.
    /// </summary>
    public class ImageInfo
    {
        public string src = "";
        public string width = "";
        public string height = "";
        public ImageInfo(string _src, string _width, string _height)
        {
            src = _src;
            width = _width;
            height = _height;
        }
    }

    /// <summary>
    /// One table cell as produced by ParseTableToRect: its text content plus its width and height
    /// attributes as strings, each null when the cell lacks that attribute.
    /// </summary>
    public class CellInfo
    {
        public string content = "";
        public string width = "";
        public string height = "";
        public CellInfo(string _content, string _width, string _height)
        {
            content = _content;
            width = _width;
            height = _height;
        }
    }

    /// <summary>
    /// Accumulated output of HtmlParserTool. TextContent is the tokenised body text. The three
    /// dictionaries are keyed by the number in the matching #Img:n# or #Table:n# token, which
    /// starts at 0 and is assigned in insertion order.
    /// </summary>
    public class HtmlParseResult
    {
        public String TextContent = "";
        public Dictionary<int, ImageInfo> ImagePath = new Dictionary<int, ImageInfo>();
        public Dictionary<int, string> TableDataList = new Dictionary<int, string>();
        public Dictionary<int, List<List<CellInfo>>> TableRectData = new Dictionary<int, List<List<CellInfo>>>();
        /// <summary>
        /// Writes text, images and table HTML to the console. Unlike HtmlParseResultToString, it
        /// leaves out the per-cell rect data.
        /// </summary>
        public void PrintHtmlParseResult()
        {
            Console.WriteLine(string.Format("TextContent:{0}",TextContent));
            Console.WriteLine("Images:");
            foreach (var i in ImagePath)
            {
                Console.WriteLine(String.Format("[ID: {0}, Path:{1}, Width: {2}, Height: {3}]",i.Key, i.Value.src,i.Value.width,i.Value.height));
            }
            Console.WriteLine("Talbes:");
            foreach (var i in TableDataList)
            {
                Console.WriteLine(String.Format("[ID: {0} \n TalbeData: \n{1}]", i.Key, i.Value));
            }
        }
        /// <summary>
        /// Builds the same report as a string and adds each table's rect data, looked up by the
        /// table's key. Every key in TableDataList therefore needs a matching TableRectData entry;
        /// parseTable always adds both.
        /// </summary>
        public string HtmlParseResultToString()
        {
            string ss = string.Format("TextContent:{0}\n", TextContent);
            ss += "Images:\n";
            foreach (var i in ImagePath)
            {
                ss += (String.Format("[ID: {0}, Path:{1}, Width: {2}, Height: {3}]\n", i.Key, i.Value.src, i.Value.width, i.Value.height));
            }
            ss += "Talbes:\n";
            foreach (var i in TableDataList)
            {
                ss += (String.Format("[ID: {0} \n TalbeData: \n{1}]\n", i.Key, i.Value));
                ss += "rect_data:\n";
                var rect_data = TableRectData[i.Key];
                foreach (var row in rect_data)
                {
                    // Rows with no cells are skipped. Otherwise cells are joined by '|' and the
                    // last cell ends the row with a newline, so a row with cells a and b gives the
                    // a cell, '|', the b cell, then "\n".
                    if (row.Count > 0)
                    {
                        for (int x = 0; x < row.Count - 1; x++)
                        {
                            ss += String.Format("<width={0}, height={1} cell> {2} </cell>", row[x].width, row[x].height, row[x].content) + "|";
                        }
                        ss += String.Format("<width={0}, height={1} cell> {2} </cell>\n", row[row.Count - 1].width, row[row.Count - 1].height, row[row.Count - 1].content);
                        
                    }
                }
                
            }
            return ss;
        }
        /// <summary>
        /// Joins a grid row by row, with a comma after every cell including the last and a newline
        /// after every row: [["a","b"],["c"]] gives "a,b,\nc,\n". It uses none of the instance's
        /// fields.
        /// </summary>
        public string TableDataListToString(List<List<string>> data)
        {
            string talbeString = "";
            foreach (var rowData in data)
            {
                foreach (var cellData in rowData)
                {
                    talbeString += (cellData + ",");
                }
                talbeString += "\n";
            }
            return talbeString;
        }
        /// <summary>
        /// Empties all four parts. The constructor calls it; parseWordHtmlStrToResult does not.
        /// </summary>
        public void Clear()
        {
            TextContent = "";
            ImagePath.Clear();
            TableDataList.Clear();
            TableRectData.Clear();
        }
    }

    class HtmlParserTool
    {
        /// <summary>
        /// Document used to create the replacement nodes that parseTable inserts into the tree.
        /// parseWordHtmlStrToResult assigns it only after parsing the body, so during a parse new
        /// nodes come from the document held before the call. Before any parse, that is the one
        /// built from _text.
        /// </summary>
        AngleSharp.Html.Dom.IHtmlDocument doc;
        /// <summary>
        /// Token formats where {0} is the ID, which is the count of the matching dictionary at the
        /// moment the item was added.
        /// </summary>
        string ImageMagicWord = "#Img:{0}#";
        string TableMagicWord = "#Table:{0}#";
        /// <summary>
        /// Built-in HTML sample that the constructor parses, so doc already holds a document before
        /// the first real parse.
        /// </summary>
        string _text = "<p class=MsoNormal>aaaa<a>aaaaa</a><span lang=EN-US>&nbsp;&nbsp; A</span><span\r\nstyle='font-family:宋体'>：</span><span lang=EN-US>CH<sub>3</sub>CH<sub>3</sub>&nbsp;&nbsp;&nbsp;&nbsp;\r\nB</span><span style='font-family:宋体'>：</span><span lang=EN-US> CH<sub>2</sub>=CH<sub>2</sub>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n C</span><span style='font-family:宋体'>：</span><span lang=EN-US>C<sub>6</sub>H<sub>6</sub>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\nD</span><span style='font-family:宋体'>：</span><span lang=EN-US>CH≡CH</span>aaaa</p>";
        HtmlParseResult _HtmlParseResult = new HtmlParseResult();
        public HtmlParseResult htmlParseResult { get { return _HtmlParseResult; } }
        public string Text { get { return _text; } }
        public HtmlParserTool()
        {
            _HtmlParseResult.Clear();
            if (doc == null)
            {
                var parser = new AngleSharp.Html.Parser.HtmlParser();
                doc = parser.ParseDocument(_text);
            }

        }
        /// <summary>
        /// Flattens an element to text without recording anything. A br gives a newline, and any
        /// other leaf (an img included) gives its text minus one trailing newline. Inner text nodes
        /// lose every newline. Results for p, tr, td and table are wrapped in newlines unless
        /// StringTool.CheckStringNullOrSpaceOrEmpty returns true for them. parseTableContent uses
        /// it on cell contents after images have already become token text.
        /// </summary>
        string ForceParseElementToText(IElement p)
        {
            string childText = "";
            if (p.ChildElementCount == 0)
            {
                if (p.LocalName == "br")
                {
                    return "\n";
                }
                string ret = "";
                if (p.TextContent.Length > 0 && p.TextContent[p.TextContent.Length - 1] == '\n')
                {
                    ret = p.TextContent.Substring(0, p.TextContent.Length - 1);
                }
                else
                {
                    ret = p.TextContent;
                }
                return ret;
            }
            else
            {
                foreach (var i in p.ChildNodes)
                {
                    if (i.NodeName == "#text")
                    {
                        childText += Regex.Replace(i.TextContent, "\n", "");
                    }
                    else if (i is IElement)
                    {
                        IElement childPara = (i as IElement);
                        childText += ForceParseElementToText(childPara);
                    }
                }
                if (p.LocalName == "p" || p.LocalName == "tr" || p.LocalName == "td" || p.LocalName == "table")
                {
                    if (!StringTool.CheckStringNullOrSpaceOrEmpty(childText))
                        childText = "\n" + childText + "\n";
                }
                return childText;
            }
        }

        /// <summary>
        /// Main recursive walker that converts leaves one by one. An element with children is
        /// either handed to parseTable or has its text nodes (newlines removed) and converted child
        /// elements concatenated. Each image met is recorded through ParseImage; when replaceMode
        /// is given, the img node is also listed under its token so the caller can swap it out.
        /// tableReplaceImageMode stops tables from being split off, so a whole table is walked in
        /// one pass.
        /// </summary>
        string parseTextByElement(IElement p, HtmlParseResult curResult, Dictionary<string, List<INode>> replaceMode = null, bool tableReplaceImageMode = false, string tag = "")
        {
            string childText = "";
            if (p.ChildElementCount == 0)
            {
                if (p.LocalName == "img")
                {
                    return ParseImage(p, curResult, replaceMode);
                }
                else if (p.LocalName == "sub" || p.LocalName == "sup")
                {
                    // Trims trailing whitespace in the DOM node itself, then returns its markup so
                    // subscripts and superscripts survive; a sub holding "3 " yields
                    // "<sub>3</sub>".
                    p.TextContent = p.TextContent.TrimEnd();
                    return p.OuterHtml;
                }
                else if (p.LocalName == "span")
                {
                    var ret = p.TextContent;
                    if (tag == "u")
                    {
                        // Inside a u element every whitespace character becomes an underscore, so
                        // blank underlined runs stay visible at the same length. Newlines are then
                        // turned into spaces.
                        ret = Regex.Replace(ret, @"\s", "_");
                    }
                    return Regex.Replace(ret, "\n", " ");
                }
                else if (p.LocalName == "br")
                {
                    return "\n";
                }
                else
                {
                    string ret = p.TextContent;
                    if (tag == "u")
                    {
                        ret = Regex.Replace(p.TextContent, @"\s", "_");
                    }
                    // Drops one trailing newline. The test reads the unmodified text because in u
                    // mode that newline has already become an underscore, which the Substring then
                    // removes.
                    if (p.TextContent.Length > 0 && p.TextContent[p.TextContent.Length - 1] == '\n')
                    {
                        ret = ret.Substring(0, ret.Length - 1);
                    }

                    return ret;
                }
            }
            else
            {
     
                // Outside table mode a table is handed off whole, and only its token block is
                // returned.
                if (p.LocalName == "table" && !tableReplaceImageMode)
                {
                    return parseTable(p, curResult);
                }
                // tag is recomputed for each element, so underscore conversion reaches only leaf
                // children whose direct parent is a u. Text nodes directly inside the u, and
                // deeper descendants, keep their whitespace.
                if (p.LocalName == "u")
                {
                    tag = "u";
                }
                else
                {
                    tag = "";
                }
                foreach (var i in p.ChildNodes)
                {
                    if (i.NodeName == "#text")
                    {
                        childText += Regex.Replace(i.TextContent, "\n", "");
                    }
                    else if (i is IElement)
                    {
                        IElement childPara = (i as IElement);
                        childText += parseTextByElement(childPara, curResult, replaceMode, tableReplaceImageMode, tag);
                    }
                }
                // Unlike ForceParseElementToText, these block elements are wrapped in newlines
                // even when their text is blank.
                if (p.LocalName == "p" || p.LocalName == "tr" || p.LocalName == "td" || p.LocalName == "table")
                {
                    childText = "\n" + childText + "\n";
                }
                return childText;
            }
        }

        /// <summary>
        /// Paragraphs go through the general walker with no replacement map, so images become
        /// tokens and tables inside them are extracted as tables.
        /// </summary>
        string ParseParagraph(IElement para)
        {
            // parse every child Node

            return parseTextByElement(para, _HtmlParseResult, null, false);
           
            
        }

        /// <summary>
        /// Flattens a table into lines of cell text and, when tds is given, records each td node
        /// under its text so parseTable can rebuild it. Cells with the same text share a list, and
        /// blank cells are not recorded. Only tr, td and tbody children are followed, so elements
        /// such as th or thead add nothing. For a tbody with one tr holding cells a and b, the tr
        /// gives "a\nb\n" and the tbody gives "a\nb\n\n".
        /// </summary>
        string parseTableContent(IElement tableRoot, Dictionary<string, List<INode>> tds)//根据表格内部图片获取替换的文本
        {
            string ret = "";
            if (tableRoot.LocalName == "td")
            {
                // 如果是td标签
                foreach (var CellChild in tableRoot.ChildNodes)
                {
                    if (CellChild.NodeName == "#text")
                    {
                        ret += Regex.Replace(CellChild.TextContent, "\n", "");
                    }
                    else if (CellChild is IElement)
                    {
                        IElement childPara = (CellChild as IElement);
                        ret += ForceParseElementToText(childPara);
                    }
                }
                if (tds != null && !StringTool.CheckStringNullOrSpaceOrEmpty(ret))
                {
                    if (!tds.ContainsKey(ret))
                    {
                        List<INode> l = new List<INode>();
                        l.Add(tableRoot);
                        tds.Add(ret, l);
                    }
                    else
                    {
                        tds[ret].Add(tableRoot);
                    }
                }
                return ret;
            }
            if (tableRoot.LocalName == "tr" ||
                tableRoot.LocalName == "table" ||
                tableRoot.LocalName == "tbody")
            {
                foreach (var Child in tableRoot.ChildNodes)
                {
                    if (Child.NodeName == "#text")
                    {
                        ret += Regex.Replace(Child.TextContent, "\n", "");
                    }
                    else if (Child is IElement)
                    {
                        IElement childPara = (Child as IElement);
                        if (childPara.LocalName == "tr" ||
                            childPara.LocalName == "td" ||
                            childPara.LocalName == "tbody")
                        {
                            ret += parseTableContent(childPara, tds) + "\n";
                        }
                    }
                }

            }
            return ret;
        }
        /// <summary>
        /// Extracts a table into the shared result and returns its token block
        /// "\n#Table:n#{{\n...\n}}\n", rewriting the table in the DOM along the way. The ID is the
        /// current table count, reserved immediately by storing the original HTML.
        /// </summary>
        string parseTable(IElement table, HtmlParseResult curResult)
        {
            string result = "";
            int curCount = curResult.TableDataList.Keys.Count();
            curResult.TableDataList.Add(curCount, table.OuterHtml);

            var tdsMap = new Dictionary<string, List<INode>>();
            // First pass: in table mode each image is collected under its token. The text this
            // pass returns is discarded and overwritten below.
            result = parseTextByElement(table, _HtmlParseResult, tdsMap, true);
            // Each collected img is replaced by a text node holding its token, so the stored HTML
            // and the next pass see the token instead of the image.
            foreach (var i in tdsMap)
            {
                if (i.Key != null && doc != null)
                {
                    foreach (var tdItem in i.Value)
                    {
                        var textNode = doc.CreateTextNode(i.Key);
                        tdItem.Parent.ReplaceChild(textNode, tdItem);
                    }
                }
            }
            // Stores the HTML with image tokens in place of the images.
            curResult.TableDataList[curCount] = table.OuterHtml;
            string curTableID = string.Format(TableMagicWord, curCount);
            var tdsMap2 = new Dictionary<string, List<INode>>();

            // Second pass: each cell is rebuilt as an empty element of the same name that holds
            // only its flattened text. Of the cell attributes, only width and height are carried
            // over.
            result = parseTableContent(table, tdsMap2);
            foreach(var i in tdsMap2)
            {
                if (i.Key != null && doc != null)
                {
                    foreach (var tdItem in i.Value)
                    {
                        var td = (tdItem as IElement);
                        var textNode = doc.CreateElement(td.LocalName);
                        foreach (var attrName in new[] { "width", "height" })
                        {
                            if (td.HasAttribute(attrName))
                                textNode.SetAttribute(attrName, td.GetAttribute(attrName));
                        }
                        textNode.TextContent = i.Key;
                        td.ParentElement.ReplaceChild(textNode, td);
                    }
                }
            }


            // Rect data is read after the cells were rebuilt, so its content is the flattened cell
            // text.
            var rectData = ParseTableToRect(table);
            curResult.TableRectData.Add(curCount, rectData);
            result = "\n" + curTableID + "{{\n" + result + "\n}}\n";


            // The final stored HTML contains the rebuilt cells.
            curResult.TableDataList[curCount] = table.OuterHtml;
            
            return result; // 把标签替换为token
        }

        /// <summary>
        /// Builds one list per tr, with one CellInfo per direct child element. QuerySelectorAll
        /// matches every descendant tr, so rows of a nested table are included too, in document
        /// order.
        /// </summary>
        List<List<CellInfo>> ParseTableToRect(IElement tableRoot)
        {
            List<List<CellInfo>> rect_data = new List<List<CellInfo>>();
            foreach (var trItem in tableRoot.QuerySelectorAll("tr"))
            {
                List<CellInfo> currow = new List<CellInfo>();
                foreach (var tdItem in trItem.Children)
                {
                    var width = tdItem.GetAttribute("width");
                    var height = tdItem.GetAttribute("height");
                    var inner_html = ((INode)tdItem).TextContent;
                    currow.Add(new CellInfo(inner_html, width, height));
                }
                rect_data.Add(currow);
            }
            return rect_data;
        }

        /// <summary>
        /// Records the image under the next ID and returns its token; with two images already
        /// stored, this one gets ID 2 and "#Img:2#". The count grows with each image, so no token
        /// is added to replaceMode twice.
        /// </summary>
        string ParseImage(IElement img, HtmlParseResult curResult, Dictionary<string, List<INode>> replaceMode = null)
        {
            var target_path = img.GetAttribute("src");
            var width = img.GetAttribute("width");
            var height = img.GetAttribute("height");

            int curCount = curResult.ImagePath.Keys.Count();
            curResult.ImagePath.Add(curCount, new ImageInfo(target_path, width, height));

            string cur_magic_word_token = string.Format(ImageMagicWord, curCount);
            if (replaceMode != null)
            {
                if (!replaceMode.ContainsKey(cur_magic_word_token))
                {
                    List<INode> l = new List<INode>();
                    l.Add(img);
                    replaceMode.Add(cur_magic_word_token, l);
                }
                else
                {
                    replaceMode[cur_magic_word_token].Add(img);
                }


            }
            return cur_magic_word_token;
        }

        /// <summary>
        /// Walks a ToList snapshot of the body's children, because parseTable replaces nodes in the
        /// tree while this loop runs. Top-level text nodes lose their newlines and end with one.
        /// Elements other than p, table and img go through the general walker and are followed by a
        /// newline.
        /// </summary>
        string ParseWordBody(IElement bodyRoot)
        {
            // 解析body， 包含所有段落，表格， 图片
            string result = "";
            foreach (var Child in bodyRoot.ChildNodes.ToList())
            {
                if (Child.NodeName == "#text")
                {
                    result += Regex.Replace(Child.TextContent, "\n", "") + "\n";
                }
                else if (Child is IElement)
                {
                    IElement childPara = (Child as IElement);
                    if (childPara.LocalName == "p")
                    {
                        result += ParseParagraph(childPara);
                    }
                    else if (childPara.LocalName == "table")
                    {
                        result += parseTable(childPara, _HtmlParseResult);
                    }
                    else if (childPara.LocalName == "img")
                    {
                        result += ParseImage(childPara,_HtmlParseResult);
                    }
                    else
                    {
                        string retPre = parseTextByElement(childPara, _HtmlParseResult) +"\n";
                        result += retPre;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The result is not cleared first. TextContent is overwritten, but images and tables are
        /// added to those from earlier calls and IDs continue from their counts. The returned
        /// object is the tool's own shared instance.
        /// </summary>
        public HtmlParseResult parseWordHtmlStrToResult(string HtmlStr)
        {
            var parser = new AngleSharp.Html.Parser.HtmlParser();
            var ddoc = parser.ParseDocument(HtmlStr);
            var root_body = ddoc.QuerySelector("body");
            _HtmlParseResult.TextContent = ParseWordBody(root_body);
            doc = ddoc;
            return _HtmlParseResult;
        }
    }

    public class PaperGenerateHandler
    {
        /// <summary>
        /// Created eagerly. PaperFactory recreates it only if it has been set to null, while the
        /// methods below use the field directly.
        /// </summary>
        PaperToQuestion ptq = new PaperToQuestion();
        public List<string> strNotParse = new List<string>();
        public PaperToQuestion PaperFactory
        {
            get
            {
                if(ptq == null)
                {
                    ptq = new PaperToQuestion();
                }
                return ptq;
            }
        }
        public List<string> ParseContextToStrList(string context)
        {
           return ptq.ParseContextToSingleLine(context);
        }
       

        /// <summary>
        /// Always parses with OPTION_TYPE.MULTI_IN_LINE. lnp is passed by reference to
        /// PaperToQuestion together with the answer, score and explanation modes.
        /// </summary>
        public List<Question> GeneratePaper(List<string> contextList,ref List<string> lnp, ANSWER_TYPE atype, SCORE_TYPE stype, EXPLAIN_TYPE etype, bool onlyReplaceAnswer = false)
        {
            return ptq.ParseContextToQuestion(contextList, ref lnp,OPTION_TYPE.MULTI_IN_LINE, atype, stype, etype, onlyReplaceAnswer);
        }
        /// <summary>
        /// Writes one line per question from QuestionToString, each ended with the platform
        /// newline; an empty list gives an empty string.
        /// </summary>
        public static string PaperToString(List<Question> qlist)
        {
            var sb = new StringBuilder();
            foreach (Question q in qlist)
            {
                sb.AppendLine(q.QuestionToString());
            }
            return sb.ToString();
        }
    }
}
