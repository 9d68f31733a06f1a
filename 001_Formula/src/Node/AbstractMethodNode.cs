/*
 * Method nodes expose a flattened argument list. FormatArgs builds a new list on every read,
 * passing each argument through ArrayVisitor so that bracket wrappers are unwrapped and separator
 * nodes are expanded into their leaves.
 */
using System.Collections.Generic;
using Formula.Node.Impl;

namespace Formula.Node
{
    /// <summary>
    /// 数値演算子抽象関数
    /// </summary>
    public abstract class AbstractMethodNode : AbstractFunctionNode, IMethodNode, IFunctionNode, INode
    {
        /// <summary>
        /// フォーマットされた引数リスト
        /// </summary>
        public List<INode> FormatArgs {
            get
            {
                var result = new List<INode>();
                foreach (var arg in Args)
                {
                    var argv = new ArrayVisitor{ target = arg };
                    result.AddRange(argv.getArgs());
                }

                return result;
            }
        }
    }
}
