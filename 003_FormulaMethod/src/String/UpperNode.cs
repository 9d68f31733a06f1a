/*
 * Implements upper, which converts its single argument's value to a string and returns it in upper
 * case as a word node.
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
    public class UpperNode : AbstractMethodNode
    {
        static string[] signature = { "upper" };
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
                // ArgCheckList lists WordNode here, whereas trim and clean list IValueNode.
                Type[] ret = { 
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
                return @"大文字に変換します
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only surplus arguments are rejected, and the value is read from the first argument.
            // For "aBc" the result is "ABC", and characters without case pass through unchanged.
            if (FormatArgs.Count > 1) { throw new System.ArgumentException(); }

            // 引数を登録
            // Invariant casing keeps the result independent of the machine's culture settings.
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString().ToUpperInvariant();

            var ret = new WordNode();
            ret.Value = arg0;

            return ret;
        }

        #endregion
    }
}
