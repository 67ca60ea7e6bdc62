/*
 * Holds one answer option of a question as a title and its content, with helpers to blank it, to
 * test whether both parts are blank, and to sort options by title.
 */
using System;

namespace Rain.PaperGenerateTool
{
    public class QueOption
    {
        public string title = "";
        public string content = "";

        public QueOption(string _title, string _content)
        {
            title = _title;
            content = _content;
        }

        /// <summary>
        /// 清空一个Option元素，给NULL或者一个空的结构体用的
        /// </summary>
        public void Clear()
        {
            title = content = "";
        }
        /// <summary>
        /// 判断是否是空
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(title) && string.IsNullOrEmpty(content);
        }
        /// <summary>
        /// Null sorts before any option, and two nulls compare equal. Otherwise titles are compared
        /// with string.CompareTo, which uses the current culture.
        /// </summary>
        public static int CompareQueOptionByTitle(QueOption x, QueOption y)
        {
            if (x == null) {
                if (y == null) {
                    return 0;
                }
                return -1;
            }
            if (y == null)
                return 1;

            return x.title.CompareTo(y.title);
        }
    }  
}
