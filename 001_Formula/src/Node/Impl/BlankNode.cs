using Formula.Node;

namespace Formula.Node.Impl
{
    /// <summary>
    /// ブランクノード -> 指定されていない値
    /// </summary>
    public class BlankNode : AbstractValueNode
    {
        /// <summary>
        /// オーバーロード
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}:[BL:{1}-{2}] {3}", nodeId, startPosition, endPosition, Value);
        }
    }
}
