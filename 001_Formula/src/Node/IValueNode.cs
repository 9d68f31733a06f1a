namespace Formula.Node
{
    /// <summary>
    /// 値ノードを表すインターフェース
    /// </summary>
    public interface IValueNode : INode
    {
        /// <summary>
        /// 値
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// 正規化表現
        /// </summary>
        string Regex { get; }

        /// <summary>
        /// 数値を返却する
        /// </summary>
        /// <returns>数値</returns>
        decimal? getDecimal();

	    /// <summary>
	    /// False for null, blank text or zero; other values follow AbstractValueNode rules.
	    /// </summary>
	    bool getBoolean();
    }
}
