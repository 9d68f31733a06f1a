/*
 * Widens the start and end positions of each function node to cover its arguments. It works
 * bottom-up, so a child's span is final before its parent reads it. Null and BlankNode arguments
 * are skipped, because the parser creates blanks without setting positions.
 */
using Formula.Node;
using Formula.Node.Impl;

namespace Formula
{
    /// <summary>
    /// ボトムアップ・ビジターパターンで位置を更新する
    /// </summary>
    public class PositionSetVisitor
    {
        /// <summary>
        /// 子ノードの位置に合わせて位置を更新します
        /// </summary>
        /// <param name="currentNode">対象ノード</param>
        public static void updatePosition(INode currentNode)
        {
            if (currentNode == null) return;

            if (currentNode is IFunctionNode)
            {
                foreach (var arg in ((IFunctionNode)currentNode).Args)
                {
                    if (arg == null || arg is BlankNode )
                    { 
                    }
                    else
                    {
                        //再帰的呼び出し
                        updatePosition(arg);

                        //引数の方が大きかったら親の枠も広げる
                        if (arg.startPosition < currentNode.startPosition) currentNode.startPosition = arg.startPosition;
                        // A node is only widened, never narrowed. For 1+2 the plus spans 2 to 2
                        // and its arguments span 1 to 1 and 3 to 3, so the plus ends up spanning 1
                        // to 3.
                        if (currentNode.endPosition < arg.endPosition) currentNode.endPosition = arg.endPosition;
                    }
                }
            }


        }
    }
}
