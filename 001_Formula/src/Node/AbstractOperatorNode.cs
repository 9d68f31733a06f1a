using Formula.Node.Impl;

namespace Formula.Node
{
    /// <summary>
    /// 演算子抽象関数
    /// </summary>
    public abstract class AbstractOperatorNode : AbstractFunctionNode, IOperatorNode, IFunctionNode, INode
    {
        /// <summary>
        /// 演算子の優先順位
        /// </summary>
        public abstract int priority { get; }

        /// <summary>
        /// 左辺が空の場合にシグネチャの頭に空白を入れる
        /// </summary>
        public abstract bool IsPermitLeftNodeBlank { get; }

        /// <summary>
        /// 優先順位がこのノードより親である最も近いノードを返す
        /// </summary>
        /// <returns></returns>
        public IOperatorNode getPriorityParentNode()
        {
            // Returns the highest ancestor in the chain of operator parents whose priority is not
            // below this node's, stopping at a non-operator parent or the root.
            INode parentNode = this;
            while (true)
            {
                if (parentNode.ParentNode == null)
                    return (IOperatorNode)parentNode;

                if (!(parentNode.ParentNode is IOperatorNode))
                    return (IOperatorNode)parentNode;

                // Strictly greater stops the climb; equal priorities keep climbing, which groups
                // equal operators to the left. Each step compares this node's own priority.
                if (this.priority > ((IOperatorNode)parentNode.ParentNode).priority)
                    return (IOperatorNode)parentNode;

                parentNode = parentNode.ParentNode;
            }
 
        }

        /// <summary>
        /// 左辺のノードを返す
        /// </summary>
        /// <returns></returns>
        public INode getLeftNode()
        {
            if (this.Args.Count > 0)
                return this.Args[0];
            else
                return null;
        }

        /// <summary>
        /// 右辺のノードを返す
        /// </summary>
        /// <returns></returns>
        public INode getRightNode()
        {
            if (this.Args.Count > 1)
                return this.Args[1];
            else
                return null;
        }

        /// <summary>
        /// 左辺にノードを設定する
        /// </summary>
        /// <param name="node"></param>
        public void setLeftNode(INode node)
        {
            if (!(Args.Count > 0))
                Args.Add(node);
            else
                Args[0] = node;
        }

        /// <summary>
        /// 右辺にノードを設定する
        /// </summary>
        /// <param name="node"></param>
        public void setRightNode(INode node)
        {
            // A null placeholder fills slot 0 so the right operand always sits at index 1.
            if (!(Args.Count > 0)) 
                Args.Add(null);

            if (!(Args.Count > 1))
                Args.Add(node);
            else
                Args[1] = node;
        }

        /// <summary>
        /// オーバーロード
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}:[{1}:{2}-{3}]", nodeId, string.Join("", Signature) + (IsPermitLeftNodeBlank ? "(sign)":""), startPosition, endPosition);
        }
    }
}
