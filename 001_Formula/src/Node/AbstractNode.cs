/*
 * Common base for tree nodes. Each instance takes its nodeId from the shared ObjectIdUtility
 * counter when it is constructed, and getRootNode follows ParentNode links upward. eval() is left
 * to subclasses.
 */
namespace Formula.Node
{
    public abstract class AbstractNode : INode
    {
        public AbstractNode()
        {
            // Ids are unique only until ObjectIdUtility.reset() restarts the counter at zero.
            this.nodeId = ObjectIdUtility.getInstance().NextVal();
        }

        /// <summary>
        /// 親ノード
        /// </summary>
        public INode ParentNode { get; set; }
        
        /// <summary>
        /// ノードが処理する範囲の文字列の開始位置
        /// </summary>
        public int startPosition { get; set; }
        
        /// <summary>
        /// ノードが処理する範囲の文字列の終了位置
        /// </summary>
        public int endPosition { get; set; }
        
        /// <summary>
        /// ノードID(重複なし)
        /// </summary>
        public int nodeId { get; set; }

        /// <summary>
        /// 親をたどった最上位のノードを返却する
        /// </summary>
        public INode getRootNode()
        {
            return ParentNode == null ? this : ParentNode.getRootNode();
        }

        /// <summary>
        /// 抽象メソッド
        /// </summary>
        public abstract INode eval();
    }
}
