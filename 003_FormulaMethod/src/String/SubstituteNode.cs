/*
 * Implements substitute, which replaces every occurrence of one text with another inside a target
 * text. All three arguments are converted to strings, and string.Replace does the work. That
 * replacement is ordinal and case-sensitive, and it scans left to right without re-examining text
 * it has inserted.
 */
using System;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class SubstituteNode : AbstractMethodNode
    {
        static string[] signature = { "substitute" };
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
                                typeof(IValueNode),
                                typeof(IValueNode)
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
                return @"文字列を置換します。

第一引数：対象文字列
第二引数：置換する文字列(From)
第三引数：置換する文字列(To)
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            if (FormatArgs.Count <= 1) { throw new System.ArgumentException(); }

            // 引数を登録
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString();
            string arg1 = ((IValueNode)FormatArgs[1].eval()).Value.ToString();
            string arg2 = ((IValueNode)FormatArgs[2].eval()).Value.ToString();

            var ret = new WordNode();
            // string.Replace throws on an empty search text, so in that case the target is
            // returned unchanged. For "aaa", "a" and "bb" the result is "bbbbbb". For "abc", ""
            // and "x" the result is "abc".
            if (string.IsNullOrEmpty(arg1))
                ret.Value = arg0;
            else
                ret.Value = arg0.Replace(arg1, arg2);

            return ret;
        }

        #endregion
    }
}
