/*
 * Implements right, which returns the last characters of a text value, up to a given count.
 * execute needs at least two arguments. It converts the first to a string and truncates the second
 * to an int, then takes a suffix of that many characters when the text is longer.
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
    public class RightNode : AbstractMethodNode
    {
        static string[] signature = { "right" };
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
                return @"文字列の最後から数文字を切り取ります

第１引数：対象文字列
第２引数：切り取る長さ
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            // Fewer than two arguments throw ArgumentException, and any arguments beyond the
            // second are ignored.
            if (FormatArgs.Count <= 1) { throw new System.ArgumentException(); }

            // 引数を登録
            string arg0 = ((IValueNode)FormatArgs[0].eval()).Value.ToString();
            // decimal.ToInt32 truncates toward zero, so 2.9 becomes 2. An empty decimal makes
            // .Value throw.
            int arg1 = decimal.ToInt32(((IValueNode)FormatArgs[1].eval()).getDecimal().Value);

            var ret = new WordNode();
            // When the count is at least the length, the whole text is returned. Otherwise the
            // substring starts count characters before the end. For "abcdef" and 2 it starts at
            // index 4 and gives "ef". For 9 it gives "abcdef".
            if (!(arg0.Length <= arg1))
                ret.Value = arg0.Substring(arg0.Length - arg1, arg1);
            else
                ret.Value = arg0;

            return ret;
        }

        #endregion
    }
}
