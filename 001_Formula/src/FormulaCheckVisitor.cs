/*
 * Validates a parsed tree depth-first, stops at the first problem and records it in ErrorInfo.
 * isError first checks that the node's id is not among the ids of its ancestors. It then recurses
 * into the children, giving each a fresh visitor whose NodeIdArray is the parent's array plus the
 * parent's id. Once the children pass, operator arguments are matched by position against
 * ArgCheckList, and method arguments against theirs, with isExtends deciding type compatibility. A
 * false result leaves ErrorInfo as it was.
 */
using Formula.Node;
using Formula.Node.Impl;
using System;
using System.Linq;

namespace Formula
{
    /// <summary>
    /// 構文解析木をトップダウン・ビジター形式でエラーチェックを行います
    /// </summary>
    public class FormulaCheckVisitor
    {
        /// <summary>
        /// 対象となるNodeをリストで取得、設定します
        /// </summary>
        public int[] NodeIdArray = new int[]{ };

        /// <summary>
        /// 対象となるNodeを取得、設定します
        /// </summary>
        public INode TargetNode;

        /// <summary>
        /// エラー情報を取得、設定します
        /// </summary>
        public ErrorInformation ErrorInfo;

        /// <summary>
        /// エラーチェックを行います
        /// </summary>
        /// <returns>エラーが見つかったらtrue</returns>
        public bool isError()
        {
            // cnt is the argument index paired with the current ArgCheckList entry, and both
            // type-check loops below use it.
            var cnt = 0;

            //各Nodeを再帰的にエラーチェックを行います
            if (TargetNode != null && NodeIdArray.Contains(TargetNode.nodeId))
            {
                // Reaching a node whose id is already on the path from the root means it sits
                // inside its own subtree, or shares an id with an ancestor. Reporting it here also
                // keeps the recursion from looping.
                ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "文法が不正です。" };
                return true;
            }
            else if (TargetNode is IOperatorNode)
            {
                foreach (var n in ((IOperatorNode)TargetNode).Args)
                {
                    //再帰処理
                    var v = new FormulaCheckVisitor { TargetNode = n };
                    // Each child gets its own copy of the path, so sibling subtrees never see each
                    // other's ids. For example, the path [1] below the root becomes [1, 5] for a
                    // grandchild under node 5.
                    Array.Resize(ref v.NodeIdArray, NodeIdArray.Length + 1);
                    if (NodeIdArray.Length > 0) Array.Copy(NodeIdArray, v.NodeIdArray, NodeIdArray.Length);
                    v.NodeIdArray[v.NodeIdArray.Length - 1] = TargetNode.nodeId;
                    if (v.isError())
                    {
                        ErrorInfo = v.ErrorInfo;
                        return true;
                    }
                }

                // ArgCheckList entries pair with Args by index. A null entry skips that position
                // but still advances cnt. Args must be at least as long as the index of the last
                // non-null entry.
                foreach (var t in ((IOperatorNode)TargetNode).ArgCheckList)
                {
                    INode n;
                    Type vt;

                    //nullは型チェックを行わないという前提
                    if (t != null)
                    {
                        //引数があるか
                        n = ((IOperatorNode)TargetNode).Args[cnt];

                        //括弧の場合は括弧内の値がnullか
                        if (n is IBracketNode && ((IBracketNode)n).Args.Count > 0 ) n = ((IBracketNode)n).Args[0];

                        // At position 0, an operator whose form allows a blank left side accepts a
                        // missing or blank argument, so a prefix form with no left operand passes.
                        if (cnt == 0 && ((IOperatorNode)TargetNode).IsPermitLeftNodeBlank)
                        {
                            if ( n ==null || n is BlankNode)
                            {
                                cnt += 1;
                                continue;
                            }
                        }
                        else
                        {
                            //エラーの場合はNullになる可能性もあるので
                            //レフト、ライトにNullがないかチェックする
                            if (n == null || n is BlankNode)
                            {
                                ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "左辺、もしくは右辺が指定されていません。" };
                                return true;
                            }
                        }

                        // A bracket was unwrapped above to the expression inside it, and a
                        // function node is judged by its ReturnNode type. For example, a method
                        // whose ReturnNode is T passes under an operator that expects T, even
                        // though the node class itself differs.
                        vt = n.GetType();
                        if (n is IFunctionNode) vt = ((IFunctionNode)n).ReturnNode; // 関数の場合は戻り型でチェック

                        //継承関係にあるか
                        if ( ! isExtends( vt, t ) )
                        {
                            ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "左辺、もしくは右辺の型が異なります。" };
                            return true;
                        }
                    }

                    cnt += 1;
                }
            }
            else if (TargetNode is IMethodNode)
            {
                //再帰的にチェック
                foreach(var n  in ((IMethodNode)TargetNode).FormatArgs)
                {
                    //再帰処理
                    var v = new FormulaCheckVisitor { TargetNode = n };
                    Array.Resize(ref v.NodeIdArray, NodeIdArray.Length + 1);
                    Array.Copy(NodeIdArray, v.NodeIdArray, NodeIdArray.Length);
                    v.NodeIdArray[v.NodeIdArray.Length - 1] = TargetNode.nodeId;
                    if (v.isError())
                    {
                        ErrorInfo = v.ErrorInfo;
                        return true;
                    }
                }

                foreach( var t in ((IMethodNode)TargetNode).ArgCheckList )
                {
                    // Supplying fewer arguments than there are checks is not reported here;
                    // checking simply stops at the last argument supplied.
                    if (((IMethodNode)TargetNode).FormatArgs.Count <= cnt ) break;

                    //ArrayCheckVistorを考えていたが一応実装
                    if (t.IsArray)
                    {
                        // An array type consumes every remaining argument and checks each against
                        // the element type. For example, checks {A, B[]} against four arguments
                        // test the first with A and the other three with B.
                        var arrt = t.GetElementType();
                        while( cnt < ((IMethodNode)TargetNode).FormatArgs.Count)
                        {
                            if (((IMethodNode)TargetNode).FormatArgs[cnt] is IFunctionNode)
                            {
                                if (!isExtends(((IFunctionNode)((IMethodNode)TargetNode).FormatArgs[cnt]).ReturnNode, arrt))
                                {
                                    ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "引数の型が異なります。" };
                                    return true;
                                }
                            }
                            else
                            {
                                // Inside the array part a missing or blank argument is an error,
                                // whereas the non-array branch below only skips null entries.
                                if (((IMethodNode)TargetNode).FormatArgs[cnt] == null || ((IMethodNode)TargetNode).FormatArgs[cnt] is BlankNode )
                                {
                                    ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "引数が指定されていません。" };
                                    return true;
                                }

                                if (!isExtends(((IMethodNode)TargetNode).FormatArgs[cnt].GetType(), arrt))
                                {
                                    ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "引数の型が異なります。" };
                                    return true;
                                }
                            }

                            cnt += 1;
                        }
                    }
                    else
                    {
                        if (((IMethodNode)TargetNode).FormatArgs.Count > 0)
                        {
                            if (((IMethodNode)TargetNode).FormatArgs[cnt] is IFunctionNode)
                            {
                                if (!isExtends(((IFunctionNode)((IMethodNode)TargetNode).FormatArgs[cnt]).ReturnNode, t))
                                {
                                    ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "引数の型が異なります。" };
                                    return true;
                                }
                            }
                            else
                            {
                                //ダミー変数（数式にしていした変数）はチェックしない
                                if (((IMethodNode)TargetNode).FormatArgs[cnt]==null )
                                {
                                    cnt += 1;
                                    continue;
                                }

                                if (!isExtends(((IMethodNode)TargetNode).FormatArgs[cnt].GetType(), t))
                                {
                                    ErrorInfo = new ErrorInformation { ErrorNode = TargetNode, ErrorMessage = "引数の型が異なります。" };
                                    return true;
                                }
                            }
                        }
                    }

                    // After an array entry, cnt is already past the last argument, so the next
                    // iteration breaks at the count check.
                    cnt += 1;
                }
            }


            return false;
        }

        /// <summary>
        /// クラスの型が一致するか判定します
        /// </summary>
        /// <param name="arg1">型１</param>
        /// <param name="arg2">型２</param>
        /// <returns>一致ならture</returns>
        private bool isExtends(Type arg1 , Type arg2)
        {
            //VariableNodedの場合は何でもtrue
            if ( arg1 == typeof(VariableNode) ) return true;

            // Apart from the VariableNode case above, arg1 must be arg2 itself, derive from it, or
            // implement it when arg2 is an interface. A subclass therefore passes a check for its
            // base class, while a base class fails a check for its subclass.
            return (arg1 == arg2 || arg1.IsSubclassOf(arg2) || arg1.GetInterfaces().Contains(arg2));
        }

        #region クラス定義
        /// <summary>
        /// エラー情報を保持するクラスです
        /// </summary>
        public class ErrorInformation
        {
            /// <summary>
            /// エラーが起こったNodeを取得、設定します
            /// </summary>
            public Node.INode ErrorNode { get; set; }

            /// <summary>
            /// エラー内容を取得、設定します
            /// </summary>
            public string ErrorMessage { get; set; }

            /// <summary>
            /// 文字列を取得します
            /// </summary>
            /// <returns>文字列を取得します</returns>
            public override string ToString()
            {
                // Gives the node's own ToString and then the message, separated by one space.
                return string.Format("{0} {1}", ErrorNode, ErrorMessage);
            }
        }
        #endregion
    }
}
