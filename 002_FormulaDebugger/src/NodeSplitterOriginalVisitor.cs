/*
 * Renders a node and, recursively, the arguments of function nodes as lines of text joined by CR
 * LF, each prefixed with box-drawing marks that show its depth and position. Each child gets a
 * fresh visitor with the same Id and a derived Header, and whenever a line belongs to the node
 * whose nodeId equals Id, that line is kept in idString and passed up to the caller.
 */
using Formula.Node;

namespace FormulaDebugger
{
    public class NodeSplitterOriginalVisitor
    {
        public INode Target { get; set; }

        public string Header { get; set; }

        public int Id { get; set; }
        public string idString { get; set; }

        public NodeSplitterOriginalVisitor()
        {
            Header = string.Empty;
        }

        public string visit(INode target = null)
        {
            if (target != null)
                this.Target = target;
            string ret = null;

            // 自分自身のヘッダを作成
            if (Target == null)
                ret = string.Format("{0}-null-", this.Header);
            else
                ret = string.Format("{0}{1}", this.Header, Target.ToString());

            if (Target != null && Id == Target.nodeId)
                idString = ret;

            if (Target is IFunctionNode)
            {
                // 引数。
                for (int i = 0; i < (Target as IFunctionNode).Args.Count; i++)
                {
                    var childNode = (Target as IFunctionNode).Args[i];
                    // Ancestor marks are turned into continuations: an end mark becomes a
                    // full-width space and a branch mark a vertical bar, so a parent header "├"
                    // gives its children "│" plus their own mark.
                    string childHeader = Header.Replace("└", "　").Replace("├", "│");

                    // ヘッダ文字を決める
                    if (i == 0 && (Target as IFunctionNode).Args.Count == 1)
                        childHeader += "└"; // xx└ yy
                    else if (i == 0)
                        childHeader += "├"; // xx├ yy
                    else if (i == (Target as IFunctionNode).Args.Count - 1)
                        childHeader += "└"; // xx└ yy
                    else
                        childHeader += "│"; // xx│ yy

                    // 子供を進める
                    var v = new NodeSplitterOriginalVisitor();
                    v.Target = childNode;
                    v.Id = this.Id;
                    v.Header = childHeader;
                    ret += "\r\n" + v.visit();
                    if (string.IsNullOrWhiteSpace(v.idString) == false)
                        idString = v.idString;
                }
            }
            return ret;
        }
    }
}
