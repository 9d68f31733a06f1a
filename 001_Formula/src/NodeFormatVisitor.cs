/*
 * Renders a tree as indented text, one node per line, with lines joined by CRLF. Each line's
 * prefix of box-drawing characters is built from the parent's Header. Method nodes list their
 * FormatArgs as children, and operator nodes list their Args. A separator argument is expanded
 * into the nodes returned by ArrayVisitor.getArgs, all drawn at that argument's position. Each
 * argument gets a fresh child visitor, so Header grows by one character per level.
 */
using Formula.Node;
using System;

namespace Formula
{
    /// <summary>
    /// トップダウン型のビジターパターンを使用してツリーを構造化する
    /// </summary>
    public class NodeFormatVisitor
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
        public NodeFormatVisitor()
        {
            Header = string.Empty;
        }

        /// <summary>
        /// 現在のノードの文字列を取得します
        /// </summary>
        /// <returns>現在のノードの文字列</returns>
        public virtual string currentNodeString()
        {
            // A null node prints as -null- after the header. currentNodeString is virtual, but
            // children are always drawn by this base class.
            if (Target == null) return string.Format("{0}-null-", Header);
            else return string.Format("{0}{1}", Header, Target.ToString());
        }


        /// <summary>
        /// 再帰式のビジターパターン
        /// </summary>
        /// <param name="target">対象ノード</param>
        public string visit(INode target = null)
        {
            // Called without an argument, visit uses the Target already set, as child visitors do.
            if (target != null) Target = target;

            var lineString = currentNodeString();

            //ノードの後処理
            if (Target is IMethodNode)
            {
                //再帰処理
                for (var i = 0; i < ((IMethodNode)Target).FormatArgs.Count; i++)
                {
                    var node = ((IMethodNode)Target).FormatArgs[i];

                    //ヘッダを作成
                    var header = Header.Replace("└", "　").Replace("├", "│");
                    // The first and middle arguments get ├, and the last one, or a single one, gets └.
                    if (i == 0 && ((IMethodNode)Target).FormatArgs.Count == 1) header += "└";
                    else if (i == 0) header += "├";
                    else if (i == ((IMethodNode)Target).FormatArgs.Count - 1) header += "└";
                    else header += "├";

                    var childVisitor = new NodeFormatVisitor();
                    childVisitor.Target = node;
                    childVisitor.Header = header;

                    //子の処理を再帰的に呼び出し、さらにその下位を検索に行く
                    lineString = lineString + "\r\n" + childVisitor.visit();
                }
            }
            else if (Target is IOperatorNode)
            {
                for (var i = 0; i < ((IFunctionNode)Target).Args.Count; i++)
                {
                    var node = ((IFunctionNode)Target).Args[i];

                    if (node is ISeparatorNode)
                    {
                        var header = Header.Replace("└", "　").Replace("├", "│");
                        // Middle operator arguments get │ instead of ├. Three operator arguments
                        // a, b and c print as ├a, │b and └c, while three method arguments print as
                        // ├a, ├b and └c.
                        if (i == 0 && ((IFunctionNode)Target).Args.Count == 1) header += "└";
                        else if (i == 0) header += "├";
                        else if (i == ((IFunctionNode)Target).Args.Count - 1) header += "└";
                        else header += "│";

                        // Every element returned by getArgs is drawn with the same header, so a
                        // separator's items appear as siblings at its position rather than under
                        // it.
                        var nav = new ArrayVisitor();
                        nav.target = node;
                        var args = nav.getArgs();

                        foreach (var arg in args)
                        {
                            var childVisitor = new NodeFormatVisitor();
                            childVisitor.Target = arg;
                            childVisitor.Header = header;

                            //子の処理を再帰的に呼び出し、さらにその下位を検索に行く
                            lineString = lineString + "\r\n" + childVisitor.visit();
                        }
                    }
                    else
                    {

                        //ヘッダを作成
                        var header = Header.Replace("└", "　").Replace("├", "│");
                        if (i == 0 && ((IFunctionNode)Target).Args.Count == 1) header += "└";
                        else if (i == 0) header += "├";
                        else if (i == ((IFunctionNode)Target).Args.Count - 1) header += "└";
                        else header += "│";

                        var childVisitor = new NodeFormatVisitor();
                        childVisitor.Target = node;
                        childVisitor.Header = header;

                        //子の処理を再帰的に呼び出し、さらにその下位を検索に行く
                        lineString = lineString + "\r\n" + childVisitor.visit();
                    }
                }
            }

            // Each child's lines follow a CRLF, and the result has no trailing line break.
            return lineString;
        }
    }
}
