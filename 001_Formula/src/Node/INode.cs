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
        /// ノードが処理する範囲の文字列の開始位置
        /// </summary>
        int startPosition { get; set; }

        /// <summary>
        /// ノードが処理する範囲の文字列の終了位置
        /// </summary>
        int endPosition { get; set; }

        /// <summary>
        /// 親をたどった最上位のノードを返却する
        /// </summary>
        /// <returns>ルートノード</returns>
        INode getRootNode();

        /// <summary>
        /// ノードの処理結果を返却する
        /// </summary>
        /// <returns>処理結果</returns>
        INode eval();
    }
}
