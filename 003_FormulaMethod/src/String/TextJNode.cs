/*
 * Implements textj, which formats a date with a .NET custom format string under the Japanese
 * culture and the Japanese imperial calendar. execute casts the first argument's value to DateTime
 * and reads the second argument as the format. DateTime.ToString then expands the specifiers: g
 * gives the era name, y gives the year within that era, and tt gives the Japanese AM/PM
 * designator.
 */
using System;
using System.Globalization;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class TextJNode : AbstractMethodNode
    {
        static string[] signature = { "textj" };
        /// <summary>
        /// 識別子一覧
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
                                typeof(DateTimeNode),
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
                return @"
日付を識別子に従い、文字列に変換します。
第１引数：変換対象の日付
第２引数：文字列にする際の識別子

例)
textj(date(""2014/12/21 23:0:0"") , ""gy年m月d日"") = 平成26年12月21日
textj(date(""1985 / 2 / 20 23:0:3""),""gy/MM/dd-HH:mm:ss\"") = 昭和60/02/20-23:00:03
textj(date(""1995 / 2 / 2 23:0:3""),""gyy年MM月dd日 tt"") = 平成07年2月02日 午後

識別子は以下のものが使用できます。
g       和暦
y       年の下1桁または2桁 (0～99)
yy      年の下2桁 (00～99)
M       月 (1～12)
MM      月 (01～12)
d       日にち (1～31)
dd      日にち (01～31)
dddd    曜日の完全な名前(日曜日～土曜日)
tt      午前/午後
H       時間 (0～23)
HH      時間 (00～23)
h       時間 (1～12)
hh      時間 (01～12)
m       分 (0～59)
mm      分 (00～59)
s       秒 (0～59)
ss      秒 (00～59)
f       1/10秒
ff      1/100秒
fff     1/1000秒
ffff    1/10000秒
fffff   1/100000秒
ffffff  1/1000000秒
fffffff 1/10000000秒
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only more than two arguments are rejected, and both of the first two are read.
            if (FormatArgs.Count > 2) { throw new System.ArgumentException();}

            DateTime arg0 = (DateTime)((IValueNode)FormatArgs[0].eval()).Value;
            string arg1 = ((IValueNode)FormatArgs[1].eval()).Value.ToString();

            // new CultureInfo gives a writable instance, which the Calendar assignment needs, and
            // false ignores user overrides of the machine's settings. The calendar must be set
            // before formatting so that era and year come from it.
            CultureInfo ci = new CultureInfo("ja-JP", false);
            ci.DateTimeFormat.Calendar = new JapaneseCalendar();

            var ret = new WordNode();
            // For 2014-12-21 with "gy年M月d日", this gives 平成26年12月21日. In .NET format strings, M is
            // the month and m is the minute.
            ret.Value = arg0.ToString(arg1,ci);

            return ret;
        }

        #endregion

    }
}
