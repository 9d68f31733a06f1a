/*
 * Base for nodes that compute a result from an Args list of child nodes. Subclasses supply
 * Signature, the argument and return types, and the actual work in execute(). eval() wraps
 * execute() so that any exception thrown there comes back as an ErrorNode holding the exception's
 * message instead of propagating. ToString prints the node id, the joined signature and the source
 * range.
 */
using System;
using System.Collections.Generic;
using Formula.Node.Impl;

namespace Formula.Node
{
    /// <summary>
    /// 関数抽象ノード
    /// </summary>
    public abstract class AbstractFunctionNode : AbstractNode
    {
        /// <summary>
        /// 引数リスト
        /// </summary>
        public List<INode> Args { get; set; }

        /// <summary>
        /// シグネチャ
        /// </summary>
        public abstract string[] Signature { get; }

        /// <summary>
        /// 引数定義
        /// </summary>
        public abstract Type[] ArgCheckList { get; }

        /// <summary>
        /// 返却値定義
        /// </summary>
        public abstract Type ReturnNode { get; }

        /// <summary>
        /// 説明文
        /// </summary>
        public virtual string Note
        {
            get
            {
                return "- 説明はありません -";
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbstractFunctionNode()
        {
            // Starts empty so that the setLeftNode and setRightNode methods of operator subclasses
            // can grow it with Add.
            Args = new List<INode>();
        }

        public override INode eval()
        {
            INode result = null;
            try
            {
                result = execute();
            }
            catch (System.Exception ex)
            {
                // Callers that evaluate such a node step by step get an ErrorNode result to splice
                // into the tree rather than an exception.
                result = new ErrorNode(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// オーバーロード
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}:[{1}:{2}-{3}]", nodeId, string.Join("", Signature), startPosition, endPosition);
        }

        protected abstract INode execute();
    }
}
