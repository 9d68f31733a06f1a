/*
 * Performs at most one rotation of an operator tree per call so that operator priority is
 * respected. visit() tests whether currentNode, an operator under an operator parentNode, is out
 * of place. If so, it lifts currentNode above the highest ancestor found by getPriorityParentNode,
 * moves its right child into parentNode's left slot and returns true. Otherwise it searches the
 * Args of function nodes depth-first, so reaching a full reorder takes repeated calls until one
 * returns false.
 */
using Formula.Node;
using Formula.Node.Impl;

namespace Formula
{
    /// <summary>
    /// 演算子行列のノードを演算子の優先順位に従って, ツリー構成を並び変える
    /// 
    /// 　(1+2) * (3-4+5)
    /// 　-> (1+2) * (3-4)+5
    /// 　-> (1+(2)*(3-4))+5
    /// 　-> ((1+2)*(3-4))+5
    /// 　-> (1+(2*3))-4+5
    /// 　-> (1+((2*3)-4))+5
    /// 　-> ((1+(2*3))-4)+5
    /// </summary>
    public class PriorityChangeVisitor
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        public INode parentNode { get; set; }

        /// <summary>
        /// カレントノード
        /// </summary>
        public INode currentNode { get; set; }

        /// <summary>
        /// 再配置を行う
        /// </summary>
        /// <returns></returns>
        public bool visit()
        {
            // NodeLoadVisitorで、すでに演算子の優先順位による配置はされている。
            //   2 ／ (1+3) ／ 4 
            //    ↓
            //   ((2/(1+3))/4)
            // ここでは Args数(2).priority と Args数(2)の右辺の priority を比較して、再配置する。


            if (this.currentNode is IOperatorNode && 
                this.parentNode != null && this.parentNode is IOperatorNode 
                && !(this.currentNode is IBracketNode) // 括弧は処理しない
                &&(!((((IOperatorNode)this.currentNode).getRightNode() != null && !(((IOperatorNode)this.currentNode).getRightNode() is BlankNode)) || this.currentNode is ISeparatorNode || ((IOperatorNode)this.parentNode).priority <= ((IOperatorNode)this.currentNode).priority)
                    ||((((IOperatorNode)this.currentNode).getLeftNode() != null && !(((IOperatorNode)this.currentNode).getLeftNode() is BlankNode)) && ((IOperatorNode)this.parentNode).priority > ((IOperatorNode)this.currentNode).priority))) // */の場合、左ノードが必ず存在する。+-の場合が処理対象
            {
                // 上位のノードで優先度の低いものを探す
                var pTarget = (parentNode == null ? null : ((IOperatorNode)this.parentNode).getPriorityParentNode());

                // Reached only when parentNode has the higher priority and currentNode either has
                // a real left operand or has neither a real right operand nor separator type; the
                // right child is saved before any links change.
                var currentRightNode = ((IOperatorNode)this.currentNode).getRightNode();

                // 親ノードの付け替え(currentNodeのほうがprorityが高い)
                if (pTarget.ParentNode is IOperatorNode)
                    ((IOperatorNode)pTarget.ParentNode).setLeftNode(this.currentNode);
                // currentNode takes pTarget's place under pTarget's old parent, which is null when
                // pTarget was the root, making currentNode the new root.
                this.currentNode.ParentNode = pTarget.ParentNode;

                ((IOperatorNode)this.parentNode).setLeftNode(currentRightNode);
                if (currentRightNode != null)
                    currentRightNode.ParentNode = this.parentNode;

                // 右辺の変更
                ((IOperatorNode)this.currentNode).setRightNode(pTarget);
                // Example, with '*' of higher priority: parent '*' with left child '+'(1,2) and
                // right 3 becomes '+'(1, '*'(2,3)), with '+' as the new root.
                pTarget.ParentNode = this.currentNode;

                return true;
            }
            else
            {
                // IFunctionNode
                if (this.currentNode is IFunctionNode)
                {
                    // No rotation at this level, so each child subtree is tried in order and the
                    // search stops at the first one that rotated.
                    foreach (var arg in ((IFunctionNode)currentNode).Args)
                    {
                        var pv = new PriorityChangeVisitor();
                        // The child is visited with this node as its parent, which is what the
                        // priority test above compares against.
                        pv.parentNode = this.currentNode;
                        pv.currentNode = arg;
                        if (pv.visit())
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
