/*
 * Walks the tree top-down and sets each node's ParentNode to the node whose Args contain it. The
 * starting node gets parentNode, which is null unless set, so a stale parent on the root is
 * cleared. Null arguments are skipped.
 */
using Formula.Node;

namespace Formula
{
    /// <summary>
    /// トップダウン・ビジター形式で親ノードを設定する
    /// </summary>
    public class ParentSetVisitor
    {
        /// <summary>
        /// 親を取得、設定します
        /// </summary>
        public INode parentNode { get; set; }

        /// <summary>
        /// 現在のノードを取得、設定します
        /// </summary>
        public INode currentNode { get; set; }

        /// <summary>
        /// 親ノードを再帰的に設定します
        /// </summary>
        public void visit()
        {
            if (currentNode == null) return;
            currentNode.ParentNode = parentNode;

            if (currentNode is IFunctionNode)
            {
                // Each child gets a fresh visitor carrying that child's parent, so branches share
                // no state.
                foreach (var arg in ((IFunctionNode)currentNode).Args)
                {
                    //再帰的呼び出し
                    var psv = new ParentSetVisitor();
                    psv.parentNode = currentNode;
                    psv.currentNode = arg;
                    psv.visit();
                }
            }
        }
    }
}
