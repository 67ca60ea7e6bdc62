/*
 * Turns plain exam-paper text into a list of Question objects by matching each line against regex
 * tables. ParseContextToSingleLine splits the text into lines. ParseContextToQuestion walks those
 * lines and buffers them into a pending block until a line looks like the start of a new question:
 * a numbered or Chinese-numeral prefix, or a line preceded by three blank lines. The finished
 * block then goes to ParseRawQueStrListTOQuestion, which sorts its lines into stem, option,
 * answer, explanation and score lines. It builds the options with a separator pattern chosen by
 * scoring candidate regexes, then settles the question type from the section default, type words
 * in the stem and the number of answers. Section-header blocks set the default type and
 * per-question score for the blocks after them, so blocks must be converted in document order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Rain.PaperGenerateTool
{
    // 将传入的字符串转换为 Question 类，注意，该类所属的容器元素应该以 Question 为基准，Question 内部元素，则是依据换行符作为分割
    public class PaperToQuestion
    {
        /// <summary>
        /// Question-start prefixes, each anchored at the line start: Arabic IDs such as "1.",
        /// "(2)、" or "12a．", "例3" forms, "第 4 题" forms, and one or two Chinese numerals such as
        /// "二、". Any match makes IsQuestionMainTitle start a new block. GetQuestionIDFromString
        /// reads the number from the first matching pattern. GetQuestionMainTitleFromString strips
        /// the matches from the stem. Letters right after the digits are treated as an answer.
        /// </summary>
        public string[] REGEX_TO_ID = new string[] 
        {
            "^\\s*\\(?\\d{1,3}\\s?[a-zA-Z]*\\)?(\\.|、|．)",
            "^\\s*例\\d{1,3}[a-zA-Z]*(\\.|、|．|\\s)",
            "^\\s*第\\s*\\d{1,3}[a-zA-Z]*\\s*题?(\\.|、|．|\\s)",
            "^\\s*\\(?[^一二三四五六七八九十a-zA-Z]*(一|二|三|四|五|六|七|八|九|十){1,2}\\)?(\\.|、|．)",
        };
        /// <summary>
        /// Type words searched anywhere in a line. GetSubStrByPatternArray takes the first pattern
        /// that matches, in this order, so a line holding both a multiple-choice word and a
        /// single-choice word is read as multiple choice. The matched text is then looked up in
        /// ZH_TO_TYPE, so an alternative only yields its type if the same text is also a key there.
        /// </summary>
        public string[] REGEX_TO_TYPE = new string[] 
        {
            "(多选题|多選題|多項選擇題|多项选择题|多项选择|multiple\\schoice)",
            "(填空题|填空|gap\\sfilling|blank\\sfilling)",
            "(主观题|主觀題|简答题|簡答題|计算题|計算題|综合分析|綜合分析|综合解析|綜合解析|案例分析题|案例分析題|问答题|問答題|应用题|應用題|计算分析题|計算分析題|分析题|分析題|论述题|論述題|subjective\\stopic)",
            "(判断题|判斷題|judgement)",
            "(投票题|投票題|調查問卷|调查问卷|polling)",
            "(单选题|单项选择题|选择题|single\\schoice)",
        };
        /// <summary>
        /// Phrases giving the most options a polling question allows. GetPollingOptionLimit keeps
        /// only the digits of the first match, so "最多3项" gives 3.
        /// </summary>
        public string[] REGEX_TO_OPTION_LIMIT = new string[]
        {
            "最多\\d+项" , "可选\\d+项", "at most \\d+"
        };
        /// <summary>
        /// Words that let a polling question with no numeric limit above 1 accept several choices.
        /// Any match turns POLLING into POLLING_MULTI; ParseRawQueStrListTOQuestion sets the limit
        /// for each branch.
        /// </summary>
        public string[] REGEX_TO_ALLOW_MULTI_POLLING = new string[]
        {
            "可多选" , "多选题", "多选" 
        };
        /// <summary>
        /// Per-question score declared in a section header, e.g. "每题 2 分" or "the score of every
        /// question is 3". GetQuestionScoreAsAgression strips the match down to digits and dots,
        /// and ParseContextToQuestion uses the value as the default score for later blocks.
        /// </summary>
        public string[] REGEX_TO_SCORE_IN_MAINTITLE = new string[]
        {
            "(每题|每道题|每小题|每空)\\s*\\d+(\\.\\d+)?\\s*分",
            "the score of every question is \\s*\\d+(\\.\\d+)?\\s*",
        };

        // 此正则表达式主要用于分析类似[1.5分]
        public string[] REGEX_TO_SCORE_EVERY_MAINTITLE = new string[]
        {
            "(\\(|\\[|\\<)+\\d+(\\.\\d+)?分(\\)|\\]|\\>)+",
        };

        /// <summary>
        /// Whole-line score entries such as "分数:3" or "score:2.5". Only the ASCII colon with no
        /// spaces around it is accepted, and nothing may follow the number.
        /// </summary>
        public string[] REGEX_TO_SCORE = new string[]
        {
            "^\\s*分数:\\d+(\\.\\d+)?$",
            "^\\s*score:\\d+(\\.\\d+)?$"
        };

        /// <summary>
        /// Answer labels. IsQuestionAnswer needs just one of them to match, while
        /// GetQuestionAnswerFromString removes the matches of all of them in turn. Only the
        /// reference-answer pattern is not anchored to the line start, so it is found anywhere in a
        /// line.
        /// </summary>
        public string[] REGEX_TO_ANSWER = new string[]
        {
            "^\\s*(【|\\[)?(答案|正确答案|正确选项)(】|\\])?(：|\\:)?",
            "\\s*(【|\\[)?参考答案(】|\\])?(：|\\:)?",
            "^\\s*(【|\\[)?答(】|\\])?(：|\\:)?" ,
            "^\\s*(【|\\[)?(correct answer|answer)(】|\\])?(：|\\:)?",
        };
        // 在主干中作答
        public string[] REGEX_ANSWER_IN_MAINTITLE = new string[]
        {
            "(正确答案|答案|answer)(:|：)[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]+",
            "(\\[|\\(|_|_)+\\s*[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]+\\s*(\\]|\\)|_|_)+",
        };
        /// <summary>
        /// Option-line detectors. The first accepts one tag character followed by a separator such
        /// as ".", "、", ")" or whitespace. Each later one accepts a tag followed directly by a
        /// non-space character outside the tag's own range, e.g. "A北京" or "①正确". IsQuestionOption
        /// needs only one of them to match.
        /// </summary>
        public string[] REGEX_TO_OPTION = new string[]
        {
            "^\\s*\\(?[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]{1}(\\:|\\.|\\)\\.|、|．|\\)|）|\\s)\\s*",

            "^\\s*\\(?[a-z][^a-z\\s]", // 以小写字母起始
            "^\\s*\\(?[A-Z][^A-Z\\s]", // 以大写字母起始
            "^\\s*\\(?[Ａ-Ｚ][^Ａ-Ｚ\\s]", // 以全角大写字母起始
            "^\\s*\\(?[ａ-ｚ][^ａ-ｚ\\s]", // 以全角字母起始
            "^\\s*\\(?[①-⑯][^①-⑯\\s]", // 以圆圈字母起始
            "^\\s*\\(?[α-ω][^α-ω\\s]", // 以希腊字母起始
            "^\\s*\\(?[甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥][^甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥\\s]",

            
        };
        /// <summary>
        /// Tag ranges, written as character-class bodies without brackets. Helpers either
        /// concatenate them into one class or wrap each one in brackets. GetOptionPatternFromList
        /// picks one family from this list and keeps the earlier entry on a tie, so Latin capitals
        /// win over lowercase when the counts are equal.
        /// </summary>
        public string[] REGEX_OPTION_TAG = new string[]
        {
            "A-Z",
            "a-z",
            "Ａ-Ｚ",
            "ａ-ｚ",
            "①-⑯",
            "甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥",
            "α-ω",
        };
        /// <summary>
        /// Candidate separators that may follow an option tag. GetOptionPatternFromList scores each
        /// one and keeps the earlier candidate on an equal result, so the order acts as a priority.
        /// The empty entry is skipped there, MainTitleHasOption stops before this last entry, and
        /// "\s+" is skipped whenever options are sought inside a stem.
        /// </summary>
        public string[] REGEX_OPTION_SUCC = new string[]
        {
            ":",
            "\\.",
            "\\)\\.",
            "）.",
            "）、",
            "\\)．",
            "）．",
            "、",
            "．",
            "\\)",
            "）",
            "\\s+",
            "",
        };
        /// <summary>
        /// Optional ASCII or full-width opening parentheses allowed before a tag, as in "(A)" or
        /// "（A）".
        /// </summary>
        public string[] REGEX_OPTION_PREV = new string[]
        {
            "(\\(|（)*",
        };
        /// <summary>
        /// A line starting with "#Table:N#{{" opens a table region and a line starting with "}}"
        /// closes it. For a closed table, ParseContextToQuestion keeps only the "#Table:N#" marker
        /// in the block.
        /// </summary>
        public string[] REGEX_TO_TABLE_TAG_BEGIN = new string[]
        { 
            "^#Table:\\d+#{{"
        };
        public string[] REGEX_TO_TABLE_TAG_END = new string[]
        {
            "^}}"
        };
        /// <summary>
        /// Extracts the "#Table:N#" marker from the opening line so that it can stand in for the
        /// whole table in the block text.
        /// </summary>
        public string[] REGEX_TO_TABLE_MAGIC_WORD = new string[]
        {
            "#Table:\\d+#"
        };
        // 匹配形如 #Img:4# 的魔术字段
        public string[] REGEX_TO_IMG_MAGIC_WORD = new string[]
        {
            "#Img:\\d+#"
        };
        // 匹配能够判断 Ｔｒｕｅ/Ｆａｌｓｅ、正确/错误的标识符
        private string[] REGEX_JUDGEMENT_CORRECT_WRONG = new string[]
        {
            "正确" ,"√", "True", "TRUE", "true", "T", "对", "Ｏ", "O" , "错", "错误", "×", "x" , "False", "FALSE", "false", "F", "Ｘ"
        };

        /// <summary>
        /// Explanation labels at the line start, optionally in 【】 or [] and followed by a colon.
        /// GetQuestionExplainFromString removes the label and keeps the rest of the line.
        /// </summary>
        public string[] REGEX_TO_EXPLAIN = new string[]
        {
            "^\\s*(【|\\[)?(解析|explain|analyse)(】|\\])?(：|\\:)?"
        };
        /// <summary>
        /// Line separators for ParseContextToSingleLine. Each character splits on its own, so a
        /// CRLF pair produces an extra empty entry.
        /// </summary>
        public char[] SEPARATE_PARAMS = new char[] { '\n', '\r', '\v' };

        /// <summary>
        /// Maps the Chinese numerals one to ten to digit strings for GetQuestionIDFromString. The
        /// constructor fills it once.
        /// </summary>
        public Dictionary<string, string> ZH_TO_NUM = new Dictionary<string, string>();
        /// <summary>
        /// Maps type words to QUESTION_TYPE. GetQuestionTypeFromString looks up the exact substring
        /// matched by REGEX_TO_TYPE, so a key must equal that text character for character,
        /// including the single space in the English entries.
        /// </summary>
        public Dictionary<string, QUESTION_TYPE> ZH_TO_TYPE = new Dictionary<string, QUESTION_TYPE>();
        /// <summary>
        /// Both tables are filled with Dictionary.Add, so calling InitZH_TO_NUM or InitZH_TO_TYPE
        /// again on the same instance throws ArgumentException for the duplicate keys.
        /// </summary>
        public PaperToQuestion()
        {
            InitZH_TO_NUM();
            InitZH_TO_TYPE();
        }
        public void InitZH_TO_NUM()
        {
            ZH_TO_NUM.Add("一", "1");
            ZH_TO_NUM.Add("二", "2");
            ZH_TO_NUM.Add("三", "3");
            ZH_TO_NUM.Add("四", "4");
            ZH_TO_NUM.Add("五", "5");
            ZH_TO_NUM.Add("六", "6");
            ZH_TO_NUM.Add("七", "7");
            ZH_TO_NUM.Add("八", "8");
            ZH_TO_NUM.Add("九", "9");
            // A lone 十 maps to "10". For two-numeral IDs GetQuestionIDFromString uses only the
            // second numeral after a leading 1, so 十二 becomes "1" + "2".
            ZH_TO_NUM.Add("十", "10");
        }
        /// <summary>
        /// Concatenates the elements with no separator, so {"A-Z", "a-z"} gives "A-Za-z". Callers
        /// put the result inside [...] or [^...] to build one class covering every tag range. An
        /// empty array gives an empty string.
        /// </summary>
        public string CombineStringArrayToSingle(string[] array)
        {
            string ret = "";
            for (int i = 0; i < array.Length; i++)
            {
                ret += array[i];
            }
            return ret;
        }
        // 将字符串数组中的元素取出，放在 [] 中，和 [] 中，存在一个匹配即可
        public string CombineStringArrayToPatternSingle(string[] array)
        {
            // Example: {"A-Z", "a-z"} gives "([A-Z]|[a-z])", a group that matches one character
            // from any of the ranges. An empty array gives "()", which matches an empty string at
            // every position.
            string ret = "(";
            for (int i = 0; i < array.Length; i++)
            {
                ret += String.Format("[{0}]", array[i]);
                if (i < array.Length - 1)
                {
                    ret += "|";
                }
            }
            ret += ")";
            return ret;
        }
        /// <summary>
        /// Keys cover simplified and traditional forms plus English names. Every key passed to Add
        /// must be distinct, or the constructor throws.
        /// </summary>
        public void InitZH_TO_TYPE()
        {
            // 单选题
            ZH_TO_TYPE.Add("单选题", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("單選題", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("选择题", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("選擇題", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("单项选择题", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("單項選擇題", QUESTION_TYPE.SINGLE_CHOICE);
            ZH_TO_TYPE.Add("single choice", QUESTION_TYPE.SINGLE_CHOICE);

            // 多选题
            ZH_TO_TYPE.Add("多选题", QUESTION_TYPE.MULTI_CHOICE);
            ZH_TO_TYPE.Add("多選題", QUESTION_TYPE.MULTI_CHOICE);
            ZH_TO_TYPE.Add("多项选择题", QUESTION_TYPE.MULTI_CHOICE);
            ZH_TO_TYPE.Add("多項選擇題", QUESTION_TYPE.MULTI_CHOICE);
            ZH_TO_TYPE.Add("multiple choice", QUESTION_TYPE.MULTI_CHOICE);

            // 填空题
            ZH_TO_TYPE.Add("填空题", QUESTION_TYPE.GAP_FILLING);
            ZH_TO_TYPE.Add("填空題", QUESTION_TYPE.GAP_FILLING);
            ZH_TO_TYPE.Add("填空", QUESTION_TYPE.GAP_FILLING);
            ZH_TO_TYPE.Add("gap filling", QUESTION_TYPE.GAP_FILLING);
            ZH_TO_TYPE.Add("blank filling", QUESTION_TYPE.GAP_FILLING);

            // 简答题、问答题（subjective topic）
            ZH_TO_TYPE.Add("主观题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("主觀題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("简答题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("簡答題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("计算题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("計算題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("综合分析", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("綜合分析", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("综合解析", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("綜合解析", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("案例分析题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("案例分析題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("问答题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("問答題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("应用题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("應用題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("分析题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("分析題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            // 计算分析题 ->问答题
            // 说明题-> 问答题
            ZH_TO_TYPE.Add("计算分析题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("計算分析題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("论述题", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("論述題", QUESTION_TYPE.SUBJECTIVE_TOPIC);
            ZH_TO_TYPE.Add("subjective topic", QUESTION_TYPE.SUBJECTIVE_TOPIC);

            // 判断题
            ZH_TO_TYPE.Add("判断题", QUESTION_TYPE.JUDGEMENT);
            ZH_TO_TYPE.Add("判斷題", QUESTION_TYPE.JUDGEMENT);
            ZH_TO_TYPE.Add("judgement", QUESTION_TYPE.JUDGEMENT);

            // 问卷
            ZH_TO_TYPE.Add("投票题", QUESTION_TYPE.POLLING);
            ZH_TO_TYPE.Add("投票題", QUESTION_TYPE.POLLING);
            ZH_TO_TYPE.Add("调查问卷", QUESTION_TYPE.POLLING);
            ZH_TO_TYPE.Add("調查問卷", QUESTION_TYPE.POLLING);
            ZH_TO_TYPE.Add("polling", QUESTION_TYPE.POLLING);
        }

        /// <summary>
        ///  将传入的Context转换成以行为单位的输出
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public List<string> ParseContextToSingleLine(string context)
        {
            List<string> ret = new List<string>();

            // Example: "1. x\r\nA. y" becomes ["1. x", "", "A. y"]. The empty entries matter
            // because ParseContextToQuestion treats them as blank lines: they reset its state and
            // count towards the three-blank-line question break.
            string[] strlists = context.Split(SEPARATE_PARAMS);

            foreach (string line in strlists)
            {
                ret.Add(line);
            }

            return ret;
        }
        /// <summary>
        /// 试卷文本的格式如下
        /// 主题
        /// 1. xxxxxxxxxx
        /// A. xxx B. xxxx C. xxx D. xxxx
        /// 
        /// 
        /// 2. xxxxxxxxxxxxxx
        /// A. xxxxx B. xxxxx C. xxxxx D. xxxx
        /// 
        /// 将文本转换成 Question 的格式如下
        /// ------------------------------------
        /// Question 1
        /// -主题（自动产生）
        /// -ID
        ///     1
        /// -Title
        ///     xxxxxx
        /// -Type 题目类型，大致可以分为单选题、多选题、填空题、简答题
        ///     SINGLE_CHOICE
        /// -Options
        ///     A. xxx
        ///     B. xxx
        ///     C. xxx
        ///     D. xxx
        /// -Answer
        ///     ""
        /// 
        /// -------------------------------------
        /// Question 2
        /// -主题（自动产生）
        /// -ID
        ///     2
        /// -Title
        ///     xxxxxx
        /// -Type
        ///     SINGLE_CHOICE
        /// -Options
        ///     A. xxx
        ///     B. xxx
        ///     C. xxx
        ///     D. xxx
        /// -Answer
        ///     ""
        /// 规则如下：
        /// （1）如果本行是选项，且比较规范（1.\xxx A.\xxx），直接划分新题目，推入上一个新题目中
        /// （2）如果本行是问题，且比较规范（1.\A.），直接划分题目，推入上一个题目中
        /// （3）如果不是规范的选项或者题目，则不该判断的题目推入待处理流水线
        /// （4）分析流水线, 如果是选项，提出，作为上一个规范的选项，塞入上一个题目中
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public List<Question> ParseContextToQuestion(List<string> context, ref List<string> strNotParse,
            OPTION_TYPE otype = OPTION_TYPE.MULTI_IN_LINE,
            ANSWER_TYPE atype = ANSWER_TYPE.EVERY_QUESTION_DEPENDENCY,
            SCORE_TYPE stype = SCORE_TYPE.EVERY_QUESTION,
            EXPLAIN_TYPE etype = EXPLAIN_TYPE.EVERY_QUESTION,
            bool onlyReplaceAnswer = false)
        {
            // 返回的值
            List<Question> ret = new List<Question>();
            // 状态机
            STATE_MACHINE sm = STATE_MACHINE.START;
            // 试卷信息（选项和答案）
            // 候选的选项
            List<string> rawOptionList = new List<string>();
            // 当前试卷默认题目类型
            QUESTION_TYPE curType = QUESTION_TYPE.SINGLE_CHOICE;
            // 当前试卷默认题目分值
            double curScore = -1;
            // 判断当前是否在表格环境中
            bool isInTable = false;
            // 当前表格的魔术字符，用于表格和图片的替换
            string curTableMagicWord = "";

            // strPreList holds up to three earlier lines, nearest first, and strSuccList holds at
            // most the next non-blank line. Both are rebuilt for every line.
            List<string> strPreList = new List<string>();
            List<string> strSuccList = new List<string>();
            // 当前状态下的扫描临时列表
            List<string> strPendingList = new List<string>();
            // 当前表格临时缓冲区
            List<string> strTableBuffList = new List<string>();

            // Each line is handled in a fixed order: blank-line reset, table markers, question
            // start, option line, table buffering, and otherwise appending to the current block.
            // Every block after the first begins with the line that started it.
            for (int i = 0; i < context.Count; i++)
            {
                // Blank lines are dropped and reset the state to START, unless the state is
                // MAIN_TITLE or EXPLAIN. Right after a question-start line they therefore stay in
                // the block, so a stem can span blank lines and three of them there do not split
                // it.
                if (string.IsNullOrEmpty(context[i])  && sm != STATE_MACHINE.MAIN_TITLE 
                && sm != STATE_MACHINE.EXPLAIN)
                {
                    sm = STATE_MACHINE.START;
                    continue;
                }
                // 当前上下文扫描方向
                string str = context[i];
                // 预处理
                str = StringTool.OperateString(str);
                // 预处理 Math 公式和图片
                str = StringTool.HandleSpecialPicAndMathtype(str);
                // 每一次处理之初要清空上下文环境
                strPreList.Clear();
                strSuccList.Clear();
                // 扫描 i 前 "三" 行和后 "一" 行，准备上下文，用于判断题目
                for (int j = 1; j <= 3; j++)
                {
                    // These are raw lines cleaned by OperateString only, without the picture and
                    // formula handling applied to the current line. Near the start of the text,
                    // fewer than three entries are collected.
                    if (i - j < 0)
                    {
                        break;
                    }
                    strPreList.Add(StringTool.OperateString(context[i - j]));
                }
                // Scans forward to the first line that is not blank after OperateString, and
                // stores only that one.
                if (i < context.Count -1)
                {
                    for (int j = 1; j < context.Count - i; j++)
                    {
                        // 如果邻接行为空，不算
                        if (i + j >= context.Count) { break; }
                        if (!StringTool.CheckStringNullOrSpaceOrEmpty(StringTool.OperateString(context[i + j])))
                        {
                            strSuccList.Add(StringTool.OperateString(context[i + j]));
                            break;
                        }
                    }
                }

                // 判断是不是表格的起始标识
                if (IsTableTagStart(str))
                {
                    // The table-opening line itself is not added to any block. Lines buffered from
                    // an earlier unclosed table are discarded here.
                    isInTable = true;
                    curTableMagicWord = GetTableMagicWord(str);
                    strTableBuffList.Clear();
                    continue;
                }
                else if (IsTableTagEnd(str))
                {
                    // At the closing line the table's own lines are dropped, and only its marker
                    // is added to the current block. This happens only when a table was actually
                    // open.
                    if (isInTable && !StringTool.CheckStringNullOrSpaceOrEmpty(curTableMagicWord))
                        strPendingList.Add(curTableMagicWord);
                    isInTable = false;
                    strTableBuffList.Clear();
                    continue;
                }

                // A question start flushes the block collected so far into a Question, then the
                // current line begins a new block. rawOptionList holds the option lines seen since
                // the last flush; while it is empty, an option-like line only counts as an option
                // for this check if it carries the tag A or a.
                if (IsQuestionMainTitle(str, SCORE_TYPE.EVERY_QUESTION, rawOptionList, sm, strPreList, strSuccList))
                {
                    // Fresh receiver for trailing text. ParseRawQueStrListTOQuestion fills it as
                    // an INFORMATION entry when extra lines follow the options, and it is then
                    // added right after the question.
                    Question queOtherInfo = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
                    sm = STATE_MACHINE.MAIN_TITLE;
                    Question newQue = ParseRawQueStrListTOQuestion(strPendingList, curType, curScore, queOtherInfo);
                    // Consecutive INFORMATION blocks, such as several blocks of instructions, are
                    // merged into the earlier entry's title with a newline instead of producing a
                    // new entry. The merge needs more than one entry to be in ret already.
                    if (ret.Count > 1 && newQue.Type == QUESTION_TYPE.INFORMATION && ret[ret.Count - 1].Type == QUESTION_TYPE.INFORMATION)
                    {
                        ret[ret.Count - 1].Title += "\n" + newQue.Title;
                    }
                    else
                    {
                        ret.Add(newQue);
                        if (queOtherInfo.Type == QUESTION_TYPE.INFORMATION && !StringTool.CheckStringNullOrSpaceOrEmpty(queOtherInfo.Title))
                        {
                            ret.Add(queOtherInfo);
                        }
                    }
                    // Both lists belong to the block just flushed, so they are cleared before the
                    // new block starts.
                    rawOptionList.Clear();
                    strPendingList.Clear();
                    // A section header such as "二、多选题（每题2分）" comes back as TYPE_INFORMATION, and
                    // its type word becomes the default for later blocks until the next header.
                    // The header block is flushed only when the next question starts, so this
                    // update is in place before that question's own block is flushed.
                    if (newQue.Type == QUESTION_TYPE.TYPE_INFORMATION )
                    {
                        curType = GetQuestionTypeFromString(newQue.Title);
                        newQue.ClaimType = curType;
                        if (HasQuestionScoreComment(newQue.Title))
                        {
                            // Example: "每题2.5分" sets curScore to 2.5. A header without such a
                            // phrase leaves the earlier value in place, and that value starts at
                            // -1.
                            curScore = GetQuestionScoreAsAgression(newQue.Title);
                        }
                    }
                    // 出现新的题目，退出表格状态
                    isInTable = false;
                    // Lines buffered from a table that had no closing line go to the head of the
                    // new block, before its start line, and the table state ends.
                    if (strTableBuffList.Count > 0)
                    {
                        foreach (string s in strTableBuffList)
                        {
                            strPendingList.Add(s);
                        }
                        strTableBuffList.Clear();
                    }
                    // The start line opens the new block, so ParseRawQueStrListTOQuestion sees the
                    // ID line first for every block after the first.
                    strPendingList.Add(str);
                    continue;
                }
                else if (IsQuestionOption(str))
                {
                    // Option lines are recorded in two places. rawOptionList changes how
                    // IsQuestionMainTitle treats later option-like lines, and the block itself
                    // keeps the line. Buffered table lines are flushed into the block before the
                    // option, just as for a question start.
                    rawOptionList.Add(str);
                    sm = STATE_MACHINE.OPTION;
                    isInTable = false;
                    if (strTableBuffList.Count > 0)
                    {
                        foreach (string s in strTableBuffList)
                        {
                            strPendingList.Add(s);
                        }
                        strTableBuffList.Clear();
                    }
                    strPendingList.Add(str);
                    continue;
                }
                // 在表格中，将换行符缓冲，遇到其他模式时刷新
                if (isInTable)
                {
                    // Inside an open table, lines that are neither a question start nor an option
                    // are held back. They are dropped at the closing line, or flushed into the
                    // block when a start or option line arrives.
                    strTableBuffList.Add(str);
                    continue;
                }
                else
                {
                    strPendingList.Add(str);
                }
            }
            // Flushes the last block. This step always leaves at least one entry in ret, either by
            // adding one or by merging into an entry that already exists, so ret[0] below exists.
            Question haveInfo = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
            Question que2 = ParseRawQueStrListTOQuestion(strPendingList, curType, curScore, haveInfo);
            if (ret.Count > 0 && que2.Type == QUESTION_TYPE.INFORMATION && ret[ret.Count - 1].Type == QUESTION_TYPE.INFORMATION)
            {
                ret[ret.Count - 1].Title += "\n" + que2.Title;
            }
            else
            {
                ret.Add(que2);
                if (haveInfo.Type == QUESTION_TYPE.INFORMATION && !StringTool.CheckStringNullOrSpaceOrEmpty(haveInfo.Title))
                {
                    ret.Add(haveInfo);
                }
            }
            // A short leading information entry, not blank and under 30 characters, is taken as
            // the paper's title, e.g. a first line "期末考试" before question 1.
            if (!StringTool.CheckStringNullOrSpaceOrEmpty(ret[0].Title) && ret[0].Type == QUESTION_TYPE.INFORMATION && ret[0].Title.Length < 30)
            {
                ret[0].Type = QUESTION_TYPE.PAPER_TITLE;
            }
            return ret;
        }

        // 根据正则表达式可能匹配的相对位置给分
        private int GetPatternScoreBySingleMatch(string s, Match m)
        {
            // Rates where one match sits: 100 at the start of the text or after a newline, 50
            // after a space or a non-breaking space (char 160), and 0 elsewhere. In the later
            // checks Index is above 0, so s[m.Index - 1] is in range.
            if (m.Index == 0 || s[m.Index - 1] == '\n')
            {
                return 100;
            }
            else if (s[m.Index - 1] == ' ' || s[m.Index - 1] == (char)160)
            {
                return 50;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 when any two entries are equal and 1 otherwise. The nested loop compares every
        /// ordered pair, so n entries cost n*n comparisons.
        /// </summary>
        private int HasSameOptionTitle(List<string> slist)
        {
            for (int i = 0; i < slist.Count; i++)
            {
                for (int j = 0; j < slist.Count; j++)
                {
                    if (i != j && slist[i] == slist[j])
                    {
                        return 0;
                    }
                }
            }
            return 1;
        }

        private double GetPatternScoreByMatchCollection(string s, MatchCollection mc)
        {
            List<string> repeatOption = new List<string>();
            if (mc.Count == 0)
            {
                return 0;
            }
            int score = 0;
            foreach (Match m in mc)
            {
                int ms = GetPatternScoreBySingleMatch(s, m);
                score += ms;
                if (ms > 0)
                {
                    string strRemoveTag = CombineStringArrayToSingle(REGEX_OPTION_TAG);
                    string pattern_remove = String.Format("[^{0}]", strRemoveTag);
                    repeatOption.Add(Regex.Replace(s.Substring(m.Index, m.Length), pattern_remove, ""));
                }
            }

            // Average position score of all the matches. For example, matches rated 100, 100, 50
            // and 0 give 250 / 4 = 62.5. With no matches the method returns 0 before dividing.
            return (double)score / (double)mc.Count;
        }

        private string GetOptionPatternFromList(List<string> slist, out bool all_empty, bool inMainTitle = false)
        {
            // Picks one option pattern for a group of lines by trying every separator, then every
            // tag family, on the lines joined with newlines. slist must hold at least one line,
            // because slist[0] is read without a check.
            double[] score_array = new double[REGEX_OPTION_SUCC.Length];
            int[] count_array = new int[REGEX_OPTION_SUCC.Length];
            string all = slist[0];
            for (int i = 1; i < slist.Count; i++)
            {
                all += "\n" + slist[i];
            }

            string strRemove = CombineStringArrayToSingle(REGEX_OPTION_TAG);

            for (int i = 0; i < REGEX_OPTION_SUCC.Length; i++)
            {
                // 主干中不使用 \s+ 作为选项后缀
                if (inMainTitle && REGEX_OPTION_SUCC[i] == "\\s+")
                {
                    score_array[i] = 0;
                    count_array[i] = 0;
                    continue;
                }
                else if (REGEX_OPTION_SUCC[i] == "")
                {
                    score_array[i] = 0;
                    count_array[i] = 0;
                    continue;
                }

                // Candidate for separator i: optional opening parentheses, exactly one character
                // from any tag range, then the separator. With "\." it matches "A.", "(b." or
                // "①.".
                string r = REGEX_OPTION_PREV[0] + String.Format("[{0}]", strRemove) + "{1}" + REGEX_OPTION_SUCC[i];
                MatchCollection mc = Regex.Matches(all, r);
                score_array[i] = GetPatternScoreByMatchCollection(all, mc);
                count_array[i] = mc.Count;
            }

            // The winner maximizes average score times match count, so several well-placed matches
            // beat a few. Example: for "A. 北京\nB. 上海" the "\." candidate finds "A." at the start
            // and "B." after the newline, 100 each, for 100 * 2 = 200; candidates such as ":" or
            // "、" find nothing and score 0.
            int bestIndex = -1;
            double score = -1;
            for (int i = 0; i < score_array.Length; i++)
            {
                if (score_array[i] * count_array[i] > score)
                {
                    bestIndex = i;
                    score = score_array[i] * count_array[i];
                }
                else if (score_array[i] * count_array[i] == score) // 存在两个值比较
                {
                    // On an equal product the higher average score wins, so fewer well-placed
                    // matches beat more badly placed ones. bestIndex is never -1 here, because the
                    // first entry always beats the starting value of -1 (0 > -1).
                    bestIndex = score_array[i] > score_array[bestIndex] ? i : bestIndex;
                }
            }
            
            // all_empty is set when no separator produced a well-placed match, meaning every
            // product is 0. bestIndex then stays at 0, the ":" separator, because only a strictly
            // greater product replaces it.
            if (score == 0)
            {
                all_empty = true;
            }
            else
            {
                all_empty = false;
            }

            // 返回选项前缀字母的部分，这里引入一个分值用于判断。一般而言，取最大值
            List<string> options_tag = new List<string>();
            for (int i = 0; i < REGEX_OPTION_TAG.Length; i++)
            {
                options_tag.Add(String.Format("[{0}]", REGEX_OPTION_TAG[i]));
            }

            // Second pass: using the winning separator, choose the tag family with the most
            // matches at the start of the text or after whitespace. Ties keep the earlier family.
            int tag_knl = 0;
            int count = -1;
            string remove_tag = "";
            for (int i = 0; i < options_tag.Count; i++)
            {
                string use_pattern = REGEX_OPTION_SUCC[bestIndex];
                if (all_empty && !inMainTitle)
                {
                    // When no separator is usable outside a stem, a tag is expected to run
                    // straight into its content. The suffix becomes any non-space character
                    // outside that family, as in "A北京".
                    use_pattern = String.Format("[^{0}\\s]", REGEX_OPTION_TAG[i]);
                }
                string r = "(^|\\s+)" + REGEX_OPTION_PREV[0] + options_tag[i] + "{1}" + use_pattern;
                MatchCollection mc = Regex.Matches(all, r);
                if (mc.Count > count)
                {
                    tag_knl = i;
                    count = mc.Count;
                    remove_tag = use_pattern;
                }
            }
            // The returned pattern also accepts a tag after a newline, a semicolon or an opening
            // parenthesis, so options are found whether they sit on one line or across lines. For
            // the example above it is "(^|\n|\s+|;|\(|（)(\(|（)*[A-Z]{1}\.".
            return "(^|\n|\\s+|;|\\(|（)" + REGEX_OPTION_PREV[0] + options_tag[tag_knl] + "{1}" + remove_tag;
        }

        private List<QueOption> GetQuestionOptionListFromRawOptions(List<string> slist, List<int> startPos = null, 
            List<string> patternList = null, bool inMainTitle=false)
        {
            List<QueOption> ret = new List<QueOption>();
            // all_empty 主要用于判断当前选项是空行还是带有 A 
            bool all_empty = false;
            // Builds QueOption entries from option lines. One pattern is chosen for the whole
            // group, the lines are joined with newlines, and each match starts an option whose
            // text runs up to the next match. If patternList is given, the chosen pattern is
            // appended to it so the caller can strip the tags from a stem.
            string curPattern = GetOptionPatternFromList(slist, out all_empty, inMainTitle);
            if (patternList != null)
            {
                patternList.Add(curPattern);
            }
            bool haveMatched = false;
            // When startPos is given, it is reset to the index within slist of the first line that
            // contains a match. ParseRawQueStrListTOQuestion maps that index back to block
            // positions to find where the stem ends.
            for (int i = 0; i < slist.Count; i++)
            {
                MatchCollection mc = Regex.Matches(slist[i], curPattern);
                if (mc.Count > 0 && mc.Count > 0 && !haveMatched)
                {
                    haveMatched = true;
                    if (startPos != null)
                    {
                        startPos.Clear();
                        startPos.Add(i);
                        break;
                    }
                }
            }
            // 修改判断方式
            string all = AgressStrListToString(slist, 0, slist.Count);
            MatchCollection mcc = Regex.Matches(all, curPattern);
            string strRemoveTag = CombineStringArrayToSingle(REGEX_OPTION_TAG);
            string pattern_remove = String.Format("[^{0}]", strRemoveTag);
            // For each match except the last, the title keeps only the match's tag characters
            // ("\nB." gives "B"), and the content is the trimmed text up to the next match.
            // Example: "A. 北京\nB. 上海" yields A with "北京" and B with "上海".
            for (int i = 0; i < mcc.Count - 1; i++)
            {
                int length = mcc[i + 1].Index - mcc[i].Index - mcc[i].Length;

                QueOption curOption = new QueOption("", "");
                curOption.title = Regex.Replace(all.Substring(mcc[i].Index, mcc[i].Length), pattern_remove, "");
                string pre_content = Regex.Replace(all.Substring(mcc[i].Index, mcc[i].Length), String.Format("[{0}]", strRemoveTag), "");
                pre_content = pre_content.Trim();
                curOption.content = all.Substring(mcc[i].Index + mcc[i].Length, length);
                curOption.content = curOption.content.Trim();
                // Under the all_empty pattern the match has swallowed the first content character,
                // as in "A北" from "A北京", so it is put back: pre_content "北" plus content "京" gives
                // "北京".
                if (all_empty)
                {
                    curOption.content = pre_content + curOption.content;
                }
                ret.Add(curOption);
            }
            // The last match's content runs to the end of the joined text. With no matches at all,
            // the result is an empty list.
            if (mcc.Count > 0)
            {
                int length = all.Length - mcc[mcc.Count - 1].Index - mcc[mcc.Count - 1].Length;

                QueOption curOption = new QueOption("", "");
                curOption.title = Regex.Replace(all.Substring(mcc[mcc.Count - 1].Index, mcc[mcc.Count - 1].Length), pattern_remove, "");
                string pre_content = Regex.Replace(all.Substring(mcc[mcc.Count - 1].Index, mcc[mcc.Count - 1].Length), String.Format("[{0}]", strRemoveTag), "");
                pre_content = pre_content.Trim();
                curOption.content = all.Substring(mcc[mcc.Count - 1].Index + mcc[mcc.Count - 1].Length, length);
                curOption.content = curOption.content.Trim();

                if (all_empty)
                {
                    curOption.content = pre_content + curOption.content;
                }
                ret.Add(curOption);
            }

            return ret;
        }

        /// <summary>
        /// 目前几种状态机
        ///    A. 使用正则表达式去匹配 1., A........等等
        ///    Ｂ．表格环境
        ///    Ｃ. 别的
        ///  规则
        ///  第一行是主题
        ///  下面是内容
        /// ------
        ///  1. xxxxxxxxxx
        ///  A. xxx
        ///  B. xxx
        ///  C. xxx
        ///  D. xxx
        /// 
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        protected bool IsQuestionMainTitle(string s, SCORE_TYPE stype, 
                                            List<string> curRawOptionList, 
                                            STATE_MACHINE state = STATE_MACHINE.MAIN_TITLE,
                                            List<string> strPreList = null,
                                            List<string> strSuccList = null)
        {
            // 去除标识符干扰，如果是图片，换成 ""
            string modify_s = PurifyTagStr(s);

            // 过滤带前置唯一标识符（数字或拉丁序列）试题、试卷总信息，类型信息
            if (JudgeByPatternArray(modify_s, REGEX_TO_ID))
            {
                // Image markers were removed first, so a line such as "#Img:3#1. ..." still
                // matches an ID prefix. A match here returns before any of the checks below.
                return true;
            }

            //  过滤选项行
            if (IsQuestionOption(modify_s, curRawOptionList))
            {
                // Lines that pass the option test do not start a question, and neither do
                // explanation or answer lines. While the block has no options yet, "A. 是" is held
                // back here, but "C. ..." falls through to the blank-line rule below.
                return false;
            }

            //  过滤解析行
            if (IsQuestionExplain(modify_s))
            {
                return false;
            }

            // 过滤带 “答案:" 标识符的行、【】可能会影响连词的使用
            if (IsQuestionAnswer(modify_s))
            {
                return false;
            }

            // 增加判断，如果当前状态是主干状态，还是不应该继续判断
            if (state == STATE_MACHINE.MAIN_TITLE)
            {
                // Directly after a question-start line, a line without an ID prefix stays part of
                // that stem.
                return false;
            }

            // Without an ID, a line starts a question only after three blank lines. strPreList is
            // stored nearest first, so the loop walks from the farthest line towards the nearest
            // and stops at the first non-blank one. countUp reaches 3 only when all three earlier
            // lines are blank, which also needs at least three lines before this one.
            int countUp = 0;
            bool upIsEmpty = true;
            if (strPreList != null)
            {
                for (int i = strPreList.Count - 1; i >= 0; i--)
                {
                    if (String.IsNullOrWhiteSpace(strPreList[i]) || String.IsNullOrEmpty(strPreList[i]))
                    {
                        if (upIsEmpty)
                        {
                            countUp++;
                        }
                    }
                    else
                    {
                        upIsEmpty = false;
                        break;
                    }
                }
            }
            if (countUp >= 3) 
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both helpers run the same test: whether any REGEX_TO_TYPE pattern occurs anywhere in s.
        /// </summary>
        protected bool IsQuestionTypeComment(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_TYPE);
        }

        protected bool HasQuestionTypeComment(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_TYPE);
        }

        protected bool HasQuestionScoreComment(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_SCORE_IN_MAINTITLE);
        }

        /// <summary>
        /// 判断是不是选项行
        /// 尚无候选选项时，额外要求首个选项为 A 或 a
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        protected bool IsQuestionOption(string s, List<string> curRawOptionList = null)
        {
            // Without a list, or with a non-empty one, the result is this plain pattern test.
            bool hasOption = JudgeByPatternArray(s, REGEX_TO_OPTION);

            // With an empty option list, the line is parsed as an option group on its own and
            // accepted only if one option is titled "A" or "a". A block's first option line must
            // therefore start the lettering: "A. 是 B. 否" passes and "C. 其他" does not.
            if (hasOption && curRawOptionList != null && curRawOptionList.Count == 0)
            {
                List<string> slist = new List<string>();
                slist.Add(s);
                List<QueOption> querOptionList = GetQuestionOptionListFromRawOptions(slist, null, null, false);
                foreach (QueOption que in querOptionList)
                {
                    if (que.title == "A" || que.title == "a")
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return hasOption;
            }
        }

        protected bool IsQuestionAnswer(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_ANSWER);
        }

        protected bool IsQuestionExplain(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_EXPLAIN);
        }

        public bool hasScoreInMaintitle(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_SCORE_EVERY_MAINTITLE);
        }

        protected bool IsQuestionScore(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_SCORE);
        }

        private double ParseScoreFromScoreString(string s, int mode=0)
        {
            string score = "";
            // Mode 0 reads a whole-line score such as "分数:3"; any other mode reads a bracketed
            // score inside a stem such as "[1.5分]". Everything except digits and dots is stripped,
            // so "[1.5分]" gives 1.5. No match gives -1.
            if (mode == 0)
            {
                score = GetSubStrByPatternArray(s, REGEX_TO_SCORE, false);
            }
            else
            {
                score = GetSubStrByPatternArray(s, REGEX_TO_SCORE_EVERY_MAINTITLE, false);
            }
            string purify_score = System.Text.RegularExpressions.Regex.Replace(score, "[^\\d\\.]", "");
            if (!string.IsNullOrEmpty(purify_score))
            {
                return double.Parse(purify_score);
            }
            return -1;
        }

        private bool JudgeByPatternArray(string s, string[] patterns)
        {
            // Returns true when any pattern matches somewhere in s; the patterns carry their own
            // anchors. Every pattern is compiled and tested, even after a hit.
            bool ret = false;
            foreach (string p in patterns)
            {
                Regex reg = new Regex(p);
                ret |= reg.IsMatch(s);
            }

            return ret;
        }

        private string GetSubStrByPatternArray(string s, string[] patterns, bool printLog=false)
        {
            // Returns the first match of the first pattern, in array order, that matches s at all,
            // or an empty string when none does. Later patterns are not consulted, even if they
            // would match earlier in s. printLog only writes the match position and text to the
            // console.
            Regex r = null;
            bool existR = false;
            foreach (string p in patterns)
            {
                Regex reg = new Regex(p);
                if (reg.IsMatch(s))
                {
                    r = reg;
                    existR = true;
                    break;
                }
            }

            if (!existR)
            {
                return "";
            }

            Match m = r.Match(s);
            if (printLog)
            {
                System.Console.WriteLine("[debug] GetSubStrBByPatternArray");
                System.Console.WriteLine(s);
                System.Console.WriteLine(m.Index + ", " + m.Length + ", " + s.Substring(m.Index, m.Length));
                System.Console.WriteLine("[debug] GetSubStrBByPatternArray end");
            }
            return s.Substring(m.Index, m.Length);
        }

        // 用于匹配选项和md语法
        private List<string> GetSubStrListByPatternArray(string s, string[] patterns, bool printLog=false)
        {
            // Works like GetSubStrByPatternArray but returns every match of the first matching
            // pattern, in order of position. The list is empty when no pattern matches.
            List<string> ret = new List<string>();
            string rp = "";
            bool existR = false;

            foreach (string p in patterns)
            {
                Regex reg = new Regex(p);
                if (reg.IsMatch(s))
                {
                    rp = p;
                    existR = true;
                    break;
                }
            }

            if (existR)
            {
                MatchCollection mc = Regex.Matches(s, rp);
                foreach (Match mat in mc)
                {
                    ret.Add(s.Substring(mat.Index, mat.Length));
                }
            }

            return ret;
        }

        // 获取除了指定内容，其他内容
        public string GetOtherSubStrByPatternArray(string s, string[] patterns, string replace="", bool forceEmpty=false)
        {
            // Applies every pattern in turn, each one replacing all of its matches in the output
            // of the previous one; forceEmpty overrides replace with an empty string. Example with
            // REGEX_TO_ID: "3. 题干" becomes " 题干", keeping the leading space.
            string ret = s;
            foreach (string p in patterns)
            {
                Regex reg = new Regex(p);
                replace = forceEmpty ? "" : replace;
                ret = reg.Replace(ret, replace);
            }
            return ret;
        }

        // 如果原题带答案，会将答案带入
        public int GetQuestionIDFromString(string s, Question que = null, ANSWER_TYPE atype = ANSWER_TYPE.NONE)
        {
            // 获取第一个匹配的子串
            string strMatch = GetSubStrByPatternArray(s, REGEX_TO_ID);
            // 去除 IDs 不需要过滤的符号
            string numberS = strMatch;
            // Digits take priority: if the matched prefix holds any digit, only the digits are
            // kept, so "(12)." gives "12". Otherwise only the Chinese numerals are kept, so "二、"
            // gives "二".
            if (System.Text.RegularExpressions.Regex.IsMatch(numberS, "\\d"))
            {
                numberS = System.Text.RegularExpressions.Regex.Replace(numberS, "[^\\d]", "");
            }
            else
            {
                numberS = System.Text.RegularExpressions.Regex.Replace(numberS, "[^一二三四五六七八九十]", "");
            }

            // Two-numeral forms are read as 1 followed by the value of the second numeral, so "十二"
            // becomes "12". Digit strings pass through unchanged because ZH_TO_NUM has no digit
            // keys, and a single numeral maps directly, so "三" becomes "3".
            if (numberS.Length > 1)
            {
                int first = 1;
                if (ZH_TO_NUM.ContainsKey(numberS.Substring(1, 1)))
                {
                    numberS = first + ZH_TO_NUM[numberS.Substring(1, 1)];
                }
            }
            else
            {
                if (ZH_TO_NUM.ContainsKey(numberS))
                {
                    numberS = ZH_TO_NUM[numberS];
                }
            }

            // When there is no ID prefix, numberS is empty and the ID is -1.
            int number = -1;
            if (!string.IsNullOrEmpty(numberS))
            {
                number = int.Parse(numberS);
            }

            // 不论是在选择题干中还是选项中识别到答案，直接以选项的参数为对象（不分选项是否能否被认为有条理可信），
            // 这样做的目的是：我们认为，答案是重要的标识有利于给选项添加描述，而一旦描述被添加出现，匹配一切选项为描述的选择属性
            if (que != null && System.Text.RegularExpressions.Regex.IsMatch(strMatch, "[a-zA-Z]+"))
            {
                // Letters after the number, as in "3AB.", are read as an answer. Every ID form
                // allows only non-Latin characters before those letters, so the first Latin run in
                // s is the ID's letters. They are appended to que.Answer only if each one occurs
                // in some option title, so the options must already be parsed.
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "[a-zA-Z]+");
                string lateAnswer = s.Substring(m.Index, m.Length);
                bool haveAnswerInOptions = true;
                for (int i = 0; i < lateAnswer.Length; i++)
                {
                    haveAnswerInOptions &= AnswerInOptionTitle(lateAnswer[i], que.Options);
                }
                if (haveAnswerInOptions && que != null)
                {
                    que.Answer += lateAnswer;
                }
            }
            return number;
        }

        public QUESTION_TYPE GetQuestionTypeFromString(string s)
        {
            // Falls back to SINGLE_CHOICE when no type word is found or the matched word is not a
            // key in ZH_TO_TYPE. For example, "（单项选择题）" finds "单项选择题", which maps to
            // SINGLE_CHOICE.
            string strMatchDest = GetSubStrByPatternArray(s, REGEX_TO_TYPE);
            if (ZH_TO_TYPE.ContainsKey(strMatchDest))
            {
                return ZH_TO_TYPE[strMatchDest];
            }
            return QUESTION_TYPE.SINGLE_CHOICE;
        }

        public double GetQuestionScoreAsAgression(string s)
        {
            // Example: "三、判断题（每小题1.5分）" matches "每小题1.5分", and removing everything except digits
            // and dots leaves "1.5". Without a match the result is -1.
            string strMatchDest = GetSubStrByPatternArray(s, REGEX_TO_SCORE_IN_MAINTITLE);
            string destNumber = System.Text.RegularExpressions.Regex.Replace(strMatchDest, "[^\\d\\.]", "");
            if (!string.IsNullOrEmpty(destNumber))
            {
                return double.Parse(destNumber);
            }
            return -1;
        }

        // for 题干中包含答案的情形
        public string GetQuestionMainTitleFromString(string s, Question que, ANSWER_TYPE atype = ANSWER_TYPE.EVERY_QUESTION_DEPENDENCY,
            bool onlyReplaceAnswer = false)
        {
            // The ID prefix is removed first, so the returned stem no longer carries it.
            string ret = GetOtherSubStrByPatternArray(s, REGEX_TO_ID);

            // 行为方式一
            // 只要有一次出现正确答案，就提取所有的作为答案
            if (atype == ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE)
            {
                // 过滤主干中的答案
                List<string> tmp = GetSubStrListByPatternArray(ret, REGEX_ANSWER_IN_MAINTITLE);
                List<string> matched_pattern_answer = new List<string>(); // 在以 REGEX_ANSWER_IN_MAINTITLE 的第一个正则表达式匹配的情形下
                // When a labelled answer such as "答案:B" is present, only those fragments are used,
                // and bracketed blanks in the stem are left alone.
                bool existPreferAnswerPattern = false;
                foreach (string mstr in tmp)
                {
                    if (Regex.IsMatch(mstr, REGEX_ANSWER_IN_MAINTITLE[0]))
                    {
                        existPreferAnswerPattern = true;
                        matched_pattern_answer.Add(mstr);
                    }
                }
                List<string> use_tmp = existPreferAnswerPattern ? matched_pattern_answer : tmp;
                // Alternation built from the REGEX_OPTION_TAG ranges. Each match inside a fragment
                // is one answer item, so "(AC)" adds "A" and "C" to AnswerList.
                string pattern_remove = "(";
                for (int i = 0; i < REGEX_OPTION_TAG.Length - 1; i++)
                {
                    pattern_remove += String.Format("[{0}]", REGEX_OPTION_TAG[i]) + "|";
                }
                pattern_remove += REGEX_OPTION_TAG[REGEX_OPTION_TAG.Length - 1] + ")";
                string pattern = pattern_remove;
                foreach (string s_ in use_tmp)
                {
                    foreach (Match m in Regex.Matches(s_, pattern + "{1}"))
                    {
                        string tmpAnswer = s_.Substring(m.Index, m.Length);
                        que.AnswerList.Add(tmpAnswer);
                    }
                    // A bracketed answer leaves its brackets behind as a blank, so "天空是(B)色的"
                    // becomes "天空是()色的". With onlyReplaceAnswer the whole fragment is removed
                    // instead, and a labelled "答案:B" fragment is always removed entirely.
                    string remove_s = onlyReplaceAnswer ? "" : Regex.Replace(s_, pattern, "");
                    if (Regex.IsMatch(s_, REGEX_ANSWER_IN_MAINTITLE[0]))
                    {
                        remove_s = "";
                    }
                    // string.Replace removes every occurrence of the fragment text, not only the
                    // matched one.
                    ret = ret.Replace(s_, remove_s);
                }
            }

            // A bracketed score such as "[2分]" in the original text sets que.Score. The score tag
            // itself stays in the returned stem.
            if (hasScoreInMaintitle(s) && que != null)
            {
                que.Score = ParseScoreFromScoreString(s, 1);
            }
            return ret;
        }

        public bool MainTitleHasOption(string s)
        {
            string strRemove = CombineStringArrayToSingle(REGEX_OPTION_TAG);
            string pattern_remove = String.Format("[{0}]", strRemove);
            // Returns true when some non-whitespace separator finds at least two tagged options in
            // s, e.g. "首都是 A.北京 B.上海" has two "X." matches. The loop stops before the last
            // separator, which is the empty one.
            for (int i = 0; i < REGEX_OPTION_SUCC.Length - 1; i++)
            {
                if (REGEX_OPTION_SUCC[i] == "\\s+")
                {
                    continue;
                }
                string pattern = REGEX_OPTION_PREV[0] + pattern_remove + "{1}" + REGEX_OPTION_SUCC[i];
                MatchCollection mc = Regex.Matches(s, pattern);
                if (mc.Count > 1)
                {
                    return true;
                }
            }

            return false;
        }

        public List<string> GetQuestionAnswerFromString(string s, bool questionEmpty=false)
        {
            List<string> ret = new List<string>();

            // All answer labels are removed first, so "【答案】AC" leaves "AC".
            string retAnswer_pre = GetOtherSubStrByPatternArray(s, REGEX_TO_ANSWER);
            if (questionEmpty)
            {
                ret.Add(retAnswer_pre);
            }
            else
            {
                // Each character from a tag range becomes one answer item, so "AC" gives ["A",
                // "C"]. An answer with no tag characters gives an empty list.
                string pattern = CombineStringArrayToPatternSingle(REGEX_OPTION_TAG);
                MatchCollection mc = Regex.Matches(retAnswer_pre, pattern);
                foreach (Match m in mc)
                {
                    ret.Add(retAnswer_pre.Substring(m.Index, m.Length));
                }
            }
            return ret;
        }

        public string GetQuestionExplainFromString(string s)
        {
            return GetOtherSubStrByPatternArray(s, REGEX_TO_EXPLAIN);
        }

        private bool AnswerInOptionTitle(char answer, List<QueOption> options)
        {
            // Character form: returns true if the character occurs anywhere in any option title,
            // so titles longer than one character also count.
            foreach (QueOption option in options)
            {
                for (int i = 0; i < option.title.Length; i++)
                {
                    if (answer == option.title[i])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // 判断答案是否是某些字符，options 需要是返回数值排序后
        private bool AnswerInOptionTitle(string answer, List<QueOption> options)
        {
            // String form: returns true only for an exact title match.
            foreach (QueOption option in options)
            {
                if (answer == option.title)
                {
                    return true;
                }
            }
            return false;
        }

        // 处理不符合的字符串
        private string HandleAnswerString(string curAnswer, List<QueOption> options)
        {
            // Keeps each character once, at its first position, and only if it appears in an
            // option title. For example, "BAB" with options A to D gives "BA".
            string finalAnswer = "";
            for (int i = 0; i < curAnswer.Length; i++)
            {
                bool haveAlreadySeen = false;
                for (int j = 0; j < i; j++)
                {
                    if (curAnswer[i] == curAnswer[j])
                    {
                        haveAlreadySeen = true;
                        break;
                    }
                }
                if (!haveAlreadySeen && AnswerInOptionTitle(curAnswer[i], options))
                {
                    finalAnswer += curAnswer[i];
                }
            }

            return finalAnswer;
        }

        // 探测是不是指定选项数量
        private bool HasPollingOptionLimit(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_OPTION_LIMIT);
        }

        private bool HasMultiPollingClaim(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_ALLOW_MULTI_POLLING);
        }

        // 输出指定数值参数
        private int GetPollingOptionLimit(string s, int default_limit = 1)
        {
            // Falls back to default_limit when parsing fails, e.g. when no limit phrase is found
            // (the digit string is empty) or the number is too large for int.
            int limit = 1;
            if (!Int32.TryParse(Regex.Replace(GetSubStrByPatternArray(s, REGEX_TO_OPTION_LIMIT), "[^\\d]", ""), out limit))
            {
                limit = default_limit; // 自定义默认极限
            }
            return limit;
        }

        // 探测判断题类型
        private Question GetJudgementAnswerInMainTitle(Question que, string[] judge_array)
        {
            // The pattern is an opening bracket or underscores, then one judgement token, then a
            // closing bracket or underscores. type2_remove collects every character of every token
            // for a character class.
            string type2_pattern_tag1 = "(\\[|\\(|_|_)+\\s*";
            string type2_pattern_tag2 = "\\s*(\\]|\\)|_|_)+";
            string type2_pattern_key = "";
            string type2_remove = "";
            for (int i = 0; i < judge_array.Length - 1; i++)
            {
                type2_pattern_key += judge_array[i] + "|";
                type2_remove += judge_array[i];
            }
            type2_pattern_key += judge_array[judge_array.Length - 1];
            type2_remove += judge_array[judge_array.Length - 1];
            string pattern = String.Format("{0}({1}){2}", type2_pattern_tag1, type2_pattern_key, type2_pattern_tag2);
            if (Regex.IsMatch(que.Title, pattern))
            {
                Match m = Regex.Match(que.Title, pattern);
                string matchS = que.Title.Substring(m.Index, m.Length);
                // The answer keeps only the characters that occur in some token, and those
                // characters are then cut out of the match in the stem. Example: "地球是圆的(√)" gives
                // Answer "√" and Title "地球是圆的()". Full-width parentheses are not among the
                // accepted delimiters.
                que.Answer = Regex.Replace(matchS, String.Format("[^{0}]", type2_remove), "");
                string remove = matchS.Replace(que.Answer, "");
                que.Title = que.Title.Replace(matchS, remove);
            }
            return que;
        }
        /// <summary>
        /// 当刚遇到主题时，开始解读这个里面的内容，因为这个里面的内容比较杂，这就是一个特供函数
        /// 从主题中提取出题干，然后继续从题干中提取出答案（即选择题ABCD，或者备选答案）
        /// ANSWERTYPE_1 主题中如果有答案，则把主题中的答案作为最终答案
        /// ANSWERTYPE_2 主题中如果有答案，则把主题中答案和后续提取的答案合并
        /// ANSWERTYPE_3 主题中如果有答案，则以下一行作为答案优先，提取主题答案作为辅助
        /// 
        /// 主要分成两种情况：
        ///     1. 如果有当前题型的题目，分割题目和选项，添加其他信息，这里面可以简单的提取选项作为一行，根据结束标志，结束该行
        ///     2. 如果没有当前题型的题目，判断选项是否存在
        ///         1. 检测不到选项，全部看做题目
        ///         2. 检测选项结果是，选项数过少，合并进主题中，一起视为题目
        /// </summary>
        /// <param name="strList"></param>
        /// <param name="curType"></param>
        /// <param name="curScore"></param>
        /// <returns></returns>
        private Question ParseRawQueStrListTOQuestion(List<string> listRawStrs, QUESTION_TYPE curType, double curScore, Question queOtherInfo = null)
        {
            // 创建空问题、选项缓存
            Question que = new Question(-1, "", -1, null, "", "", QUESTION_TYPE.SINGLE_CHOICE);
            // 记录 “选项” 列表中出现第一个选项的、紧邻的上一个序列
            List<int> option_list_start_pos = new List<int>();
            // option_list holds option lines plus their continuation lines. At the same index,
            // option_list_start_pos holds each line's position in listRawStrs.
            List<string> option_list = new List<string>();
            // 这个用于暂存候选答案
            List<string> answer_list = new List<string>();

            // 类型
            que.Type = curType;
            // 分值
            que.Score = curScore;

            // Each position is -1 until its kind of line appears, and then holds the index of the
            // last such line in listRawStrs. option_start_pos also moves forward with continuation
            // lines.
            STATE_MACHINE curState = STATE_MACHINE.START;
            int option_start_pos = -1;
            int answer_start_pos = -1;

            int explain_start_pos = -1;
            int explain_end_pos = -1;

            int score_start_pos = -1;

            // GetQuestionOptionListFromRawOptions fills this with the index, within option_list,
            // of the first line that matches the chosen option pattern.
            List<int> idx_list_find_option_start_pos_buf = new List<int>();
            for (int i = 0; i < listRawStrs.Count; i++)
            {
                string curS = listRawStrs[i];
                // Line kinds are tested in a fixed order: option, answer, explanation, score, then
                // continuation of the current state. An unmatched line after option lines counts
                // as more option text, and one after an answer label as more answer text.
                // Unmatched lines after an explanation or score line are not collected here.
                if (IsQuestionOption(curS))
                {
                    option_list.Add(curS);
                    option_list_start_pos.Add(i);
                    curState = STATE_MACHINE.OPTION;
                    option_start_pos = i;
                }
                // 如果是答案
                else if (IsQuestionAnswer(curS))
                {
                    curState = STATE_MACHINE.ANSWER;
                    answer_list.Add(curS);
                    answer_start_pos = i;
                }
                // 如果是解析行
                else if (IsQuestionExplain(curS))
                {
                    que.Explain = GetQuestionExplainFromString(curS);
                    curState = STATE_MACHINE.EXPLAIN; // 状态修改为解析行，主要用于增量式解析行
                    explain_start_pos = i;
                }
                // 如果是分值行
                else if (IsQuestionScore(curS))
                {
                    que.Score = ParseScoreFromScoreString(curS);
                    score_start_pos = i;
                    curState = STATE_MACHINE.SCORE;
                }

                // 当状态处于 OPTION 状态时，继续将元素放入选项缓存，准备在 IsQuestionAnswer 时刷新
                else if (curState == STATE_MACHINE.OPTION)
                {
                    option_list.Add(curS);
                    option_list_start_pos.Add(i);
                    option_start_pos = i;
                }
                // 同理，当状态处于 ANSWER 状态时，继续将元素放入答案缓存
                // 这一行的主要作用是对注释行为答案做兼容，让其可以解析在行
                else if (curState == STATE_MACHINE.ANSWER)
                {
                    answer_list.Add(curS);
                }
            }

            // 解析答案部分
            string pendingAnswer_ = AgressStrListToString(answer_list, 0, answer_list.Count);

            // 直接将得到的选项部分和上面的分值和类型一起合并成问题
            if (option_list.Count > 0)
            {
                // After parsing, the options are sorted by title with
                // QueOption.CompareQueOptionByTitle.
                que.Options = GetQuestionOptionListFromRawOptions(option_list, idx_list_find_option_start_pos_buf);
                que.Options.Sort(QueOption.CompareQueOptionByTitle);
            }

            int firstOptionPos = -1;
            if (idx_list_find_option_start_pos_buf.Count > 0)
            {
                firstOptionPos = idx_list_find_option_start_pos_buf[0];
            }
            string current = "";
            // The stem is every line before the first line that actually matches the option
            // pattern. Example: ["1. 题干", "补充", "A. x", "B. y"] gives option_list entries at
            // positions 2 and 3 and a first match at 0, so the stem is "1. 题干\n补充". Without
            // options, the stem ends before the later of the explanation and answer labels, or
            // covers the whole block.
            if (firstOptionPos >= 0)
            {
                current = AgressStrListToString(listRawStrs, 0, option_list_start_pos[firstOptionPos]);
            }
            else if (explain_start_pos >= 0 && explain_start_pos > answer_start_pos)
            {
                current = AgressStrListToString(listRawStrs, 0, explain_start_pos);
            }                
            else if (answer_start_pos >= 0 && answer_start_pos > explain_start_pos)
            {
                current = AgressStrListToString(listRawStrs, 0, answer_start_pos);
            }
            else
            {
                current = AgressStrListToString(listRawStrs, 0, listRawStrs.Count);
            }

            // 解析 ID
            que.ID = GetQuestionIDFromString(current, que, ANSWER_TYPE.NONE);
            // 解析主题
            ANSWER_TYPE atypeForReplaceMaintitleAnswer = ANSWER_TYPE.EVERY_QUESTION_IN_MAINTITLE;
            // The stem loses its ID prefix. Answers written inside it, in brackets or after an
            // inline "答案:", are moved to que.AnswerList.
            que.Title = GetQuestionMainTitleFromString(current, que, atypeForReplaceMaintitleAnswer,
                false);

            // 对于解析问题，采用增量式探测
            // 首先判断解析行位于什么位置，如果解析行位于ANSWER前
            //  >> i   (解析行) + i + 1... -->  (答案)
            // (答案)  i   (解析行) + i + 1... -->  下一题
            // But  if 解析行结束的 条件位置优先于 下一题，直接止步
            if (explain_start_pos > 0)
            {
                // Only an explanation label after the block's first line is extended here; the
                // loop already stored the label line's own text. The lines after it are appended
                // up to an end chosen by where answer and score lines fall. If no case below
                // applies, explain_end_pos stays -1 and nothing is appended.
                string strAppend = "";
                //  >> E wait while find answer or score
                if (answer_start_pos < explain_start_pos && score_start_pos < explain_start_pos)
                {
                    // With no answer or score label after the explanation, the explanation runs to
                    // the end of the block.
                    explain_end_pos = listRawStrs.Count;
                }
                else if (answer_start_pos > explain_start_pos && answer_start_pos < score_start_pos)
                {
                    explain_end_pos = answer_start_pos;
                }
                else if (answer_start_pos > explain_start_pos && score_start_pos < explain_start_pos)
                {
                    // Example: explanation at index 2, answer at 4 and no score (-1). The first
                    // two tests fail, this one sets the end to 4, and only index 3 is appended.
                    explain_end_pos = answer_start_pos;
                }
                else if (score_start_pos > explain_start_pos && answer_start_pos > score_start_pos && score_start_pos > 0)
                {
                    // A score label between the explanation and the answer ends the explanation at
                    // the score line.
                    explain_end_pos = score_start_pos;
                }
                else if (score_start_pos > explain_start_pos && answer_start_pos < explain_start_pos)
                {
                    explain_end_pos = score_start_pos;
                }
                // The appended lines are joined with newlines among themselves, but there is no
                // separator between them and the label line's text.
                strAppend = AgressStrListToString(listRawStrs, (explain_start_pos + 1), explain_end_pos);
                que.Explain += strAppend;
            }
            else if (answer_start_pos <= 0 && option_start_pos > 0 && option_start_pos + 1 < listRawStrs.Count - 1 && queOtherInfo != null)
            {
                // Trailing lines: with no answer label after index 0 and at least two lines after
                // the last option line, every later line is copied into queOtherInfo, each
                // followed by a newline, and marked INFORMATION. Example: six lines with the last
                // option at index 3 copy indices 4 and 5.
                for (int i = option_start_pos + 1; i < listRawStrs.Count; i++)
                {
                    queOtherInfo.Title += listRawStrs[i] + "\n";
                }
                queOtherInfo.Type = QUESTION_TYPE.INFORMATION;
            }

            // 如果当前没有选项或者没有答案是不行的！！！
            if (!que.IsEmpty())
            {
                // Answers from the answer lines are added after any answers taken from the stem.
                List<string> retAnswerList = GetQuestionAnswerFromString(pendingAnswer_);
                foreach (string s in retAnswerList)
                {
                    que.AnswerList.Add(s);
                }
                que.TranslateOptionAndAnswer();
                // 如果没有声明类型，试图扫描描述中的类型信息
                if (!(curType == QUESTION_TYPE.SINGLE_CHOICE || curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING))
                {
                    // 如果在正常选项之外，仍然能在描述中探测到选项（选项中提取选项不成立）
                    if (que.Options.Count < 2)
                    {
                        // Outside choice sections, fewer than two parsed options means the option
                        // lines were really stem text. They are appended to the stem, the stem is
                        // parsed again, the options are cleared and the section type is kept. With
                        // two or more options, the type set at the start stays. Judgement
                        // questions read their answer from a bracketed true or false mark.
                        current = current + AgressStrListToString(option_list, 0, option_list.Count);

                        que.Title = GetQuestionMainTitleFromString(current, que, atypeForReplaceMaintitleAnswer);
                        que.Type = curType; // 回收主题里面扫描到的类型描述
                        que.Options.Clear(); // 不应该加入任何的选项，如果当前扫描不到任何的选项是，不应该搜索选项
                        if (que.Type == QUESTION_TYPE.JUDGEMENT)
                        {
                            que = GetJudgementAnswerInMainTitle(que, REGEX_JUDGEMENT_CORRECT_WRONG);
                            que.GenerateJudegementType();
                        }
                    }    
                }
                // 存在一种情形，选择题，如果出现了多选，会出现（单选问题，切错误）
                // 故存在以下四种情形：（1）声明一种类型，文中不包含类型注释
                //                   （2）声明一种类型，文中包含类型注释
                //                   （3）不声明类型，有注释
                //                   （4）不声明类型，无注释
                // ************
                // 如果在题干中采集到设定的类型，再根据设定类型作出转换
                else if (HasQuestionTypeComment(que.Title))
                {
                    // In choice sections, a type word in the stem overrides the section type. For
                    // example, "（多选题）" inside a single-choice section makes the question
                    // MULTI_CHOICE.
                    que.Type = GetQuestionTypeFromString(que.Title);
                    // 投票题特异性处理
                    if (curType == QUESTION_TYPE.POLLING && que.Type == QUESTION_TYPE.MULTI_CHOICE)
                    {
                        que.Type = QUESTION_TYPE.POLLING_MULTI;
                        // A multiple-choice word in a polling section makes a multi-select poll.
                        // Its limit is the stated number, or the option count when no limit phrase
                        // is present.
                        que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title, que.Options.Count) : que.Options.Count; // 默认多选问卷，至多给出选项的数量
                    }
                    if (que.Type == QUESTION_TYPE.POLLING)
                    {
                        // A single poll reads its limit from the stem, defaulting to 1, and a
                        // limit above 1 makes it POLLING_MULTI. Otherwise a "可多选"-style claim
                        // makes it POLLING_MULTI with the option count as the limit, e.g. 4 for
                        // four options. Without such a claim it stays POLLING with limit 1.
                        que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title) : 1; // 采集单选问卷，默认至多选一项
                        que.Type = que.PollingOptionLimit > 1 ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                        if (que.Type == QUESTION_TYPE.POLLING) // 处理可多选情形
                        {
                            que.Type = HasMultiPollingClaim(que.Title) ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                            que.PollingOptionLimit = que.Type == QUESTION_TYPE.POLLING_MULTI ? que.Options.Count : 1; // 声明可选多项，至多给出选项数量
                        }
                    }
                }
                // 没有采集到设定类型注释，且声明为多选或问卷
                else if (curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING)
                {
                    // Without a type word, multiple-choice and polling sections keep their type,
                    // and polling questions get the same limit rules as above.
                    que.Type = curType;
                    if (que.Type == QUESTION_TYPE.POLLING)
                    {
                        que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title) : 1; // 采集单选问卷，默认至多选一项
                        que.Type = que.PollingOptionLimit > 1 ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                        if (que.Type == QUESTION_TYPE.POLLING) // 处理可多选情形
                        {
                            que.Type = HasMultiPollingClaim(que.Title) ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                            que.PollingOptionLimit = que.Type == QUESTION_TYPE.POLLING_MULTI ? que.Options.Count : 1; // 声明可选多项，至多给出选项数量
                        }
                    }
                }
                // 没有采集到设定类型注释，也没有声明题目类型，将按照是否现实出多个候选答案来探测单选题类
                else
                {
                    // Single-choice sections decide by the number of answers. "答案：AC" gives two
                    // items and MULTI_CHOICE, while one item or none gives SINGLE_CHOICE.
                    que.Type = que.AnswerList.Count > 1 ? QUESTION_TYPE.MULTI_CHOICE : QUESTION_TYPE.SINGLE_CHOICE;
                }
                // 如果不在题干环境中判断分值，就默认继续采集题干环境中的分值（一般是整卷的形式）
                if (que.Score == -1) // 如果没探测到和没声明分值，继续沿用上述探测到的环境绑定分值。
                {
                    // A question with no score of its own (-1) takes the section default, which
                    // may itself be -1.
                    que.Score = curScore;
                }
            }
            // 严肃点儿，先判断选项中，当前主干是否已经存在选项
            // 如果存在选项；则设置为选择类题目，将选项作为末尾选项，放回选项中
            else if (MainTitleHasOption(que.Title))
            {
                // Options written inside the stem, as in "首都是 A.北京 B.上海", are parsed with
                // inMainTitle set, so whitespace is not a separator. Each option's content is then
                // removed from the stem, and the tag pattern is removed too, leaving "首都是".
                List<string> tmpPattern = new List<string>();
                List<string> tmpS = new List<string>();
                tmpS.Add(que.Title);
                que.Options = GetQuestionOptionListFromRawOptions(tmpS, null, tmpPattern, true);
                que.Options.Sort(QueOption.CompareQueOptionByTitle);
                foreach (QueOption option in que.Options)
                {
                    if (option.content.Length > 0)
                    {
                        que.Title = que.Title.Replace(option.content, "");
                    }
                }
                if (tmpPattern.Count > 0 && que.Options.Count > 0)
                {
                    try
                    {
                        // The chosen option pattern is reused as a replacement pattern. Any
                        // exception from Regex.Replace is written to the console and leaves the
                        // stem as it was.
                        que.Title = Regex.Replace(que.Title, tmpPattern[0], "");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                // The stem is parsed again to pick up a bracketed score. With the default answer
                // type, this call does not move bracketed answers into AnswerList.
                que.Title = GetQuestionMainTitleFromString(que.Title, que);
                tmpPattern.Clear();
                
                if (!que.IsEmpty())
                {
                    if (!(curType == QUESTION_TYPE.SINGLE_CHOICE || curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING))
                    {
                        if (que.Options.Count < 2) // 如果在正常选项之外，仍然能在描述中探测到选项（选项中提取选项不成立）
                        {
                            // Outside choice sections, fewer than two inline options means they
                            // were not options. The stem is rebuilt from the original text in tmpS
                            // and parsed again, and the options are dropped.
                            current = AgressStrListToString(tmpS, 0, tmpS.Count);
                            que.Title = GetQuestionMainTitleFromString(current, que, atypeForReplaceMaintitleAnswer); // 重新探测一遍确保没有因为参数不对导致漏扫
                            que.Options.Clear();
                            que.Type = curType; // 回收主题里面扫描到的类型描述
                            if (que.Type == QUESTION_TYPE.JUDGEMENT)
                            {
                                que = GetJudgementAnswerInMainTitle(que, REGEX_JUDGEMENT_CORRECT_WRONG);
                                que.GenerateJudegementType();
                            }
                        }
                    }
                    else
                    {
                        // Same answer and type resolution as for separate option lines above,
                        // applied here to inline options.
                        List<string> retAnswerList = GetQuestionAnswerFromString(pendingAnswer_);
                        foreach (string s in retAnswerList)
                        {
                            que.AnswerList.Add(s);
                        }
                        que.TranslateOptionAndAnswer();

                        if (HasQuestionTypeComment(que.Title))
                        {
                            que.Type = GetQuestionTypeFromString(que.Title);
                            if (curType == QUESTION_TYPE.POLLING && que.Type == QUESTION_TYPE.MULTI_CHOICE)
                            {
                                que.Type = QUESTION_TYPE.POLLING_MULTI;
                                que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title, que.Options.Count) : que.Options.Count; // 默认多选问卷，至多给出选项的数量
                            }
                            if (que.Type == QUESTION_TYPE.POLLING)
                            {
                                que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title) : 1; // 采集单选问卷，默认至多选一项
                                que.Type = que.PollingOptionLimit > 1 ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                                if (que.Type == QUESTION_TYPE.POLLING) // 处理可多选情形
                                {
                                    que.Type = HasMultiPollingClaim(que.Title) ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                                    que.PollingOptionLimit = que.Type == QUESTION_TYPE.POLLING_MULTI ? que.Options.Count : 1; // 声明可选多项，至多给出选项数量
                                }
                            }
                        }
                        // 没有采集到设定类型注释，且声明为多选或问卷
                        else if (curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING)
                        {
                            que.Type = curType;
                            if (que.Type == QUESTION_TYPE.POLLING)
                            {
                                que.PollingOptionLimit = HasPollingOptionLimit(que.Title) ? GetPollingOptionLimit(que.Title) : 1; // 采集单选问卷，默认至多选一项
                                que.Type = que.PollingOptionLimit > 1 ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                                if (que.Type == QUESTION_TYPE.POLLING) // 处理可多选情形
                                {
                                    que.Type = HasMultiPollingClaim(que.Title) ? QUESTION_TYPE.POLLING_MULTI : QUESTION_TYPE.POLLING;
                                    que.PollingOptionLimit = que.Type == QUESTION_TYPE.POLLING_MULTI ? 2 : 1; // 声明可选多项，至多给出选项数量
                                }
                            }
                        }
                        // 没有采集到设定类型注释，也没有声明题目类型，将按照是否呈现出多个候选答案来探测单类选择题
                        else
                        {
                            que.Type = que.AnswerList.Count > 1 ? QUESTION_TYPE.MULTI_CHOICE : QUESTION_TYPE.SINGLE_CHOICE;
                        }

                        if (que.Score == -1)
                        {
                            que.Score = curScore;
                        }
                    }
                }
                else
                {
                    // 这里只扫描作答位置，当答案存在某些描述词句，必将失败
                    List<string> retAnswerList = GetQuestionAnswerFromString(pendingAnswer_);
                    foreach (string s in retAnswerList)
                    {
                        que.AnswerList.Add(s);
                    }
                    que.Answer = AgressStrListToString(que.AnswerList, 0, que.AnswerList.Count);

                    if (HasQuestionTypeComment(current))
                    {
                        // A block whose text holds a type word, such as the header "二、单选题（每题2分）",
                        // becomes TYPE_INFORMATION with the type in ClaimType.
                        // ParseContextToQuestion then switches its default type to it.
                        que.Type = QUESTION_TYPE.TYPE_INFORMATION;
                        que.ClaimType = GetQuestionTypeFromString(current);
                    }
                    else if (!(curType == QUESTION_TYPE.SINGLE_CHOICE || curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING))
                    {
                        // In non-choice sections the block is a question of the section type.
                        // Judgement questions read their answer from a bracketed mark in the stem.
                        que.Type = curType;
                        if (que.Type == QUESTION_TYPE.JUDGEMENT)
                        {
                            que = GetJudgementAnswerInMainTitle(que, REGEX_JUDGEMENT_CORRECT_WRONG);
                            que.GenerateJudegementType();
                        }
                    }
                    else
                    {
                        // In choice sections, a block with no options is plain information, and
                        // its title is the full stem text including any ID prefix.
                        que.Type = QUESTION_TYPE.INFORMATION; // 不做任何扫描
                    }

                    if (que.Type == QUESTION_TYPE.INFORMATION)
                    {
                        que.Title = current;
                    }
                }
            }
            // 既没有候选选项,也没有主干选项,给出信息
            else
            {
                // No option lines and no inline options: the handling is the same as in the inner
                // branch above.
                List<string> retAnswerList = GetQuestionAnswerFromString(pendingAnswer_);
                foreach (string s in retAnswerList)
                {
                    que.AnswerList.Add(s);
                }
                que.Answer = AgressStrListToString(que.AnswerList, 0, que.AnswerList.Count);

                if (HasQuestionTypeComment(current))
                {
                    que.Type = QUESTION_TYPE.TYPE_INFORMATION;
                    que.ClaimType = GetQuestionTypeFromString(current);
                }
                else if (!(curType == QUESTION_TYPE.SINGLE_CHOICE || curType == QUESTION_TYPE.MULTI_CHOICE || curType == QUESTION_TYPE.POLLING))
                {
                    que.Type = curType;
                    if (que.Type == QUESTION_TYPE.JUDGEMENT)
                    {
                        que = GetJudgementAnswerInMainTitle(que, REGEX_JUDGEMENT_CORRECT_WRONG);
                        que.GenerateJudegementType();
                    }
                }
                else
                {
                    que.Type = QUESTION_TYPE.INFORMATION; // 不做任何扫描
                }

                if (que.Type == QUESTION_TYPE.INFORMATION)
                {
                    que.Title = current;
                }
            }
            
            // An explanation that is only "略" once newlines and whitespace are removed is cleared.
            if (System.Text.RegularExpressions.Regex.Replace(que.Explain, "[\n\\s]", "") == "略")
            {
                que.Explain = "";
            }

            return que;
        }

        private string AgressStrListToString(List<string> slist, int lo, int hi)
        {
            // Joins slist[lo] through slist[hi - 1] with newlines and no trailing newline, and
            // returns an empty string when lo >= hi. Example: (["a", "b", "c"], 1, 3) gives
            // "b\nc".
            string ret = "";
            if (lo >= hi)
            {
                return ret;
            }
            for (int i = lo; i < hi - 1; i++)
            {
                ret += slist[i] + "\n";
            }
            if (hi > 0)
            {
                ret += slist[hi - 1];
            }
            return ret;
        }

        // 判断表格起始
        private bool IsTableTagStart(string s)
        {
            // The marker must be at the very start of s, so any text before "#Table:" keeps the
            // line out of table mode.
            return JudgeByPatternArray(s, REGEX_TO_TABLE_TAG_BEGIN);
        }

        // 判断表格结束
        private bool IsTableTagEnd(string s)
        {
            return JudgeByPatternArray(s, REGEX_TO_TABLE_TAG_END);
        }

        private bool CheckTableContent(List<string> contentList)
        {
            return false;
        }

        private string GetTableMagicWord(string s)
        {
            // Returns the first "#Table:N#" in s, or an empty string, in which case the closing
            // line adds nothing to the block.
            return GetSubStrByPatternArray(s, REGEX_TO_TABLE_MAGIC_WORD);
        }

        /// <summary>
        /// Removes "#Img:N#" tags so image placeholders do not affect line classification.
        /// </summary>
        public string PurifyTagStr(string s)
        {
            // Every marker is removed rather than replaced with a space, so the text on either
            // side joins up.
            return GetOtherSubStrByPatternArray(s, REGEX_TO_IMG_MAGIC_WORD);
        }
    }
}
