/*
 * Implements text, which formats either a date or a number according to a spreadsheet-style format
 * string. For a date node, execute rewrites the format token by token with string.Replace and
 * regular expressions in a fixed order, and the rewritten string becomes the result. At the end it
 * swaps the private-use marks U+E000 to U+E005 for month, weekday and era names. For a number
 * node, decimal.ToString interprets the format. Any other value returns the format string
 * unchanged.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class TextNode : AbstractMethodNode
    {
        static string[] signature = { "text" };
        /// <summary>
        /// 識別子一覧を返す
        /// </summary>
        public override string[] Signature
        {
            get { return signature; }
        }

        /// <summary>
        /// 引数の型チェックに使用するクラス一覧は？
        /// </summary>
        public override Type[] ArgCheckList
        {
            get
            {
                Type[] ret = {  
                                typeof(IValueNode),
                                typeof(WordNode)
                            };
                return ret;
            }
        }

        /// <summary>
        /// 戻り値の型に指定するクラスは？
        /// </summary>
        public override Type ReturnNode
        {
            get { return typeof(WordNode); }
        }

        public override string Note
        {
            get
            {
                return @"日付、もしくは数値を識別子に従い、文字列に変換します。
第１引数：変換対象の日付もしくは数値
第２引数：文字列にする際の識別子

[日付]
m　   先頭に 0 を付けずに数値で月を表示します。
mm　  1桁の場合は先頭に 0 を付けて数値で月を表示します。
mmm   月を省略形で表示します (Jan ～ Dec)。
mmmm  月を完全な名前で表示します (January ～ December)。
mmmmm 月を 1 文字で表示します (J ～ D)。
d     先頭に 0 を付けずに数値で日を表示します。
dd    1桁の場合は先頭に 0 を付けて数値で日を表示します。
ddd   曜日を省略形で表示します (Sun ～ Sat)。
dddd  曜日を完全な名前で表示します (Sunday ～ Saturday)。
aaa   曜日を日本語1文字であらわします(日～土)
aaaa  曜日を日本語であらわします(日曜日～土曜日)
yy    年を 2 桁の数値で表示します。
yyyy  年を 4 桁の数値で表示します。
ggge  和暦を表示します。
h     先頭に 0 を付けずに数値で時を表示します。
hh    1桁の場合は先頭に 0 を付けて数値で時を表示します。表示形式に AM または PM が含まれている場合は、12 時間表示で時が表示されます。それ以外の場合は、24 時間表示で表示されます。
M     先頭に 0 を付けずに数値で分を表示します。
MM    1桁の場合は先頭に 0 を付けて数値で分を表示します。
s     先頭に 0 を付けずに数値で秒を表示します。
ss    1桁の場合は先頭に 0 を付けて数値で秒を表示します。秒の小数以下を表示する場合は、h:mm:ss.00 のような表示形式を使用します。
AM/PM、am/pm、A/P、a/p
      12 時間表示を使用して時刻を表示します。

[数値]
0     数値を桁数指定で置換します。足らない場合は0で埋められます。
#     数値を置換します。

例)
text(date(""2014/12/21 23:0:0"") , ""gggey年m月d日"") = 平成26年12月21日
text(date(""1985 / 2 / 20 23:0:3""),""yyyy/mm/dd-hh:MM:ss\"") = 1985/02/20-23:00:03
text(date(""1995 / 2 / 2 23:0:3""),""gggeyy年MM月dd日 am/pm"") = 平成07年2月02日 pm

text(123.456 , ""#.00000"") = 123.456000


";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only more than two arguments are rejected. The format is read from the second
            // argument before the first is examined.
            if (FormatArgs.Count > 2) { throw new System.ArgumentException(); }

            string arg1 = ((IValueNode)FormatArgs[1].eval()).Value.ToString();
            // The runtime type of the evaluated node, not the declared argument type, picks the
            // branch below.
            INode arg0 = FormatArgs[0].eval();

            if (arg0 is DateTimeNode)
            {
                string[] monthNames = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
                string[] dayNames = new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
                string[] japaneseDayNames = new string[] { "日曜日", "月曜日", "火曜日", "水曜日", "木曜日", "金曜日", "土曜日" };
                // Era names alternate with their one-letter abbreviations, so the entry after a
                // name is its letter: 平成 is at index 6 and H at index 7.
                List<string> eraNames = new List<string>(new string[] { "明治", "M", "大正", "T", "昭和", "S", "平成", "H", "令和", "R" });

                // This culture supplies only the era name and the era year. Every other number
                // comes from the Gregorian fields of baseTime.
                CultureInfo ci = new CultureInfo("ja-JP",false);
                ci.DateTimeFormat.Calendar = new JapaneseCalendar();

                // The first argument is evaluated again here, and its value must be a DateTime for
                // the cast.
                DateTime baseTime = (DateTime)((IValueNode)FormatArgs[0].eval()).Value;
                // Longer tokens are replaced before shorter ones, so that "mmmm" is not consumed
                // as two "mm". Every group below keeps this order. Names in Latin letters stand as
                // marks until the end, so that later steps do not read their letters as tokens.
                if (arg1.Contains("mmmmm")) arg1 = arg1.Replace("mmmmm", "\uE000");
                if (arg1.Contains("mmmm")) arg1 = arg1.Replace("mmmm", "\uE001");
                if (arg1.Contains("mmm")) arg1 = arg1.Replace("mmm", "\uE002");
                // Lowercase m is the month here and uppercase M the minute, the reverse of .NET.
                // For March, "mm" gives "03".
                if (arg1.Contains("mm")) arg1 = arg1.Replace("mm", baseTime.Month.ToString().PadLeft(2, '0'));
                // The lookbehind keeps the m of am/pm: in "m am/pm" only the first m becomes the
                // month number, because the other m follows a or p.
                if (arg1.Contains("m")) { arg1 = Regex.Replace(arg1, @"(?<![aApP])m", baseTime.Month.ToString()); }

                if (arg1.Contains("dddd")) arg1 = arg1.Replace("dddd", "\uE003");
                if (arg1.Contains("ddd")) arg1 = arg1.Replace("ddd", "\uE004");
                // For the 5th, "dd" gives "05" and a single "d" gives "5".
                if (arg1.Contains("dd")) arg1 = arg1.Replace("dd", baseTime.Day.ToString().PadLeft(2, '0'));
                if (arg1.Contains("d")) arg1 = arg1.Replace("d", baseTime.Day.ToString());

                // The era year comes from the Japanese calendar: 1995 is 平成7, so "ee" gives "07"
                // and "e" gives "7" once the leading zeros are stripped.
                if (arg1.Contains("ee")) arg1 = arg1.Replace("ee", baseTime.ToString("yy",ci));
                if (arg1.Contains("e")) arg1 = arg1.Replace("e", Regex.Replace(baseTime.ToString("yy", ci), @"^0*", ""));
                // The index relies on DayOfWeek numbering Sunday as 0, which matches the array
                // order. A Sunday gives 日曜日 for "aaaa" and 日 for "aaa".
                if (arg1.Contains("aaaa")) arg1 = arg1.Replace("aaaa", japaneseDayNames[(int)baseTime.DayOfWeek]);
                if (arg1.Contains("aaa")) arg1 = arg1.Replace("aaa", japaneseDayNames[(int)baseTime.DayOfWeek].Substring(0, 1));

                // "yyyy" is the full Gregorian year. "yy" and a single "y" both give its last two
                // digits, so 1985 gives "85".
                if (arg1.Contains("yyyy")) arg1 = arg1.Replace("yyyy", baseTime.Year.ToString());
                if (arg1.Contains("yy")) arg1 = arg1.Replace("yy", baseTime.Year.ToString().Substring(baseTime.Year.ToString().Length - 2, 2));
                if (arg1.Contains("y")) arg1 = arg1.Replace("y", baseTime.Year.ToString().Substring(baseTime.Year.ToString().Length - 2, 2));

                // "ggg" becomes the full era name, such as 平成.
                if (arg1.Contains("ggg")) arg1 = arg1.Replace("ggg", baseTime.ToString("gg", ci));
                if (arg1.Contains("g"))
                {
                    // A single g becomes the era letter through a mark resolved at the end. When
                    // the era is not in eraNames, the g is dropped.
                    string eraStr = baseTime.ToString("gg", ci);
                    if (eraNames.Contains(eraStr))
                        arg1 = arg1.Replace("g", "\uE005");
                    else
                        arg1 = arg1.Replace("g", "");
                }

                // Hours use the 24-hour clock: 23 gives "23", and 5 gives "05" for "hh" and "5"
                // for "h".
                if (arg1.Contains("hh")) arg1 = arg1.Replace("hh", baseTime.Hour.ToString().PadLeft(2, '0'));
                if (arg1.Contains("h")) arg1 = arg1.Replace("h", baseTime.Hour.ToString());
                if (arg1.Contains("MM")) arg1 = arg1.Replace("MM", baseTime.Minute.ToString().PadLeft(2, '0'));
                // The same lookbehind as for the month keeps the M of AM/PM, so in "M AM/PM" only
                // the first M becomes the minute.
                if (arg1.Contains("M")) { arg1 = Regex.Replace(arg1, @"(?<![aApP])M", baseTime.Minute.ToString()); }
                if (arg1.Contains("ss")) arg1 = arg1.Replace("ss", baseTime.Second.ToString().PadLeft(2, '0'));
                if (arg1.Contains("s")) arg1 = arg1.Replace("s", baseTime.Second.ToString());
                if (arg1.Contains("f") || arg1.Contains("F"))
                {
                    // Each run of f is replaced by the leading digits of the fraction of a second.
                    // For 345 ms, "ff" gives "34"; for 45 ms, "04".
                    var regex = new Regex("f+");
                    // The matches come from the string as it stood before this loop, so rewriting
                    // arg1 inside the loop does not disturb them.
                    var hitStrings = regex.Matches(arg1).Cast<Match>().Select(m => m.Value);
                    foreach (string hitString in hitStrings)
                        arg1 = arg1.Replace(hitString, baseTime.ToString("fffffff").Substring(0, hitString.Length));
                }
                // Hours below 12 count as morning, so 12:00 gives "pm". AM/PM is replaced before
                // A/P, and the two strings do not overlap.
                if (arg1.Contains("am/pm")) arg1 = arg1.Replace("am/pm", baseTime.Hour < 12 ? "am" : "pm");
                if (arg1.Contains("AM/PM")) arg1 = arg1.Replace("AM/PM", baseTime.Hour < 12 ? "AM" : "PM");
                if (arg1.Contains("a/p")) arg1 = arg1.Replace("a/p", baseTime.Hour < 12 ? "a" : "p");
                if (arg1.Contains("A/P")) arg1 = arg1.Replace("A/P", baseTime.Hour < 12 ? "A" : "P");
                // The month marks resolve here: December gives "D" for mmmmm, "December" for mmmm
                // and "Dec" for mmm.
                arg1 = arg1.Replace("\uE000", monthNames[baseTime.Month - 1].Substring(0, 1)).Replace("\uE001", monthNames[baseTime.Month - 1]).Replace("\uE002", monthNames[baseTime.Month - 1].Substring(0, 3));
                // A Sunday gives "Sunday" for dddd and "Sun" for ddd.
                arg1 = arg1.Replace("\uE003", dayNames[(int)baseTime.DayOfWeek]).Replace("\uE004", dayNames[(int)baseTime.DayOfWeek].Substring(0, 3));
                // The era letter is the entry after the era name, so 平成 at index 6 gives H.
                if (arg1.Contains("\uE005")) arg1 = arg1.Replace("\uE005", eraNames[eraNames.IndexOf(baseTime.ToString("gg", ci)) + 1]);
            }
            else if (arg0 is NumberNode)
            {
                // decimal.ToString applies a .NET custom numeric format under the current culture.
                // 7 with "000" gives "007", and 1.5 with "0.00" gives "1.50" where the decimal
                // separator is a period.
                arg1 = ((decimal)((IValueNode)FormatArgs[0].eval()).Value).ToString(arg1);
            }

            // The rewritten format string itself is the result, or the untouched format when the
            // value was neither a date nor a number.
            var ret = new WordNode();
            ret.Value = arg1;

            return ret;
        }

        #endregion
    }
}
