/*
 * Renders the tree as indented text like NodeFormatVisitor, but walks the raw Args of every
 * function node, methods included. Separator nodes are drawn as ordinary nodes rather than
 * expanded. Each line is the header plus the node's ToString, or -null- for an empty argument. The
 * first argument takes ├, middle ones │, and the last or only one └.
 */
using Formula.Node;
using System;

namespace Formula
{
    /// <summary>
    /// トップダウン型のビジターパターンを使用してツリーを構造化する
    /// </summary>
    public class NodeOriginalVisitor
    {
        /// <summary>
        /// 現在のターゲットのNodeを取得、設定します
        /// </summary>
        public INode Target { get; set; }

        /// <summary>
        /// 接頭辞を取得、設定します
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NodeOriginalVisitor()
        {
            Header = string.Empty;
        }

        /// <summary>
        /// 再帰式のビジターパターン
        /// </summary>
        /// <param name="target">対象ノード</param>
        public string visit( INode target = null )
        {
            if (target != null) Target = target;

            string lineString = null;
            
            if (Target == null) lineString = string.Format("{0}-null-", Header);
            else lineString = string.Format("{0}{1}", Header, Target.ToString() );

            //ノードの後処理
            if (Target is IFunctionNode)
            {
                //再帰処理
                for (var i = 0; i < ((IFunctionNode)Target).Args.Count; i++)
                {
                    // Ancestor markers become a blank for a finished branch and a vertical line
                    // for an open one. For example, the header ├ becomes │ before this child's own
                    // marker is added.
                    var node = ((IFunctionNode)Target).Args[i];

                    //ヘッダを作成
                    var header = Header.Replace("└", "　").Replace("├", "│");
                    if (i == 0 && ((IFunctionNode)Target).Args.Count == 1) header += "└";
                    else if (i == 0) header += "├";
                    else if (i == ((IFunctionNode)Target).Args.Count - 1) header += "└";
                    else header += "│";

                    var childVisitor = new NodeOriginalVisitor();
                    childVisitor.Target = node;
                    childVisitor.Header = header;

                    //子の処理を再帰的に呼び出し、さらにその下位を検索に行く
                    lineString = lineString + "\r\n" + childVisitor.visit();
                }
            }

            return lineString;
        }
    }
}
