namespace Formula.Node
{
    /// <summary>
    /// 数値計算式の演算子ノードを表すインターフェース
    /// </summary>
    public interface IOperatorNode : IFunctionNode, INode
    {
        /// <summary>
        /// 演算子(優先順位)を返す
        /// </summary>
        int priority { get; }

        /// <summary>
        /// 左辺を空白で定義可能かを示す
        /// </summary>
        bool IsPermitLeftNodeBlank { get; }

        /// <summary>
        /// 演算子ノードを取得する
        /// </summary>
        /// <returns></returns>
        IOperatorNode getPriorityParentNode();

        /// <summary>
        /// 左辺のノードを取得する
        /// </summary>
        INode getLeftNode();

        /// <summary>
        /// 左辺にノードを設定する
        /// </summary>
        /// <param name="node"></param>
        void setLeftNode(INode node);

        /// <summary>
        /// 右辺のノードを取得する
        /// </summary>
        INode getRightNode();

        /// <summary>
        /// 右辺にノードを設定する
        /// </summary>
        /// <param name="node"></param>
        void setRightNode(INode node);
    }
}
