/*
 * Models one exam question: ID, title, score, options, a single answer string plus an answer list,
 * an explanation, and extra claim-type and polling-limit fields. Two methods rewrite a parsed
 * question in place. GenerateJudegementType gives judgement questions fixed A/B options and maps a
 * free-form true/false answer to a letter. TranslateOptionAndAnswer relabels the options A, B, C…
 * and converts the answer list to those letters. QuestionToString and QuestionToJson then render
 * the result as debug text and as a JSON object fragment.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rain.PaperGenerateTool
{
    public class Question
    {
        private int id;
        private QUESTION_TYPE type;
        private string title;
        private double score;
        private string answer;
        private string explain;
        private List<string> answerList;
        private QUESTION_TYPE claimType;
        private int pollingOptionLimit;
        private List<QueOption> options = new List<QueOption>();

        /// <summary>
        /// Options passed in are stored; when none are passed, the list starts empty, so callers fill Options
        /// afterwards.
        /// </summary>
        public Question(int _id = -1, string _title = "", int _score= -1,List<QueOption> _options = null
            , string _answer = "", string _explain = "", QUESTION_TYPE _type = QUESTION_TYPE.SINGLE_CHOICE)
        {
            id = _id;
            title = _title;
            // An int score is stored as double. -1 marks an unset score and, for id, an unset ID,
            // the same values Clear restores.
            score = _score;
            if(_options == null)
            {
                options = new List<QueOption>();
            }
            else
            {
                options = _options;
            }
            answer = _answer;
            answerList = new List<string>();
            explain = _explain;
            type = _type;
            // Claim type and polling limit are not constructor parameters, so every new question
            // starts at SINGLE_CHOICE and 0.
            claimType = QUESTION_TYPE.SINGLE_CHOICE;
            pollingOptionLimit = 0;
        }
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public double Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
            }
        }
        public List<QueOption> Options
        {
            get
            {
                //目的是让它永远不为空
                if(options == null)
                {
                    options = new List<QueOption>();
                }
                return options;
            }
            // A null set here is replaced by an empty list only on the next read through the
            // getter. Clear, IsEmpty, TranslateOptionAndAnswer and both render methods read the
            // field directly.
            set
            {
                options = value;
            }
        }
        public string Answer
        {
            get
            {
                return answer;
            }
            set
            {
                answer = value;
            }
        }
        public string Explain
        {
            get
            {
                return explain;
            }
            set
            {
                explain = value;
            }
        }
        public QUESTION_TYPE Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        /// <summary>
        /// TranslateOptionAndAnswer clears this list and then swaps in a new one, so a reference
        /// taken before that call ends up pointing at an empty list.
        /// </summary>
        public List<string> AnswerList
        {
            get
            {
                return answerList;
            }
            set
            {
                answerList = value;
            }
        }
        public int PollingOptionLimit
        {
            get
            {
                return pollingOptionLimit;
            }
            set
            {
                pollingOptionLimit = value;
            }
        }
        public QUESTION_TYPE ClaimType
        {
            get
            {
                return claimType;
            }
            set
            {
                claimType = value;
            }
        }

        /// <summary>
        /// Carries JsonIgnore, and no method in this class reads or sets it.
        /// </summary>
        [JsonIgnore]
        internal bool ShowPrompt;

        /// <summary>
        /// Type, claim type, polling limit and ShowPrompt are kept. The option list is emptied in
        /// place, and it may be the same list object a caller passed to the constructor or to
        /// Options.
        /// </summary>
        public void Clear()
        {
            id = -1;
            title = "";
            score = -1;
            options.Clear();
            answer = "";
            answerList.Clear();
            explain = "";
        }

        public bool IsEmpty()
        {
            // A question with no options counts as empty even when it has a title and an ID.
            return (ID == -1 && title == "" || options.Count == 0 || options == null);
        }

        /// <summary>
        /// 生成判断题的选项并转换答案
        /// </summary>
        public void GenerateJudegementType()
        {
            if(Type != QUESTION_TYPE.JUDGEMENT)
            {
                return;
            }
            // Any existing options are discarded, whatever their count.
            Options.Clear();
            Options.Add(new QueOption("A", "正确"));
            Options.Add(new QueOption("B", "错误"));
            //开始翻译答案
            string _answer = Answer;
            string[] s = new string[] { "正确", "√", "True", "TRUE", "true", "T", "对", "Ｏ", "O" };
            string[] s2 = new string[] { "错误", "×", "x", "Ｘ", "False", "FALSE", "false", "F" ,"错"};

            // An empty answer is left as it is. Otherwise it must equal one entry exactly: "true"
            // becomes "A", "错" becomes "B", and " true" with a leading space, or "yes", becomes
            // "".
            if (!string.IsNullOrEmpty(answer))
            {
                int result = 0;
                for(int i = 0; i < s.Length; i++)
                {
                    if(_answer == s[i])
                    {
                        result = 1;
                        break;
                    }
                }
                if(result == 0)
                {
                    for(int i = 0; i < s2.Length; i++)
                    {
                        if(_answer == s2[i])
                        {
                            result = 2;
                            break;
                        }
                    }
                }
                if(result > 0)
                {
                    answer = (result == 1) ? "A" : "B";
                }
                else
                {
                    answer = "";
                }
            }
        }

        /// <summary>
        /// 自动制图的专用，以后可能改，将A B C D答案与选项转成数字
        /// </summary>
        public void TranslateOptionAndAnswer()
        {
            // With no options, even the answer list is left untouched.
            if (options.Count == 0)
                return;
            Dictionary<string, char> _titleForOptions = new Dictionary<string, char>();
            for (int i = 0; i < options.Count; i++)
            {
                // Options are relabelled by position: the third option becomes "C", whatever its
                // old title was.
                char title = (char)('A' + i);
                if (!_titleForOptions.ContainsKey(options[i].title))
                {
                    _titleForOptions.Add(options[i].title, title);
                }
                else
                {
                    // When two options share an old title, that title maps to the later option's
                    // letter.
                    _titleForOptions[options[i].title] = title;
                }
                options[i].title = title.ToString();
            }

            // 将答案string列表转成新的选项标题
            if (answerList.Count > 0)
            {
                // The choice type is set from the count before unknown titles are dropped. For
                // example, ["2","9"] gives MULTI_CHOICE even if only "2" matches an option.
                type = (answerList.Count > 1) ? QUESTION_TYPE.MULTI_CHOICE : QUESTION_TYPE.SINGLE_CHOICE;
                List<string> newAnswers = new List<string>();
                for(int i = 0; i < answerList.Count; i++)
                {
                    if (_titleForOptions.ContainsKey(answerList[i]))
                    {
                        newAnswers.Add(_titleForOptions[answerList[i]].ToString());
                    }
                }
                answerList.Clear();
                answerList = newAnswers;

                answer = "";

                // Appends each letter once, keeping the answer list's order. With old titles
                // "1","2","3" and the answer list ["3","1","3"], the result is "CA". When the
                // answer list is empty, Answer keeps its old titles.
                for(int i = 0; i < answerList.Count; i++)
                {
                    bool flag = false;
                    for(int j = 0; j < answer.Length; j++)
                    {
                        if (answer[j] == answerList[i].ToCharArray()[0])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        answer += answerList[i];
                    }
                }
            }
            
        }

        public void Print()
        {
            Console.WriteLine(QuestionToString());
        }

        public string QuestionToString()
        {
            // The placeholders are out of order on purpose: they print id, type, score, then
            // title.
            string question_str = string.Format("id:{0}\ntype:{3}\nscore:{1}\nmainTitle:{2}\n", id, score, title, type);
            // The claim line is added only for TYPE_INFORMATION, and the polling limit only for
            // POLLING and POLLING_MULTI.
            if(type == QUESTION_TYPE.TYPE_INFORMATION)
            {
                question_str += string.Format("claim_type:{0}\n", claimType);
            }
            foreach (QueOption option in options)
            {
                question_str += string.Format("option:[title : {0}, content : {1}]\n", option.title, option.content);
            }
            if(type == QUESTION_TYPE.POLLING || type == QUESTION_TYPE.POLLING_MULTI)
            {
                question_str += string.Format("polling_options_limit:{0}\n", pollingOptionLimit);
            }
            question_str += string.Format("answer : {0}\n", answer);
            question_str += string.Format("explain : {0}\n", explain);
            return question_str;
        }

        /// <summary>
        /// Returns an empty string for an empty question unless its type is INFORMATION. Values are
        /// inserted with JSON escaping, and each object and option ends with a comma, so callers join
        /// these pieces themselves.
        /// </summary>
        public string QuestionToJson()
        {
            String output_string = "";
            if(!IsEmpty() || type == QUESTION_TYPE.INFORMATION)
            {
                // Only the main title, options, answer and explain are written; ID, score, type,
                // answer list, claim type and polling limit are left out.
                string main_title_field = "\"maintitle\":\"" + EscapeJson(title) + "\",";
                string options_field = "\"options\":[";
                foreach(QueOption option in options)
                {
                    options_field += "{\"title\":\"" + EscapeJson(option.title) + "\",\"content\":\"" + EscapeJson(option.content) + "\"},";
                }
                options_field += "],";
                string answer_field = "\"answer\":\"" + EscapeJson(answer) + "\",";
                string explain_field = "\"explain\":\"" + EscapeJson(explain) + "\"";

                output_string = "{" + main_title_field + options_field + answer_field + explain_field + "},";
            }
            return output_string;
        }

        private static string EscapeJson(string value)
        {
            string quoted = JsonConvert.ToString(value ?? "");
            // JsonConvert.ToString returns a quoted, escaped JSON literal. Stripping the first and
            // last character keeps only the body, so a"b becomes a\"b. Null is treated as empty.
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
