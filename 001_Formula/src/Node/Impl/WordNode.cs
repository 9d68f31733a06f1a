using Formula.Node;

namespace Formula.Node.Impl
{
    /// <summary>
    /// ワードノード -> 文字列
    /// </summary>
    public class WordNode : AbstractValueNode
    {
        /// <summary>
        /// オーバーロード
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: id 4 at 0-2 holding abc gives "4:[W:0-2] abc".
            return string.Format("{0}:[W:{1}-{2}] {3}", nodeId, startPosition, endPosition, Value);
        }
    }
}
