/*
 * Renders a node tree as CR LF separated text lines, each being a box-drawing Header followed by
 * the node's ToString, or "-null-" for a missing node. Method nodes descend into FormatArgs,
 * operator nodes into Args, and any other node yields its single line. Children are rendered by
 * new visitors that inherit Id and a derived Header, and the line of the node whose nodeId equals
 * Id is carried up in idString so a caller can locate it in the text.
 */
using Formula.Node;

namespace FormulaDebugger
{
    public class NodeSplitterVisitor
    {
        /// <summary>
        /// 対象のノード。visit(target)がnullで呼ばれた場合は、こちらを使用する。
        /// </summary>
        public INode Target { get; set; }

        public string Header { get; set; }
        public int Id { get; set; }
        public string idString { get; set; }
        public NodeSplitterVisitor()
        {
            Header = string.Empty;
        }
        /// <summary>
        /// Builds only this node's own line and records it in idString on an Id match; children are
        /// always visited by the base NodeSplitterVisitor, so an override changes just the top
        /// line.
        /// </summary>
        public virtual string currentNodeString()
        {
            string ret;
            // 自分自身のヘッダを作成
            if (Target == null)
                ret = string.Format("{0}-null-", this.Header);
            else
                ret = string.Format("{0}{1}", this.Header, Target.ToString());

            if (Target != null && Id == Target.nodeId)
                idString = ret;

            return ret;
        }
        public string visit(INode target = null)
        {
            if (target != null)
                this.Target = target;

            string ret = currentNodeString();

            // Method nodes are tested first, so a node that is both a method and an operator is
            // split by its FormatArgs only.
            if (Target is IMethodNode)
            {
                // メソッドの引数
                for (int i = 0; i < (Target as IMethodNode).FormatArgs.Count; i++)
                {
                    var childNode = (Target as IMethodNode).FormatArgs[i];
                    // Inherited marks become continuations: "└" turns into a full-width space and
                    // "├" into "│".
                    string childHeader = Header.Replace("└", "　").Replace("├", "│");

                    // The first and middle arguments get a branch mark, and the last one, or a
                    // single one, an end mark.
                    if (i == 0 && (Target as IMethodNode).FormatArgs.Count == 1)
                        childHeader += "└";
                    else if (i == 0)
                        childHeader += "├";
                    else if (i == (Target as IMethodNode).FormatArgs.Count - 1)
                        childHeader += "└";
                    else
                        childHeader += "├";

                    // 子供を進める
                    var v = new NodeSplitterVisitor();
                    v.Target = childNode;
                    v.Id = this.Id;
                    v.Header = childHeader;
                    ret += "\r\n" + v.visit();

                    // A match found in a child replaces one found earlier, so with duplicate ids
                    // the last matching line in visiting order wins.
                    if (string.IsNullOrWhiteSpace(v.idString) == false)
                        idString = v.idString;
                }
            }
            else if (Target is IOperatorNode)
            {
                // 引数。
                for (int i = 0; i < (Target as IFunctionNode).Args.Count; i++)
                {
                    var childNode = (Target as IFunctionNode).Args[i];
                    if (childNode is ISeparatorNode)
                    {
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
                        var arrVisitor = new ArrayVisitor();
                        arrVisitor.target = childNode;
                        foreach (var arrNode in arrVisitor.getArgs())
                        {
                            var v = new NodeSplitterVisitor();
                            v.Target = arrNode;
                            v.Id = this.Id;
                            v.Header = childHeader;
                            ret += "\r\n" + v.visit();

                            if (string.IsNullOrWhiteSpace(v.idString) == false)
                                idString = v.idString;
                        }
                    }
                    else
                    {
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
                        var v = new NodeSplitterVisitor();
                        v.Target = childNode;
                        v.Id = this.Id;
                        v.Header = childHeader;
                        ret += "\r\n" + v.visit();

                        if (string.IsNullOrWhiteSpace(v.idString) == false)
                            idString = v.idString;
                    }
                }
            }

            return ret;
        }
    }
}
