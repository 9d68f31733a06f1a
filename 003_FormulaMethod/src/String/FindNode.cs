using System;
using System.Numerics;

using Formula;
using Formula.Exception;
using Formula.Node;
using Formula.Node.Impl;

using FormulaOperator.Variable;

namespace FormulaMethod.String
{
    /// <summary>
    /// Implements "find": returns the 1-based position of the first argument inside the second, or
    /// 0 when absent.
    /// </summary>
    public class FindNode : AbstractMethodNode
    {
        static string[] signature = { "find" };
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
                return @"文字列を文字列で検索します。

第１引数：検索される文字列
第２引数：検索する文字列
第３引数：検索開始位置（省略可）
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
            // The optional start is 1-based and defaults to the beginning; it is converted here to
            // a 0-based index.
            int arg2 = FormatArgs.Count <= 2 ? 0 : decimal.ToInt32(((IValueNode)FormatArgs[2].eval()).getDecimal().Value) - 1;
            // Argument 0 is the text searched for and argument 1 the text searched in. The search
            // is culture-sensitive IndexOf on the tail from the start index.
            // A start past the end of the searched text is rejected.
            if (arg1.Length < arg2) throw new System.ArgumentException("開始位置が不正です");
            int index = arg1.Substring(arg2).IndexOf(arg0);

            var ret = new NumberNode();
            if (index < 0){
                ret.Value = decimal.Zero;
            }else{
            ret.Value = new decimal(index + arg2 + 1);
            }
            return ret;
        }

        #endregion
    }
}
