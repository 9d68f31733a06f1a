/*
 * A tree-view node for the debugger that carries a function's name, DLL path, note and argument
 * text as plain strings next to the label TreeNode shows.
 */
using Formula.Node;
using System.Windows.Forms;

namespace FormulaDebugger
{
    /// <summary>
    /// デバッガで表示するノードのクラスです。
    /// </summary>
    public class FunctionNode : TreeNode
    {
        public string FunctionName { get; set; }
        public string DllPath { get; set; }
        public string Note { get; set; }
        public string Argument { get; set; }

        public FunctionNode(string name, FunctionNode[] children) : base(name, children) { }
        public FunctionNode(string name) : base(name) { }
    }
}
