/*
 * Implements mid, which cuts a substring out of a text, given a 1-based start and a length.
 * execute requires three arguments and truncates the two numbers to int. It then clamps the start
 * into the text and shortens the length so that the cut stops at the end of the text.
 */
using System;
using System.Numerics;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class MidNode : AbstractMethodNode
    {
        static string[] signature = { "mid" };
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
                                typeof(IValueNode),
                                typeof(NumberNode),
                                typeof(NumberNode)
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
                return @"文字列から指定位置の文字列を返します。

第一引数：対象文字列
第二引数：切り取り開始位置（先頭文字は１）
第三引数：切り取る長さ

";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Fewer than three arguments throw ArgumentException.
            if (FormatArgs.Count <= 2) { throw new System.ArgumentException(); }

            // 引数を取得
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString();
            // Both numbers are truncated toward zero by decimal.ToInt32, and an empty decimal
            // makes .Value throw.
            int arg1 = decimal.ToInt32(((IValueNode)FormatArgs[1].eval()).getDecimal().Value);
            int arg2 = decimal.ToInt32(((IValueNode)FormatArgs[2].eval()).getDecimal().Value);

            // Converts to a 0-based index; a start below 1 is treated as the first character, and
            // a start past the end gives an empty string.
            arg1 = arg1 < 1 ? 0 : System.Math.Min(arg1 - 1, arg0.Length);

            var ret = new WordNode();
            // When start plus length reaches the end, the rest of the text is taken. For "abcdef",
            // start 2 and length 3: arg1 becomes 1, and 1+3 < 6, so the result is "bcd". With
            // length 10 the result is "bcdef". With start 9, arg1 becomes 6 and the result is
            // empty.
            ret.Value = arg0.Substring(arg1, (arg1 + arg2) < arg0.Length ? arg2 : arg0.Length - arg1);

            return ret;
        }

        #endregion
    }
}
