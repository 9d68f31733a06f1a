namespace Formula.Node
{
    /// <summary>
    /// 数値計算式のノードを表すインターフェース
    /// </summary>
    public interface INode
    {
        /// <summary>
        /// 親ノード
        /// </summary>
        INode ParentNode { get; set; }

        /// <summary>
        /// ノードID(重複なし)
        /// </summary>
        int nodeId { get; set; }

        /// <summary>
        /// ノードの処理結果を返却する
        /// </summary>
        /// <returns>処理結果</returns>
        INode eval();
    }
}
