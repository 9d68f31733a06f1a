/*
 * Implements texte, which formats a date with a .NET custom format string under the machine's
 * current culture. execute casts the first argument's value to DateTime and reads the second
 * argument as the format, then lets DateTime.ToString expand the specifiers. Unlike textj, no
 * culture or calendar is pinned, so the output depends on the settings of the machine the code
 * runs on.
 */
using System;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class TexteNode : AbstractMethodNode
    {
        static string[] signature = { "texte" };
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
                return @"日付を識別子に従い、文字列に変換します。
第１引数：変換対象の日付
第２引数：文字列にする際の識別子

例)
texte(date(""2014/12/21 23:0:0"") , ""gy年m月d日"") = 西暦14年12月21日
texte(date(""1985 / 2 / 20 23:0:3""),""gy/MM/dd-HH:mm:ss\"") = 西暦85/02/20-23:00:03
texte(date(""1995 / 2 / 2 23:0:3""),""yyyy年MM月dd日 tt"") = 1995年2月02日 午後

識別子は以下のものが使用できます。
y       年の下1桁または2桁 (0～99)
yy      年の下2桁 (00～99)
yyyy    年の下4桁 (0000～9999)
M       月 (1～12)
MM      月 (01～12)
d       日にち (1～31)
dd      日にち (01～31)
dddd    曜日の完全な名前(日曜日～土曜日)
tt      AM/PM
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

            var ret = new WordNode();
            // Month and day names, AM/PM designators, era names and the calendar all follow the
            // current culture. In a format string, "/" and ":" stand for that culture's date and
            // time separators. For 1985-02-20 23:00:03 with "yyyy/MM/dd HH:mm:ss", the result is
            // 1985/02/20 23:00:03 where those separators are "/" and ":".
            ret.Value = arg0.ToString(arg1);

            return ret;
        }

        #endregion

    }
}
