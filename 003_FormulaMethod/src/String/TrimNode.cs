/*
 * Implements trim, which converts its single argument's value to a string and removes whitespace
 * from both ends, returning the result as a word node.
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
    public class TrimNode : AbstractMethodNode
    {
        static string[] signature = { "trim" };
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
                return @"先頭と最後の非表示文字列（半角スペース・改行）を削除します
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only surplus arguments are rejected, and the value is read from the first argument.
            if (FormatArgs.Count > 1) { throw new System.ArgumentException(); }

            // 引数を登録
            // string.Trim removes all Unicode whitespace at both ends, including full-width spaces
            // and line breaks.
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString().Trim();

            // Whitespace inside the text is kept: " a b " followed by a line break gives "a b".
            var ret = new WordNode();
            ret.Value = arg0;

            return ret;
        }

        #endregion
    }
}
