/*
 * Implements concatenate, which joins the values of any number of arguments into one string. Each
 * argument is evaluated in order, and its value is appended to a StringBuilder, which formats it
 * with ToString. The joined text is returned as a WordNode.
 */
using System;
using System.Linq;
using System.Text;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    public class ConcatenateNode : AbstractMethodNode
    {
        static string[] signature = { "concatenate" };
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
                                typeof(IValueNode[])
                            };
                return ret;
            }
        }

        /// <summary>
        /// 戻り値の型に指定するクラスは？
        /// </summary>
        public override Type ReturnNode
        {
            get { return typeof(IValueNode); }
        }

        public override string Note
        {
            get
            {
                return @"引数すべてを文字列として連結します。
";
            }
        }
        #region INode メンバ

        /// <returns>戻り値</returns>
        protected override INode execute()
        {
            System.Text.StringBuilder parameter = new System.Text.StringBuilder();

            // 引数を登録
            foreach (INode node in FormatArgs)
            {
                object m = ((IValueNode)node.eval()).Value;
                // Null values are skipped, so they add nothing to the text. Values "ab", null and
                // "cd" give "abcd".
                if (m != null) parameter.Append(m);
            }

            WordNode ret = new WordNode();
            ret.Value = parameter.ToString();

            return ret;
        }

        #endregion
    }
}
