namespace Formula.Node
{
    /// <summary>
    /// 関数の引数を区切る演算子ノードを表すインターフェース
    /// </summary>
    public interface ISeparatorNode : IOperatorNode, IFunctionNode, INode
    {
    }
}
