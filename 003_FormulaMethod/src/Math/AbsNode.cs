/*
 * Implements the formula function abs, which takes one numeric argument and returns its absolute
 * value as a number node. Signature, ArgCheckList and ReturnNode describe the call to the
 * surrounding framework, and execute computes the result.
 */
using System;
using System.Numerics;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.Math
{
    public class AbsNode : AbstractMethodNode
    {
        static string[] signature = { "abs" };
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
            get { return typeof(NumberNode); }
        }

        public override string Note
        {
            get
            {
                return @"引数の絶対値を返します。
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Only the first argument is evaluated, and getDecimal must yield a value, because
            // reading .Value on an empty decimal? throws. For -3.5 the result is 3.5.
            decimal parameter = System.Math.Abs(((IValueNode)FormatArgs[0].eval()).getDecimal().Value);

            NumberNode ret = new NumberNode();
            ret.Value = parameter;

            return ret;
        }

        #endregion
    }
}
