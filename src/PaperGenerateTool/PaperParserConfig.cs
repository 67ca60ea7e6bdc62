/*
 * Holds public, per-instance arrays of regular-expression strings for reading exam-paper text.
 * They match question numbering, question types, option limits, multi-select wording, scores,
 * answers, fill-in blanks, option labels, table and image placeholders, true/false words and
 * explanations. REGEX_TO_ALLOW_MULTI_POLLING holds plain words. REGEX_OPTION_TAG,
 * REGEX_OPTION_PREV and REGEX_OPTION_SUCC are fragments rather than full patterns: character
 * ranges without brackets, an optional opening parenthesis, and label endings, one of them empty.
 * In REGEX_TO_TYPE, 选择题 also occurs inside 多项选择题, so the order of that array matters if its
 * patterns are tried first to last.
 */
using Newtonsoft.Json.Linq;

namespace Rain.PaperGenerateTool {
    /// <summary>
    /// 试卷解析配置参数
    /// </summary>
    public class PaperParserConfig {
        /// <summary>
        /// 前置编号
        /// </summary>
        public string[] REGEX_TO_ID = new string[] { 
            @"^\s*\(?\d{1,3}\s?[a-zA-Z]*\)?(\.|、|．)"
            , @"^\s*例\d{1,3}[a-zA-Z]*(\.|、|．|\s)"
            , @"^\s*第\s*\d{1,3}[a-zA-Z]*\s*题?(\.|、|．|\s)"
            , @"^\s*\(?[^一二三四五六七八九十a-zA-Z]*(一|二|三|四|五|六|七|八|九|十){1,2}\)?(\.|、|．)" 
        };

        /// <summary>
        /// 题型
        /// </summary>
        public string[] REGEX_TO_TYPE = new string[] { 
            @"(多选题|多選題|多項選擇題|多项选择题|多项选择|multiple\schoice)"
            ,@"(填空题|填空|gap\sfilling|blank\sfilling)"
            ,@"(主观题|主觀題|简答题|簡答題|计算题|計算題|综合分析|綜合分析|综合解析|綜合解析|案例分析题|案例分析題|问答题|問答題|应用题|應用題|计算分析题|計算分析題|分析题|分析題|论述题|論述題|subjective\stopic)"
            ,@"(判断题|判斷題|judgement)"
            ,@"(投票题|投票題|調查問卷|调查问卷|polling)"
            ,@"(单选题|单项选择题|选择题|single\schoice)"
        };

        /// <summary>
        /// 限制选项
        /// </summary>
        public string[] REGEX_TO_OPTION_LIMIT = new string[] { 
            @"最多\d+项"
            ,@"可选\d+项"
            ,@"at most \d+"
        };

        /// <summary>
        /// 允许多选
        /// </summary>
        public string[] REGEX_TO_ALLOW_MULTI_POLLING = new string[] { "可多选", "多选题", "多选" };

        /// <summary>
        /// 识别题干行中得分
        /// </summary>
        public string[] REGEX_TO_SCORE_IN_MAINTITLE = new string[] { 
            @"(每题|每道题|每小题|每空)\s*\d+(\.\d+)?\s*分"
            ,@"the score of every question is \s*\d+(\.\d+)?\s*"
        };

        /// <summary>
        /// 题干行中每标题得分
        /// </summary>
        public string[] REGEX_TO_SCORE_EVERY_MAINTITLE = new string[]{
            @"(\(|\[|\<)+\d+(\.\d+)?分(\)|\]|\>)+"
        };

        /// <summary>
        /// 识别单独行得分
        /// </summary>
        public string[] REGEX_TO_SCORE = new string[] { @"^\s*分数:\d+(\.\d+)?$",@"^\s*score:\d+(\.\d+)?$"};
        /// <summary>
        /// 答案前置关键字
        /// </summary>
        public string[] REGEX_TO_ANSWER = new string[] { 
            @"^\s*(【|\[)?(答案|正确答案|正确选项)(】|\])?(：|\:)?"
            ,@"\s*(【|\[)?参考答案(】|\])?(：|\:)?"
            ,@"^\s*(【|\[)?答(】|\])?(：|\:)?"
            ,@"^\s*(【|\[)?(correct answer|answer)(】|\])?(：|\:)?"
        };

        /// <summary>
        /// 题干中识别答案
        /// </summary>
        public string[] REGEX_ANSWER_IN_MAINTITLE = new string[] { 
            @"(正确答案|答案|answer)(:|：)[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]+"
            ,@"(\[|\(|_|_)+\s*[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]+\s*(\]|\)|_|_)+"
        };

        /// <summary>
        /// 识别填空题题干中的答案
        /// </summary>
        public string[] REGEX_FILLBLANK_ANSWER_IN_MAINTITLE = new string[]{
            @"_+[^_,\.。，、;；]*_+"
            ,@"\([^\(\),\.。，、;；]*\)"
            ,@"\[[^\[\],\.。，、;；]*\]"
        };

        /// <summary>
        /// The character class covers ASCII brackets and parentheses, underscore and whitespace,
        /// but not full-width parentheses. Because of the *, the pattern also matches empty text at
        /// every position. Replacing its matches in "( B )" or "__B__" with nothing leaves "B".
        /// </summary>
        public string[] REGEX_TO_FILLBLANK_ANSWER_TAG = new string[]{
            @"[\[\(__\]\)\s]*"
        };

        /// <summary>
        /// 选项关键字
        /// </summary>
        public string[] REGEX_TO_OPTION = new string[] { 
            @"^\s*\(?[a-zA-ZＡ-Ｚａ-ｚ①-⑯甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥α-ω]{1}(\:|\.|\)\.|、|．|\)|）|\s)\s*"
            ,@"^\s*\(?[a-z][^a-z\s]"
            ,@"^\s*\(?[A-Z][^A-Z\s]"
            ,@"^\s*\(?[Ａ-Ｚ][^Ａ-Ｚ\s]"
            ,@"^\s*\(?[ａ-ｚ][^ａ-ｚ\s]"
            ,@"^\s*\(?[①-⑯][^①-⑯\s]"
            ,@"^\s*\(?[α-ω][^α-ω\s]"
            ,@"^\s*\(?[甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥][^甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥\s]"
        };

        /// <summary>
        /// 选项标记
        /// </summary>
        public string[] REGEX_OPTION_TAG = new string[] { 
            @"A-Z"
            , @"a-z"
            ,@"Ａ-Ｚ"
            , @"ａ-ｚ"
            , @"①-⑯"
            , @"甲乙丙丁戊己庚辛壬癸子丑寅卯辰巳午未申酉戌亥"
            , @"α-ω"
        };

        /// <summary>
        /// 选项正则表达式后置结尾
        /// </summary>
        public string[] REGEX_OPTION_SUCC = new string[] { @":",@"\.", @"\)\.", @"）.", @"）、", @"\)．", @"）．" , @"、", @"．",@"\)",@"）", @"\s+",@""};

        /// <summary>
        /// 选项正则表达式前置
        /// </summary>
        public string[] REGEX_OPTION_PREV = new string[] { @"(\(|（)*" };

        /// <summary>
        /// 表格标记开始前置部分
        /// </summary>
        public string[] REGEX_TO_TABLE_TAG_BEGIN = new string[] {
            @"^#Table:\d+#{{"
        };

        /// <summary>
        /// 表格标记结束前置部分
        /// </summary>
        public string[] REGEX_TO_TABLE_TAG_END = new string[] {
            @"^}}"
        };

        /// <summary>
        /// 表格替代魔法词
        /// </summary>
        public string[] REGEX_TO_TABLE_MAGIC_WORD = new string[]{
            @"#Table:\d+#"
        };

        /// <summary>
        /// 图片替代魔法词
        /// </summary>
        public string[] REGEX_TO_IMG_MAGIC_WORD = new string[] {
            @"#Img:\d+#"
        };

        /// <summary>
        /// 判断题判断类型正确答案
        /// </summary>
        public string[] REGEX_JUDGEMENT_CORRECT_WRONG = new string[] {
            @"正确",@"√",@"True",@"TRUE", @"true", @"T", @"对", @"Ｏ", @"O", @"错", @"错误",@"×","x","False", @"FALSE", @"false", @"F", @"Ｘ"
        };

        /// <summary>
        /// 题目解析
        /// </summary>
        public string[] REGEX_TO_EXPLAIN = new string[] { 
            @"^\s*(【|\[)?(解析|explain|analyse|评析)(】|\])?(：|\:)?"
        };
    }
}
