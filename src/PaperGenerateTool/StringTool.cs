/*
 * Normalizes raw question text. It converts full-width characters to half-width, turns tabs and
 * ideographic spaces into plain spaces, and pads two marker sequences with a space.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Rain.PaperGenerateTool
{
    public class StringTool
    {
        /// <summary>
        /// 把全角空字符串转化成半角字符串
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string SBCTODBC(string s)
        {
            Char[] c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                byte[] ba = Encoding.Unicode.GetBytes(c, i, 1);
                if (ba.Length == 2)  //全角字符unicode编码占用两个字节数组，并且 第二个byte等于 255（如果后续存在有不是转化范围内但又不是汉字的其他全角字符需求，这里做修改即可）
                {
                    // UTF-16LE puts the high byte second, so this matches code points
                    // U+FF00–U+FFFF. Adding 32 to the low byte and clearing the high byte maps,
                    // for example, 'Ａ' (U+FF21) to 'A' (U+0041).
                    if (ba[1] == 255)
                    {
                        ba[0] = (Byte)(ba[0] + 32);
                        ba[1] = 0;
                        c[i] = BitConverter.ToChar(ba, 0);
                    }
                }
            }
            return new string(c);
        }

        public static string OperateString(string s)
        {
            s = StringTool.SBCTODBC(s);
            s = Regex.Replace(s, "\t", " ");
            // The ideographic space U+3000 has high byte 0x30, so SBCTODBC leaves it, and it is
            // replaced here instead.
            s = Regex.Replace(s, "　", " ");

            return s;
        }

        public static bool CheckStringNullOrSpaceOrEmpty(string s)
        {
            // IsNullOrWhiteSpace already covers null and empty, so this gives the same result as
            // that call alone.
            return string.IsNullOrEmpty(s) || string.IsNullOrWhiteSpace(s);
        }

        public static string HandleSpecialPicAndMathtype(string s)
        {
            // The patterns contain no regex metacharacters, so they match literally. "#_12"
            // becomes "#_ 12", and a marker already followed by a space gains a second one.
            string _answer = Regex.Replace(s, "#_", "#_ ");
            _answer = Regex.Replace(_answer, "&_", "&_ ");
            return _answer;
        }
    }
    
}
