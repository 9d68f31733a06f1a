using System.Reflection;
using Formula.Node;

namespace Formula
{
    /// <summary>
    /// 設定情報
    /// </summary>
    public class NodeInfo
    {
        /// <summary>
        /// 数式ノードの型情報
        /// </summary>
        public System.Type type { get; set; }

        /// <summary>
        /// 指定した数式のアセンブリ情報
        /// </summary>
        public Assembly assembly { get; set; }

        /// <summary>
        /// サンプル	
        /// </summary>
        public INode sample { get ;set; }
    }
}
