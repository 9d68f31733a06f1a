/*
 * Implements len, which converts the first argument's value to a string and returns its character
 * count as a number node.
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
    public class LenNode : AbstractMethodNode
    {
        static string[] signature = { "len" };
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
            get { return typeof(NumberNode); }
        }

        public override string Note
        {
            get
            {
                return @"引数の文字数を返します。

第１引数：文字数をかぞえる文字列
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only an empty argument list is rejected, and any arguments after the first are
            // ignored.
            if (FormatArgs.Count <= 0) { throw new System.ArgumentException(); }

            // 引数を登録
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString();

            var ret = new NumberNode();
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as 2. "abc" gives 3.
            ret.Value = arg0.Length;

            return ret;
        }

        #endregion
    }
}
