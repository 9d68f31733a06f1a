/*
 * Implements the formula function average, which takes any number of numeric arguments and returns
 * their arithmetic mean as a number node. execute evaluates each argument in order, adds up those
 * whose decimal value is present, counts them, and divides the sum by that count.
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
    public class AverageNode : AbstractMethodNode
    {
        static string[] signature = { "average" };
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
                                typeof(NumberNode[])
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
                return @"引数の平均値を返します
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            int iCount = 0;
            decimal parameter = default(decimal);

            // 引数を登録
            foreach (INode node in FormatArgs)
            {
                // An argument whose getDecimal is empty is skipped entirely, so it lowers neither
                // the sum nor the count.
                decimal? m = ((IValueNode)node.eval()).getDecimal();
                if (m.HasValue)
                {
                    parameter += m.Value;
                    ++iCount;
                }
            }
            NumberNode ret = new NumberNode();
            // When nothing was counted, the result is zero instead of a division by zero. For 1, 2
            // and 6, the sum 9 divided by the count 3 gives 3.
            ret.Value = iCount == 0 ? decimal.Zero : (parameter / iCount);

            return ret;
        }

        #endregion
    }
}
