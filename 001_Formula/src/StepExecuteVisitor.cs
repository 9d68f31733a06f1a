/*
 * Performs one evaluation step on a tree in post-order. Execute looks for a function node whose
 * arguments are all value nodes, flattened first for method nodes. It evaluates that node and
 * splices the result into its parent's Args in its place. replaceFromId and replaceToId record the
 * ids of the replaced node and of its result, and both stay -1 when nothing was evaluated. The
 * descent stops at the first child step that reports a positive replaceToId.
 */
using Formula.Node;
using Formula.Node.Impl;

namespace Formula
{
    /// <summary>
    /// 指定したノードをシンプルな１つ上のノードに置き換える（後順走査で末端から置き換える）
    /// </summary>
    public class StepExecuteVisitor
    {
        public INode currentNode { get; set; }

        public int replaceToId { get; set; }
        public int replaceFromId { get; set; }

        public void Execute(INode currentNode, bool isUpdate = true)
        {
            this.replaceToId = -1;
            this.replaceFromId = -1;

            this.currentNode = currentNode;

            if (this.currentNode is IFunctionNode)
            {
                // メソッドは括弧と区切りを除いた引数を見る
                var args = currentNode is IMethodNode ? ((IMethodNode)currentNode).FormatArgs : ((IFunctionNode)currentNode).Args;

                //　現ノードの引数がすべて値ノードであることを確認する
                var allValueNode = true;
                foreach (var arg in args)
                {
                    // Null arguments, such as an operand slot filled with null by setRightNode,
                    // are ignored, so a node whose only non-null args are values counts as ready.
                    if (arg == null)
                    {
                        continue;
                    }

                    allValueNode &= (arg is IValueNode);
                }

                // 現ノードの引数がすべて値ノードではない場合は、
                // 引数ノードを　StepExecuteVisitor で実行する
                if (!allValueNode)
                {
                    foreach (var arg in args)
                    {
                        var sv = new StepExecuteVisitor();
                        sv.Execute(arg, isUpdate);

                        // Each child's result overwrites these, so after the loop they reflect the
                        // child that ended it, or else the last child.
                        this.replaceToId = sv.replaceToId;
                        this.replaceFromId = sv.replaceFromId;
                        
                        if (this.replaceToId > 0)
                            break;
                    }
                    return;
                }

                // 現ノードを上位ノードに置き換える
                this.replaceFromId = this.currentNode.nodeId;
                // For nodes derived from AbstractFunctionNode, eval() turns failures into an
                // ErrorNode, so the step still yields a node with an id.
                var evaluteResult = this.currentNode.eval();
                this.replaceToId = evaluteResult.nodeId;

                if (this.currentNode.ParentNode == null)
                {
                    // At the root no parent holds a reference, so the result is kept in
                    // currentNode for the caller to read.
                    this.currentNode = evaluteResult;
                }
                else if (isUpdate)
                {
                    // The slot is matched by reference and only the first match is replaced; with
                    // isUpdate false the tree is left as is and only the ids are reported.
                    for (int i = 0; i < ((IFunctionNode)this.currentNode.ParentNode).Args.Count; i++)
                    {
                        var arg = ((IFunctionNode)this.currentNode.ParentNode).Args[i];
                        if (arg == this.currentNode)
                        {
                            // replace
                            ((IFunctionNode)this.currentNode.ParentNode).Args[i] = evaluteResult;
                            break;
                        }
                    }
                                    
                }
            }
        }
    }
}
