using Formula.Node;

namespace Formula.Node.Impl
{
    /// <summary>
    /// エラーノード -> 評価時に発生したエラー
    /// </summary>
    public class ErrorNode : AbstractValueNode
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラー内容</param>
        public ErrorNode(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// エラー内容を取得、設定します
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// オーバーロード
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}:[E:{1}-{2}] {3}", nodeId, startPosition, endPosition, message);
        }
    }
}
