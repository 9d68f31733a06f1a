/*
 * Flattens an argument tree into a list of leaf nodes. A bracket node is replaced by its first
 * argument, a separator node is expanded by recursing into each of its Args, and anything else is
 * added as is, so (a,(b,c)) yields a, b, c.
 */
using Formula.Node.Impl;
using System.Collections.Generic;

namespace Formula.Node
{
    public class ArrayVisitor
    {
        /// <summary>
        /// ターゲットノード
        /// </summary>
        public INode target { get; set; }

        /// <summary>
        /// 引数の配列を返却する
        /// </summary>
        /// <returns></returns>
        public List<INode> getArgs()
        {
            var result = new List<INode>();

            // 括弧ノードの場合は終端ノードも中身として処理をしない
            if (target is IBracketNode)
            {
                // Reassigns target itself, so afterwards it holds the unwrapped node; a bracket
                // with no args leaves target null, which is added as a single null entry.
                target = ((IBracketNode)target).Args.Count>0 ? ((IBracketNode)target).Args[0] : null; // 括弧ノードの終端ノードをコピー
            }

            // 終端ノードがセパレートノードの場合は再帰処理
            if (target is ISeparatorNode)
            {
                foreach (var arg in ((ISeparatorNode)target).Args)
                {
                    var argv = new ArrayVisitor { target = arg };
                    result.AddRange(argv.getArgs());
                }
            }
            else
            {
                result.Add(target);
            }

            return result;
        }
    }
}
