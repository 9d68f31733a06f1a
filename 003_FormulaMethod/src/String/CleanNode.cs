/*
 * Implements clean, which returns its single argument as text with every Unicode control character
 * removed. execute converts the value with ToString and deletes each match of the Cc category.
 * Tabs, line feeds and carriage returns are removed, while ordinary and full-width spaces stay.
 */
using System;
using System.Text;
using System.Numerics;
using System.Text.RegularExpressions;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class CleanNode : AbstractMethodNode
    {
        static string[] signature = { "clean" };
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
                return @"改行やタブなど、印刷できない文字を取り除きます。
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only surplus arguments are rejected with ArgumentException.
            if (FormatArgs.Count > 1) { throw new System.ArgumentException(); }

            // 引数を登録
            StringBuilder parameter = new StringBuilder();

            // A null value yields an empty string instead of an exception. For "a", then a tab,
            // then "b", the result is "ab".
            if (((IValueNode)FormatArgs[0].eval()).Value != null)
                parameter.Append(Regex.Replace(((IValueNode)FormatArgs[0].eval()).Value.ToString(), @"\p{Cc}", ""));

            var ret = new WordNode();
            ret.Value = parameter.ToString();

            return ret;
        }

        #endregion
    }
}
