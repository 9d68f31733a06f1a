using System.Collections.Generic;

namespace Formula.Node
{
    /// <summary>
    /// 数値計算式のメソッドノードを表すインターフェース
    /// </summary>
    public interface IMethodNode : IFunctionNode, INode
    {
        /// <summary>
        /// フォーマットされた引数情報を返却する
        /// </summary>
        List<INode> FormatArgs { get; }
    }
}
